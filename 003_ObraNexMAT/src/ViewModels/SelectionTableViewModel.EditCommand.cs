/*
 * Routes the table's edit command to EditAthlet, passing Guid.Empty instead of an id from the
 * current selection.
 */
using System;
using DevExpress.Mvvm;
using System.Windows.Threading;
using ObraNex.Data;
using DevExpress.Mvvm.Xpf;
using ObraNex.MAT.Models;
using DevExpress.Mvvm.Native;
using System.Linq.Expressions;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using MediaToolkit.Model;
using System.IO.Compression;
using Newtonsoft.Json;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        #region Table View model
        /// <summary>
        /// Being async void, callers cannot await it, and the method returns once EditAthlet first
        /// awaits something unfinished.
        /// </summary>
        public async void EditCommand()
        {
            await EditAthlet(Guid.Empty);
        }

        #endregion
    }
}
