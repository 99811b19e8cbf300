/*
 * Exports the selected persons' data in one of three forms: a zip archive of JSON entries, one CSV
 * file per test in a folder, or a single CSV file holding every test. The constructor counts the
 * work ahead. Each export method then advances the bindable progress properties as it goes, so a
 * view can show progress against those totals. Per-person data comes from a lazy LINQ sequence, so
 * ExportService.ExportSingle runs for one person at a time inside each method's foreach loop.
 * Shared lookup tables are read through the application dispatcher before they are used.
 * Cancellation is checked once after each person.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Progress counters are raised through BindableBase.SetValue, so bindings see each change.
    /// Totals are fixed at construction and never change during an export.
    /// </summary>
    class ExportPageViewModel : BindableBase
    {
        /// <summary>
        /// Export options captured at construction. Every export method reads these fields, so
        /// changing the options means building a new instance.
        /// </summary>
        private readonly ModelFactory _modelFactory;
        private readonly IReadOnlyList<ExportPersonViewModel> _personViewModels;
        private readonly bool _exportTests;
        private readonly bool _exportTraining;
        private readonly bool _exportPhases;
        private readonly DateTime _startDate;
        private readonly DateTime _endDate;

        /// <summary>
        /// Backing fields for the progress properties. They only increase, because the export loops
        /// only ever add to them.
        /// </summary>
        private int _megaBytesWritten;
        private int _completedPersons;
        private int _completedTests;
        private int _completedTrainings;
        private string _currentPerson;

        public ExportPageViewModel(ModelFactory modelFactory, IReadOnlyList<ExportPersonViewModel> personViewModels, bool exportTests, bool exportTraining, bool exportPhases, DateTime startDate, DateTime endDate)
        {
            _modelFactory = modelFactory;
            _personViewModels = personViewModels;
            _exportTests = exportTests;
            _exportTraining = exportTraining;
            _exportPhases = exportPhases;
            _startDate = startDate;
            _endDate = endDate;

            // Only selected persons count toward the totals. Unselected entries in the same list
            // are ignored everywhere in this class.
            TotalPersons = personViewModels.Count(x => x.IsSelected);
            // A test counts when its Date lies in the inclusive range from startDate to endDate. A
            // person with null TestDates adds 0. When tests are not exported the total is 0,
            // whatever dates exist.
            TotalTests = _exportTests ? personViewModels.Where(x => x.IsSelected).Sum(x => x.TestDates?.Count(y => y.Date >= startDate && y.Date <= endDate) ?? 0) : 0;
            // Asks the data provider once per selected person while the object is being
            // constructed. Construction therefore costs as much as the number of selected persons.
            TotalTrainings = _exportTraining ? personViewModels.Where(x => x.IsSelected).Sum(x => _modelFactory.GlobalModel.TrTDataProvider.CountTrainingstermine(x.ID, startDate, endDate)) : 0;
        }

        public int MegaBytesWritten
        {
            get => _megaBytesWritten;
            private set
            {
                // SetValue returns true only when the value actually changed. The derived text
                // notification is raised only then, so repeated equal megabyte values cause no
                // extra UI updates.
                if (SetValue(ref _megaBytesWritten, value))
                    RaisePropertiesChanged(nameof(MegaBytesWrittenText));
            }
        }

        /// <summary>
        /// Shows whole megabytes, because the setter receives the stream position already divided
        /// by 1024 * 1024 and truncated.
        /// </summary>
        public string MegaBytesWrittenText => string.Format(Strings.ExportPageViewModel_MegaBytesWrittenText, _megaBytesWritten);

        public int TotalPersons { get; }

        public int CompletedPersons
        {
            get => _completedPersons;
            private set => SetValue(ref _completedPersons, value);
        }

        public int TotalTests { get; }

        public int CompletedTests
        {
            get => _completedTests;
            private set => SetValue(ref _completedTests, value);
        }

        public int TotalTrainings { get; }

        public int CompletedTrainings
        {
            get => _completedTrainings;
            private set => SetValue(ref _completedTrainings, value);
        }

        public string CurrentPerson
        {
            get => _currentPerson;
            private set => SetValue(ref _currentPerson, value);
        }

        /// <summary>
        /// Writes one zip archive. It holds a test entry per athlete, then entries for athletes,
        /// workouts, templates, name tables, ranges, categories, translations, target definitions
        /// and group-training settings. The reference entries can only be written after the athlete
        /// loop, because the loop is what gathers the IDs they need.
        /// </summary>
        public void ExportCYC(string fileName, bool exportLog, bool exportExerciseTemplateImages, bool gruppentermineExportieren, CancellationToken stopExportToken)
        {
            // Shared accumulators that ExportSingle fills as a side effect for each athlete. They
            // are complete only once every athlete has been enumerated.
            var referencedWorkouts = new Dictionary<Guid, ExportWorkout>();
            var referencedExerciseTemplateIDs = new HashSet<Guid>();
            // Deferred: nothing is loaded here. Each ExportSingle call happens when the foreach
            // below pulls the next athlete. It is handed callbacks to get and remove that person's
            // data model, not the models themselves.
            var athletes = _personViewModels.Where(x => x.IsSelected).Select(y => ExportService.ExportSingle(y.ID, () => _modelFactory.GetAthletDataModel(y.ID), x => _modelFactory.removeAthletDataModel(x), athleteId => _modelFactory.AthCommonDataModel.findModelByAthletID(athleteId), _exportTests, exportLog, _exportTraining, _exportPhases, _startDate, _endDate, referencedWorkouts, referencedExerciseTemplateIDs, _modelFactory.GlobalModel.MATDataProvider, _modelFactory.GlobalModel.TrTDataProvider, gruppentermineExportieren));
            // Lists filled by GetReferencedStuff. They may hold duplicates and Guid.Empty, which
            // the queries below remove with Distinct and a Where filter.
            var referencedCategoryIDs = new List<Guid>();
            var referencedTargetDefinitionIDs = new List<Guid>();
            var referencedWeightBearingRangeIDs = new List<Guid>();
            var referencedDeviceIDs = new List<Guid>();
            var referencedSubGroups = new List<Guid>();
            // FileMode.Create replaces any existing file. The archive is disposed before the
            // stream, because the inner using closes first, so the zip directory is written before
            // the file closes.
            using (var progressStream = new ProgressStream(File.Open(fileName, FileMode.Create)))
            using (var archive = new ZipArchive(progressStream, ZipArchiveMode.Create))
            {
                var eventCounter = 0;
                // Updates the megabyte display on every 22nd write event only. The post-increment
                // gives counter values 0, 22, 44 and so on. At those events a position of
                // 5,767,168 bytes shows as 5 MB, since integer division truncates.
                progressStream.BytesWritten += (sender, args) =>
                {
                    var counter = eventCounter++;
                    if (counter % 22 == 0)
                        MegaBytesWritten = (int)(args.StreamPosition / (1024 * 1024));
                };

                var athleteList = new List<ExportAthlete>();
                foreach (var athlete in athletes)
                {
                    // CurrentPerson is set before the athlete's entry is written, so the display
                    // names the person whose work is in progress.
                    CurrentPerson = string.Format(Strings.ExportPageViewModel_ExportPerson_Template, athlete.FirstName, athlete.LastName);
                    // Tests go into a separate entry per athlete, named from the settings format
                    // with the athlete ID. Tests is then set to null, so the athletes entry
                    // written after the loop leaves them out and the test data can be released
                    // early.
                    if (athlete.Tests != null)
                    {
                        using (var stream = archive.CreateEntry(string.Format(Properties.Settings.Default.ExportEntryTestFormat, athlete.ID), CompressionLevel.Fastest).Open())
                        using (var writer = new StreamWriter(stream))
                        using (var jsonWriter = new JsonTextWriter(writer))
                        {
                            var serializer = JsonSerializer.Create(new JsonSerializerSettings { Formatting = Formatting.None });
                            serializer.Serialize(jsonWriter, athlete.Tests);
                        }

                        athlete.Tests = null;
                    }

                    athleteList.Add(athlete);
                    // Adds this athlete's category, target definition, range, device and subgroup
                    // IDs to the shared lists.
                    ExportService.GetReferencedStuff(athlete, referencedCategoryIDs, referencedTargetDefinitionIDs, referencedWeightBearingRangeIDs, referencedDeviceIDs, referencedSubGroups);

                    // Tests progress uses TestTimes, because Tests was cleared above. Null
                    // collections add 0.
                    CompletedTests += athlete.TestTimes?.Length ?? 0;
                    CompletedTrainings += athlete.TrainingEvents?.Count() ?? 0;
                    CompletedPersons += 1;

                    // Cancellation stops only between persons. After the break, all the reference
                    // entries are still written for the athletes exported so far, so the archive
                    // stays complete.
                    if (stopExportToken.IsCancellationRequested)
                        break;
                }

                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryAthletes, athleteList);

                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryWorkouts, referencedWorkouts.Values);

                Dictionary<Guid, UEbungsVorlage> templates = null;
                Dictionary<Guid, Belastungsbereich> weightBearingRanges = null;
                Dictionary<Guid, Kategorien> categories = null;
                Dictionary<Guid, UEbersetzung> translations = null;
                Dictionary<Guid, ZielDefinition> targetDefinitions = null;
                Dictionary<Guid, string> ausführungen = null;
                Dictionary<Guid, string> motoriken = null;
                Dictionary<Guid, string> geräte = null;
                Dictionary<Guid, TrainingsKonfigurationTab> gruppentrainingseinstellungen = null;
                // Invoke runs the provider reads on the dispatcher thread and blocks until they
                // finish. Every local below has therefore been assigned before it is used.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    templates = _modelFactory.GlobalModel.TrTDataProvider.getUEbungsvorlage();
                    weightBearingRanges = _modelFactory.GlobalModel.TrTDataProvider.getBelastungsbereich();
                    categories = _modelFactory.GlobalModel.TrTDataProvider.getKategorien();
                    translations = _modelFactory.GlobalModel.TrTDataProvider.getUEbersetzung();
                    targetDefinitions = _modelFactory.GlobalModel.TrTDataProvider.getZielDefinition();
                    ausführungen = _modelFactory.GlobalModel.TrTDataProvider.getAusführung();
                    motoriken = _modelFactory.GlobalModel.TrTDataProvider.getMotorik();
                    geräte = _modelFactory.GlobalModel.TrTDataProvider.getGeraet();

                    // Empty and duplicate subgroup IDs are dropped before lookup, so ToDictionary
                    // gets unique keys. Subgroups with no configuration are left out rather than
                    // stored as null.
                    gruppentrainingseinstellungen = referencedSubGroups
                        .Where(x => x != Guid.Empty)
                        .Distinct()
                        .Select(x => (x, _modelFactory.GlobalModel.TrTDataProvider.getTrainingsKonfigurationByPersonID(x)))
                        .Where(x => x.Item2 != null)
                        .ToDictionary(x => x.Item1, x => x.Item2);
                });

                // Template IDs come from the workouts' exercises plus those referenced directly.
                // IDs not found in the templates lookup are skipped silently through TryGetValue.
                var exerciseTemplates = referencedWorkouts.Values.SelectMany(x => x.Exercises.Select(y => y.TemplateID)).Concat(referencedExerciseTemplateIDs).Distinct().Where(x => x != Guid.Empty).Select(x => templates.TryGetValue(x, out var t) ? t : null).Where(x => x != null).ToArray();
                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryTemplates, exerciseTemplates.Select(vorlage => ExportService.CreateExportExerciseTemplate(vorlage, exportExerciseTemplateImages)));

                // Each name table holds only the IDs the exported templates use. Device names also
                // include devices the athletes reference directly.
                WriteReferencedNamesToZipAsJson(archive, Properties.Settings.Default.ExportEntryNameAusführung, ausführungen, exerciseTemplates.Select(x => x.AusfuehrungID));
                WriteReferencedNamesToZipAsJson(archive, Properties.Settings.Default.ExportEntryNameMotorik, motoriken, exerciseTemplates.Select(x => x.MotorikID));
                WriteReferencedNamesToZipAsJson(archive, Properties.Settings.Default.ExportEntryNameGeräte, geräte, exerciseTemplates.Select(x => x.GeraetID).Concat(referencedDeviceIDs));

                // Ranges come from the templates' default ranges plus the athletes' referenced
                // ranges. The dictionary indexer throws KeyNotFoundException for an ID missing
                // from the lookup.
                var ranges = exerciseTemplates.Select(x => x.DefaultBelastungsbereichID).Concat(referencedWeightBearingRangeIDs).Distinct().Where(x => x != Guid.Empty).Select(x => weightBearingRanges[x]).ToArray();
                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryWeightBearingRanges, ranges.Select(CreateExportWeightBearingRange));
                // Categories depend on the ranges computed above. A category reached only through
                // a range is still exported.
                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryCategories, ranges.Select(x => x.KategorieID).Concat(referencedCategoryIDs).Distinct().Where(x => x != Guid.Empty).Select(x => CreateExportCategory(categories[x])));
                // Translations are taken only from the exported templates.
                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryTranslations, exerciseTemplates.Select(x => x.UebersetzungID).Distinct().Where(x => x != Guid.Empty).Select(x => CreateExportTranslation(translations[x])));
                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryTargetDefinition, referencedTargetDefinitionIDs.Distinct().Where(x => x != Guid.Empty).Select(x => ExportService.CreateExportTargetDefinition(targetDefinitions[x])));

                // Group-training settings are written as a dictionary keyed by subgroup ID, each
                // converted with a null second argument.
                ExportService.WriteObjectToZipAsJson(archive, Properties.Settings.Default.ExportEntryGruppentrainingseinstellungen, gruppentrainingseinstellungen
                    .ToDictionary(x => x.Key, x => ExportService.CreateExportTrainingConfiguration(x.Value, null)));
            }
        }

        /// <summary>
        /// Field-by-field copy of a translation into its export shape. The five ranges keep their
        /// order.
        /// </summary>
        private ExportTranslation CreateExportTranslation(UEbersetzung uebersetzung) => new ExportTranslation
        {
            ID = uebersetzung.ID,
            Name = uebersetzung.Name,
            Range1 = uebersetzung.Bereich1,
            Range2 = uebersetzung.Bereich2,
            Range3 = uebersetzung.Bereich3,
            Range4 = uebersetzung.Bereich4,
            Range5 = uebersetzung.Bereich5
        };

        /// <summary>
        /// Copies a category into its export shape, including its value names, colour, image and
        /// display settings.
        /// </summary>
        private ExportCategory CreateExportCategory(Kategorien kategorie) => new ExportCategory
        {
            ID = kategorie.ID,
            Name = kategorie.Name,
            ValueType = kategorie.WertEinheitType,
            Value1Name = kategorie.WertEinheit1Name,
            Value2Name = kategorie.WertEinheit2Name,
            ExtraNumberName = kategorie.ZusatzEingabeNumName,
            ExtraTextName = kategorie.ZusatzEingabeTextName,
            Color = kategorie.Farbe,
            Image = kategorie.Bild,
            DisplayType = kategorie.Darstellung,
            WorkoutDisplayType = kategorie.TEDarstellung,
            WorkoutDisplayName = kategorie.TEDarstellungName
        };

        /// <summary>
        /// Copies a range into its export shape with its category, training range, divisor and the
        /// min, max and default for each value.
        /// </summary>
        private ExportWeightBearingRange CreateExportWeightBearingRange(Belastungsbereich belastungsbereich) => new ExportWeightBearingRange
        {
            ID = belastungsbereich.ID,
            Name = belastungsbereich.Name,
            Description = belastungsbereich.Beschreibung,
            CategoryID = belastungsbereich.KategorieID,
            TrainingRangeID = belastungsbereich.BereichID,
            ValueDivisor = belastungsbereich.WertEinheitDivisor,
            Value1Min = belastungsbereich.WertEinheit1Min,
            Value1Max = belastungsbereich.WertEinheit1Max,
            Value1Default = belastungsbereich.WertEinheit1Default,
            Value2Min = belastungsbereich.WertEinheit2Min,
            Value2Max = belastungsbereich.WertEinheit2Max,
            Value2Default = belastungsbereich.WertEinheit2Default,
            ExtraMin = belastungsbereich.ZusatzEingabeNumMin,
            ExtraMax = belastungsbereich.ZusatzEingabeNumMax,
            ExtraDefault = belastungsbereich.ZusatzEingabeNumDefault
        };

        [Localizable(false)]
        private static void WriteReferencedNamesToZipAsJson(ZipArchive archive, string entryName, IReadOnlyDictionary<Guid, string> dictionary, IEnumerable<Guid> ids)
        {
            // Drops duplicate and empty IDs, then looks up each name. An ID missing from the
            // dictionary throws KeyNotFoundException and stops the export.
            ExportService.WriteObjectToZipAsJson(archive, entryName, ids.Distinct().Where(x => x != Guid.Empty).Select(x => new ExportReferencedName
            {
                ID = x,
                Name = dictionary[x]
            }));
        }

        /// <summary>
        /// Writes one CSV file per test into folderName. Training, phases, the workout accumulators
        /// and the training provider are all switched off here, so ExportSingle only gathers test
        /// data.
        /// </summary>
        public void ExportCSV(string folderName, bool exportTests, bool exportLog, CancellationToken stopExportToken)
        {
            var athletes = _personViewModels.Where(x => x.IsSelected).Select(y => ExportService.ExportSingle(y.ID, () => _modelFactory.GetAthletDataModel(y.ID), x => _modelFactory.removeAthletDataModel(x), athleteId => _modelFactory.AthCommonDataModel.findModelByAthletID(athleteId), exportTests, exportLog, false, false, _startDate, _endDate, null, null, _modelFactory.GlobalModel.MATDataProvider, null, false));
            IReadOnlyDictionary<int, TestActionParameterDescription> parameterDescriptions = null;
            Dictionary<Guid, string> testSuites = null;

            // Parameter descriptions and test suite names are read once, on the dispatcher thread,
            // and shared by every file.
            Application.Current.Dispatcher.Invoke(() =>
            {
                parameterDescriptions = _modelFactory.GlobalModel.MATDataProvider.ReadParameterDescriptions();
                var testSuiteList = _modelFactory.GlobalModel.MATDataProvider.getTestSuites();
                testSuites = testSuiteList.ToDictionary(x => x.TestSuiteID, x => x.TestSuiteName);
            });
            foreach (var athlete in athletes)
            {
                CurrentPerson = string.Format(Strings.ExportPageViewModel_ExportPerson_Template, athlete.FirstName, athlete.LastName);
                foreach (var test in athlete.Tests)
                {
                    // When the base name is taken, indexed names are tried from 1 upward. If the
                    // base and index 1 both exist, the file is written under index 2.
                    var filePath = Path.Combine(folderName, string.Format(Properties.Settings.Default.CsvFileNameTemplate, athlete.LastName, athlete.FirstName, test.Date));
                    var index = 1;
                    while (File.Exists(filePath)) // Nicht das beste, aber ein File soll nicht überschrieben werden
                    {
                        filePath = Path.Combine(folderName, string.Format(Properties.Settings.Default.CsvSecondTestTemplate, athlete.LastName, athlete.FirstName, test.Date, index));
                        index++;
                    }

                    // File.WriteAllLines enumerates the lazy WriteCSV lines and writes them in
                    // ISO-8859-1 encoding.
                    File.WriteAllLines(filePath, WriteCSV(athlete, test, parameterDescriptions, testSuites), Encoding.GetEncoding("ISO-8859-1"));

                    CompletedTests += 1;
                }

                // Clearing Tests after writing lets each person's test data be released before the
                // next person loads.
                athlete.Tests = null;
                CompletedPersons += 1;

                if (stopExportToken.IsCancellationRequested)
                    break;
            }
        }

        /// <summary>
        /// Writes every test of every selected person into one CSV file that starts with a single
        /// header. The same reads as ExportCSV run through the dispatcher first.
        /// </summary>
        public void ExportSingleFileCSV(string fileName, bool exportTests, bool exportLog, CancellationToken stopExportToken)
        {
            var athletes = _personViewModels.Where(x => x.IsSelected).Select(y => ExportService.ExportSingle(y.ID, () => _modelFactory.GetAthletDataModel(y.ID), x => _modelFactory.removeAthletDataModel(x), athleteId => _modelFactory.AthCommonDataModel.findModelByAthletID(athleteId), exportTests, exportLog, false, false, _startDate, _endDate, null, null, _modelFactory.GlobalModel.MATDataProvider, null, false));
            IReadOnlyDictionary<int, TestActionParameterDescription> parameterDescriptions = null;
            Dictionary<Guid, string> testSuites = null;

            Application.Current.Dispatcher.Invoke(() =>
            {
                parameterDescriptions = _modelFactory.GlobalModel.MATDataProvider.ReadParameterDescriptions();
                var testSuiteList = _modelFactory.GlobalModel.MATDataProvider.getTestSuites();
                testSuites = testSuiteList.ToDictionary(x => x.TestSuiteID, x => x.TestSuiteName);
            });
            // Tracks whether the file has been started. If no selected person has any test, the
            // file is never created or replaced.
            var first = true;
            foreach (var athlete in athletes)
            {
                CurrentPerson = string.Format(Strings.ExportPageViewModel_ExportPerson_Template, athlete.FirstName, athlete.LastName);
                foreach (var test in athlete.Tests)
                {
                    // The first test replaces any existing file. Every later test's lines are
                    // appended without their header line. The headers would be identical anyway,
                    // because the same parameterDescriptions build each one.
                    if (first)
                    {
                        File.WriteAllLines(fileName, WriteCSV(athlete, test, parameterDescriptions, testSuites), Encoding.GetEncoding("ISO-8859-1"));
                        first = false;
                    }
                    else
                    { File.AppendAllLines(fileName, WriteCSV(athlete, test, parameterDescriptions, testSuites).Skip(1), Encoding.GetEncoding("ISO-8859-1")); }//Nur die erste Zeile hat das Header - die restlichen begeinnen erst bei 1

                    CompletedTests += 1;
                }

                athlete.Tests = null;
                CompletedPersons += 1;

                if (stopExportToken.IsCancellationRequested)
                    break;
            }
        }


        /// <summary>
        /// Lazy iterator yielding the CSV lines for one test. The lines are a header, a person
        /// line, a test line and one line per action. The action columns are in the same ascending
        /// key order as the header, so values line up with their parameter names.
        /// </summary>
        private IEnumerable<string> WriteCSV(ExportAthlete athlete, ExportTest test, IReadOnlyDictionary<int, TestActionParameterDescription> parameterDescriptions, IReadOnlyDictionary<Guid, string> testSuites)
        {
            yield return Strings.ExportPageViewModel_ExportCSV_Header + string.Join(Strings.ExportPageViewModel_CSV_Separator, parameterDescriptions.OrderBy(x => x.Key).Select(x => x.Value));
            // Gender 1 gives the male text, 2 gives the female text and any other value gives an
            // empty field. A null birth date gives an empty field too.
            yield return string.Concat(athlete.FirstName, Strings.ExportPageViewModel_CSV_Separator
                , athlete.LastName, Strings.ExportPageViewModel_CSV_Separator
                , athlete.Gender == 1 ? Strings.General_Gender_Male : athlete.Gender == 2 ? Strings.General_Gender_Female : string.Empty, Strings.ExportPageViewModel_CSV_Separator
                , athlete.DateOfBirth?.ToShortDateString() ?? string.Empty, Strings.ExportPageViewModel_CSV_Separator
                , athlete.Group, Strings.ExportPageViewModel_CSV_Separator
                , athlete.SubGroup, Strings.ExportPageViewModel_CSV_Separator
            );
            // An unknown test suite ID and a missing log both give empty fields instead of
            // failing.
            yield return string.Format(Strings.ExportPageViewModel_ExportCSV_Testdata, testSuites.TryGetValue(test.TestSuiteID, out var suiteName) ? suiteName : string.Empty
                , test.Date.ToShortDateString(), test.Weight, test.Log?.Slider1.ToString() ?? string.Empty, test.Log?.Slider2.ToString() ?? string.Empty, test.Log?.Slider3.ToString() ?? string.Empty, test.Log?.Slider4.ToString() ?? string.Empty, test.Log?.Comment ?? string.Empty);
            foreach (var action in test.Actions)
            {
                yield return Strings.ExportPageViewModel_ExportCSV_Action
                    + GetExecutionTypeText((int)action.ExecutionTypeID) + Strings.ExportPageViewModel_CSV_Separator
                    + (action.Valid ? Strings.General_Yes : Strings.General_No) + Strings.ExportPageViewModel_CSV_Separator
                    + string.Join(Strings.ExportPageViewModel_CSV_Separator,
                        parameterDescriptions.OrderBy(x => x.Key).Select(x => action.JumpParameter.Length > x.Key && action.JumpParameter[x.Key].HasValue ? action.JumpParameter[x.Key].Value.ToString(x.Value.FormatString) : string.Empty));
            }
        }

        /// <summary>
        /// Maps an execution type (MldAction.ExecutionTypeEnum, elasto = 1 to armDruck = 8, listed as
        /// 10064 to 10071) to its localized text. Any ID not listed here gives an empty string.
        /// </summary>
        private string GetExecutionTypeText(int executionTypeID)
        {
            // For example, executionTypeID 3 gives 10066, which selects the reactive text. An ID
            // of 0 gives 10063 and an ID of 9 gives 10072, so both fall through to the empty
            // string.
            switch (10063 + executionTypeID)
            {
                case 10064:
                    return Strings.ExportPageViewModel_ExportCSV_Elasto;
                case 10065:
                    return Strings.ExportPageViewModel_ExportCSV_Stato;
                case 10066:
                    return Strings.ExportPageViewModel_ExportCSV_Reactive;
                case 10067:
                    return Strings.ExportPageViewModel_ExportCSV_Undefined;
                case 10068:
                    return Strings.ExportPageViewModel_ExportCSV_Left;
                case 10069:
                    return Strings.ExportPageViewModel_ExportCSV_Right;
                case 10070:
                    return Strings.ExportPageViewModel_ExportCSV_Pull;
                case 10071:
                    return Strings.ExportPageViewModel_ExportCSV_Push;
            }

            return string.Empty;
        }
    }
}
