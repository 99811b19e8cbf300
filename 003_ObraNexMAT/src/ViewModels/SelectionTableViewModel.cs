/*
 * Drives the start page: it wires the menu and toolbar commands to dialogs and data-provider
 * calls, builds the group tree in Gruppen and loads the chosen day's appointments and tests into
 * Termine. Both lists are built from AthletsList, which GruppenbaumAufbauen refreshes through
 * UpdateAthletsList before reading it. For that reason the constructor builds the tree before the
 * first TermineLaden. After that, changing Datum or Gruppiert reloads the appointments, and a
 * change of the current user rebuilds the tree. A double click on an appointment opens either the
 * athlete or the subgroup's group analysis.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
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
using TrainingsplanServer.Interface;
using WinForms = System.Windows.Forms;
using ObraNex.MAT.Models;

using System.Reflection;
using System.Windows.Documents;
using MediaToolkit.Model;
using MediaToolkit;
using DevExpress.Xpf.Grid;
using System.ComponentModel.Design;
using System.Windows.Media.Media3D;
using ZoomAndPan;
using Serilog;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Gives access to the global model, its data providers and caches, and the training data;
        /// almost every command and both loaders go through it.
        /// </summary>
        private readonly ModelFactory _mFactory;
        /// <summary>
        /// The constructor reads this model's athlete list from the database before the tree is
        /// built.
        /// </summary>
        private readonly AthletCommonDataModel _model;
        private readonly MainViewModel _parent;
        
        /// <summary>
        /// The fixed category labels come first. The constructor appends the training labels from
        /// TrainingViewModel.InitLabels after them, so the empty label is always the first entry.
        /// Tests and planned tests share TestColor.
        /// </summary>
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

        /// <summary>
        /// TermineLaden replaces the whole content on the UI dispatcher each time the date or the
        /// grouping changes. Entries are sorted by start time.
        /// </summary>
        public ObservableCollection<StartSeiteTerminViewModel> Termine { get; } = new ObservableCollection<StartSeiteTerminViewModel>();
        /// <summary>
        /// GruppenbaumAufbauen clears and refills it, sorted by group name. Only groups that
        /// contain at least one athlete from AthletsList appear.
        /// </summary>
        public ObservableCollection<StartSeiteGruppeViewModel> Gruppen { get; } = new ObservableCollection<StartSeiteGruppeViewModel>();

        /// <summary>
        /// Starts at today's midnight. Because the setter goes through SetValue, assigning the same
        /// date again does not trigger a reload.
        /// </summary>
        private DateTime _datum = DateTime.Now.Date;

        /// <summary>
        /// Nur für die SelectionTableViewModelDesignTimeFactory!
        /// </summary>
        [Obsolete("Nur für die SelectionTableViewModelDesignTimeFactory!")]
        internal SelectionTableViewModel()
        {
        }

#pragma warning disable 618
        /// <summary>
        /// The commands are created first. Then the athlete list is read, the training labels are
        /// appended, the tree is built and the appointments are loaded. The tree must come before
        /// the appointments because TermineLaden reads AthletsList.
        /// </summary>
        public SelectionTableViewModel(ModelFactory mFactory, AthletCommonDataModel athletCommonModel, MainViewModel mainViewModel)
#pragma warning restore 618
        {
            _mFactory = mFactory;
            _model = athletCommonModel;
            _parent = mainViewModel;

            
            ImportDataCommand = new DelegateCommand(OnImportData, IsAdministrator);
            // Available only when IsNotKunde allows it, as is the case for editing groups and
            // athletes.
            CreateNewAthleteCommand = new DelegateCommand(async () =>
            {
                // EditAthlet with an empty ID registers a new athlete and rebuilds the tree; the
                // day's appointments are reloaded so the athlete appears in both.
                await EditAthlet(Guid.Empty);
                TermineLaden();
            }, IsNotKunde);

            ImportMLD6DataCommand = new DelegateCommand(OnImport, IsAdministrator);
            ImportMLD5DataCommand = new DelegateCommand(ImportWorkoutsAuto, IsAdministrator);
            EditGroupsCommand = new DelegateCommand(EditGroups, IsNotKunde);
            UserSettingsCommand = new DelegateCommand(UserSettings);
            // Opens the manual next to the entry assembly. Without an entry assembly the directory
            // part is empty, so the file name is resolved against the working directory.
            ShowManualCommand = new DelegateCommand(() => Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty, Strings.SelectionTableViewModel_HandbuchPdf_FileName)));
#pragma warning disable FG0003 // Possible capture of disposable variable
            // The tutorial video is looked up in the folder returned by GetVideoPath.
            ShowTutorialVideoCommand = new DelegateCommand(() => Process.Start(Path.Combine(_mFactory.GlobalModel.GetVideoPath(), Strings.SelectionTableViewModel_Video_FileName)));
#pragma warning restore FG0003 // Possible capture of disposable variable
            LicenseCommand = new DelegateCommand(ShowLicenseDialog, IsAdministrator);
            InfoCommand = new DelegateCommand(ShowInfoDialog);
            // Here the administrator check reads UserManagement.IsAdministrator directly in the
            // lambda.
            ReloadTrainingseinheitenCommand = new DelegateCommand(OnReloadTrainingseinheiten, () => _mFactory.GlobalModel.UserManagement.IsAdministrator);
            // Changing or synchronising the database is only offered while AllAthletesClosed
            // returns true.
            ChangeDatabaseCommand = new DelegateCommand(OnChangeDatabase, AllAthletesClosed);
            SynchronizeDatabasesCommand = new DelegateCommand(OnSynchronizeDatabases, AllAthletesClosed);
            CleanUpDatabaseCommand = new DelegateCommand(OnCleanUpDatabaseCommand, () => _mFactory.GlobalModel.UserManagement.IsAdministrator);
            PrintTestReportsCommand = new DelegateCommand(OnPrintTestReports, () => _mFactory.GlobalModel.UserManagement.IsAdministratorOrMitarbeiter);
            PrintTrainingReportsCommand = new DelegateCommand(OnPrintTrainingReports, () => _mFactory.GlobalModel.UserManagement.IsAdministratorOrMitarbeiter);
            // Shows the video download hint as a modal dialog, with a null argument for its view
            // model.
            VideoDownloadCommand = new DelegateCommand(() =>
            {
                new VideoDownloadHintDialog { DataContext = new VideoDownloadHintViewModel(null)}.ShowDialog();
            }, IsAdministrator);

            // Once the modal editor closes, the tree, the day's appointments and the training
            // units are reloaded in that order, so the start page shows the edited data.
            TrainingseinheiteneditorCommand = new DelegateCommand(() =>
            {
                new TrainingseinheitenDialog
                {
                    DataContext =
                        new TrainingseinheitenDialogViewModel(_mFactory.TrTCommonData, _mFactory.TrTEMCache, _mFactory)
                }.ShowDialog();
                GruppenbaumAufbauen();
                TermineLaden();
                OnReloadTrainingseinheiten();
            }, IsAdministrator);
            // The exercise editor and the goal editor only reload the training units afterwards;
            // the tree and the appointments stay as they are.
            ÜbungseditorCommand = new DelegateCommand(() =>
            {
                new ÜbungenDialog { DataContext = new ÜbungenDialogViewModel(_mFactory.TrTCommonData, _mFactory) }.ShowDialog();

                OnReloadTrainingseinheiten();
            }, IsAdministrator);
            ZieleditorCommand = new DelegateCommand(() =>
            {
                new ZieleDialog { DataContext = new ZieleDialogViewModel(_mFactory.TrTCommonData, _mFactory.GlobalModel.TrTDataProvider) }.ShowDialog();

                OnReloadTrainingseinheiten();
            }, IsAdministrator);
            VorlagenimportCommand = new DelegateCommand(OnVorlagenimport, IsAdministrator);
            VorlagenexportCommand = new DelegateCommand(OnVorlagenexport, IsAdministrator);

            
            NeueDatenbankCommand = new DelegateCommand(OnNeueDatenbank);
           
            // Both athlete commands need a person node to be selected. The cast in
            // EditAthletCommand relies on its can-execute check having confirmed that type.
            OpenAthletCommand = new DelegateCommand(LoadUebungen, () => SelectedItem is StartSeitePersonViewModel);
            EditAthletCommand = new DelegateCommand(async () => await EditAthlet(((StartSeitePersonViewModel)SelectedItem).ID), () => SelectedItem is StartSeitePersonViewModel && IsNotKunde());
            DownloadMessagesCommand = new DelegateCommand(SendMessagesAsync);
            OpenGruppenanalyseCommand = new DelegateCommand(OpenGruppenanalyse, () => SelectedItem is StartSeiteSubgruppeViewModel);

            // Receives the scheduler's appointment-window event, so a double click can open the
            // athlete or the group analysis instead of the scheduler's own window.
            TerminDoppelklickCommand = new DelegateCommand<AppointmentWindowShowingEventArgs>(OnTerminDoppelklick);

            FilterAthletsCommand = new DelegateCommand<AccordionCustomItemFilterEventArgs>(OnFilterAthlets);
            // Both day commands go through the Datum setter, so each step reloads that day's
            // appointments.
            DayBackCommand = new DelegateCommand(() => Datum = Datum.AddDays(-1));

            DayForwardCommand = new DelegateCommand(() => Datum = Datum.AddDays(1));
            SpracheUmschaltenCommand = new DelegateCommand(OnSpracheUmschalten, IsAdministrator);
            RepairDatabaseCommand = new DelegateCommand(OnRepairDatabase,IsAdministrator);
            ShowFeedbackCommand = new DelegateCommand(OnShowFeedback);
            // Loads the athletes from the database before the tree and the appointment list are
            // built from them.
            athletCommonModel.ReadAthletListFromDB();
            Labels.AddRange(TrainingViewModel.InitLabels(_mFactory.TrTCommonData));
            GruppenbaumAufbauen();
            TermineLaden();
            
            // A weak-event subscription filtered to CurrentUser. The tree depends on the user's
            // group, subgroup and person links, so each user change rebuilds it.
            PropertyChangedEventManager.AddHandler(_mFactory.GlobalModel.UserManagement, (s, e) => GruppenbaumAufbauen(), nameof(UserManagement.CurrentUser));
            // Invoking _reload then also refreshes the appointments.
            _reload += TermineLaden;

            // ImportData is handed to the global model as the callback for the import server it
            // starts.
            _mFactory.GlobalModel.StartImportServer(ImportData);
        }

        /// <summary>
        /// Static, so every instance shares these stopwatches.
        /// </summary>
        internal static Stopwatch TestUndActionTimer = new Stopwatch();
        internal static Stopwatch TermineTimer = new Stopwatch();

        /// <summary>
        /// A change also raises Ungruppiert and reloads the appointments. The grouping decides
        /// whether subgroup IDs count when appointments are selected.
        /// </summary>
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
            // Always the inverse of Gruppiert: setting Ungruppiert to true sets Gruppiert to
            // false, and the other way round.
            set => Gruppiert = value == true ? false : true;
        }
        public DateTime Datum
        {
            get => _datum;
            set
            {
                if (SetValue(ref _datum, value))
                {
                    TermineLaden();
                }
            }
        }

        /// <summary>
        /// Null while no user is logged in.
        /// </summary>
        public string Benutzername => _mFactory.GlobalModel.UserManagement.CurrentUser?.Name;
        public DelegateCommand DayBackCommand { get; }
        public DelegateCommand DayForwardCommand { get; }

        /// <summary>
        /// Neuaufbau des Gruppenbaums
        /// </summary>
        public void GruppenbaumAufbauen()
        {
#pragma warning disable 618
            // Refreshes AthletsList; the lines below read it right after.
            UpdateAthletsList();
#pragma warning restore 618
            Gruppen.Clear();
          
            var verwendetePersonen = AthletsList;

            // ToDictionary throws if two groups share an ID; the same holds for subgroups.
            var alleGruppen = _mFactory.GlobalModel.MATDataProvider.getGroups().ToDictionary(x => x.GroupID, x => x);
            var alleSubgruppen = _mFactory.GlobalModel.MATDataProvider.getSubGroups().ToDictionary(x => x.SubGroupId, x => x);

            // Keeps only the groups and subgroups referenced by at least one athlete. IDs without
            // a matching record are dropped by the ContainsKey filter.
            var verwendeteGruppen = verwendetePersonen.Select(x => x.GroupID).Distinct().Where(alleGruppen.ContainsKey).ToDictionary(x => x, x => alleGruppen[x]);
            var verwendeteSubgruppen = verwendetePersonen.Select(x => x.SubGroupID).Distinct().Where(alleSubgruppen.ContainsKey).ToDictionary(x => x, x => alleSubgruppen[x]);

            // With login disabled the ID is Guid.Empty, and the filters below then keep every
            // link. With login enabled, CurrentUser must be set, or reading its ID throws.
            var userID = _mFactory.GlobalModel.UserManagement.IsLoginEnabled ? _mFactory.GlobalModel.UserManagement.CurrentUser.ID : Guid.Empty;

            // Item2 of each link is compared with the user ID, so only the current user's links
            // are passed on to the tree.
            var allGroupLinks = _mFactory.GlobalModel.MATDataProvider.GetAllGroupLinks().Where(x => x.Item2 == userID || userID == Guid.Empty).ToArray();
            var allSubGroupLinks = _mFactory.GlobalModel.MATDataProvider.GetAllSubGroupLinks().Where(x => x.Item2 == userID || userID == Guid.Empty).ToArray();
            var allPersonLinks = _mFactory.GlobalModel.MATDataProvider.GetAllPersonLinks().Where(x => x.Item2 == userID || userID == Guid.Empty).ToArray();
            var allUsers = _mFactory.GlobalModel.MATDataProvider.GetUsers().ToDictionary(x => x.ID, x => x);

            // Each used group becomes a group view model that receives all the lookups, builds its
            // own subgroups and people from them, and is sorted by name.
            foreach (var gruppe in verwendeteGruppen.Values
                    .Select(x => new StartSeiteGruppeViewModel(x, verwendeteSubgruppen, verwendetePersonen, _mFactory.GlobalModel.SettingsProvider, alleGruppen, allGroupLinks, allSubGroupLinks, allPersonLinks, allUsers, _mFactory))
                    .OrderBy(x => x.Name))

                Gruppen.Add(gruppe);
        }

        /// <summary>
        /// Filtert Sportler
        /// </summary>
        /// <param name="args"></param>
        private void OnFilterAthlets(AccordionCustomItemFilterEventArgs args)
        {
            // Items that are not people keep their default Accepted value. A person with a null
            // name compares as null, which is not >= 0, so that person is filtered out. For
            // example, the search text "ann" matches "Hanna" regardless of case.
            if (args.Item is StartSeitePersonViewModel personVM)
                args.Accepted = personVM.Name?.IndexOf(args.SearchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public DelegateCommand<AppointmentWindowShowingEventArgs> TerminDoppelklickCommand { get; }

        /// <summary>
        /// The last event object and its duration are kept to recognise a repeat of the same event.
        /// </summary>
        private AppointmentWindowShowingEventArgs _lastAppointmentWindowShowingEventArgs;
        private TimeSpan lastAppointmentWindowShowingEventArgsDuration;

        /// <summary>
        /// The handler only runs when the event object differs from the last one or its duration
        /// has changed; a repeat with the same object and duration is ignored. The appointment's ID
        /// must be a Guid present in Termine.
        /// </summary>
        private async void OnTerminDoppelklick(AppointmentWindowShowingEventArgs args)
        {
            // Das Event wird unendlich oft angezeigt - wir müssen das hier verhindern
            if (_lastAppointmentWindowShowingEventArgs == null || _lastAppointmentWindowShowingEventArgs != args || args.Duration != lastAppointmentWindowShowingEventArgsDuration)
            {
                _lastAppointmentWindowShowingEventArgs = args;
                lastAppointmentWindowShowingEventArgsDuration = args.Duration;

                // Suppresses the scheduler's own appointment window; the appointment's person
                // decides what opens instead: the athlete, or the group analysis of a subgroup.
                args.CreateWindow = false;

                if (args.SourceAppointment?.Id is Guid id && Termine.FirstOrDefault(x => x.ID == id) is StartSeiteTerminViewModel termin)
                {
                    // The person ID is checked against the athletes first and then against the
                    // subgroups; an ID matching neither opens nothing.
                    if (AthletsList.Any(x => x.AthleId == termin.PersonID))
                        await OpenAthlet(termin.PersonID, 0, 1);
                    else if (AthletsList.Any(x => x.SubGroupID == termin.PersonID))
                        await OpenGruppenanalyse(termin.PersonID);
                }
            }
        }


        /// <summary>
        /// Builds the set of relevant IDs and looks up the matching athletes and subgroups. It then
        /// fetches the person appointments and the tests for the day and merges them into one list
        /// sorted by start.
        /// </summary>
        private void TermineLaden()
        {
            // Athlete IDs and subgroup IDs share one set: group appointments are stored under the
            // subgroup ID. Ungrouped, only the athletes' own appointments are listed.
            var verwendetePersonenUndSubgruppen = new HashSet<Guid>(AthletsList.SelectMany(x => Gruppiert ? new[] { x.AthleId, x.SubGroupID } : new[] { x.AthleId }));
            // Only the athletes whose IDs are in the set end up here, and tests are matched
            // against this lookup alone.
            var allePersonen = _mFactory.GlobalModel.MATDataProvider.getAthlets().Where(x => verwendetePersonenUndSubgruppen.Contains(x.ID)).ToDictionary(x => x.ID, x => x);
            var alleSubgruppen = _mFactory.GlobalModel.MATDataProvider.getSubGroups().Where(x => verwendetePersonenUndSubgruppen.Contains(x.SubGroupId)).ToDictionary(x => x.SubGroupId, x => x);
            // The window runs from Datum's midnight to the next midnight. A Datum of 14:30, for
            // example, still covers the whole day from 00:00 onward.
            var termine = _mFactory.GlobalModel.TrTDataProvider.getPersonTermine(Guid.Empty, Datum.Date, Datum.Date.AddDays(1), -1)
                .Where(x => verwendetePersonenUndSubgruppen.Contains(x.PersonenID))
                .Select(x => new StartSeiteTerminViewModel(x, _mFactory.TrTEMCache, allePersonen, alleSubgruppen, true))
                .Concat(_mFactory.GlobalModel.MATDataProvider.getMldTests(Guid.Empty, Guid.Empty, Guid.Empty, false, Datum.Date, Datum.Date.AddDays(1))
                .Where(x => allePersonen.ContainsKey(x.PersonID))
                .Select(x => new StartSeiteTerminViewModel(x, _mFactory.TrTEMCache, allePersonen, alleSubgruppen, true)))
                .OrderBy(x => x.Anfang)
                .ToArray();
            // All work on the list runs on the UI dispatcher because Termine is an
            // ObservableCollection bound to the scheduler; Invoke blocks the caller until the list
            // has been rebuilt.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Termine.Clear();
                foreach (var termin in termine)
                    Termine.Add(termin);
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

        /// <summary>
        /// A change re-evaluates the three commands whose availability depends on the type of the
        /// selected node.
        /// </summary>
        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetValue(ref _selectedItem, value))
                {
                    OpenAthletCommand.RaiseCanExecuteChanged();
                    EditAthletCommand.RaiseCanExecuteChanged();
                    OpenGruppenanalyseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand OpenAthletCommand { get; }
        public DelegateCommand EditAthletCommand { get; }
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
        

        /// <summary>
        /// Opens the language dialog. Nothing is saved when NeueSprache stays null.
        /// </summary>
        private void OnSpracheUmschalten()
        {
            var vm = new SpracheUmschaltenDialogViewModel(_mFactory.GlobalModel.SettingsProvider);
            new Views.SpracheUmschaltenDialog() { DataContext = vm }.ShowDialog();

            if(vm.NeueSprache != null)
            {
                // The chosen code is stored under the setting that App reads as the language to
                // use after a restart.
                _mFactory.GlobalModel.SettingsProvider.SetSettingsValue(App.SETLANGUAGEAFTERRESTART, vm.NeueSprache.Code);
                // The language code is also written as the whole content of the active
                // translation file, which the next start reads before the settings; its folder is
                // made when missing. Without an entry assembly the path falls back to the working
                // directory.
                var activeTranslationPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty, "Translations", "active_translation.txt");
                Directory.CreateDirectory(Path.GetDirectoryName(activeTranslationPath));
                File.WriteAllText(activeTranslationPath, vm.NeueSprache.Code);
            }
        }

        /// <summary>
        /// Returns without action if the file dialog is cancelled. Because CheckFileExists is
        /// false, a name that does not exist is also passed on to the import view.
        /// </summary>
        private void OnVorlagenimport()
        {
            var dialogService = new OpenFileDialogService {Filter = Strings.General_FileFilter_Trainingsvorlage, AddExtension = false, CheckFileExists = false};
            if (!dialogService.ShowDialog()) return;

            new ImportWorkoutTemplatesView
            {
                DataContext = new ImportWorkoutTemplatesViewModel(_mFactory, dialogService.GetFullFileName())
            }.ShowDialog();
        }

        /// <summary>
        /// Opens the template export view as a modal dialog, built on the factory.
        /// </summary>
        private void OnVorlagenexport()
        {
            new ExportWorkoutTemplatesView
            {
                DataContext = new ExportWorkoutTemplatesViewModel(_mFactory)
            }.ShowDialog();
        }

        /// <summary>
        /// Filled through UpdateAthletsList. It is read by the tree build, by TermineLaden and by
        /// the double-click handler, so it must be set before TermineLaden first runs.
        /// </summary>
        public IReadOnlyCollection<AthletPersonData> AthletsList { get; private set; }
        private static IReadOnlyCollection<AthletPersonData> _staticAthletsList;
    }
}
