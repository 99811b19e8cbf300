/*
 * Copies the athletes selected in a source database pane into a target pane's databases, along
 * with the exercise templates, lookup records, users, links and subgroup configurations they
 * reference, and publishes progress counts for binding. Synchronize does the whole transfer in one
 * pass. It counts the work, then exports and imports athlete by athlete while gathering referenced
 * IDs in shared collections. After that it writes the referenced lookup data, the optional users
 * and links, and the referenced subgroup configurations. All database calls are routed through the
 * application dispatcher, and Cancel sets a token that is checked between athletes, then waits on
 * a ManualResetEvent that Synchronize signals when it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using Serilog;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// One instance holds a single source/target pair, date range and template policy; the progress
    /// properties are set only from inside Synchronize.
    /// </summary>
    internal class SynchronizationViewModel : BindableBase
    {
        #region Private Variables

        private readonly DatabaseSynchronizationPaneViewModel _from;
        private readonly DatabaseSynchronizationPaneViewModel _to;
        /// <summary>
        /// Optional export range; when either bound is null, Synchronize falls back to 1 Jan 2010
        /// or 1 Jan 2030 respectively.
        /// </summary>
        private readonly DateTime? _startDate;
        private readonly DateTime? _endDate;
        /// <summary>
        /// When true, every used exercise template is written to the target again; when false, only
        /// templates the target lacks are copied.
        /// </summary>
        private readonly bool _overwriteTemplates;
        /// <summary>
        /// Checked only after an athlete finishes, so cancelling never interrupts an export or
        /// import already under way.
        /// </summary>
        private readonly CancellationTokenSource _cancelSynchronization;
        private readonly ManualResetEvent _synchronizationCompleted;

        #endregion

        #region Constructor(s)

        public SynchronizationViewModel(
            DatabaseSynchronizationPaneViewModel from,
            DatabaseSynchronizationPaneViewModel to,
            DateTime? startDate,
            DateTime? endDate,
            bool overwriteTemplates)
        {
            _cancelSynchronization = new CancellationTokenSource();
            // Created signaled. Synchronize resets it when it starts and sets it again in its
            // finally block, so Cancel never waits on a run that has already ended.
            _synchronizationCompleted = new ManualResetEvent(true);
            _from = from;
            _to = to;
            _startDate = startDate;
            _endDate = endDate;
            _overwriteTemplates = overwriteTemplates;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// When transferUsers is true, non-hidden users and all person, group and subgroup links
        /// are copied as well. Exceptions are caught and logged, never rethrown, so callers learn
        /// of failure only from the log.
        /// </summary>
        public void Synchronize(bool transferUsers)
        {
            // Reset sits before the try, so the finally below is the one place that signals
            // completion, whether the run ends normally, by cancel or by exception.
            _synchronizationCompleted.Reset();
            try
            {
                // Each side gets its own common data model over its Database; the target model is
                // handed to every ImportSingle call and the source model resolves athlete IDs
                // during export.
                AthletCommonDataModel fromCommonDataModel = new AthletCommonDataModel
                {
                    DatabaseProvider = new DummyDatabaseProvider(_from.Database)
                };
                AthletCommonDataModel toCommonDataModel = new AthletCommonDataModel
                {
                    DatabaseProvider = new DummyDatabaseProvider(_to.Database)
                };

                Application.Current.Dispatcher.Invoke(() => {
                    fromCommonDataModel.ReadAthletListFromDB();
                    toCommonDataModel.ReadAthletListFromDB();
                });

                // These collections are created once and the same instances are passed to every
                // athlete's export and reference scan, then read after the loop to decide which
                // lookup records to copy. The lists may hold duplicates, which is why every later
                // query applies Distinct.
                var referencedWorkouts = new Dictionary<Guid, ExportWorkout>();
                var referencedExerciseTemplateIDs = new HashSet<Guid>();
                var referencedCategoryIDs = new List<Guid>();
                var referencedTargetDefinitionIDs = new List<Guid>();
                var referencedWeightBearingRangeIDs = new List<Guid>();
                var referencedDevices = new List<Guid>();
                var referencedSubGroups = new List<Guid>();
                // Only athletes ticked in the source pane are transferred; with none selected the
                // loop is skipped but the lookup, user and subgroup stages still run.
                var athletes = _from.Athletes.Where(x => x.IsSelected).ToArray();

                TotalPersons = athletes.Length;
                TotalTests = athletes.Sum(x => x.Tests);
                // TotalTrainings always counts over the fixed 2010–2030 window and is not narrowed
                // by _startDate or _endDate, unlike the export call below.
                Application.Current.Dispatcher.Invoke(() =>
                    TotalTrainings = athletes.Sum(x => _from.TrainingDatabase.CountTrainingstermine(
                            x.ID,
                            new DateTime(2010, 1, 1),
                            new DateTime(2030, 1, 1))));

                // Stays null unless transferUsers is true; it is read later only under the same
                // condition.
                IReadOnlyCollection<User> fromUsers = null;
                if (transferUsers)
                {
                    // Hidden users are filtered out here, so they are neither counted in
                    // TotalUsers nor created in the target.
                    Application.Current.Dispatcher.Invoke(() =>
                        fromUsers = _from.Database.GetUsers().Where(x => !x.IsHidden).ToArray());
                    TotalUsers = fromUsers.Count;
                }

                foreach (SynchronizableAthleteViewModel athlet in athletes)
                {
                    Log.Debug("Athlet {NAME} wird verarbeitet", athlet.Name);

                    CurrentPerson = athlet.Name;

                    // try/finally without catch: an exception for one athlete still closes the
                    // databases, then leaves the loop and reaches the outer catch, so the
                    // remaining athletes and every later stage are skipped for that run.
                    try
                    {
                        var athleteId = athlet.ID;
                        // Missing dates default to 2010-01-01 and 2030-01-01, e.g. a null
                        // _startDate with _endDate 2020-06-30 exports from 2010-01-01 to
                        // 2020-06-30.
                        var exportSingle = ExportService.ExportSingle(
                            athleteId,
                            () => new AthletDataModel
                            {
                                AthletPerson = new AthletPersonDataModel(),
                                DatabaseProvider = new DummyDatabaseProvider(_from.Database)
                            },
                            x => { },
                            id => fromCommonDataModel.findModelByAthletID(id),
                            true,
                            true,
                            true,
                            true,
                            _startDate ?? new DateTime(2010, 1, 1),
                            _endDate ?? new DateTime(2030, 1, 1),
                            referencedWorkouts,
                            referencedExerciseTemplateIDs,
                            _from.Database,
                            _from.TrainingDatabase,
                            true);
                        ExportService.GetReferencedStuff(
                            exportSingle,
                            referencedCategoryIDs,
                            referencedTargetDefinitionIDs,
                            referencedWeightBearingRangeIDs,
                            referencedDevices,
                            referencedSubGroups);
                        // The three callbacks advance the person, test and training counters;
                        // ImportSingle is given CancellationToken.None rather than this instance's
                        // token.
                        ImportService.ImportSingle(
                            exportSingle,
                            toCommonDataModel,
                            _to.Database,
                            _to.TrainingDatabase,
                            new List<LogEntry>(),
                            () => CompletedPersons += 1,
                            () => CompletedTests += 1,
                            () => CompletedTrainings += 1,
                            x => { },
                            false,
                            false,
                            CancellationToken.None);
                    }
                    finally
                    {
                        // All four databases are closed after every athlete, on success or
                        // failure, before the cancel check.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            _from.Database.closeDB();
                            _from.TrainingDatabase.closeDB();
                            _to.Database.closeDB();
                            _to.TrainingDatabase.closeDB();
                        });
                    }

                    // Breaking here does not end the method: lookup records for the athletes
                    // already done, users and subgroup configurations are still written.
                    if (_cancelSynchronization.IsCancellationRequested)
                    {
                        break;
                    }
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    var fromUebungsvorlagen = _from.TrainingDatabase.getUEbungsvorlage();
                    var toUebungsvorlagenIDs = _to.TrainingDatabase.getUEbungsvorlage().Keys;
                    // Template IDs come from exercises of referenced workouts plus directly
                    // referenced template IDs, minus empty IDs. Example: used {A, B}, target
                    // already has {B}: with _overwriteTemplates false only A is written, with true
                    // both A and B. IDs not found in the source templates become null and are
                    // dropped.
                    var usedUebungsvorlagen = referencedWorkouts.Values
                        .SelectMany(x => x.Exercises).Select(y => y.TemplateID)
                        .Concat(referencedExerciseTemplateIDs)
                        .Distinct()
                        .Where(x => x != Guid.Empty)
                        .Except(_overwriteTemplates ? Enumerable.Empty<Guid>() : toUebungsvorlagenIDs)
                        .Select(x => fromUebungsvorlagen.TryGetValue(x, out UEbungsVorlage y) ? y : null)
                        .Where(x => x != null)
                        .ToArray();

                    foreach (var uebungsVorlage in usedUebungsvorlagen)
                    {
                        var result = _to.TrainingDatabase.updateUEbungsVorlage(uebungsVorlage, true);
                    }

                    var fromAusfuehrungen = _from.TrainingDatabase.getAusführung();
                    var toAusfuehrungen = _to.TrainingDatabase.getAusführung();

                    // Only execution records referenced by the chosen templates and still missing
                    // in the target are added; empty IDs are skipped. With _overwriteTemplates
                    // false this covers only templates new to the target.
                    foreach (var ausfuehrung in usedUebungsvorlagen
                                                .Select(x => x.AusfuehrungID)
                                                .Where(x => x != Guid.Empty)
                                                .Where(x => !toAusfuehrungen.ContainsKey(x)))
                    {
                        _to.TrainingDatabase.AddAusfuehrung(ausfuehrung, fromAusfuehrungen[ausfuehrung]);
                    }

                    var fromMotoriken = _from.TrainingDatabase.getMotorik();
                    var toMotoriken = _to.TrainingDatabase.getMotorik();

                    // Same rule as above for motor skill records: referenced by a chosen template,
                    // non-empty and absent from the target.
                    foreach (var motorik in usedUebungsvorlagen
                                            .Select(x => x.MotorikID)
                                            .Where(x => x != Guid.Empty)
                                            .Where(x => !toMotoriken.ContainsKey(x)))
                    {
                        _to.TrainingDatabase.AddMotorik(motorik, fromMotoriken[motorik]);
                    }

                    var fromGeraete = _from.TrainingDatabase.getGeraet();
                    var toGeraete = _to.TrainingDatabase.getGeraet();

                    // Devices come from both the chosen templates and the device IDs gathered
                    // during export, deduplicated before the target check.
                    foreach (var geraet in usedUebungsvorlagen
                                          .Select(x => x.GeraetID)
                                          .Concat(referencedDevices)
                                          .Distinct()
                                          .Where(x => x != Guid.Empty)
                                          .Where(x => !toGeraete.ContainsKey(x)))
                    {
                        _to.TrainingDatabase.AddGeraet(geraet, fromGeraete[geraet]);
                    }

                    var fromBelastungsbereiche = _from.TrainingDatabase.getBelastungsbereich();
                    var toBelastungsbereiche = _to.TrainingDatabase.getBelastungsbereich();

                    // This array deliberately keeps ranges the target already has, because the
                    // category query below needs the category ID of every referenced range, not
                    // only of new ones.
                    var belastungsBereiche = usedUebungsvorlagen
                        .Select(x => x.DefaultBelastungsbereichID)
                        .Concat(referencedWeightBearingRangeIDs)
                        .Distinct()
                        .Where(x => x != Guid.Empty)
                        .Select(x => fromBelastungsbereiche[x])
                        .ToArray();

                    // Only ranges whose ID the target lacks are created.
                    foreach (var belastungsbereich in belastungsBereiche.Where(x => !toBelastungsbereiche.ContainsKey(x.ID)))
                    {
                        var result = _to.TrainingDatabase.updateBelastungsbereich(belastungsbereich,
                                                                           DBWriteOpSelector.create);
                    }

                    var fromCategories = _from.TrainingDatabase.getKategorien();
                    var toCategories = _to.TrainingDatabase.getKategorien();

                    // Categories come from all referenced weight-bearing ranges plus category IDs
                    // gathered during export; those already in the target are removed by Except
                    // before lookup.
                    var categories = belastungsBereiche.Select(x => x.KategorieID)
                                                       .Concat(referencedCategoryIDs)
                                                       .Distinct()
                                                       .Where(x => x != Guid.Empty)
                                                       .Except(toCategories.Keys)
                                                       .Select(x => fromCategories[x])
                                                       .ToArray();

                    foreach (var category in categories)
                    {
                        var result = _to.TrainingDatabase.updateKategorie(category,
                                                                   DBWriteOpSelector.create);
                    }

                    var fromUebersetzungen = _from.TrainingDatabase.getUEbersetzung();
                    var toUebersetzungen = _to.TrainingDatabase.getUEbersetzung();

                    // Translations are taken only from the chosen templates' translation IDs,
                    // minus empty IDs and those the target already holds.
                    var uebersetzungen = usedUebungsvorlagen
                        .Select(x => x.UebersetzungID)
                        .Distinct()
                        .Where(x => x != Guid.Empty)
                        .Except(toUebersetzungen.Keys)
                        .Select(x => fromUebersetzungen[x])
                        .ToArray();

                    foreach (var uebersetzung in uebersetzungen)
                    {
                        var result = _to.TrainingDatabase.updateUEbersetzung(uebersetzung,
                                                                      DBWriteOpSelector.create);
                    }

                    var fromZieldefinitionen = _from.TrainingDatabase.getZielDefinition();
                    var toZieldefinitionen = _to.TrainingDatabase.getZielDefinition();

                    // Target definitions come only from the IDs gathered during export; templates
                    // contribute none.
                    var zielDefinitionen = referencedTargetDefinitionIDs
                        .Distinct()
                        .Where(x => x != Guid.Empty)
                        .Except(toZieldefinitionen.Keys)
                        .Select(x => fromZieldefinitionen[x])
                        .ToArray();

                    foreach (var zielDefinition in zielDefinitionen)
                    {
                        var result = _to.TrainingDatabase.updateZielDefinition(zielDefinition,
                                                                         DBWriteOpSelector.create);
                    }
                });

                if (transferUsers)
                {
                    foreach (User user in fromUsers)
                    {
                        // The source user's name, role, person ID, password hash and ID are passed
                        // on, so the links copied below can be created with the same IDs the
                        // source uses.
                        var newUserID = Application.Current.Dispatcher.Invoke(() =>
                            _to.Database.CreateUser(
                                user.Name,
                                null,
                                user.Role,
                                false,
                                user.PersonID,
                                user.PasswordHash,
                                user.ID));

                        // Counted per CreateUser call, whatever it returns.
                        CompletedUsers += 1;
                    }

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // All person, group and subgroup links in the source are copied, not just
                        // those of the selected athletes; each tuple is read as (member, group)
                        // but passed to the create calls as (group, member).
                        foreach (var (member, group) in _from.Database.GetAllPersonLinks())
                            _to.Database.CreateUserPersonLink(group, member);
                        foreach (var (member, group) in _from.Database.GetAllGroupLinks())
                            _to.Database.CreateUserGroupLink(group, member);
                        foreach (var (member, group) in _from.Database.GetAllSubGroupLinks())
                            _to.Database.CreateUserSubGroupLink(group, member);
                    });
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Subgroup IDs gathered during export, deduplicated and without Guid.Empty;
                    // when the loop was cut short only the athletes already processed contribute.
                    var subGroups = referencedSubGroups
                        .Distinct()
                        .Where(x => x != Guid.Empty);

                    foreach (var subGroup in subGroups)
                    {
                        // The subgroup ID is used as the person ID for the configuration lookup;
                        // subgroups without a configuration are skipped.
                        var konfig = _from.TrainingDatabase.getTrainingsKonfigurationByPersonID(subGroup);

                        if (konfig != null)
                        {
                            var result = _to.TrainingDatabase.updateTrainingsKonfiguration(konfig);
                        }
                    }
                });

                Log.Debug("Synchronisation beendet");
            }
            catch (Exception ex)
            {
                // Every failure ends here, including one from a single athlete's import; the
                // titles of both databases are logged for context.
                Log.Error(ex, "Synchronisation von {from} nach {to} fehlgeschlagen", _from.Database.Title, _to.Database.Title);
            }
            finally
            {
                _synchronizationCompleted.Set();
            }
        }

        /// <summary>
        /// Requests a stop and blocks the caller until the completion event is signaled. The run
        /// does its database work through Dispatcher.Invoke, so the UI dispatcher keeps running
        /// while it waits.
        /// </summary>
        public void Cancel()
        {
            // Takes effect only at the next between-athlete check in Synchronize, so the wait
            // below lasts until the current athlete and all remaining stages have finished.
            _cancelSynchronization.Cancel();
            var frame = new DispatcherFrame();
            // A one-shot, never-timing-out registration: once the event is signaled, the
            // thread-pool callback clears Continue, which ends the nested loop started by
            // PushFrame.
            ThreadPool.RegisterWaitForSingleObject(_synchronizationCompleted, (state, timedOut) => frame.Continue = false, null, Timeout.Infinite, true);
            Dispatcher.PushFrame(frame);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each property is set only by Synchronize; DevExpress SetValue stores the value and
        /// raises a change notification only when it differs from the current one.
        /// </summary>
        public int TotalPersons
        {
            get => _totalPersons;
            private set => SetValue(ref _totalPersons, value, () => TotalPersons);
        }

        /// <summary>
        /// Advanced by one through the person callback passed to ImportSingle.
        /// </summary>
        public int CompletedPersons
        {
            get => _completedPersons;
            private set => SetValue(ref _completedPersons, value, () => CompletedPersons);
        }

        public int TotalTests
        {
            get => _totalTests;
            private set => SetValue(ref _totalTests, value, () => TotalTests);
        }

        /// <summary>
        /// Advanced through the test callback passed to ImportSingle; compare with TotalTests, the
        /// sum of the selected athletes' Tests values.
        /// </summary>
        public int CompletedTests
        {
            get => _completedTests;
            private set => SetValue(ref _completedTests, value, () => CompletedTests);
        }

        public int TotalTrainings
        {
            get => _totalTrainings;
            private set => SetValue(ref _totalTrainings, value, () => TotalTrainings);
        }

        /// <summary>
        /// Advanced through the training callback passed to ImportSingle.
        /// </summary>
        public int CompletedTrainings
        {
            get => _completedTrainings;
            private set => SetValue(ref _completedTrainings, value, () => CompletedTrainings);
        }

        public int TotalUsers
        {
            get => _totalUsers;
            private set => SetValue(ref _totalUsers, value, () => TotalUsers);
        }

        /// <summary>
        /// Advanced once per user passed to CreateUser; stays 0 when users are not transferred.
        /// </summary>
        public int CompletedUsers
        {
            get => _completedUsers;
            private set => SetValue(ref _completedUsers, value, () => CompletedUsers);
        }

        /// <summary>
        /// Name of the athlete currently being exported and imported; after the run it still holds
        /// the last processed name.
        /// </summary>
        public String CurrentPerson
        {
            get => _currentPerson;
            private set => SetValue(ref _currentPerson, value, () => CurrentPerson);
        }

        #endregion


        #region Private Fields

        /// <summary>
        /// Backing fields for the progress properties; all start at zero or null and are never
        /// reset, so each instance tracks one run.
        /// </summary>
        private int _completedPersons;
        private int _completedTests;
        private int _completedTrainings;
        private int _completedUsers;
        private String _currentPerson;
        private int _totalPersons;
        private int _totalTests;
        private int _totalTrainings;
        private int _totalUsers;

        #endregion
    }
}
