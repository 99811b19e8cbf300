/*
 * Backs the dialog that edits the training preferences of an athlete, or of a group when there is
 * no parent view model. The preferences cover the goal, the five category sliders, the weekly
 * rhythm with a category, load level, skills and devices per day, the value units, restrictions,
 * variation and level. The constructor loads the group configuration, then init fills the view
 * state in a fixed order; KatalogChanged derives the goal-specific lists that the weekday and
 * selection steps read afterwards. Fertig compares the dialog with the group settings, and
 * CreateAthletPreferenceSettings with TrainingsvorgabenToModel saves the athlete's own settings,
 * with a recalculated reference plan when one is needed. Named templates are JSON files kept in a
 * per-goal folder under the entry assembly's directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using MAT;
using Newtonsoft.Json;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Properties;
using ObraNex.MAT.Views;
using MessageBox = System.Windows.MessageBox;

namespace ObraNex.MAT.ViewModels
{
    partial class AthletTrainingSetupViewModel : ViewModelBase
    {
        /// <summary>
        /// Built once from a resource pattern and matched case-insensitively; CanVorlageSpeichern
        /// enables saving only when the typed name matches it.
        /// </summary>
        private readonly Regex _fileNameRegex;
        private AthletTrainingMainModel _athletTrMainModel;
        private TrainingSetupView _view;
        /// <summary>
        /// Parent training view model; it is null when the dialog edits a group configuration,
        /// which IsRealAthlete and Fertig rely on.
        /// </summary>
        private TrainingViewModel _parrentVM;
        private ConsoleReport _setupReport = null;

        /// <summary>
        /// Result flag exposed through UpdateKalender; init clears it and Fertig sets it from
        /// whether settings were saved.
        /// </summary>
        private bool _updateKalender;
        private bool _closeWaitIndicator;
        private string _dialogTitle;
        private string _lastTestDate;
        private bool _showWaitIndicator;
        private ObservableCollection<KatVertDisplContainer> _katSlider;
        private string _extraKatName;
        private string _katButtonString;
        private Visibility _extraKatVisibility;
        private ObservableCollection<IdStringContainer> _katalogList;
        private IdStringContainer _selectedKatalog;
        private ObservableCollection<IntStringContainer> _trainingLevelList;
        private IntStringContainer _selectedTrainingsLevel;

        private bool _autoPlan;
        private bool _isUseRefPlanEnabled;
        /// <summary>
        /// One-time latch for the Werteinheiten setter: after the user confirms the warning once,
        /// later changes go through without asking again.
        /// </summary>
        private bool _werteinheitenChanged;
        /// <summary>
        /// Base value units edited in the dialog and read by CreateAthletPreferenceSettings, the
        /// weekday texts and EffektiveWerteinheiten. Several methods assign this field directly so
        /// that the confirmation prompt in the property setter is not shown.
        /// </summary>
        private double _werteinheiten;
        /// <summary>
        /// Test adjustment taken from today's target values; it stays 0 in design mode because the
        /// constructor returns before setting it.
        /// </summary>
        private readonly double _trainingsanpassung;
        private bool _einSchrKnie;
        private bool _einSchrRuecken;
        private bool _useRefPlan;
        /// <summary>
        /// Extra category that the selected goal offers as the fifth slider; when it is null, the
        /// fifth slider is forced to 0 and ignored when the distribution is built.
        /// </summary>
        private Kategorien extraKategorie;
        /// <summary>
        /// Set to true by CreateAthletPreferenceSettings and newRefPlan whenever a change needs a
        /// new reference plan; only init resets it, so flags from several comparisons accumulate
        /// until then.
        /// </summary>
        private bool newRefplanRequired;
        private TEMCacheModel temCache;
        /// <summary>
        /// Goal definition of the selected catalog entry, set by KatalogChanged and
        /// CreateAthletPreferenceSettings; its ID names the template folder and enables the
        /// template commands.
        /// </summary>
        private ZielDefinition zielEinstellung;
        private int _maximalpuls;
        private IntAndName _selectedVariation;
        private bool _alleMotoriken;
        private bool _alleGeräte;
        /// <summary>
        /// Skills the selected goal allows, with names looked up in MotorikList and sorted by name;
        /// it stays null until KatalogChanged runs with a goal.
        /// </summary>
        private IReadOnlyCollection<IdAndName> _motorikenDesZiels;
        /// <summary>
        /// Device IDs the selected goal allows; when null, UpdateWeekDayListen and InitGeräte fall
        /// back to every device.
        /// </summary>
        private IReadOnlyCollection<Guid> _geräteDesZiels;
        private string _selectedVorlage;
        private string _vorlageName;
        /// <summary>
        /// Held as objects for the multi-select binding; CreateAthletPreferenceSettings casts each
        /// element to IdAndName, so only such items may be put here.
        /// </summary>
        private List<object> _selectedMotoriken;
        private List<object> _selectedGeräte;

        // für Gruppen und Standorte
        private TrainingsKonfigurationTab _gruppenEinstellungen;
        /// <summary>
        /// Group configuration converted into model form; it is the source for the group reset and
        /// the comparison base in Fertig.
        /// </summary>
        private AthletTrainingDataModel _gruppenTrainingDataModel;
        private bool _ignoreUpdateWeekDayListen;

        /// <summary>
        /// Outside design mode the constructor loads the group configuration, creates the commands,
        /// fills the dialog from the athlete's stored data and then lists the templates of the goal
        /// that init selected.
        /// </summary>
        public AthletTrainingSetupViewModel(AthletTrainingMainModel trainingMainModel, TrainingViewModel trainingViewModel, ConsoleReport workLog)
        {
            _fileNameRegex = new Regex(Properties.Resources.AthletTrainingSetupViewModel__fileNameRegex, RegexOptions.IgnoreCase);
            VorlagenList = new ObservableCollection<string>();
            Variations = new[]
            {
                new IntAndName(0, Strings.AthletTrainingSetupViewModel_Variation0)
                    {Comment = Strings.AthletTrainingSetupViewModel_Variation0_Beschreibung},
                new IntAndName(1, Strings.AthletTrainingSetupViewModel_Variation1)
                    {Comment = Strings.AthletTrainingSetupViewModel_Variation1_Beschreibung},
                new IntAndName(2, Strings.AthletTrainingSetupViewModel_Variation2)
                    {Comment = Strings.AthletTrainingSetupViewModel_Variation2_Beschreibung}
            };
            _dialogTitle = "";
            _lastTestDate = "";
            _katSlider = new ObservableCollection<KatVertDisplContainer>();
            _extraKatName = string.Empty;
            _katButtonString = string.Empty;
            _autoPlan = true;
            // Default of 3 units, kept when the stored settings are null because initKonfigData
            // then leaves the field untouched.
            _werteinheiten = 3.0;

            _athletTrMainModel = trainingMainModel;
            _parrentVM = trainingViewModel;
            _setupReport = workLog;

            // Sorted by name; the goal-specific skill lists built in KatalogChanged take their
            // display names from this list.
            MotorikList = trainingMainModel.CommonDataModel.MotorikDict.Select(x => new SelectableIdAndName(x.Key, x.Value)).OrderBy(x => x.Name).ToArray();
            GeräteList = trainingMainModel.CommonDataModel.GeraetDict.Select(x => new IdAndName(x.Key, x.Value)).OrderBy(x => x.Name).ToArray();
            // Seven day models, where index 0 is Monday and index 6 is Sunday, as the conversions
            // in initWeekDays and getWeekDays assume. Each one gets a delegate that reads the
            // current _katSlider field, so it still sees the collection after initKatVerteilung
            // replaces it.
            WeekDays = Enumerable.Range(1, 7).Select(x => new SetupDayViewModel(() => _katSlider)).ToArray();

            // The designer has no data, so loading and command creation are skipped, and the
            // commands stay null there.
            if(IsInDesignMode)
            {
                return;
            }

            _trainingsanpassung = trainingMainModel.GetSollVorgaben(DateTime.Now).TestAnpassung;

            // Gruppen bzw. Standorteinstellungen, welche von den persönlichen Einstellungen des Athleten gesetzt werden
            _gruppenEinstellungen = trainingMainModel.MFactory.GlobalModel.TrTDataProvider.getTrainingsKonfigurationByPersonID(_athletTrMainModel.AthletData.AthletPerson.SubGroupId);
            _gruppenTrainingDataModel = new AthletTrainingDataModel
            {
                KonfigurationsTab = _gruppenEinstellungen,
                CommonDataModel = AthletTrMainModel.CommonDataModel,
            };
            // Converts the stored configuration into the PreferenceSettings and distribution that
            // init and Fertig read.
            _gruppenTrainingDataModel.syncORMToModel();

            // The save and delete commands are re-evaluated through RaiseCanExecuteChanged
            // whenever the template name or the goal changes.
            VorlageSpeichernCommand = new DelegateCommand(OnVorlageSpeichern, CanVorlageSpeichern);
            VorlageLöschenCommand = new DelegateCommand(OnVorlageLöschen, CanVorlageLöschen);
            ResetRhythmusDetailsCommand = new DelegateCommand(OnResetRhythmusDetails);
            ResetAufGruppeneinstellungenCommand = new DelegateCommand(OnResetAufGruppeneinstellungen, CanResetAufGruppeneinstellungen);

            // init has to run before InitVorlagen, because init selects the goal whose ID decides
            // the template folder.
            init(trainingMainModel.AthletTrainingData);
            InitVorlagen();
        }

        /// <summary>
        /// Replaces the dialog values with the group configuration; nothing is stored until Fertig.
        /// The units are written to the field, so the confirmation prompt of the property setter is
        /// not shown.
        /// </summary>
        private void OnResetAufGruppeneinstellungen()
        {
            _werteinheiten = _gruppenEinstellungen.Werteinheiten;
            init(_gruppenTrainingDataModel);
        }

        private bool CanResetAufGruppeneinstellungen()
        {
            return _gruppenEinstellungen != null;
        }

        public DelegateCommand ResetAufGruppeneinstellungenCommand { get; }
        
        /// <summary>
        /// True for an athlete dialog; a group configuration dialog has no parent view model.
        /// </summary>
        public bool IsRealAthlete => _parrentVM != null;

        /// <summary>
        /// Clears category, load level and selections on every day and restores the default pattern
        /// of active days.
        /// </summary>
        private void OnResetRhythmusDetails()
        {
            foreach(var day in WeekDays)
            {
                day.Belastungsstufe = 0;
                day.SelectedKategorie = null;
                day.SelectedMotoriken = new List<object>();
                day.SelectedGeräte = new List<object>();
            }

            // Monday, Wednesday, Friday and Sunday are active, Tuesday and Thursday only when the
            // base units are above 0, and Saturday is off.
            WeekDays[0].State = true;
            WeekDays[1].State = _werteinheiten > 0;
            WeekDays[2].State = true;
            WeekDays[3].State = _werteinheiten > 0;
            WeekDays[4].State = true;
            WeekDays[5].State = false;
            WeekDays[6].State = true;
        }
        public DelegateCommand ResetRhythmusDetailsCommand { get; }

        /// <summary>
        /// Enabled only for a non-blank name, a goal with a non-empty ID and an existing file of
        /// that name in the goal's template folder.
        /// </summary>
        private bool CanVorlageLöschen()
        {
            if(string.IsNullOrWhiteSpace(_vorlageName) || zielEinstellung == null || zielEinstellung.ID == Guid.Empty)
            {
                return false;
            }

            // The folder is the entry assembly directory, then the preferences resource folder,
            // then the goal ID as text.
            var directory = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty;
            var targetDirectory = Path.Combine(directory, Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern_Preferences, (zielEinstellung?.ID ?? Guid.Empty).ToString());
            var fileName = Path.Combine(targetDirectory, _vorlageName + Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern__json);
            
            // nur aktiv ist, wenn die Datei existiert
            return File.Exists(fileName);
        }

        /// <summary>
        /// Deletes the template file with the typed name, if there is one, and removes that name
        /// from the list.
        /// </summary>
        private void OnVorlageLöschen()
        {
            var directory = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty;
            var targetDirectory = Path.Combine(directory, Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern_Preferences, (zielEinstellung?.ID ?? Guid.Empty).ToString());
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }
            var fileName = Path.Combine(targetDirectory, _vorlageName + Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern__json);
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            if (VorlagenList.Contains(_vorlageName))
            {
                VorlagenList.Remove(_vorlageName);
            }
        }

        /// <summary>
        /// Needs a non-blank name that matches the file name pattern and a goal with a non-empty
        /// ID; it does not check whether the file exists, so saving under an existing name
        /// overwrites that template.
        /// </summary>
        private bool CanVorlageSpeichern()
        {
            if (string.IsNullOrWhiteSpace(_vorlageName) || zielEinstellung == null || zielEinstellung.ID == Guid.Empty)
            {
                return false;
            }

            return _fileNameRegex.IsMatch(_vorlageName);
        }

        /// <summary>
        /// Writes the current dialog state to a template file named after VorlageName in the folder
        /// of the selected goal.
        /// </summary>
        private void OnVorlageSpeichern()
        {
            var directory = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty;
            var targetDirectory = Path.Combine(directory, Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern_Preferences, (zielEinstellung?.ID ?? Guid.Empty).ToString());
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            // The athlete's stored settings are the base, so anything the dialog does not edit is
            // taken from them. The change flag is discarded, but the call still refreshes
            // zielEinstellung and can set newRefplanRequired.
            var (settings, katVerteilung) = CreateAthletPreferenceSettings(_athletTrMainModel.AthletTrainingData.PreferenceSettings, out var _, _athletTrMainModel.AthletTrainingData.PreferenceKatVerteilung);

            // Wrapped in a data model so that syncModelToORM fills the KonfigurationsTab that the
            // export service expects.
            var lta = new AthletTrainingDataModel { PreferenceSettings = settings, PreferenceKatVerteilung = katVerteilung };
            lta.syncModelToORM();

            // VorlageName nicht nötig, da FileName verwendet wird
            var exportConfig = ExportService.CreateExportTrainingConfiguration(lta.KonfigurationsTab, null);
            // WriteAllText replaces any file with the same name; the JSON is written indented.
            File.WriteAllText(Path.Combine(targetDirectory, _vorlageName + Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern__json), JsonConvert.SerializeObject(exportConfig, Formatting.Indented));

            // A name is listed only once, so overwriting an existing template leaves the list
            // unchanged.
            if (!VorlagenList.Contains(_vorlageName))
            {
                VorlagenList.Add(_vorlageName);
            }
        }

        public ObservableCollection<string> VorlagenList { get; }

        /// <summary>
        /// Same folder as the save and delete methods use; before any goal is set, the Guid.Empty
        /// text is used as the folder name.
        /// </summary>
        private string VorlagenVerzeichnis => Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty,
            Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern_Preferences, (zielEinstellung?.ID ?? Guid.Empty).ToString());

        /// <summary>
        /// Lists the settings templates saved for the selected goal.
        /// </summary>
        private void InitVorlagen()
        {
            // A goal without saved templates has no folder, so the list stays as it is.
            if (!Directory.Exists(VorlagenVerzeichnis))
                return;

            var suffix = Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern__json;
            // Files are taken in sorted path order, so the names appear sorted.
            foreach (var file in Directory.EnumerateFiles(VorlagenVerzeichnis, "*" + suffix).OrderBy(x => x))
            {
                var name = Path.GetFileName(file);
                // Removes the suffix from the file name, so a file named "Base" followed by the
                // suffix is listed as "Base".
                name = name.Substring(0, name.Length - suffix.Length);
                if (!VorlagenList.Contains(name))
                    VorlagenList.Add(name);
            }
        }

        /// <summary>
        /// Loads a saved settings template into the dialog, the same way the group settings are
        /// taken over; nothing is stored until the dialog is confirmed.
        /// </summary>
        private void VorlageLaden(string name)
        {
            var fileName = Path.Combine(VorlagenVerzeichnis, name + Properties.Resources.AthletTrainingSetupViewModel_OnVorlageSpeichern__json);
            if (!File.Exists(fileName))
                return;

            // The file goes through the import service together with the athlete's ID and is then
            // converted the same way as the group configuration in the constructor.
            var konfiguration = ImportService.ReadExportTrainingConfiguration(_athletTrMainModel.AthletId,
                JsonConvert.DeserializeObject<ExportTrainingConfiguration>(File.ReadAllText(fileName)));
            var vorlage = new AthletTrainingDataModel
            {
                KonfigurationsTab = konfiguration,
                CommonDataModel = _athletTrMainModel.CommonDataModel,
            };
            vorlage.syncORMToModel();
            // Written to the field so that loading a template does not raise the confirmation
            // prompt.
            _werteinheiten = konfiguration.Werteinheiten;
            init(vorlage);
        }

        public string SelectedVorlage
        {
            get => _selectedVorlage;
            set
            {
                // Loads only when the selection really changes and is not blank, so choosing the
                // same template again does not reload it.
                if(SetValue(ref _selectedVorlage, value, nameof(SelectedVorlage)))
                {
                    if(!string.IsNullOrWhiteSpace(value))
                    {
                        VorlageLaden(_selectedVorlage);
                    }
                }
            }
        }

        public string VorlageName
        {
            get => _vorlageName;
            set
            {
                // Both template commands depend on the name, so their enabled state is refreshed
                // on every change.
                if(SetValue(ref _vorlageName, value, nameof(VorlageName)))
                {
                    VorlageSpeichernCommand.RaiseCanExecuteChanged();
                    VorlageLöschenCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand VorlageSpeichernCommand { get; }
        public DelegateCommand VorlageLöschenCommand { get; }

        /// <summary>
        /// Called when the overall skill or device selection changes, so that every day gets fresh
        /// choice lists.
        /// </summary>
        private void UpdateWeekdaySelection()
        {
            foreach(var day in WeekDays)
            {
                UpdateWeekDayListen(day, true); // true: alle WeekDays die diese gleichen ID haben
            }
        }

        public IReadOnlyCollection<IntAndName> Variations { get; }

        public IntAndName SelectedVariation
        {
            get => _selectedVariation;
            set
            {
                _ = SetValue(ref _selectedVariation, value, nameof(SelectedVariation));
            }
        }

        public int Maximalpuls
        {
            get => _maximalpuls;
            set
            {
                _ = SetValue(ref _maximalpuls, value, nameof(Maximalpuls));
            }
        }

        public AthletTrainingMainModel AthletTrMainModel => _athletTrMainModel;

        public TrainingSetupView View
        {
            get => _view;
            set => _view = value;
        }

        public TrainingViewModel ParrentVM
        {
            get => _parrentVM;
            set => _parrentVM = value;
        }

        public ConsoleReport SetupReport
        {
            get => _setupReport;
            set => _setupReport = value;
        }


        public bool UpdateKalender
        {
            get => _updateKalender;
            set => _updateKalender = value;
        }

        public bool CloseWaitIndicator
        {
            get => _closeWaitIndicator;
            set => _closeWaitIndicator = value;
        }

        public string DialogTitle
        {
            get => _dialogTitle;
            set => SetValue(ref _dialogTitle, value, nameof(DialogTitle));
        }

        public string LastTestDate
        {
            get => _lastTestDate;
            set => SetValue(ref _lastTestDate, value, nameof(LastTestDate));
        }

        public bool ShowWaitIndicator
        {
            get => _showWaitIndicator;
            set => SetValue(ref _showWaitIndicator, value, nameof(ShowWaitIndicator));
        }
       
        /// <summary>
        /// Five sliders in fixed order: the four fixed categories, then the goal's extra category.
        /// Several methods index them by position 0 to 4.
        /// </summary>
        public ObservableCollection<KatVertDisplContainer> KatSlider
        {
            get => _katSlider;
            set => SetValue(ref _katSlider, value, nameof(KatSlider));
        }

        public string ExtraKatName
        {
            get => _extraKatName;
            set => SetValue(ref _extraKatName, value, nameof(ExtraKatName));
        }

        public string KatButtonString
        {
            get => _katButtonString;
            set => SetValue(ref _katButtonString, value, nameof(KatButtonString));
        }

        public Visibility ExtraKatVisibility
        {
            get => _extraKatVisibility;
            set => SetValue(ref _extraKatVisibility, value, nameof(ExtraKatVisibility));
        }
        public ObservableCollection<IdStringContainer> KatalogList
        {
            get => _katalogList;
            set => SetValue(ref _katalogList, value, nameof(KatalogList));
        }

        /// <summary>
        /// Runs only on a real change: the goal-dependent lists are rebuilt and the template list
        /// is reloaded from the new goal's folder.
        /// </summary>
        public IdStringContainer SelectedKatalog
        {
            get => _selectedKatalog;
            set
            {
                if (SetValue(ref _selectedKatalog, value, nameof(SelectedKatalog)))
                {
                    KatalogChanged();
                    //Vorlagomat: bei Namenswechsel des Ziels sollen die bereits verfügbaren Definitionen nicht 'verloren gehen'
                    VorlagenList.Clear();
                    InitVorlagen();
                }
            }
        }

        public ObservableCollection<IntStringContainer> TrainingLevelList
        {
            get => _trainingLevelList;
            set => SetValue(ref _trainingLevelList, value, nameof(TrainingLevelList));
        }
        public IntStringContainer SelectedTrainingsLevel
        {
            get => _selectedTrainingsLevel;
            set => SetValue(ref _selectedTrainingsLevel, value, nameof(SelectedTrainingsLevel));
        }

        /// <summary>
        /// The field is cleared before the property, so the property assignment finds no change and
        /// raises no notification; the current selection is kept.
        /// </summary>
        public IReadOnlyCollection<IdAndName> MotorikenDesZiels
        {
            get => _motorikenDesZiels;
            set
            {
                _ = SetValue(ref _motorikenDesZiels, value, nameof(MotorikenDesZiels));
                _alleMotoriken = false;
                AlleMotoriken = false;
            }
        }

        public IReadOnlyCollection<SelectableIdAndName> MotorikList { get; }

        /// <summary>
        /// Turning it on selects every skill of the goal; turning it off leaves the selection as it
        /// is.
        /// </summary>
        public bool AlleMotoriken
        {
            get => _alleMotoriken;
            set
            {
                if (SetValue(ref _alleMotoriken, value, nameof(AlleMotoriken)))
                {
                    if (value)
                    {
                        SelectedMotoriken = MotorikenDesZiels.Cast<object>().ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Each new list refreshes the day lists, and a size different from the goal's skill count
        /// clears the all flag. This reads _motorikenDesZiels.Count, so KatalogChanged must have
        /// set that list first.
        /// </summary>
        public List<object> SelectedMotoriken
        {
            get => _selectedMotoriken;
            set
            {
                if (SetValue(ref _selectedMotoriken, value, nameof(SelectedMotoriken)))
                {
                    UpdateWeekdaySelection();
                    if (_selectedMotoriken.Count != _motorikenDesZiels.Count)
                    {
                        AlleMotoriken = false;
                    }
                }
            }
        }

        public IReadOnlyCollection<IdAndName> GeräteList { get; }

        /// <summary>
        /// On selects every device; off falls back to the goal's devices, so unchecking does not
        /// empty the selection. The off case reads _geräteDesZiels.
        /// </summary>
        public bool AlleGeräte
        {
            get => _alleGeräte;
            set
            {
                if (SetValue(ref _alleGeräte, value, nameof(AlleGeräte)))
                {
                    if (value)
                    {
                        SelectedGeräte = GeräteList.Cast<object>().ToList();
                    }
                    else
                    {
                        SelectedGeräte = GeräteList.Where(x => _geräteDesZiels.Contains(x.ID)).Cast<object>().ToList();
                    }
                }
            }
        }

        /// <summary>
        /// For a partial selection the all flag is cleared on the field and only the notification
        /// is raised, so the fallback in the AlleGeräte setter does not run and overwrite the new
        /// selection.
        /// </summary>
        public List<object> SelectedGeräte
        {
            get => _selectedGeräte;
            set
            {
                if (SetValue(ref _selectedGeräte, value, nameof(SelectedGeräte)))
                {
                    UpdateWeekdaySelection();
                    if(_selectedGeräte.Count != GeräteList.Count)
                    {
                        _alleGeräte = false;
                        base.RaisePropertyChanged(() => AlleGeräte);
                    }
                }
            }
        }

        /// <summary>
        /// Always sets UseRefPlan to the same value and enables the reference plan checkbox only
        /// while automatic planning is off; this runs even when the value is unchanged.
        /// </summary>
        public bool AutoPlan
        {
            get => _autoPlan;
            set
            {
                _autoPlan = value;
                UseRefPlan = value;
                IsUseRefPlanEnabled = value ? false : true;
                base.RaisePropertyChanged(() => AutoPlan);
            }
        }

        public bool IsUseRefPlanEnabled
        {
            get => _isUseRefPlanEnabled;
            set => SetValue(ref _isUseRefPlanEnabled, value, nameof(IsUseRefPlanEnabled));
        }

        /// <summary>
        /// Changing the base units asks for confirmation once. Before that, changes of 0.1 or less
        /// are dropped: from 3.0, a value of 3.05 is ignored and 3.5 shows the prompt. Declining
        /// keeps the old value; after Yes, every later change is accepted without asking.
        /// </summary>
        public double Werteinheiten
        {
            get => _werteinheiten;
            set
            {
                if (!_werteinheitenChanged)
                {
                    if(Math.Abs(value - _werteinheiten) > 0.1)
                    {
                        if(MessageBox.Show(Strings.AthletTrainingSetupViewModel_WerteinheitenChanged_Content, Strings.AthletTrainingSetupViewModel_WerteinheitenChanged_Caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            _werteinheitenChanged = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
               
                // A real change rewrites the unit text of each day and refreshes the effective
                // units.
                if(SetValue(ref _werteinheiten, value, nameof(Werteinheiten)))
                {
                    UpdateWeekDaysWerteinheiten();
                    base.RaisePropertyChanged(() => EffektiveWerteinheiten);
                }
            }
        }

        /// <summary>
        /// The units are clamped to the range 1 to 5 and then scaled by the test adjustment divided
        /// by 200. Example: 3 units with an adjustment of 10 give 3 × 1.05 = 3.15; 7 units are
        /// clamped to 5 first.
        /// </summary>
        public double EffektiveWerteinheiten => Math.Max(1, Math.Min(5, _werteinheiten)) * (1 + _trainingsanpassung / 200);

        public string Testanpassung => string.Format(Strings.AthletTrainingSetupViewModel_Testanpassung, _trainingsanpassung);

        public bool EinSchrKnie
        {
            get => _einSchrKnie;
            set => SetValue(ref _einSchrKnie, value, nameof(EinSchrKnie));
        }

        public bool EinSchrRuecken
        {
            get => _einSchrRuecken;
            set => SetValue(ref _einSchrRuecken, value, nameof(EinSchrRuecken));
        }

        public bool UseRefPlan
        {
            get => _useRefPlan;
            set => SetValue(ref _useRefPlan, value, nameof(UseRefPlan));
        }

        /// <summary>
        /// Seven entries fixed at construction, with Monday at index 0.
        /// </summary>
        public IReadOnlyList<SetupDayViewModel> WeekDays { get; }


        /// <summary>
        /// Fills the dialog from a data model in a fixed order; a null model or null settings leave
        /// most fields at their current values. Used at construction, for the group reset and when
        /// a template is loaded.
        /// </summary>
        private void init(AthletTrainingDataModel athletTrainingDataModel)
        {
            // Daten aus AthletTrainingMainModel, bzw. AthletTrainingDataModel initial in View-Variablen schieben
            _updateKalender = false;
            newRefplanRequired = false;     // wird in CreateAthletPreferenceSettings auf true gesetzt, wenn eine Änderung der Parameter des ReferenzPlans nötig ist.
            if (_athletTrMainModel == null)
            { // bei Entwurfs-Schießbude sofort raus
                return;
            }
            temCache = _athletTrMainModel.TEMCache;
            if (IsRealAthlete)
            {
                if (_athletTrMainModel.AthletData?.AthletPerson != null)
                {
                    DialogTitle = string.Format(Strings.AthletTrainingSetupViewModel_Title, _athletTrMainModel.AthletData.AthletPerson.LastName, _athletTrMainModel.AthletData.AthletPerson.FirstName);
                    LastTestDate = _athletTrMainModel.AthletData.AthletPerson.LastTestDate;
                }   
            }
            else
            {
                DialogTitle = Strings.AthletTrainingSetupViewModel_Groupconfig;
            }

            // The order matters: KatalogChanged needs the slider collection that initKatVerteilung
            // builds, and the weekday, skill and device steps read the goal lists that
            // KatalogChanged builds.
            initKonfigData(athletTrainingDataModel?.PreferenceSettings);
            initComboBoxTexte(athletTrainingDataModel?.PreferenceSettings);
            initKatalogList(athletTrainingDataModel?.PreferenceSettings);
            initKatVerteilung(athletTrainingDataModel?.PreferenceKatVerteilung);
            // KatalogChanged overwrites the sliders with the goal's default shares.
            KatalogChanged();

            // nach KatalogChanged und bevor initWeekDays erneut ausgeführt wird
            initKatVerteilung(athletTrainingDataModel?.PreferenceKatVerteilung);

            initWeekDays(athletTrainingDataModel?.PreferenceSettings);
            InitMotoriken(athletTrainingDataModel?.PreferenceSettings);
            InitGeräte(athletTrainingDataModel?.PreferenceSettings);
            // Normalizes the sliders to a sum of 100 and updates the text of the correction
            // button.
            updateViewModel();

            // After init, a change of a day's load level or active state updates the unit texts,
            // and a change of its category updates its choice lists.
            foreach (SetupDayViewModel wd in WeekDays)
            {
                wd.PropertyChanged += CheckForBelastungsstufeOrStateOrSelectedKategorieChanged;
            }
        }

        /// <summary>
        /// Copies the simple settings. The knee and back flags and the units go straight to their
        /// fields, so no prompt or notification runs for them. AutoPlan is set before UseRefPlan,
        /// so whether a stored reference plan exists decides the final value of UseRefPlan.
        /// </summary>
        private void initKonfigData(AthletPreferenceSettings athletPreferenceSettings)
        {
            if (athletPreferenceSettings == null)
            {
                return;
            }
            _einSchrKnie = athletPreferenceSettings.EinschraenkungKnie;
            _einSchrRuecken = athletPreferenceSettings.EinschraenkungRuecken;
            Maximalpuls = athletPreferenceSettings.Maximalpuls;
            _werteinheiten = athletPreferenceSettings.BasisWertEinheiten;
            AutoPlan = athletPreferenceSettings.AutoPlan;
            UseRefPlan = athletPreferenceSettings.ReferencePlan != null;
        }

        /// <summary>
        /// Applies the active days first, then the devices, skills, category and load level of each
        /// day, each matched by position against the stored per-day lists.
        /// </summary>
        private void initWeekDays(AthletPreferenceSettings athletPreferenceSettings)
        {
            if(athletPreferenceSettings?.TrainingDays != null)
            {
                foreach(DayOfWeek d in Enumerable.Range(0, 7).Cast<DayOfWeek>())
                {
                    // DayOfWeek counts from Sunday as 0; adding 6 modulo 7 maps Monday (1) to
                    // index 0 and Sunday (0) to index 6.
                    WeekDays[((int)d + 6) % 7].State = athletPreferenceSettings.TrainingDays.Contains(d);
                }
            }
            else
            {
                WeekDays[0].State = true; // Montag
                WeekDays[1].State = false; // Dienstag - Grundsätzlich ein freier Tag
                WeekDays[2].State = true; // Mittwoch. Der Vollständigkeit halber in Code.
                WeekDays[3].State = false; // Donnerstag - Grundsätzlich ein freier Tag
                WeekDays[4].State = true; // Freitag. Der Vollständigkeit halber in Code.
                WeekDays[5].State = true; // Samstag. Der Vollständigkeit halber in Code.
                WeekDays[6].State = false; // Sonntag - Grundsätzlich ein freier Tag
            }

            // The lists are built before the stored selections are matched, because matching
            // filters against what each day offers.
            foreach (var day in WeekDays)
            {
                UpdateWeekDayListen(day, false);
            }

            #region Matching

            if (athletPreferenceSettings?.TrainingDaysGeräte != null)
            {
                // Zip stops at the shorter sequence, so a stored list with fewer than seven
                // entries leaves the later days untouched. Guid.Empty entries match nothing, so a
                // stored "no restriction" becomes an empty selection.
                foreach(var pair in WeekDays.Zip(athletPreferenceSettings.TrainingDaysGeräte, (weekDay, gerät) => (weekDay, gerät)))
                {
                    pair.weekDay.SelectedGeräte = pair.weekDay.Geräte.Where(x => pair.gerät.Any(y => y != Guid.Empty && y == x.ID)).Cast<object>().ToList();
                }
            }
            else
            {
                foreach (var day in WeekDays)
                {
                    day.SelectedGeräte = new List<object>();
                }
            }

            if (athletPreferenceSettings?.TrainingDaysMotoriken != null)
            {
                foreach (var pair in WeekDays.Zip(athletPreferenceSettings.TrainingDaysMotoriken, (weekDay, motorik) => (weekDay, motorik)))
                {
                    pair.weekDay.SelectedMotoriken = pair.weekDay.Motoriken.Where(x => pair.motorik.Any(y => y != Guid.Empty && y == x.ID)).Cast<object>().ToList();
                }
            }
            else
            {
                foreach (var day in WeekDays)
                {
                    day.SelectedMotoriken = new List<object>();
                }
            }

            if (athletPreferenceSettings?.TrainingDaysKategorien != null)
            {
                foreach (var pair in WeekDays.Zip(athletPreferenceSettings.TrainingDaysKategorien, (weekDay, kategorie) => (weekDay, kategorie)))
                {
                    // A missing list, an empty list or any Guid.Empty entry gives no category;
                    // otherwise the first stored ID is looked up, and an ID the day does not offer
                    // also gives null.
                    pair.weekDay.SelectedKategorie = pair.kategorie == null || pair.kategorie.Any(x => x == Guid.Empty) || !pair.kategorie.Any()
                        ? null
                        : pair.weekDay.Kategorien.FirstOrDefault(x => x.ID == pair.kategorie.First());
                }
            }
            else
            {
                foreach (var day in WeekDays)
                {
                    day.SelectedKategorie = null;
                }
            }

            if (athletPreferenceSettings?.TrainingDaysBelastungsstufen != null)
            {
                foreach (var pair in WeekDays.Zip(athletPreferenceSettings.TrainingDaysBelastungsstufen, (weekDay, belastungsstufe) => (weekDay, belastungsstufe)))
                {
                    pair.weekDay.Belastungsstufe = pair.belastungsstufe;
                }
            }
            else
            {
                foreach (var day in WeekDays)
                {
                    day.Belastungsstufe = 0;
                }
            }
            #endregion

            // Recalculated once, after all load levels and active states are in place.
            UpdateWeekDaysWerteinheiten();
        }

        /// <summary>
        /// Handler on each day: load level and active state change how the units are split, and a
        /// new category changes which skills that day and the days sharing its category offer.
        /// </summary>
        private void CheckForBelastungsstufeOrStateOrSelectedKategorieChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Belastungsstufe" || e.PropertyName == "State")
            {
                UpdateWeekDaysWerteinheiten();
            }
            else if(e.PropertyName == "SelectedKategorie")
            {
                UpdateWeekDayListen((SetupDayViewModel)sender, true); // true: alle WeekDays die diese gleichen ID haben
            }
        }

        private void UpdateWeekDaysWerteinheiten()
        {
            // Inactive days and days with load level 0 get the zero-load text and no share of the
            // units.
            foreach(var day in WeekDays.Where(x => !x.State || x.Belastungsstufe == 0))
            {
                day.WerteinheitenText = Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung0;
            }

            // Indexed by load level, so levels are expected in the range 0 to 3; index 0 is never
            // read because level-0 days are filtered out below.
            var werteinheitenTexte = new[]
            {
                string.Empty,
                Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung1,
                Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung2,
                Strings.AthletTrainingSetupViewModel_WeekDayDetail_Belastung3
            };

            var days = WeekDays.Where(x => x.State && x.Belastungsstufe > 0).ToArray();
            // With no active day that has a load level there is nothing to split.
            if (!days.Any()) { return; }
            // Only active days reach this point, so the State check keeps every level; the Zip
            // below pairs each day with the factor at the same position.
            var faktoren = AthletPreferenceSettings.GetTrainingWEPrecentPerDay(days.Select(x => x.State ? x.Belastungsstufe : 0).ToArray());
            foreach(var item in days.Zip(faktoren, (a, b) => (a, b)))
            {
                // The text shows the level name and the base units times the day's factor; for
                // example, 3 units with a factor of 0.25 show 0.75.
                item.a.WerteinheitenText = string.Format(Properties.Resources.AthletTrainingSetupViewModel_WeekDayDetail_Werteinheiten, werteinheitenTexte[item.a.Belastungsstufe], _werteinheiten * item.b);
            }
        }

        /// <summary>
        /// Out-of-range stored values are clamped and written back into the settings object. For
        /// example, a variance of 5 becomes 2, the last index of Variations.
        /// </summary>
        /// <summary>
        /// Offers every goal; the athlete's goal is selected, else the first one. The field is set
        /// directly, init runs KatalogChanged afterwards.
        /// </summary>
        private void initKatalogList(AthletPreferenceSettings athletPreferenceSettings)
        {
            _katalogList = new ObservableCollection<IdStringContainer>(_athletTrMainModel.CommonDataModel.ZielDefinitionDict.Values
                .OrderBy(x => x.Name).Select(x => new IdStringContainer { ID = x.ID, Name = x.Name }));
            // An empty goal dictionary leaves the selection null, so KatalogChanged returns early
            // and the goal lists stay unset.
            _selectedKatalog = _katalogList.FirstOrDefault(x => x.ID == athletPreferenceSettings?.Ziel?.ID) ?? _katalogList.FirstOrDefault();
            RaisePropertiesChanged(nameof(KatalogList), nameof(SelectedKatalog));
        }

        /// <summary>
        /// Builds the choice lists of a day: every category, the goal's motor skills (narrowed to
        /// the day's category) and the goal's devices. With alleGleichen the days sharing the day's
        /// category get the same lists.
        /// </summary>
        private void UpdateWeekDayListen(SetupDayViewModel day, bool alleGleichen)
        {
            // A day without a category counts as the Guid.Empty group: its skills are not
            // narrowed, and with alleGleichen all days without a category are updated together.
            var kategorieID = day.SelectedKategorie?.ID ?? Guid.Empty;
            var motoriken = (IReadOnlyCollection<IdAndName>)_motorikenDesZiels ?? Array.Empty<IdAndName>();
            if (kategorieID != Guid.Empty)
            {
                // Only the goal's skills that the category allows remain; for example, goal skills
                // A, B, C and category skills B, C, D leave B and C.
                var verfügbar = _athletTrMainModel.MFactory.GlobalModel.TrTDataProvider.VerfügbareMotorikenEinerKategorie(kategorieID);
                motoriken = motoriken.Where(x => verfügbar.Contains(x.ID)).ToArray();
            }
            var geräte = _geräteDesZiels == null ? GeräteList : GeräteList.Where(x => _geräteDesZiels.Contains(x.ID)).ToArray();

            foreach (var tag in alleGleichen ? WeekDays.Where(x => (x.SelectedKategorie?.ID ?? Guid.Empty) == kategorieID) : new[] { day })
            {
                // The category list is built only once per day and kept after that.
                tag.Kategorien ??= _athletTrMainModel.CommonDataModel.KategorieNameDict.Select(x => new SelectableIdAndName(x.Key, x.Value)).OrderBy(x => x.Name).ToArray();
                tag.Motoriken = motoriken;
                tag.Geräte = geräte;
                // Existing selections are kept even when an item is no longer offered; only a null
                // selection is replaced.
                tag.SelectedMotoriken = tag.SelectedMotoriken ?? new List<object>();
            }
        }

        /// <summary>
        /// Builds the three level entries in fixed order, then picks the variation and the level
        /// from the settings, clamping the stored values first.
        /// </summary>
        private void initComboBoxTexte(AthletPreferenceSettings athletPreferenceSettings)
        {
            _trainingLevelList = new ObservableCollection<IntStringContainer>();
            IntStringContainer isc = new IntStringContainer() { Nr = (int)TrainingLevel.TL_Anfänger, Name = Strings.AthletTrainingSetupViewModel_Level_Anfänger };
            _trainingLevelList.Add(isc);
            isc = new IntStringContainer() { Nr = (int)TrainingLevel.TL_Fortgeschritten, Name = Strings.AthletTrainingSetupViewModel_Level_Fortgeschritten };
            _trainingLevelList.Add(isc);
            isc = new IntStringContainer() { Nr = (int)TrainingLevel.TL_unbekannt, Name = Strings.AthletTrainingSetupViewModel_Level_Unbekannt };
            _trainingLevelList.Add(isc);
            base.RaisePropertyChanged(() => TrainingLevelList);

            if (athletPreferenceSettings == null)
            {
                SelectedVariation = Variations.First();
                SelectedTrainingsLevel = _trainingLevelList[0];
            }
            else
            {
                var _t = athletPreferenceSettings.UebungsVarianz;
                if (_t < 0) { _t = 0; }
                if (_t > (Variations.Count() - 1)) { _t = (Variations.Count() - 1); }
                athletPreferenceSettings.UebungsVarianz = _t;
                var _selectedVariation = Variations.FirstOrDefault(x => x.ID == _t);
                SelectedVariation = _selectedVariation ?? Variations.First();
                _t = athletPreferenceSettings.TrainingsLevel;
                if (_t < 0) { _t = 0; }
                if (_t > 2) { _t = 2; }
                athletPreferenceSettings.TrainingsLevel = _t;
                // The level is picked by list position: a stored 0 picks the first entry and 2 the
                // third, whatever enum value their Nr holds.
                SelectedTrainingsLevel = _trainingLevelList[_t];
            }
        }

        /// <summary>
        /// Returns every non-null goal definition as a new container in dictionary order, without
        /// sorting; a missing model or dictionary gives an empty list.
        /// </summary>
        public List<IdStringContainer> getCatalogList()
        {
            var idSCList = new List<IdStringContainer>();
            IdStringContainer elem = null;
            if (_athletTrMainModel == null || _athletTrMainModel.CommonDataModel == null || _athletTrMainModel.CommonDataModel.ZielDefinitionDict == null)
            {
                return idSCList;
            }

            foreach (var it in _athletTrMainModel.CommonDataModel.ZielDefinitionDict.Values)
            {
                if (it != null)
                {
                    elem = new IdStringContainer();
                    elem.ID = it.ID;
                    elem.Name = it.Name;
                    idSCList.Add(elem);
                }
            }
            return idSCList;
        }

        /// <summary>
        /// Stored shares are fractions and become slider percentages, each with a range of ±50
        /// around its value; for example, 0.25 gives 25 with a range of -25 to 75. Without stored
        /// data the default token is used.
        /// </summary>
        private void initKatVerteilung(LineToken preferenceKatVerteilung)
        {
            LineToken ltVert = preferenceKatVerteilung ?? LineToken.CreateDefault();
            ltVert.Normalize();

            ObservableCollection<KatVertDisplContainer> bubi = new ObservableCollection<KatVertDisplContainer>();
            KatVertDisplContainer katContainer = new KatVertDisplContainer();

            // Kraft
            if (ltVert.Anteile.ContainsKey(Guid.Parse("86537AA1-05F7-43A9-9200-6516A2B502E2")))
            {
                katContainer.Current = ltVert.Anteile[Guid.Parse("86537AA1-05F7-43A9-9200-6516A2B502E2")] * 100;
            }
            else
            {
                katContainer.Current = 0;
            }
            katContainer.RangeBottom = katContainer.Current - 50;
            katContainer.RangeTop = katContainer.Current + 50;
            katContainer.WasZero = (katContainer.Current == 0);
            bubi.Add(katContainer);

            // Kraftausdauer
            katContainer = new KatVertDisplContainer();
            if (ltVert.Anteile.ContainsKey(Guid.Parse("3716A76C-140B-46A7-B694-0AE031708BC0")))
            {
                katContainer.Current = ltVert.Anteile[Guid.Parse("3716A76C-140B-46A7-B694-0AE031708BC0")] * 100;
            }
            else
            {
                katContainer.Current = 0;
            }
            katContainer.RangeBottom = katContainer.Current - 50;
            katContainer.RangeTop = katContainer.Current + 50;
            katContainer.WasZero = (katContainer.Current == 0);
            bubi.Add(katContainer);

            // Ausdauer
            katContainer = new KatVertDisplContainer();
            if (ltVert.Anteile.ContainsKey(Guid.Parse("484DFD93-32E9-47A9-BD49-8B21B5F143C0")))
            {
                katContainer.Current = ltVert.Anteile[Guid.Parse("484DFD93-32E9-47A9-BD49-8B21B5F143C0")] * 100;
            }
            else
            {
                katContainer.Current = 0;
            }
            katContainer.RangeBottom = katContainer.Current - 50;
            katContainer.RangeTop = katContainer.Current + 50;
            katContainer.WasZero = (katContainer.Current == 0);
            bubi.Add(katContainer);

            // Agility
            katContainer = new KatVertDisplContainer();
            if (ltVert.Anteile.ContainsKey(Guid.Parse("5C3D2806-BC0B-416B-9628-7D9431F2FC0F")))
            {
                katContainer.Current = ltVert.Anteile[Guid.Parse("5C3D2806-BC0B-416B-9628-7D9431F2FC0F")] * 100;
            }
            else
            {
                katContainer.Current = 0;
            }
            katContainer.RangeBottom = katContainer.Current - 50;
            katContainer.RangeTop = katContainer.Current + 50;
            katContainer.WasZero = (katContainer.Current == 0);
            bubi.Add(katContainer);

            // Extra
            katContainer = new KatVertDisplContainer();
            // The fifth slider reads the extra share only after KatalogChanged has set
            // extraKategorie; otherwise it is 0 with a range of 0 to 50.
            if (extraKategorie != null)
            {
                var extraID = extraKategorie.ID;
                if (ltVert.Anteile.ContainsKey(extraID))
                {
                    katContainer.Current = ltVert.Anteile[extraID] * 100;
                }
                else
                {
                    katContainer.Current = 0;
                }
                katContainer.RangeBottom = katContainer.Current - 50;
                katContainer.RangeTop = katContainer.Current + 50;
                katContainer.WasZero = (katContainer.Current == 0);
            }
            else
            {
                katContainer = new KatVertDisplContainer { Current = 0, RangeBottom = 0, RangeTop = 50 };
            }
            bubi.Add(katContainer);

            // Replacing the collection notifies the view; the days read it through the delegate
            // they got at construction.
            KatSlider = bubi;
        }

        /// <summary>
        /// Starts from the goal's devices or, without a goal, from all devices. Stored device IDs
        /// take over when there are any, so an empty stored list means the default.
        /// </summary>
        private void InitGeräte(AthletPreferenceSettings athletPreferenceSettings)
        {
            var geräteIDs = _geräteDesZiels?? new HashSet<Guid>(GeräteList.Select(x => x.ID));
            if (athletPreferenceSettings?.GeräteIDs?.Any() == true)
            {
                geräteIDs = new HashSet<Guid>(athletPreferenceSettings.GeräteIDs);
            }
            
            SelectedGeräte = GeräteList.Where(x => geräteIDs.Contains(x.ID)).Cast<object>().ToList();
            // This is true only when every device in GeräteList is selected.
            AlleGeräte = SelectedGeräte.Count >= GeräteList.Count;
        }

        /// <summary>
        /// Same pattern as InitGeräte for skills, but with no fallback list: _motorikenDesZiels
        /// must already be set by KatalogChanged.
        /// </summary>
        private void InitMotoriken(AthletPreferenceSettings athletPreferenceSettings)
        {
            var motorikIDs = new HashSet<Guid>(_motorikenDesZiels.Select(x => x.ID));
            if (athletPreferenceSettings?.MotorikIDs?.Any() == true)
            {
                motorikIDs = new HashSet<Guid>(athletPreferenceSettings.MotorikIDs);
            }
            SelectedMotoriken = _motorikenDesZiels.Where(x => motorikIDs.Contains(x.ID)).Cast<object>().ToList();
            AlleMotoriken = SelectedMotoriken.Count >= _motorikenDesZiels.Count;
        }

        /// <summary>
        /// Normalizes the sliders and updates the button text; the change result is not used here.
        /// </summary>
        private void updateViewModel()
        {
            bool changeOccurred = correctKatVerteilungSum();

            updateKatButtonString();
        }

        /// <summary>
        /// Scales the sliders to a sum of 100 and rounds each one to a whole number. Example: 30,
        /// 30, 30, 30, 0 (sum 120) become 25 each. Rounding can miss 100: three equal sliders
        /// become 33 each. A sum of 0 or less leaves the values unchanged.
        /// </summary>
        private bool correctKatVerteilungSum()
        {
            var summe = 0.0;
            bool returnValue = false;

            // The fixed indexing needs five sliders, so fewer are rebuilt from the athlete's
            // stored distribution.
            if (_katSlider == null || _katSlider.Count < 5)
            {
                initKatVerteilung(_athletTrMainModel?.AthletTrainingData?.PreferenceKatVerteilung);
            }

            if (extraKategorie == null)
            {
                // Without an extra category the fifth slider does not count toward the sum.
                _katSlider[4].Current = 0.0; // #423 Extrakategorie ist nicht verfügbar.
            }

            // Gesamtsumme
            summe = 0.0;
            foreach (KatVertDisplContainer container in _katSlider)
            {
                if (container != null)
                {
                    summe += container.Current;
                }
            }

            if (summe > 0.0)
            {

                for (int i = 0; i < _katSlider.Count; i += 1)
                {
                    _katSlider[i].Current = Math.Round(_katSlider[i].Current / summe * 100, 0);
                }

                returnValue = false;
                foreach (var container in _katSlider)
                {
                    // True when any slider is nonzero now or was nonzero before, after which each
                    // WasZero is refreshed. With five sliders and a positive sum, the largest
                    // share rounds to at least 20, so a normalization returns true.
                    returnValue |= container.Current != 0.0 || (container.WasZero == false);
                    container.WasZero = container.Current == 0.0;
                }

                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Checks the slider sum without changing it and shows either the OK text or the deviation;
        /// a sum of 110 shows a deviation of 10, and a sum of 0 or less keeps the previous text.
        /// </summary>
        private void updateKatButtonString()
        {
            var summe = 0.0;

            if (_katSlider == null || _katSlider.Count < 5)
            {
                initKatVerteilung(_athletTrMainModel?.AthletTrainingData?.PreferenceKatVerteilung);
            }

            if (extraKategorie == null)
            {
                _katSlider[4].Current = 0.0; // #423 Extrakategorie ist nicht verfügbar.
            }

            // Gesamtsumme
            summe = 0.0;
            foreach (KatVertDisplContainer container in _katSlider)
            {
                if (container != null)
                {
                    summe += container.Current;
                }
            }

            if (summe > 0)
            {
                if (Math.Abs(summe - 100) < 0.1)
                {
                    KatButtonString = Strings.AthletTrainingSetupViewModel_Verteilung_Ok;
                }
                else
                {
                    string tryText = String.Format(Strings.AthletTrainingSetupViewModel_Verteilung_Abweichung, summe - 100);
                    KatButtonString = tryText;
                }
            }
        }

        /// <summary>
        /// Converts the slider percentages back to fractions under the fixed category IDs, so 25
        /// becomes 0.25. With five sliders or fewer the token stays empty.
        /// </summary>
        private LineToken getKatVerteilung()
        {
            LineToken ltVertReturn = new LineToken();
            if (_katSlider != null)
            {
                if (_katSlider.Count > 4)
                {
                    ltVertReturn.AddAnteil(Guid.Parse("86537AA1-05F7-43A9-9200-6516A2B502E2"), _katSlider[0].Current / 100); // Kraft
                    ltVertReturn.AddAnteil(Guid.Parse("3716A76C-140B-46A7-B694-0AE031708BC0"), _katSlider[1].Current / 100); // Kraftausdauer
                    ltVertReturn.AddAnteil(Guid.Parse("484DFD93-32E9-47A9-BD49-8B21B5F143C0"), _katSlider[2].Current / 100); // Ausdauer
                    ltVertReturn.AddAnteil(Guid.Parse("5C3D2806-BC0B-416B-9628-7D9431F2FC0F"), _katSlider[3].Current / 100); // Agility
                    if (extraKategorie != null)
                    {
                        if (extraKategorie.ID != Guid.Empty)
                        {
                            // If the extra category has the same ID as one of the four fixed ones,
                            // its share is added to that entry instead of creating a second one.
                            if (ltVertReturn.Anteile.ContainsKey(extraKategorie.ID))
                            {
                                ltVertReturn.Anteile[extraKategorie.ID] += _katSlider[4].Current / 100;
                            }
                            else
                            {
                                ltVertReturn.AddAnteil(extraKategorie.ID, _katSlider[4].Current / 100);
                            }
                        }
                    }
                }
            }

            return ltVertReturn;
        }

        /// <summary>
        /// Reverses the mapping in initWeekDays: index i becomes DayOfWeek (i + 1) mod 7, so index
        /// 6 gives Sunday (0). Only active days are returned, in Monday-first order.
        /// </summary>
        private List<DayOfWeek> getWeekDays()
        {
            var days = new List<DayOfWeek>();
            for (int i = 0; i < WeekDays.Count; i++)
            {
                var day = WeekDays[i];
                if (day == null)
                {
                    continue;
                }
                if (day.State)
                {
                    DayOfWeek dow = (DayOfWeek)((i + 1) % 7);
                    days.Add(dow);
                }
            }

            return days;
        }

        /// <summary>
        /// Builds settings from the athlete's stored data and saves them when anything differs,
        /// handling the reference plan and rebuilding future plans and target values; it returns
        /// whether anything was saved.
        /// </summary>
        private bool TrainingsvorgabenToModel()
        {
            if (_athletTrMainModel == null || _athletTrMainModel.AthletTrainingData == null)
            {
                return false; // Für die Vorschau im Designer
            }

            // AthletPreferenceSettings ermitteln:
            var (athletPreferenceSettings, katVerteilung) = CreateAthletPreferenceSettings(_athletTrMainModel.AthletTrainingData.PreferenceSettings, out bool dataChanged, _athletTrMainModel.AthletTrainingData.PreferenceKatVerteilung);

            // RefPlan Handling
            if (_useRefPlan)
            {
                // The flag can also come from the earlier comparison in Fertig, because only init
                // resets it.
                if (newRefplanRequired)  // es muss einen neuen Trainingsplan geben
                {
                    dataChanged = true;

                    // The old reference plan is removed from the database before the new one
                    // replaces it.
                    if (athletPreferenceSettings.UseRefPlan)
                    {  // neuen Plan, falls eine Änderung bei den RefPlan-Einstellungen kommt
                        athletPreferenceSettings.ReferencePlan.deleteFromDB();
                    }

                    // calcRefPlan can return null; then nothing is saved, and the preview refers
                    // to null as well.
                    athletPreferenceSettings.ReferencePlan = _athletTrMainModel.calcRefPlan(DateTime.Now, _setupReport);
                    if (athletPreferenceSettings.ReferencePlan != null)
                    {
                        athletPreferenceSettings.ReferencePlan.MFactory = _athletTrMainModel.MFactory;
                        athletPreferenceSettings.ReferencePlan.saveToDB();
                    }
                    // ab nächster Woche; im Wochenrythmus bleiben
                    // WochenAnfang berechnen
                    athletPreferenceSettings.VorschauStartDate = ModelTools.getFirstDayOfWeek(DateTime.Now.AddDays(7));
                    athletPreferenceSettings.VorschauRefPlan = athletPreferenceSettings.ReferencePlan;
                }
            }
            else
            {
                // With reference plans turned off, an existing plan is deleted and cleared, and
                // that counts as a change.
                if (athletPreferenceSettings.ReferencePlan != null)
                {
                    dataChanged = true;

                    athletPreferenceSettings.ReferencePlan.deleteFromDB();
                    athletPreferenceSettings.ReferencePlan = null;
                }
            }

            if (dataChanged)
            {
                // Distribution and settings are stored together; then future plans from today are
                // removed and target values recalculated.
                _athletTrMainModel.AthletTrainingData.PreferenceKatVerteilung = katVerteilung;
                _athletTrMainModel.saveAthletData(athletPreferenceSettings);

                // Ist-/Sollvorgaben neu eintragen
                _athletTrMainModel.cleanFuturTrainingsplan(DateTime.Now);
                _athletTrMainModel.recalcFutureSollVorgaben(DateTime.Now, 1, false);
            }

            return dataChanged;
        }

        /// <summary>
        /// Copies the reference settings and overwrites each area that differs from the dialog.
        /// dataChanged reports any difference, and newRefplanRequired is set for differences that
        /// affect the reference plan but never reset here. The returned distribution is built from
        /// the sliders.
        /// </summary>
        private (AthletPreferenceSettings, LineToken) CreateAthletPreferenceSettings(AthletPreferenceSettings reference, out bool dataChanged, LineToken referenceKatVerteilung)
        {
            dataChanged = false;
            AthletPreferenceSettings prefSettings = new AthletPreferenceSettings(reference);

            if (_selectedKatalog != null)
            {
                // This also refreshes zielEinstellung, so the save command's enabled state is
                // re-evaluated.
                zielEinstellung = _athletTrMainModel.CommonDataModel.getZielDefinition(_selectedKatalog.ID);
                VorlageSpeichernCommand.RaiseCanExecuteChanged();
                // A different goal, or a missing goal on either side, counts as a change.
                if (zielEinstellung != null && prefSettings.Ziel != null)
                {
                    if (zielEinstellung.ID != prefSettings.Ziel.ID)
                    {
                        dataChanged = true;
                        newRefplanRequired = true;
                    }
                }
                else
                {
                    dataChanged = true;
                    newRefplanRequired = true;
                }
                prefSettings.Ziel = zielEinstellung;
            }
            else
            {
                // bricht vorn ab, daher auf false, aber newWertplan soll auf jeden Fall reset, und caclulated werden
                dataChanged = false;
                newRefplanRequired = true;
            }

            // A unit difference of more than 10 % of the stored value plus 0.001 needs a new plan;
            // a smaller difference above 0.01 only counts as a change. Example: with 3.0 stored,
            // 3.4 differs by 0.4 > 0.301 and needs a new plan, while 3.2 only marks a change.
            if (Math.Abs(prefSettings.BasisWertEinheiten - _werteinheiten) > prefSettings.BasisWertEinheiten * 0.1 + 0.001)
            {
                newRefplanRequired = true;
                dataChanged = true;
            }
            else
            {
                if (Math.Abs(prefSettings.BasisWertEinheiten - _werteinheiten) > 0.01)
                {
                    dataChanged = true;
                }
            }
            prefSettings.BasisWertEinheiten = _werteinheiten;


            if (prefSettings.AutoPlan != _autoPlan)
            {
                dataChanged = true;
                prefSettings.AutoPlan = _autoPlan;
                newRefplanRequired = true;
            }
            // With automatic planning, every call asks for a new reference plan, even when nothing
            // else differs.
            if (_autoPlan)
            {
                newRefplanRequired = true;
            }

            // Both day lists are reduced to a single value by DayListToInt and compared by that
            // value.
            if (AthletTrainingDataModel.DayListToInt(getWeekDays()) != AthletTrainingDataModel.DayListToInt(prefSettings.TrainingDays))
            {
                dataChanged = true;
                prefSettings.TrainingDays = getWeekDays();
                newRefplanRequired = true;
            }

            // A stored entry of Guid.Empty means "no restriction" for that day, shown as an empty
            // selection, so any selected device is a change. Zip stops at the shorter list, so days
            // beyond the stored list are not compared.
            if (prefSettings.TrainingDaysGeräte == null || WeekDays.Zip(prefSettings.TrainingDaysGeräte, (weekDay, gerät) => (weekDay, gerät)).Any(x =>
                    x.weekDay.SelectedGeräte.Cast<IdAndName>().Any(y => !x.gerät.Any(z => z == y.ID))
                    || x.gerät.Any(y => y != Guid.Empty && !x.weekDay.SelectedGeräte.Cast<IdAndName>().Any(z => y == z.ID))))
            {
                dataChanged = true;
                // Each day stores either [Guid.Empty] for no selection or its selected IDs without
                // Guid.Empty; a selection that contains an empty ID also collapses to
                // [Guid.Empty].
                prefSettings.TrainingDaysGeräte = WeekDays.Select(x =>
                {
                    if (!x.SelectedGeräte.Any() || x.SelectedGeräte.Any(y => ((IdAndName)y).ID == Guid.Empty))
                    {
                        return new Guid[1] { Guid.Empty };
                    }
                    return x.SelectedGeräte.Cast<IdAndName>().Where(y => y.ID != Guid.Empty).Select(y => y.ID).ToArray();
                }).ToList();
                newRefplanRequired = true;
            }

            // Compared like the equipment above, so both lists detect the same changes.
            if (prefSettings.TrainingDaysMotoriken == null || WeekDays.Zip(prefSettings.TrainingDaysMotoriken, (weekDay, motorik) => (weekDay, motorik)).Any(x =>
                    x.weekDay.SelectedMotoriken.Cast<IdAndName>().Any(y => !x.motorik.Any(z => z == y.ID))
                    || x.motorik.Any(y => y != Guid.Empty && !x.weekDay.SelectedMotoriken.Cast<IdAndName>().Any(z => y == z.ID))))
            {
                dataChanged = true;
                prefSettings.TrainingDaysMotoriken = WeekDays.Select(x =>
                {
                    if (!x.SelectedMotoriken.Any() || x.SelectedMotoriken.Any(y => ((IdAndName)y).ID == Guid.Empty))
                    {
                        return new Guid[1] { Guid.Empty };
                    }
                    return x.SelectedMotoriken.Cast<IdAndName>().Where(y => y.ID != Guid.Empty).Select(y => y.ID).ToArray();
                }).ToList();
                newRefplanRequired = true;
            }

            // Only stored entries with exactly one ID are compared; entries of other lengths are
            // not detected as a change. When rebuilt, each day stores a single ID, with Guid.Empty
            // for none.
            if (prefSettings.TrainingDaysKategorien == null || WeekDays.Zip(prefSettings.TrainingDaysKategorien, (weekDay, kategorie) => (weekDay, kategorie)).Any(x => x.kategorie.Length == 1? x.kategorie[0] != (x.weekDay.SelectedKategorie?.ID ?? Guid.Empty): false))
            {
                dataChanged = true;
                prefSettings.TrainingDaysKategorien = WeekDays.Select(x =>
                {
                    if (x.SelectedKategorie == null || x.SelectedKategorie.ID == Guid.Empty)
                    {
                        return new Guid[1] { Guid.Empty };
                    }
                    else
                    {
                        return new Guid[1] { x.SelectedKategorie.ID };
                    }
                }).ToList();  // als Parameter in eine Zeile rein ... es gab Probleme mit dem Bezug zu x.SelectedKategorie
                newRefplanRequired = true;
            }

            // Load levels are compared position by position over the shorter of the two lists.
            if (prefSettings.TrainingDaysBelastungsstufen == null || WeekDays.Zip(prefSettings.TrainingDaysBelastungsstufen, (weekDay, belastungsstufe) => (weekDay, belastungsstufe)).Any(x => x.belastungsstufe != x.weekDay.Belastungsstufe))
            {
                dataChanged = true;
                prefSettings.TrainingDaysBelastungsstufen = WeekDays.Select(x => x.Belastungsstufe).ToList();
                newRefplanRequired = true;
            }

            if (prefSettings.EinschraenkungKnie != _einSchrKnie)
            {
                dataChanged = true;
                prefSettings.EinschraenkungKnie = _einSchrKnie;
                newRefplanRequired = true;
            }
            if (prefSettings.EinschraenkungRuecken != _einSchrRuecken)
            {
                dataChanged = true;
                prefSettings.EinschraenkungRuecken = _einSchrRuecken;
                newRefplanRequired = true;
            }

            // The variation is saved but does not need a new reference plan; without a selection
            // it becomes 0 without marking a change.
            if (_selectedVariation != null)
            {
                if (prefSettings.UebungsVarianz != _selectedVariation.ID)
                {
                    prefSettings.UebungsVarianz = _selectedVariation.ID;
                    dataChanged = true;
                }
            }
            else
            {
                prefSettings.UebungsVarianz = 0;
            }

            // A different level needs a new plan; without a selection the level becomes 0 without
            // marking a change.
            if (_selectedTrainingsLevel != null)
            {
                if (prefSettings.TrainingsLevel != _selectedTrainingsLevel.Nr)
                {
                    prefSettings.TrainingsLevel = _selectedTrainingsLevel.Nr;
                    dataChanged = true;
                    newRefplanRequired = true;
                }
            }
            else
            {
                prefSettings.TrainingsLevel = 0;
            }

            // The new distribution minus the stored one; if one slider moves from 25 to 26, that
            // entry differs by 0.01, which is above the threshold.
            var newKatVertTemp = getKatVerteilung();
            newKatVertTemp.Subtract(referenceKatVerteilung);
            if (newKatVertTemp.Magnitude() > 0.001)
            {  // Weil getKatVerteilung reicht erst ab Tausendstelbereich
                newRefplanRequired = true;
                dataChanged = true;
            }

            // Heart rate, device and skill selections are saved without needing a new plan.
            if (Maximalpuls != prefSettings.Maximalpuls)
            {
                prefSettings.Maximalpuls = Maximalpuls;
                dataChanged = true;
            }

            // Compared across all devices: a device that is selected but not stored, or stored but
            // not selected, rewrites the stored list. The stored list must not be null.
            if (GeräteList.Any(x => (SelectedGeräte.Cast<IdAndName>().Any(y => y.ID == x.ID) && !prefSettings.GeräteIDs.Contains(x.ID))
                                    || (!SelectedGeräte.Cast<IdAndName>().Any(y => y.ID == x.ID) && prefSettings.GeräteIDs.Contains(x.ID))))
            {
                prefSettings.GeräteIDs = SelectedGeräte.Cast<IdAndName>().Select(x => x.ID).ToList();
                dataChanged = true;
            }

            // Only the goal's skills are compared, so stored IDs outside the current goal do not
            // trigger a change on their own.
            if (_motorikenDesZiels.Any(x => (SelectedMotoriken.Cast<IdAndName>().Any(y => y.ID == x.ID) && !prefSettings.MotorikIDs.Contains(x.ID))
                                            || (!SelectedMotoriken.Cast<IdAndName>().Any(y => y.ID == x.ID) && prefSettings.MotorikIDs.Contains(x.ID))))
            {
                prefSettings.MotorikIDs = SelectedMotoriken.Cast<IdAndName>().Select(x => x.ID).ToList();
                dataChanged = true;
            }

            // getKatVerteilung is called again so the returned distribution is not the instance
            // that Subtract was applied to.
            return (prefSettings, getKatVerteilung());
        }

        /// <summary>
        /// Fenster schließen und entspechende Trainingskalender aktualisieren
        /// passiert mit dem aktuellen Athleten
        /// </summary>
        [Command]
        public void Fertig()
        {
            _closeWaitIndicator = false;
            _updateKalender = false;
            ShowWaitIndicator = false; //true --> false: Trainingsplaneinstellungen für die Gruppenstandorte sind sehr schnell angepasst.
            
            // The dialog is first compared with the group settings. With no difference, the
            // athlete follows the group: the group settings are taken over and the athlete's own
            // configuration is deleted. Otherwise the athlete's own settings are saved. The call
            // also prepares zielEinstellung and newRefplanRequired for TrainingsvorgabenToModel.
            CreateAthletPreferenceSettings(_gruppenTrainingDataModel.PreferenceSettings, out var dataChanged, _gruppenTrainingDataModel.PreferenceKatVerteilung);

            // speicher im AthletTrainingMainModel aktualisieren

            if (dataChanged)
            {
                // True only when TrainingsvorgabenToModel found a difference from the athlete's
                // stored settings and saved it.
                UpdateKalender = TrainingsvorgabenToModel();
            }
            else
            {
                // The athlete takes over the group settings and distribution, the athlete's own
                // configuration record is removed, and future plans from today are rebuilt.
                AthletTrMainModel.AthletTrainingData.PreferenceSettings = new AthletPreferenceSettings(_gruppenTrainingDataModel.PreferenceSettings);
                AthletTrMainModel.AthletTrainingData.PreferenceKatVerteilung = new LineToken(_gruppenTrainingDataModel.PreferenceKatVerteilung);
                AthletTrMainModel.MFactory.GlobalModel.TrTDataProvider.deleteTrainingsKonfiguration(AthletTrMainModel.AthletId);
                _athletTrMainModel.cleanFuturTrainingsplan(DateTime.Now);
                _athletTrMainModel.recalcFutureSollVorgaben(DateTime.Now, 1, false);
                UpdateKalender = true;  //false --> true. Gruppeneinstellungen sollten die Kalenderansicht erzwingen um Änderungsbestätigung zu erhalten.
            }

            // Fenster schließen
            _view?.Close();

            // Bei AutoPlan erst den Assistenten fragen, ansonsten schließen
            var dialogReturnedTrue = false;
            // Only an athlete dialog with saved changes updates the calendar: with automatic
            // planning the assistant is started, otherwise the current week is reloaded.
            if (UpdateKalender && _parrentVM != null)
            {
                if (_autoPlan)
                {
                    _parrentVM.askProfessor(); // Assi eigenhändig in Gang bringen
                    dialogReturnedTrue = true;
                }
                else
                {
                    _parrentVM.ReloadCurrentWeek(); // Das reicht, da zu UpdateKalender sowieso auf heute gesprungen wird
                }
            }
            _closeWaitIndicator = false;
            if (null != _parrentVM)
            {
                // When the assistant was started, the parent's wait indicator is left as it is.
                if (!dialogReturnedTrue)
                {
                    _parrentVM.ShowWaitIndicator = Visibility.Hidden; 
                }
                _parrentVM.UpdateButtonVisibilityAndSollIst();
            }
        }

        /// <summary>
        /// Fenster schließen ohne Änderungen
        /// </summary>
        [Command]
        public void Abbruch()
        {
            // Closes without writing the dialog state; templates saved or deleted in the meantime
            // stay on disk.
            _view?.Close();
            _closeWaitIndicator = false;
        }

        /// <summary>
        /// Kat-Regler hat sich bewegt --> Korrekturbutton prüfen
        /// </summary>
        [Command]
        public void VerteilungKatChanged()
        {
            // Only the button text changes here; the sliders are normalized only by
            // KatCorrectionCommand or a goal change.
            updateKatButtonString();
        }

        /// <summary>
        /// Kat-Regler Korrektur auf 100%
        /// </summary>
        [Command]
        public void KatCorrectionCommand()
        {
            // When normalization reports a change, each day is refreshed together with the days
            // that share its category; otherwise each day is refreshed alone.
            bool changeOccurred = correctKatVerteilungSum();

            foreach (SetupDayViewModel day in WeekDays) // min. 1mal nötig (wg. Anpassung Werteinheiten oben in updateWeekDayListen(setupDayViewModel ...))
            {
                UpdateWeekDayListen(day, changeOccurred);
            }
        }

        /// <summary>
        /// Derives everything that depends on the goal: the extra category, the allowed skills and
        /// devices, and the slider defaults and ranges. It then refreshes the day lists and clears
        /// both all flags. Without a model or a selected goal it returns early and keeps the
        /// previous lists.
        /// </summary>
        private void KatalogChanged()
        {
            if (_athletTrMainModel == null || _athletTrMainModel.CommonDataModel == null)
            {
                return;
            }
            if (_selectedKatalog == null || _selectedKatalog.ID == Guid.Empty)
            {
                return;
            }

            zielEinstellung = _athletTrMainModel.CommonDataModel.getZielDefinition(_selectedKatalog.ID);
            VorlageSpeichernCommand.RaiseCanExecuteChanged();
            // Cleared before the lookup, so a goal without an extra category leaves it null.
            extraKategorie = null;
            if (zielEinstellung != null)
            {
                var tempKat = _athletTrMainModel.CommonDataModel.getKategorieContainer(zielEinstellung.ExtraKategorieID);
                if (tempKat != null)
                {
                    extraKategorie = tempKat.Kategorie;
                    ExtraKatName = extraKategorie.Name.ToUpper();
                    ExtraKatVisibility = Visibility.Visible;
                }
                else
                {
                    extraKategorie = null;
                    ExtraKatName = string.Empty;
                    ExtraKatVisibility = Visibility.Hidden;
                }
                // Skill names come from MotorikList; an ID that is not listed there gets a null
                // name.
                _motorikenDesZiels = _athletTrMainModel.MFactory.GlobalModel.TrTDataProvider.VerfügbareMotorikenEinesZiels(zielEinstellung.ID).Select(x => new IdAndName(x, MotorikList.FirstOrDefault(y => y.ID == x)?.Name)).OrderBy(x => x.Name).ToArray();
                _geräteDesZiels = new HashSet<Guid>(_athletTrMainModel.MFactory.GlobalModel.TrTDataProvider.VerfügbareGeräte(zielEinstellung.ID));

                if (_athletTrMainModel.AthletTrainingData != null)
                {
                    // When athlete training data exists, the five sliders take the goal's default
                    // shares and replace any values the user set.
                    if (_athletTrMainModel.AthletTrainingData.PreferenceSettings.Ziel != null || _athletTrMainModel.AthletTrainingData.PreferenceSettings.Ziel == null)
                    {
                        KatSlider[0].Current = zielEinstellung.KraftAnteil;
                        KatSlider[1].Current = zielEinstellung.KraftAusdauerAnteil;
                        KatSlider[2].Current = zielEinstellung.AusdauerAnteil;
                        KatSlider[3].Current = zielEinstellung.AGTAnteil;
                        KatSlider[4].Current = zielEinstellung.ExtraKategorieAnteil;
                    }
                }

                // Anzeigebereiche einstellen entsprechend der vorgegebenen Verteilung
                KatSlider[0].RangeTop = zielEinstellung.KraftAnteil + 50;
                // Each slider may move 50 points around the goal's default, so a default of 30
                // allows values from -20 to 80.
                KatSlider[1].RangeTop = zielEinstellung.KraftAusdauerAnteil + 50;
                KatSlider[2].RangeTop = zielEinstellung.AusdauerAnteil + 50;
                KatSlider[3].RangeTop = zielEinstellung.AGTAnteil + 50;
                KatSlider[4].RangeTop = zielEinstellung.ExtraKategorieAnteil + 50;

                KatSlider[0].RangeBottom = zielEinstellung.KraftAnteil - 50;
                KatSlider[1].RangeBottom = zielEinstellung.KraftAusdauerAnteil - 50;
                KatSlider[2].RangeBottom = zielEinstellung.AusdauerAnteil - 50;
                KatSlider[3].RangeBottom = zielEinstellung.AGTAnteil - 50;
                KatSlider[4].RangeBottom = zielEinstellung.ExtraKategorieAnteil - 50;

                // The defaults are normalized to a sum of 100 before the day lists are refreshed.
                bool changeOccurred = correctKatVerteilungSum();
                updateKatButtonString();
                foreach (SetupDayViewModel day in WeekDays) // min. 1mal nötig (wg. Anpassung Werteinheiten oben in updateWeekDayListen(setupDayViewModel ...))
                {
                    UpdateWeekDayListen(day, changeOccurred);
                }
                RaisePropertiesChanged(nameof(MotorikenDesZiels));
                // The fields are cleared before the properties, so the assignments raise nothing
                // and the off branch of AlleGeräte does not reselect devices; the current
                // selections are kept.
                _alleMotoriken = false;
                AlleMotoriken = false;
                _alleGeräte = false;
                AlleGeräte = false;
            }
        }

        /// <summary>
        /// Marks a new reference plan as needed and turns UseRefPlan off; unless it is turned on
        /// again before Fertig, TrainingsvorgabenToModel deletes the stored reference plan instead.
        /// </summary>
        [Command]
        public void newRefPlan()
        {
            newRefplanRequired = true;
            UseRefPlan = false;
        }

        /// <summary>
        /// One category slider, holding a percentage and its allowed range; WasZero records whether
        /// the value was 0 at the last normalization.
        /// </summary>
        public class KatVertDisplContainer : ViewModelBase
        {
            private double _current;
            private double _rangeBottom;
            /// <summary>
            /// The range stays 0 to 100 until initKatVerteilung or KatalogChanged sets it.
            /// </summary>
            private double _rangeTop = 100;

            public double Current
            {
                get => _current;
                set => SetValue(ref _current, value, nameof(Current));
            }

            public double RangeTop
            {
                get => _rangeTop;
                set => SetValue(ref _rangeTop, value, nameof(RangeTop));
            }

            public double RangeBottom
            {
                get => _rangeBottom;
                set => SetValue(ref _rangeBottom, value, nameof(RangeBottom));
            }

            public bool WasZero { get; set; }
        }
    }
}
