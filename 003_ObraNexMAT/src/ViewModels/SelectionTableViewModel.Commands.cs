/*
 * Command handlers for the selection table view model, mostly opening dialogs: data export, group
 * editing, user management, license, info, and test and training reports. Each handler builds a
 * view, sets its DataContext to a new view model wired with services taken from _mFactory, and
 * shows it. GetSelectedAthlets turns the node selected in the tree into the athletes that the
 * export and report dialogs work on. After group editing, an import or a database reload, the
 * athlete list is read again from the database, and in two of these paths the group tree is
 * rebuilt. Static members let other code raise a reload and open the move-test dialog without an
 * instance.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using LogicNP.CryptoLicensing;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Services;
using ObraNex.MAT.Views;
using ObraNex.Measure;
using System.Windows;
using TrainingsplanServer.Interface;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Klasse für das View-Model der Auswahltabelle
    /// </summary>
    public partial class SelectionTableViewModel : ViewModelBase
    {
        #region Listen-HelperMethoden

        /// <summary>
        /// Liest nach einem Import die Athletenliste neu aus der Datenbank ein
        /// </summary>
        /// <param name="importedAthleteIDs">Liste mit IDs von neu importierten Athleten</param>
        private void AufräumenNachDemImport(IEnumerable<Guid> importedAthleteIDs)
        {
            // ToDictionary throws an ArgumentException if two groups, subgroups or athletes share
            // an ID, so duplicate keys from the provider abort the cleanup before the athlete list
            // is reread.
            Dictionary<Guid, MLDGroup> gruppenIndex = _mFactory.GlobalModel.MATDataProvider.getGroups().ToDictionary(x => x.GroupID, x => x);
            List<MLDSubGroup> subgroups = _mFactory.GlobalModel.MATDataProvider.getSubGroups();
            Dictionary<Guid, MLDSubGroup> subgruppenIndex = subgroups.ToDictionary(x => x.SubGroupId, x => x);
            List<Personendaten> allAthletes = _mFactory.GlobalModel.MATDataProvider.getAthlets();
            Dictionary<Guid, Personendaten> athletsIndex = allAthletes.ToDictionary(x => x.ID, x => x);

            foreach (Guid athleteID in importedAthleteIDs)
            {
                if (athletsIndex.TryGetValue(athleteID, out Personendaten person))
                {
                    if (subgruppenIndex.TryGetValue(person.SubGroupID, out MLDSubGroup subgroup))
                    {
                        gruppenIndex.TryGetValue(subgroup.GroupID, out MLDGroup group);
                    }
                }
            }

            // MergeList jedenfalls neu einlesen (man kann den Import ja auch beantragen und dann wiederholt durchführen, wobei dann natürlich keine Gruppen und SubGruppen neu kommen)
            _model.ReadAthletListFromDB();
        }

        /// <summary>
        /// Without login every user counts as administrator. With login enabled and nobody logged
        /// in, CurrentUser?.Role yields null, which is not Administrator, so the result is false.
        /// </summary>
        private bool IsAdministrator()
        {
            return _mFactory.GlobalModel.UserManagement.IsLoginEnabled ? _mFactory.GlobalModel.UserManagement.CurrentUser?.Role == UserRole.Administrator : true;
        }

        private bool AllAthletesClosed()
        {
            // Requires the parent view model to be a MainViewModel, or the cast throws. Returns
            // true only when no open tab holds an AspectSelectionViewModel, including when there
            // are no tabs at all.
            return ((MainViewModel)((ISupportParentViewModel)this).ParentViewModel).TabList.Select(x => x.TabContent).OfType<AspectSelectionViewModel>().Any() == false;
        }

        #endregion Listen-HelperMethoden

        #region Commands

        /// <summary>
        /// Methode öffnet den MessDatenExport Dialog
        /// </summary>
        [Command]
        public void ExportDataCommand()
        {
            ExportToCycView userView = new ExportToCycView();
            // GetSelectedAthlets returns a deferred Where query over AthletsList, so the export
            // view model sees the list as it is whenever it enumerates the query.
            userView.DataContext = new ExportToCycViewModel(
                _mFactory,
                AthletsList,
                GetSelectedAthlets(),
                true,
                true,
                null,
                null);

            // ShowDialog blocks until the export window closes, and its result is not used.
            bool? g = userView.ShowDialog();
        }

        /// <summary>
        /// Command to editate groups and subgroups
        /// </summary>
        public DelegateCommand EditGroupsCommand { get; }

        /// <summary>
        /// Method to show EditGroupsDialog
        /// </summary>
        private void EditGroups()
        {
            EditGroupsView view = new EditGroupsView();
            // The dialog services are passed as factories, so each call creates a new
            // SaveFileDialogService or OpenFileDialogService instance.
            view.DataContext = new EditGroupsViewModel(_mFactory.GlobalModel.MATDataProvider, _mFactory.GlobalModel.UserManagement, _mFactory.AthCommonDataModel,
                                                   () => new SaveFileDialogService(),
                                                   _mFactory, () => new OpenFileDialogService());

            bool? ok = view.ShowDialog();

            // Runs however the dialog was closed, so group or subgroup changes made in it reach
            // the athlete list and the group tree.
            _model.ReadAthletListFromDB();
            GruppenbaumAufbauen();
        }

        /// <summary>
        /// Command for UserManagement
        /// </summary>
        public DelegateCommand UserSettingsCommand { get; }

        /// <summary>
        /// Method to show UserManagement
        /// </summary>
        private void UserSettings()
        {
            // One message box service is shared by the info message and by whichever dialog is
            // opened below.
            DXMessageBoxService messageBoxService = new DXMessageBoxService();

            if (_mFactory.GlobalModel.UserManagement.IsLoginEnabled)
            {
                // With login enabled but nobody logged in, only an information message is shown
                // and no dialog opens.
                if (_mFactory.GlobalModel.UserManagement.CurrentUser is null)
                {
                    messageBoxService.Show(Strings.SelectionTableViewModel_UserManagementEnabled_Message,
                                           Strings.SelectionTableViewModel_UserManagementEnabled_Caption,
                                           MessageBoxButton.OK,
                                           MessageBoxImage.Information);

                    return;
                }

                // Administrators get the full user management; any other logged-in role can only
                // change its own password.
                if (_mFactory.GlobalModel.UserManagement.CurrentUser.Role == UserRole.Administrator)
                {
                    UserManagementView userView = new UserManagementView();
                    userView.DataContext = new UserManagementViewModel(_mFactory.GlobalModel.UserManagement, _mFactory.GlobalModel.MATDataProvider,
                                                                   messageBoxService);

                    bool? ub = userView.ShowDialog();
                }
                else
                {
                    ChangePasswordView changeView = new ChangePasswordView();
                    changeView.DataContext = new ChangePasswordViewModel(_mFactory.GlobalModel.UserManagement, _mFactory.GlobalModel.MATDataProvider,
                                                                     messageBoxService);

                    bool? cb = changeView.ShowDialog();
                }
            }
            else
            {
                // With login disabled, the only option offered is to enable it.
                EnableLoginView loginView = new EnableLoginView();
                loginView.DataContext = new EnableLoginViewModel(_mFactory.GlobalModel.UserManagement, messageBoxService);

                bool? lb = loginView.ShowDialog();
            }
        }

        /// <summary>
        /// Command for ShowManual
        /// </summary>
        public DelegateCommand ShowManualCommand { get; }

        /// <summary>
        /// Command for ShowTutorialVideo
        /// </summary>
        public DelegateCommand ShowTutorialVideoCommand { get; }

        /// <summary>
        /// Command for show License info
        /// </summary>
        public DelegateCommand LicenseCommand { get; }

        /// <summary>
        ///     Zeigt den Lizenz Dialog an
        /// </summary>
        private void ShowLicenseDialog()
        {
            var vm = new LicenseDialogViewModel(_mFactory.GlobalModel.LicenseInfo, new DXMessageBoxService());

            LicenseDialog dialog = new LicenseDialog();
            dialog.DataContext = vm;
            // Modal: the call returns only after the license dialog is closed.
            dialog.ShowDialog();
        }

        /// <summary>
        /// Command for show Info Dialog
        /// </summary>
        public DelegateCommand InfoCommand { get; }

        /// <summary>
        ///     Zeigt den Info Dialog an
        /// </summary>
        private void ShowInfoDialog()
        {
            var vm = new InfoDialogViewModel();

            InfoDialog dialog = new InfoDialog();
            dialog.DataContext = vm;
            // Show, unlike ShowDialog, is modeless, so this method returns while the info window
            // stays open.
            dialog.Show();
        }
        #endregion Commands

        public void ReloadDatabase()
        {
            // The cache and the base data are reinitialised before the athlete list is reread and
            // the group tree rebuilt.
            _mFactory.TrTEMCache.initCache();
            _mFactory.TrTCommonData.readBaseData();
            _model.ReadAthletListFromDB();
            GruppenbaumAufbauen();
        }

        /// <summary>
        /// Method which is called to print all test reports
        /// </summary>
        private void OnPrintTestReports()
        {
            // The projection is lazy; its side effects (setting AthletPerson and loading tests)
            // run once per athlete when ToArray below enumerates it.
            var selection = GetSelectedAthlets().Select(x =>
            {
                var athleteModel = _mFactory.GetAthletDataModel(x.AthleId);
                athleteModel.AthletPerson = _mFactory.AthCommonDataModel.findModelByAthletID(x.AthleId);

                // Tests and actions are read from the database only when the model does not report
                // its data as loaded, so repeated printing does not reload them.
                if (!athleteModel.DataOk)
                    athleteModel.readTestsAndActionsFromDB();

                var athlete = new AthletResultModel
                {
                    Factory = _mFactory,
                    AthletDataM = athleteModel
                };

                return athlete;
            }
            );

            TestReportDialog dialog = new TestReportDialog();
            // The license status is passed as a delegate, so the dialog reads the current status
            // each time it calls it, not the value at opening.
            dialog.DataContext = new TestReportDialogViewModel(selection.ToArray(),
                                                               () => _mFactory.GlobalModel.LicenseInfo.Status,
                                                               () => new OpenFileDialogService(),
                                                               () => new SaveFileDialogService(),
                                                               _mFactory.GlobalModel.MATDataProvider,
                                                               _mFactory.GlobalModel.SettingsProvider);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Method which creates and shows the report dialog
        /// </summary>
        private void OnPrintTrainingReports()
        {
            var selection = GetSelectedAthlets().Select(x =>
                                                        {
                                                            var athleteModel = _mFactory.GetAthletDataModel(x.AthleId);
                                                            // AthletPerson is set on the athlete data model,
                                                            // though the value returned is the separate training
                                                            // main model for that athlete and subgroup.
                                                            athleteModel.AthletPerson = _mFactory.AthCommonDataModel.findModelByAthletID(x.AthleId);

                                                            return _mFactory.GetAthletTrainingMainModel(x.AthleId, x.SubGroupID);
                                                        }
                                                    );

            DateTime weekStart, weekEnd;
            DateTime now = DateTime.Now.Date;
            // DayOfWeek counts Sunday as 0, so (7 + day - 1) % 7 gives the days since Monday.
            // Wednesday (3) gives 2, Monday (1) gives 0, Sunday (0) gives 6, so weekStart is
            // always the Monday of the current week.
            weekStart = now.AddDays(-((7 + (int)DateTime.Now.DayOfWeek - 1) % 7));
            // Monday plus six days is the Sunday, so the report defaults to the whole current
            // Monday-to-Sunday week.
            weekEnd = weekStart.AddDays(6);

            TrainingReportDialog dialog = new TrainingReportDialog();
            dialog.DataContext = new TrainingReportDialogViewModel(weekStart,
                                                                   weekEnd,
                                                                   selection.ToArray(),
                                                                   _mFactory.TrTCommonData,
                                                                   _mFactory.TrTEMCache,
                                                                   () => _mFactory.GlobalModel.LicenseInfo.Status,
                                                                   _mFactory.GlobalModel.MainWindow,
                                                                   () => new OpenFileDialogService(),
                                                                   () => new SaveFileDialogService(),
                                                                   _mFactory.GlobalModel.SettingsProvider,
                                                                   null);
            dialog.ShowDialog();
        }

        public IEnumerable<AthletPersonData> GetSelectedAthlets()
        {
            // The selection is tested as person, then subgroup, then group. Each case filters
            // AthletsList by the matching ID, giving one athlete, a subgroup's athletes or a
            // group's athletes.
            if (_selectedItem is StartSeitePersonViewModel selectedPerson)
            {
                return AthletsList.Where(x => x.AthleId == selectedPerson.ID);
            }

            if (_selectedItem is StartSeiteSubgruppeViewModel selectedSubgruppe)
            {
                return AthletsList.Where(x => x.SubGroupID == selectedSubgruppe.ID);
            }

            if (_selectedItem is StartSeiteGruppeViewModel selectedGruppe)
            {
                return AthletsList.Where(x => x.GroupID == selectedGruppe.ID);
            }

            // With nothing selected, or a node of another type, callers get an empty sequence, so
            // reports and exports open with no athletes.
            return Enumerable.Empty<AthletPersonData>();
        }

        #region Reload-During-Execution

        /// <summary>
        /// Handlers added or removed through this private static event are combined into adx, which
        /// Reload invokes.
        /// </summary>
        private static event Action _reload
        {
            add { adx += value; }
            remove { adx -= value; }
        }

        public static void Reload()
        {
            // The null-conditional call makes Reload do nothing when no handler is subscribed.
            adx?.Invoke();
        }

        public static Guid? ShowMoveTestDialog(MldTest test)
        {
            // With _staticAthletsList null, an empty array is used, so the dialog opens with no
            // target athletes.
            var context = new MoveTestDialogViewModel(test, _staticAthletsList ?? Array.Empty<AthletPersonData>());
            var dialog = new MoveTestDialog
            {
                DataContext = context
            };
            var accepted = dialog.ShowDialog();

            // The dialog's return value is not checked; only DoMove and SelectedAthlete decide the
            // outcome.
            if (!context.DoMove)
            {
                return null;
            }

            var target = context.SelectedAthlete;
            // Even with DoMove set, null is returned when no target athlete was chosen.
            if (target is null)
            {
                return null;
            }

            // On success only the target athlete's ID is returned; the caller is left to perform
            // the move.
            return target.AthleId;
        }
        #endregion
    }
}
