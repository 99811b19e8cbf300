using DevExpress.Mvvm;
using Newtonsoft.Json;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Import;
using ObraNex.MAT.Services;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.UI;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Accordion;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Scheduling;
using ICommand = System.Windows.Input.ICommand;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Xpf.Bars;
using ObraNex.Data.DBInterface.Util;
using TrainingsplanServer.Interface;
using ObraNex.MLD6CONVERT;
using ObraNex.MAT.Helpers;
using MLDCNV = MLD6CONVERT;
using WinForms = System.Windows.Forms;
using ObraNex.MAT.Models;

using ObraNex.Measure.Data;
using System.Reflection;
using static ObraNex.MAT.Helpers.LanguageHelper;
using System.Windows.Documents;
using ObraNex.Measure.BaseClasses;
using MediaToolkit.Model;
using MediaToolkit;
using DevExpress.Xpf.Grid;
using System.ComponentModel.Design;
using ObraNex.MAT.Helpers.VideoDownload;
using System.Windows.Media.Media3D;
using ZoomAndPan;
using Serilog;
using ObraNex.MAT.Report.PowerPoint;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        private readonly ModelFactory _mFactory;
        private readonly AthletCommonDataModel _model;
        private readonly MainViewModel _parent;
        
        public System.Collections.Generic.List<LabelViewModel> Labels { get; } = new System.Collections.Generic.List<LabelViewModel>
        {
          //So wird die "Leerlabel"-Farbe gesetzt. Ist notwendig, damit Termine ohne Labels in einer eindeutigen Farbe unterschieden werden können.
          new LabelViewModel(Guid.Empty, Colors.Bisque),

          new LabelViewModel(CycDBConstants.TestKategorie, CycDBConstants.TestColor),
          new LabelViewModel(CycDBConstants.GeplanterTestKategorie, CycDBConstants.TestColor),
          new LabelViewModel(CycDBConstants.TrainingseinheitKategorie, Colors.Gray),
          new LabelViewModel(CycDBConstants.WettkampfKategorie, CycDBConstants.WettkampfColor),
          new LabelViewModel(CycDBConstants.TransferphaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.TransferphaseKategorie)),
          new LabelViewModel(CycDBConstants.EntwicklungsphaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.EntwicklungsphaseKategorie)),
          new LabelViewModel(CycDBConstants.FreiePhaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.FreiePhaseKategorie)),
          new LabelViewModel(CycDBConstants.WettkampfphaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.WettkampfphaseKategorie))
        };

        public ObservableCollection<StartSeiteTerminViewModel> Termine { get; } = new ObservableCollection<StartSeiteTerminViewModel>();
        public ObservableCollection<StartSeiteGruppeViewModel> Gruppen { get; } = new ObservableCollection<StartSeiteGruppeViewModel>();

        private DateTime _datum = DateTime.Now.Date;

        /// <summary>
        /// Nur für die SelectionTableViewModelDesignTimeFactory!
        /// </summary>
        [Obsolete("Nur für die SelectionTableViewModelDesignTimeFactory!")]
        internal SelectionTableViewModel()
        {
        }

#pragma warning disable 618
        public SelectionTableViewModel(ModelFactory mFactory, AthletCommonDataModel athletCommonModel, MainViewModel mainViewModel)
#pragma warning restore 618
        {
            _mFactory = mFactory;
            _model = athletCommonModel;
            _parent = mainViewModel;

            
            // Each command's CanExecute predicate holds the role rule. Administrators alone may
            // import, edit templates, switch language or repair the database.
            ImportDataCommand = new DelegateCommand(OnImportData, IsAdministrator);
            CreateNewAthleteCommand = new DelegateCommand(() =>
            {
                if (new NewAthleteDialog
                {
                    DataContext = new NewAthleteViewModel(_mFactory, athletCommonModel, mainViewModel.SelectedMenuItem)
                }.ShowDialog() == true)
                {
                    // After a new athlete is created, the tree and the day's appointments are
                    // rebuilt so the athlete appears in both.
                    GruppenbaumAufbauen();
                    TermineLaden();
                }
            }, IsNotKunde);

            ImportMLD6DataCommand = new DelegateCommand(ImportMLD6Data, IsAdministrator);
            ImportMLD5DataCommand = new DelegateCommand(ImportMLD5Data, IsAdministrator);
            EditGroupsCommand = new DelegateCommand(EditGroups, IsNotKunde);
            UserSettingsCommand = new DelegateCommand(UserSettings);
            ShowManualCommand = new DelegateCommand(() => WindowsHelpers.ShowDocument(AppSettingsProvider.GetServerFileServiceURL() + _mFactory.GlobalModel.HandbookServerRelativePath));
#pragma warning disable FG0003 // Possible capture of disposable variable
            ShowTutorialVideoCommand = new DelegateCommand(() => WindowsHelpers.ShowDocument(AppSettingsProvider.GetServerFileServiceURL() + _mFactory.GlobalModel.VsoHandbookServerRelativePath));
#pragma warning restore FG0003 // Possible capture of disposable variable
            LicenseCommand = new DelegateCommand(ShowLicenseDialog, IsAdministrator);
            InfoCommand = new DelegateCommand(ShowInfoDialog);
            ReloadTrainingseinheitenCommand = new DelegateCommand(OnReloadTrainingseinheiten, () => _mFactory.GlobalModel.UserManagement.IsAdministrator);
            // Changing or synchronizing the database is blocked while any athlete is still open.
            ChangeDatabaseCommand = new DelegateCommand(OnChangeDatabase, AllAthletesClosed);
            SynchronizeDatabasesCommand = new DelegateCommand(OnSynchronizeDatabases, AllAthletesClosed);
            CleanUpDatabaseCommand = new DelegateCommand(OnCleanUpDatabaseCommand, () => _mFactory.GlobalModel.UserManagement.IsAdministrator);
            PrintTestReportsCommand = new DelegateCommand(OnPrintTestReports, () => _mFactory.GlobalModel.UserManagement.IsAdministratorOrMitarbeiter);
            PrintTrainingReportsCommand = new DelegateCommand(OnPrintTrainingReports, () => _mFactory.GlobalModel.UserManagement.IsAdministratorOrMitarbeiter);
            VideoDownloadCommand = new DelegateCommand(() =>
            {
                new VideoDownloadHintDialog { DataContext = new VideoDownloadHintViewModel(null)}.ShowDialog();
            }, IsAdministrator);

            TrainingseinheiteneditorCommand = new DelegateCommand(() =>
            {
                if (new TrainingEinheitenView()
                {
                    DataContext =
                        new TrainingstemplateEditViewModel(_mFactory.TrTCommonData, _mFactory.RevisionManager)
                }.ShowDialog() == true)
                {
                    GruppenbaumAufbauen();
                    TermineLaden();
                    // The template editor changes the training units themselves, so these are
                    // reloaded in addition to the tree and appointments.
                    OnReloadTrainingseinheiten();
                }
            }, IsAdministrator);
            ÜbungseditorCommand = new DelegateCommand(() =>
            {
                if (new ÜbungenView { DataContext = new ÜbungenViewModel(_mFactory.TrTCommonData)}.ShowDialog() != true)
                    return;

                OnReloadTrainingseinheiten();
            }, IsAdministrator);
            ZieleditorCommand = new DelegateCommand(() =>
            {
                if (new ZieleView() { DataContext = new ZieleViewModel(_mFactory) }.ShowDialog() != true)
                    return;

                OnReloadTrainingseinheiten();
            }, IsAdministrator);
            VorlagenimportCommand = new DelegateCommand(OnVorlagenimport, IsAdministrator);
            VorlagenexportCommand = new DelegateCommand(OnVorlagenexport, IsAdministrator);

            
            NeueDatenbankCommand = new DelegateCommand(OnNeueDatenbank);
           
            OpenAthletCommand = new DelegateCommand(OpenAthlet, () => SelectedItem is StartSeitePersonViewModel);
            DownloadMessagesCommand = new DelegateCommand(DownloadMessages);
            OpenGruppenanalyseCommand = new DelegateCommand(OpenGruppenanalyse, () => SelectedItem is StartSeiteGruppeViewModel);

            TerminDoppelklickCommand = new DelegateCommand<AppointmentWindowShowingEventArgs>(OnTerminDoppelklick);

            FilterAthletsCommand = new DelegateCommand<AccordionCustomItemFilterEventArgs>(OnFilterAthlets);
            DayBackCommand = new DelegateCommand(() => Datum = Datum.AddDays(-1));

            DayForwardCommand = new DelegateCommand(() => Datum = Datum.AddDays(1));
            SpracheUmschaltenCommand = new DelegateCommand(OnSpracheUmschalten, IsAdministrator);
            RepairDatabaseCommand = new DelegateCommand(OnRepairDatabase,IsAdministrator);
            ShowFeedbackCommand = new DelegateCommand(OnShowFeedback);
            // Order matters here: the athlete list must be read before the tree and appointments
            // are built. Labels are extended after the fixed category labels, so the empty label
            // stays first.
            athletCommonModel.ReadAthletListFromDB();
            Labels.AddRange(TrainingViewModel.InitLabels(_mFactory.TrTCommonData));
            GruppenbaumAufbauen();
            TermineLaden();
            
            // A weak handler keeps UserManagement from holding this view model alive; the tree is
            // rebuilt whenever the current user changes, because the links are filtered per user.
            WeakEventManager<UserManagement, PropertyChangedEventArgs>.AddHandler(_mFactory.GlobalModel.UserManagement, nameof(UserManagement.CurrentUser), (s, e) => GruppenbaumAufbauen());
            _reload += () => _mFactory.GlobalModel.MATDataProvider.ReloadTestData();

            // Starts the import server with ImportData as the callback for incoming data.
            _mFactory.GlobalModel.StartImportServer(ImportData);
        }

        internal static Stopwatch TestUndActionTimer = new Stopwatch();
        internal static Stopwatch TermineTimer = new Stopwatch();

        public bool Gruppiert
        {
            get => _gruppiert;
            set
            {
                if (SetValue(ref _gruppiert, value))
                {
                    RaisePropertyChanged(nameof(Ungruppiert));
                    TermineLaden();
                }
            }
        }
        public bool Ungruppiert
        {
            get => _gruppiert == false;
            // Setting Ungruppiert to true switches grouping off and the reverse, so both
            // properties always stay opposite.
            set => Gruppiert = value == true ? false : true;
        }
        public DateTime Datum
        {
            get => _datum;
            set
            {
                // SetValue returns false for an unchanged date, so appointments reload only when
                // the date really changes.
                if (SetValue(ref _datum, value))
                {
                    TermineLaden();
                }
            }
        }

        public string Benutzername => _mFactory.GlobalModel.UserManagement.CurrentUser?.Name;
        public DelegateCommand DayBackCommand { get; }
        public DelegateCommand DayForwardCommand { get; }

        /// <summary>
        /// Neuaufbau des Gruppenbaums
        /// </summary>
        public void GruppenbaumAufbauen()
        {
#pragma warning disable 618
            UpdateAthletsList();
#pragma warning restore 618
            // The tree is cleared only after UpdateAthletsList, so AthletsList is already current
            // when the groups are rebuilt.
            Gruppen.Clear();
          
            var verwendetePersonen = AthletsList;

            var alleGruppen = _mFactory.GlobalModel.MATDataProvider.getGroups().ToDictionary(x => x.GroupID, x => x);
            var alleSubgruppen = _mFactory.GlobalModel.MATDataProvider.getSubGroups().ToDictionary(x => x.SubGroupId, x => x);

            // Only groups and subgroups that contain at least one listed athlete appear. Distinct
            // comes before ToDictionary, so a duplicate entry would make ToDictionary throw.
            var verwendeteGruppen = verwendetePersonen.Select(x => x.Gruppe).Where(x => x != null).Distinct().ToDictionary(x => x.GroupID, x => x);
            var verwendeteSubgruppen = verwendetePersonen.Select(x => x.Subgruppe).Where(x => x != null).Distinct().ToDictionary(x => x.SubGroupId, x => x);

            // CurrentUser must be set whenever login is enabled; otherwise this throws.
            var userID = _mFactory.GlobalModel.UserManagement.IsLoginEnabled ? _mFactory.GlobalModel.UserManagement.CurrentUser.ID : Guid.Empty;

            var allGroupLinks = _mFactory.GlobalModel.MATDataProvider.GetAllGroupLinks().Where(x => x.User == userID || userID == Guid.Empty).ToArray();
            var allSubGroupLinks = _mFactory.GlobalModel.MATDataProvider.GetAllSubGroupLinks().Where(x => x.User == userID || userID == Guid.Empty).ToArray();
            var allPersonLinks = _mFactory.GlobalModel.MATDataProvider.GetAllPersonLinks().Where(x => x.User == userID || userID == Guid.Empty).ToArray();
            var allUsers = _mFactory.GlobalModel.MATDataProvider.GetUsers().ToDictionary(x => x.ID, x => x);

            foreach (var gruppe in verwendeteGruppen.Values
                    .Select(x => new StartSeiteGruppeViewModel(_mFactory, _model, _parent, x, alleGruppen, alleSubgruppen, verwendeteGruppen, verwendeteSubgruppen, verwendetePersonen, allGroupLinks, allSubGroupLinks, allPersonLinks, allUsers))
                    .OrderBy(x => x.Name))

                Gruppen.Add(gruppe);
        }

        /// <summary>
        /// Filtert Sportler
        /// </summary>
        /// <param name="args"></param>
        private void OnFilterAthlets(AccordionCustomItemFilterEventArgs args)
        {
            if (args.Item is StartSeitePersonViewModel personVM)
                args.Accepted = personVM.Name?.IndexOf(args.SearchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public DelegateCommand<AppointmentWindowShowingEventArgs> TerminDoppelklickCommand { get; }

        private async void OnTerminDoppelklick(AppointmentWindowShowingEventArgs args)
        {
            // Das Event wird unendlich oft angezeigt - wir müssen das hier verhindern
            if (_lastAppointmentWindowShowingEventArgs == null || _lastAppointmentWindowShowingEventArgs != args || args.Duration != lastAppointmentWindowShowingEventArgsDuration)
            {
                _lastAppointmentWindowShowingEventArgs = args;
                

                lastAppointmentWindowShowingEventArgsDuration = args.Duration;

                // Suppresses the scheduler's own appointment window; the appointment ID decides
                // which dialog or view opens instead.
                args.CreateWindow = false;

                if (args.SourceAppointment.Id is string id)
                {
                    MLDGroup group = null;

                    // With login disabled, userID is Guid.Empty, and the link filters below then
                    // accept the links of every user.
                    var userID = _mFactory.GlobalModel.UserManagement.IsLoginEnabled ? _mFactory.GlobalModel.UserManagement.CurrentUser.ID : Guid.Empty;
                    var allGroupLinks = _mFactory.GlobalModel.MATDataProvider.GetAllGroupLinks().Where(x => x.User == userID || userID == Guid.Empty);
                    var allSubGroupLinks = _mFactory.GlobalModel.MATDataProvider.GetAllSubGroupLinks().Where(x => x.User == userID || userID == Guid.Empty);
                    var allPersonLinks = _mFactory.GlobalModel.MATDataProvider.GetAllPersonLinks().Where(x => x.User == userID || userID == Guid.Empty);

                    // The prefixes are checked one after another without else, so an ID that
                    // matches more than one prefix is handled by each matching branch in turn.
                    if (id.StartsWith(CycDBConstants.GruppenTerminUrlPrefix))
                    {
                        var groupSelection = id.Substring(CycDBConstants.GruppenTerminUrlPrefix.Length);
                        // Guid.Parse throws on a malformed suffix; only the analysis branch uses
                        // TryParse and logs the error.
                        var groupGuid = Guid.Parse(groupSelection);
                        group = _mFactory.GlobalModel.MATDataProvider.GetGroupByID(groupGuid, userID);
                        if (group != null)
                        {
                            var d = new MLDGroupSettingsViewModel(_mFactory, group, IsAdministratorOrTrainerFn(group));
                            var result = new ObraNex.MAT.Views.MLDGroupSettingsView { DataContext = d }.ShowDialog();
                            if (result == true)
                            {
                                // The group is saved only when the dialog is confirmed. Trainings
                                // left without athletes are then deleted, because a group edit can
                                // remove members.
                                MLD.ObjectToMLDFactory.Save(group, _mFactory.GlobalModel.MATDataProvider);
                                // Geändert bzw. überschrieben wurden nur gültige MLD4-Testarten (und entsprechende Attributwerte) sowie MLD6-Workouts 
                                // Durch die GroupSettingsView werden auch geänderte Personendaten und varioCOACH-Ziele gespeichert
                                _mFactory.GlobalModel.MATDataProvider.DeleteTrainingsWithoutAthleten();
                            }
                            // The tree and appointments are rebuilt even after a cancelled dialog.
                            // Send runs the rebuild synchronously on the UI context.
                            _parent.SyncContext.Send(_ => { GruppenbaumAufbauen(); TermineLaden(); }, null);
                        }
                    }
                    if (id.StartsWith(CycDBConstants.UnterGruppenTerminUrlPrefix))
                    {
                        var groupSelection = id.Substring(CycDBConstants.UnterGruppenTerminUrlPrefix.Length);
                        var groupGuid = Guid.Parse(groupSelection);
                        var subGroup = _mFactory.GlobalModel.MATDataProvider.GetSubGroupByID(groupGuid, userID);

                        if (subGroup == null)
                        {
                            NotificationService.ShowNotification(new Notification("Termin kann nicht geöffnet werden!", $"Die angeforderte Untergruppe wurde nicht gefunden. Möglicherweise ist die Uhrzeit falsch eingestellt. {Environment.NewLine} richtige Zeit(UTC universal time): {DateTime.Now.ToUniversalTime().ToLongTimeString()} {Environment.NewLine} Gruppen-GUID: {groupGuid} {Environment.NewLine} ggf. User-GUID: {userID}"));
                        }

                        if (subGroup != null)
                        {
                            // Wenn eine Untergruppe übergeben wird, sollen alle Athleten dieser Untergruppe geöffnet werden
                            var allPersonenId = allPersonLinks?.Select(x => x.Athlete);
                            var subGroupTrainings = _mFactory.GlobalModel.MATDataProvider.GetPersonenTrainingsMitVaterMutter(subGroup.StartTime, subGroup.EndTime, subGroup.Repeat)
                                .Where(x => x.Personendaten.SubGroupId == subGroup.SubGroupId || (allPersonenId != null && allPersonenId.Contains(x.Personendaten.Id)));

                            var anyOpened = false;
                            foreach (var personTraining in subGroupTrainings)
                            {
                                if (_mFactory.GlobalModel.MATDataProvider.GetAthletByIDNIU(personTraining.Personendaten.Id) is Personendaten athlet)
                                {
                                    anyOpened = true;
                                    _mFactory.GlobalModel.AvoidRedownload = true;
                                    _parent.OpenAthlet(athlet, personTraining);
                                }
                            }

                            // When at least one athlete was opened, the subgroup settings dialog
                            // is skipped; it only appears for a subgroup with no openable
                            // trainings.
                            if (anyOpened)
                                return;

                            var d = new MLDSubGroupSettingsViewModel(_mFactory, subGroup, allGroupLinks.Select(x => x.User), allSubGroupLinks.Select(x => x.User))
                            {
                                ShowDates = subGroup.Repeat > 0
                            };
                            var result = new MLDSubGroupSettingsView { DataContext = d }.ShowDialog();
                            if (result == true)
                            {
                                MLD.ObjectToMLDFactory.Save(subGroup, _mFactory.GlobalModel.MATDataProvider);
                                // Geändert bzw. überschrieben wurden nur gültige MLD4-Testarten (und entsprechende Attributwerte) sowie MLD6-Workouts 
                                // Durch die SubGroupSettingsView werden auch geänderte Personendaten und varioCOACH-Ziele gespeichert
                            }

                            _parent.SyncContext.Send(_ => { GruppenbaumAufbauen(); TermineLaden(); }, null);
                        }
                    }

                    if (id.StartsWith(CycDBConstants.AnalyseterminUrlPrefix))
                    {
                        var analyseSelection = id.Substring(CycDBConstants.AnalyseterminUrlPrefix.Length);
                        TestResult result = null;
                        // The ID is first read as a stored test result GUID holding JSON. If that
                        // finds nothing, it falls back to a lookup by URL, whose data is XML.
                        if (Guid.TryParse(analyseSelection, out Guid testResultID))
                        {
                            var testResult = _mFactory.GlobalModel.MATDataProvider.getTestergebnisByID(testResultID);
                            if (testResult != null)
                                result = JsonConvert.DeserializeObject<TestResult>(testResult);
                        }
                        else
                        {
                            Log.Logger.Error("{where}: Invalid GUID in URL: {url}", nameof(SelectionTableViewModel), analyseSelection);
                        }

                        if (result == null)
                        {
                            var junitResult = _mFactory.GlobalModel.MATDataProvider.GetTestergebnisByUrl(analyseSelection);
                            if (junitResult != null)
                                result = TestResult.DeserializeXML(junitResult.Data);
                        }

                        if (result != null)
                        {
                            // This subscribes to the parent's RequestSelectMenuItem before the
                            // statistics menu item is selected. First() throws when no statistics
                            // item exists.
                            WeakEventManager<MainViewModel, RequestSelectMenuItem>.AddHandler(_parent, nameof(MainViewModel.RequestSelectMenuItem), _parent_RequestSelectMenuItem1);
                            _parent.SelectedMenuItem = _parent.MenuItems.OfType<StatistikMenuItemViewModel>().First();
                            _parent.MenuItems.OfType<StatistikMenuItemViewModel>().First().SelectDataTesttype(result);
                        }                        
                    }

                    if (id.StartsWith(CycDBConstants.TerminUrlPrefix))
                    {
                        var athleteSelection = id.Substring(CycDBConstants.TerminUrlPrefix.Length);
                        var athlet = _mFactory.GlobalModel.MATDataProvider.GetAthletByStr(athleteSelection);
                        // GetAthletByStr must return an athlete, because athlet.ID is read without
                        // a null check. Only athletes in the current tree are opened.
                        if (FindPerson(athlet.ID) is StartSeitePersonViewModel personVM)
                        {
                            var personAthlet = _mFactory.GlobalModel.MATDataProvider.GetAthletByIDNIU(personVM.Id);
                            var sel = _mFactory.GlobalModel.MATDataProvider.GetTrainingByIDNIU(athleteSelection);
                            var personTraining = new PersonenTraining() { Personendaten = personAthlet, Trainingseinheit = sel };
                            _parent.OpenAthlet(personTraining.Personendaten, personTraining);
                        }
                    }
                }
            }
        }


        private void TermineLaden()
        {
            // Athlete IDs and subgroup IDs share one set, so a training participant passes the
            // filter if their ID matches either an athlete or a subgroup in AthletsList.
            var verwendetePersonenUndSubgruppen =
                new HashSet<Guid>(this.AthletsList.SelectMany(x => new Guid[] { x.AthleId, x.SubGroupID }));
            // All work runs on the UI dispatcher because Termine is an ObservableCollection bound
            // to the scheduler; Invoke blocks the caller until the list has been rebuilt.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var isAdmin = _mFactory.GlobalModel.UserManagement.IsAdministratorOrMitarbeiter;
                // Die Start-Seite (d.h. hier "SelectionTableViewModel") wird immer wieder neu befüllt, sobald Trainings- bzw. Testeinheiten dieses Sportlers aktualisiert werden,
                // er bei einer Gruppe ist oder seine Gruppe oder Untergruppe verändert wird.

                Termine.Clear();
                var statistikView = _parent.MenuItems.OfType<StatistikMenuItemViewModel>().FirstOrDefault();
                var tverwaltungView = _parent.MenuItems.OfType<TrainingsverwaltungMenuItemViewModel>().FirstOrDefault();

                var userID = _mFactory.GlobalModel.UserManagement.IsLoginEnabled ? _mFactory.GlobalModel.UserManagement.CurrentUser.ID : Guid.Empty;


                // Ungrouped mode compares Datum with itself, so the date filter is always true and
                // every granted testing is taken; grouped mode keeps only testings that start on
                // Datum.
                foreach (var testung in (statistikView?.Testungen ?? _mFactory.GlobalModel.MATDataProvider.GetTestungen())
                    .Where(x => (Gruppiert ? x.Start.Date : Datum.Date) == Datum.Date)
                    .Where(x => _mFactory.GlobalModel.UserManagement.UserIsGranted(StatistikMenuItemViewModel.GetSecurityDescriptorForKey(x.TestForm.TestKey), doLogon: false)))
                {
                    // Grouped mode adds one appointment per testing, holding its participants
                    // after HandleGroupLink; ungrouped mode adds one appointment per participating
                    // person.
                    if (Gruppiert)
                        Termine.Add(new StartSeiteTestungViewModel(testung, HandleGroupLink(testung.Testpersonen.Select(x => x.Personendaten).Where(x => verwendetePersonenUndSubgruppen.Contains(x.Id)), isAdmin)));
                    else
                        foreach (var term in testung.Testpersonen.Where(x => verwendetePersonenUndSubgruppen.Contains(x.Personendaten.Id)))
                            Termine.Add(new StartSeiteTestungViewModel(term));
                }

                // Trainings follow the same date rule as testings: grouped mode matches StartZeit
                // to Datum, ungrouped mode takes all granted trainings.
                foreach (var training in _mFactory.GlobalModel.MATDataProvider.GetTrainings()
    .Where(x => (Gruppiert ? x.StartZeit.Date : Datum.Date) == Datum.Date)
    .Where(x => _mFactory.GlobalModel.UserManagement.UserIsGranted(TrackTestingViewModel.GetSecurityDescriptorForTraining(x), doLogon: false)))
                {
                    Termine.AddRange(Gruppiert
                        ? HandleGroupLink(Personendaten.GetPersonendaten_aus_Training(training), isAdmin).Select(x => new StartSeiteTrainingViewModel(training, x))
                        : _model.TrainingsInPerson(training).Where(x => verwendetePersonenUndSubgruppen.Contains(x.Personendaten.Id)).Select(x => new StartSeiteTrainingViewModel(training, x)));
                }

                // The coach trainings are queried for exactly one day, from midnight of Datum to
                // midnight of the next day. For example, Datum 2 gives the range 2 00:00 to 3
                // 00:00.
                foreach (var mycyctarget in _mFactory.GlobalModel.MATDataProvider.GetAllVariocoachTrainingsMitVaterMutter(start: Datum.Date + new TimeSpan(0, 0, 0), end: Datum.Date + new TimeSpan(1, 0, 0, 0)))
                {
                    if (_mFactory.GlobalModel.UserManagement.UserIsGranted(TrackTestingViewModel.GetSecurityDescriptorForTraining(mycyctarget), doLogon: false))
                        Termine.AddRange(Gruppiert
                            ? HandleGroupLink(Personendaten.GetPersonendaten_aus_Training(mycyctarget), isAdmin).Select(x => new StartSeiteTrainingViewModel(mycyctarget, x))
                            : _model.TrainingsInPerson(mycyctarget).Select(x => new StartSeiteTrainingViewModel(mycyctarget, x)));
                }
            });

        }

        public System.Collections.Generic.IReadOnlyCollection<Personendaten> Personen
        {
            get => _personen;
            set => SetValue(ref _personen, value);
        }

        private System.Collections.Generic.IReadOnlyCollection<Personendaten> _personen;
        private object _selectedItem;
        private bool _gruppiert;
        private static Action adx;

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetValue(ref _selectedItem, value))
                {
                    OpenAthletCommand.RaiseCanExecuteChanged();
                    OpenGruppenanalyseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand OpenAthletCommand { get; }
        public DelegateCommand DownloadMessagesCommand { get; }
        public DelegateCommand OpenGruppenanalyseCommand { get; }
        public DelegateCommand<AccordionCustomItemFilterEventArgs> FilterAthletsCommand { get; }
        public DelegateCommand PrintTestReportsCommand { get; }
        public DelegateCommand PrintTrainingReportsCommand { get; }
        public DelegateCommand VideoDownloadCommand { get; }
        public DelegateCommand TrainingseinheiteneditorCommand { get; }
        public DelegateCommand ÜbungseditorCommand { get; }
        public DelegateCommand ZieleditorCommand { get; }
        public DelegateCommand VorlagenimportCommand { get; }
        public DelegateCommand VorlagenexportCommand { get; }
        public DelegateCommand SpracheUmschaltenCommand { get; }
        

        private void OnSpracheUmschalten()
        {
            var vm = new SpracheUmschaltenDialogViewModel(_mFactory.GlobalModel.SettingsProvider);
            new Views.SpracheUmschaltenDialog() { DataContext = vm }.ShowDialog();

            if(vm.NeueSprache != null)
            {
                _mFactory.GlobalModel.SettingsProvider.SetSettingsValue(CycDBConstants.UsedLanguageSetting, vm.NeueSprache.Code);
                // The language code is also written as the whole content of the config file next
                // to the entry assembly. Without an entry assembly the path falls back to the
                // working directory.
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty, "SP-Sport.MAT.exe.config"), vm.NeueSprache.Code);
            }
        }

        private void OnVorlagenimport()
        {
            // CheckFileExists is off, so the import dialog receives the chosen path even if the
            // file does not exist.
            var dialogService = new OpenFileDialogService {Filter = Strings.General_FileFilter_Trainingsvorlage, AddExtension = false, CheckFileExists = false};
            if (!dialogService.ShowDialog()) return;

            new ImportWorkoutTemplatesView
            {
                DataContext = new ImportWorkoutTemplatesViewModel(_mFactory, dialogService.GetFullFileName())
            }.ShowDialog();
        }

        private void OnVorlagenexport()
        {
            new ExportWorkoutTemplatesView
            {
                DataContext = new ExportWorkoutTemplatesViewModel(_mFactory)
            }.ShowDialog();
        }

        public IReadOnlyCollection<AthletPersonData> AthletsList { get; private set; }
        private static IReadOnlyCollection<AthletPersonData> _staticAthletsList;
    }
}
