/*
 * Merges other users into the selected athlete registration: after an information message and a
 * modal merge dialog, each OtherUsers entry flagged IsSelected is merged into the athlete's id
 * through the model. The dialog's view model receives the same registration view model whose
 * OtherUsers flags are read after the dialog closes.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.Xpf;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Views;
using System;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using DevExpress.Xpf.Layout.Core;
using System.Windows.Controls;
using ElroLin;
using DevExpress.Mvvm.DataAnnotations;
using MediaToolkit.Model;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Reminders.Native;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.XtraPrinting;
using System.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.V2.RepositoryProviders;
using DevExpress.DataAccess.Excel;
using Serilog;
using TrainingsplanServer.Interface;

namespace ObraNex.MAT.ViewModels
{
    #region View model
    public partial class SelectionTableViewModel : ViewModelBase
    {
        #region Merging
        public async void MergeIntoAthleteCommand()
        {
            // The as cast gives null when the selection is missing or of another type, and the
            // method then ends before any dialog opens.
            AthletRegistrationViewModel vm = SelectedItem as AthletRegistrationViewModel;
            if ((vm == null) || SelectedItem == null)
                return;

            // The merge target id comes from this model, built from the registration's MyModel
            // before any dialog appears.
            AthletRegistrationModel model = _mFactory.CreateModelFromRegistrationModel(vm.MyModel);

            // The message offers only OK, so cancelling is possible only in the merge dialog.
            await ViewService.Default.ShowDialogAsync(
                MessageButton.OK,
                Strings.SelectionTableViewModel_AthletenVerschmelzen_Ueberschrift,
                Strings.SelectionTableViewModel_AthletenVerschmelzen_Text);

            var dialog = new MergeAthleDialog();
            dialog.DataContext = new MergeAthleDialogViewModel(
               _mFactory.TrTCommonData, _mFactory.GlobalModel.MATDataProvider,
               _mFactory.TrTEMCache, _mFactory, vm, _mFactory.GlobalModel.TrTDataProvider);
            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, and null or false ends the method without
            // merging anything.
            if (result == null || !(bool)result)
                return;

            // Where is lazy, so the IsSelected flags are read during the loop, after the dialog
            // has closed.
            var mergeable = vm.OtherUsers.Where(x => x.IsSelected);
            foreach (var other in mergeable)
            {
                // Each selected user is merged into the same target id in turn, and when none are
                // selected no call is made.
                _model.MergeUsers(model.AthletData.AthleId, other.ID);
            }
        }
        #endregion
    }
    #endregion
}
