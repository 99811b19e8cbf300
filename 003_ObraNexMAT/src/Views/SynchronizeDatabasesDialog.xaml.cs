/*
 * Themed synchronization dialog whose code-behind disposes its data context when an event it
 * handles fires, if that context is disposable.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ServerMode;
using ObraNex.MAT.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for SynchronizeDatabasesDialog.xaml
    /// </summary>
    public partial class SynchronizeDatabasesDialog : ThemedWindow, IClosable
    {
        public SynchronizeDatabasesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes a plain EventArgs signature so it can be attached to events such as Closed, and it
        /// performs disposal only for an IDisposable data context.
        /// </summary>
        void DisposeDataContext(object sender, EventArgs e)
        {
            var dataContext = DataContext as IDisposable;

            // A null data context and one that does not implement IDisposable both give null from
            // the cast and are skipped.
            if (dataContext == null)
                return;

            dataContext.Dispose();
        }
    }
}
