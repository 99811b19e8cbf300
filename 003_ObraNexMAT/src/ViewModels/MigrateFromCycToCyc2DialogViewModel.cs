/*
 * Runs a one-time migration from an old pair of databases into a new pair on a background task,
 * and keeps the dialog's close command disabled until that task ends. All athletes of the old pane
 * are selected, synchronized into the new pane, and then one settings value is copied across.
 */
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;


namespace ObraNex.MAT.ViewModels
{
    class MigrateFromCycToCyc2DialogViewModel : BindableBase
    {
        private SynchronizationViewModel _activeSynchronization;

        public MigrateFromCycToCyc2DialogViewModel(IDBMATInterface database, IDBTrTInterface trainingDatabase, IDBMATInterface oldDatabase, IDBTrTInterface oldTrainingDatabase)
        {
            // This local is captured by the CanExecute lambda and starts false, so the dialog
            // cannot be closed while the migration runs. In the designer it never becomes true.
            bool canClose = false;
            CloseCommand = new DelegateCommand<IClosable>(x => x.Close(), x => canClose);

            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                return;

            //Synchronisationspanes
            DatabaseSynchronizationPaneViewModel oldPane = new DatabaseSynchronizationPaneViewModel(oldDatabase, oldTrainingDatabase, null, null, null, null, null);
            foreach (var x in oldPane.Athletes)
                x.IsSelected = true;
            DatabaseSynchronizationPaneViewModel newPane = new DatabaseSynchronizationPaneViewModel(database, trainingDatabase, null, null, null, null, null);

            _activeSynchronization = new SynchronizationViewModel(oldPane, newPane, null, null, true);

            // The work runs off the UI thread, so the constructor returns at once. UI calls inside
            // it go through the dispatcher.
            Task.Run(() =>
            {
                try
                {
                    _activeSynchronization.Synchronize(false);
                    // This line is reached only if Synchronize did not throw, so the settings
                    // value is copied only after a completed synchronization.
                    database.SetSettingsValue(SettingsNames.MigratedSettingsKey, oldDatabase.GetSettingsValue(SettingsNames.MigratedSettingsKey));
                }
                catch (System.Exception ex)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(ex.Message));
                }

                // The flag is set after success and after a caught failure alike. Raising
                // CanExecuteChanged on the UI thread makes the bound close button re-query and
                // become enabled.
                canClose = true;
                System.Windows.Application.Current.Dispatcher.Invoke(() => CloseCommand.RaiseCanExecuteChanged());
            });
        }
        public SynchronizationViewModel ActiveSynchronization { get => _activeSynchronization; set => SetValue(ref _activeSynchronization, value); }

        public DelegateCommand<IClosable> CloseCommand { get; }
    }
}
