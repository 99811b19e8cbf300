/*
 * Imports one exported athlete into the local databases: the person record, created only when
 * missing, then their tests with protocols and actions, and optionally training events,
 * appointments, training targets and a training configuration. ImportSingle drives this
 * per-athlete import in a fixed order. It calls ImportWorkout for each workout a calendar entry or
 * reference plan refers to, and ReadExportTrainingConfiguration to build the configuration row.
 * The remaining public methods import target definitions, exercise templates and exercise template
 * images on their own. Most database and model writes in ImportSingle go through
 * Application.Current.Dispatcher.Invoke, so the method can run off the UI thread while those calls
 * run on the dispatcher thread. Progress is reported through optional callbacks and through
 * LogEntry items appended to the caller's collection.
 */
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Has no state of its own: every working member is static, so callers use the methods directly
    /// and the empty constructor does nothing.
    /// </summary>
    internal class ImportService
    {
        public ImportService()
        {
        }

        /// <summary>
        /// Works in a fixed order. The athlete is made to exist first, then tests and their actions
        /// are imported, and only then, when importTraining is set, calendar, target and
        /// configuration data. Tests are written before their actions and workouts before the
        /// calendar entries that point at them. Every callback may be null and is checked before
        /// use. The token is checked once per test, so a cancelled import throws
        /// OperationCanceledException with earlier tests already written. Create-or-update is
        /// decided per item: tests by TestExecutedID, actions by ActionExists.
        /// </summary>
        public static void ImportSingle(ExportAthlete data, AthletCommonDataModel athleteCommonDataModel, IDBMATInterface database, IDBTrTInterface trainingDatabase, ICollection<LogEntry> log, Action onPersonCompleted, Action onTestCompleted, Action onTrainingCompleted, Action<Guid> onPersonCreated, bool clearCalendar, bool importTraining, System.Threading.CancellationToken stopImportToken)
        {
            Log.Debug("START Importing athlete {@AthleteID}.", data.ID);
            // When a model for this ID already exists, group, person and user creation are all
            // skipped, and the existing model's names and SubGroupId are used for the rest of the
            // import.
            var athlete = athleteCommonDataModel.findModelByAthletID(data.ID);
            if (athlete == null)
            {
                Log.Debug("Creating a new athlete...");
                // Group and subgroup come first because the new person takes its GroupId,
                // SubGroupId and display names from the returned objects, not straight from the
                // export.
                MLDGroup group = athleteCommonDataModel.CreateGroup(data.GroupId, data.Group);
                MLDSubGroup subgroup = athleteCommonDataModel.CreateSubGroup(data.SubGroupId, data.GroupId, data.SubGroup);

                athlete = new AthletPersonDataModel
                {
                    AthleId = data.ID,
                    GroupId = group.GroupID,
                    SubGroupId = subgroup.SubGroupId,
                    FirstName = data.FirstName,
                    LastName = data.LastName,
                    Group = group.Name,
                    SubGroup = subgroup.Name,
                    GenderID = data.Gender,
                    BirthDay = data.DateOfBirth,
                    Image = ModelTools.ByteArrayToBitmapImage(data.Image),
                    Gruppenbeitritt = data.JoinDate
                };
                // The person is added through the shared model on the dispatcher thread, like the
                // other writes in this method.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    athleteCommonDataModel.createAthlet(athlete, true);
                });
                // Reports the new athlete's ID only on creation; existing athletes never trigger
                // this callback.
                if (onPersonCreated != null)
                {
                    onPersonCreated(data.ID);
                }

                // One log entry marks the person itself; later entries carry a date and an IsTest,
                // IsTraining or IsTermin flag.
                log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName)));

                // Creates a Kunde user account tied to the athlete ID, named from the default user
                // name template filled with first and last name, with an empty string as the
                // second argument.
                Guid userID = Application.Current.Dispatcher.Invoke(() => database.CreateUser(string.Format(Strings.AthletRegistrationViewModel_Benutzername_Default, data.FirstName, data.LastName), String.Empty, UserRole.Kunde, false, data.ID, null, null));
            }
            else
            {
                Log.Debug("Existing athlete found.");
            }

            // Fires for new and existing athletes alike, before any test is handled.
            if (onPersonCompleted != null)
            {
                onPersonCompleted();
            }
            

            if (data.Tests != null)
            {
                Log.Debug("Import has tests.");
                List<ObraNex.Data.ORM.MldTest> existingTests = null;
                // Existing tests are fetched once, before the loop, and every test below is
                // matched against this one list by TestExecutedID.
                Application.Current.Dispatcher.Invoke(() => existingTests = database.getMldTests(data.ID, Guid.Empty, Guid.Empty, false, null, null));

                foreach (var testData in data.Tests)
                {
                    Log.Debug("Importing test {@TestID}.", testData.ID);
                    // Checked at the start of each test. A cancel request stops the import before
                    // that test is written, but everything imported earlier stays.
                    stopImportToken.ThrowIfCancellationRequested();

                    // A test without actions is skipped outright: no test row, no protocol, no log
                    // entry and no onTestCompleted call.
                    if (!testData.Actions.Any())
                    {
                        // empty test
                        Log.Debug("Empty test. Not importing.");
                        continue;
                    }

                    // find test
                    ObraNex.Data.ORM.MldTest importedTest = existingTests.FirstOrDefault(x => x.TestExecutedID == testData.ID);
                    if (importedTest == null)
                    {
                        // create test
                        Log.Debug("No existing test found. Creating a new test.");
                        // A new test copies date, weight, suite, filter, computer name and info
                        // from the export, keyed by the export's test ID.
                        importedTest = new ObraNex.Data.ORM.MldTest
                        {
                            Datum = testData.Date,
                            Gewicht = testData.Weight,
                            TestExecutedID = testData.ID,
                            TestSuiteID = testData.TestSuiteID,
                            PerformanceFilterID = testData.PerformanceFilterID,
                            ComputerName = testData.ComputerName,
                            Info = testData.Info
                        };
                        // A failed create is only logged; the loop goes on and still writes the
                        // protocol and actions for this test.
                        if(Application.Current.Dispatcher.Invoke(() => database.createTest(importedTest, data.ID)))
                        {
                            Log.Debug("Creating test successful.");
                        }
                        else
                        {
                            Log.Warning("Creating test failed.");
                        }
                    }
                    else
                    {
                        // update test
                        Log.Debug("Existing test found. Updating weight...");
                        // For a test that already exists, only the weight is taken from the
                        // export; date, suite and the other fields keep their stored values.
                        importedTest.Gewicht = testData.Weight;
                        if (Application.Current.Dispatcher.Invoke(() => database.updateWeight(importedTest)))
                        {
                            Log.Debug("Update weight successful.");
                        }
                        else
                        {
                            Log.Warning("Update weight failed.");
                        }
                    }

                    // Dated with importedTest.Datum, which for an existing test is the stored
                    // date, not the export's.
                    log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName))
                    {
                        Date = importedTest.Datum,
                        IsTest = true,
                    });

                    if (testData.Log != null)
                    {
                        Log.Debug("Test has log.");
                        // The protocol is keyed by the export's test ID, not by the local object,
                        // and the four slider values and both comments are copied as they are.
                        if (Application.Current.Dispatcher.Invoke(() =>
                            database.updateProtocol(testData.ID, new ObraNex.Data.ORM.MATProtocol
                            {
                                Slider1 = testData.Log.Slider1,
                                Slider2 = testData.Log.Slider2,
                                Slider3 = testData.Log.Slider3,
                                Slider4 = testData.Log.Slider4,
                                UserText = testData.Log.Comment,
                                ShortComment = testData.Log.ShortComment
                            })))
                        {
                            Log.Debug("Update log successful.");
                        }
                        else
                        {
                            Log.Warning("Update log failed.");
                        }
                    }
                    else
                    {
                        Log.Debug("Test has no log. Skipping log import.");
                    }

                    foreach (var actionData in testData.Actions)
                    {
                        // Each action gets its own dispatcher call, so the UI thread is released
                        // between actions of a large test.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Log.Debug("Importing action {@ActionID}.", actionData.ID);
                            // An action already on record only has its validity flag updated; jump
                            // data and force curve are not written again.
                            if (database.ActionExists(actionData.ID))
                            {
                                // update action
                                Log.Debug("Existing action found. Updating action...");
                                if (database.updateActionValid(actionData.ID, actionData.Valid))
                                {
                                    Log.Debug("Updating action successful.");
                                }
                                else
                                {
                                    Log.Warning("Updating action failed.");
                                }
                            }
                            else
                            {
                                // create action
                                Log.Debug("No existing action found. Creating a new action...");
                                var action = new MldAction
                                {
                                    ExecutedActionID = actionData.ID,
                                    TestExecutedID = importedTest.TestExecutedID,
                                    Gueltig = actionData.Valid,
                                    Weight = actionData.WeightPlusLoad,
                                    Ausfuehrung = (MldAction.ExecutionTypeEnum)(int)(actionData.ExecutionTypeID)
                                };
                                // JumpTime is optional in the export and set only when present, so
                                // the new action keeps its default otherwise.
                                if (actionData.JumpTime != null)
                                {
                                    action.JumpTime = actionData.JumpTime.Value;
                                }
                                // The force curve is passed twice: its Times array, or an empty
                                // array when there is no curve, and the whole curve serialized by
                                // DataConverter, or null.
                                if (database.saveAction(action, importedTest, actionData.JumpParameter, actionData.ForceCurve?.Times ?? new long[0],
                                    actionData.ForceCurve == null ? null : DataConverter.ObjectToByteArray(actionData.ForceCurve)))
                                {
                                    Log.Debug("Creating action successful.");
                                }
                                else
                                {
                                    Log.Warning("Creating action failed.");
                                }
                            }
                        });
                    }
                    // Runs a full blocking collection after every test with large object heap
                    // compaction. CompactOnce resets to Default after one such collection, so it
                    // is set again on each pass.
                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    GC.Collect();
                    if (onTestCompleted != null)
                    {
                        onTestCompleted();
                    }
                }

                // Dropping the test list releases its action and force curve data once all tests
                // are written, and a later call with the same object skips the test section.
                data.Tests = null;
            }
            else
            {
                Log.Debug("Import has no tests.");
            }

            // importTraining gates all four training sections below: training events,
            // appointments, training targets and the configuration.
            if (importTraining)
            {
                Log.Debug("Import has training.");
                // Maps a group appointment ID to the ID of a placeholder appointment. Both the
                // training event loop and the appointment loop look IDs up here, and a hit deletes
                // that placeholder.
                Dictionary<Guid, Guid> neuePlatzhalter = new Dictionary<Guid, Guid>();
                if (data.TrainingEvents != null && data.TrainingEvents.Any())
                {
                    Log.Debug("Import has trainingEvents.");
                    // The calendar is cleared only when asked and when the export carries both a
                    // start and an end date. Every appointment getPersonTermine returns for the
                    // person in that range is then deleted before the new ones are written.
                    if (clearCalendar && data.StartDate.HasValue && data.EndDate.HasValue)
                    {
                        Log.Debug("Read start and end date of import: {@StartDate} - {@EndDate}. Clearing calendar...", data.StartDate, data.EndDate);
                        Application.Current.Dispatcher.Invoke(() => trainingDatabase.getPersonTermine(data.ID, data.StartDate.Value, data.EndDate.Value, -1).ForEach(x => trainingDatabase.deleteTermin(x.ID)));
                    }
                    else
                    {
                        Log.Debug("Did not clean calendar before import.");
                    }

                    foreach (var trainingEvent in data.TrainingEvents)
                    {
                        // An event linked to a group appointment that belongs to this athlete's
                        // subgroup is not stored as a personal appointment. It is logged, counted
                        // through onTrainingCompleted and skipped. A missing group appointment or
                        // one of another subgroup falls through to a personal entry.
                        if (trainingEvent.GroupAppointmentID != Guid.Empty)
                        {
                            // Unlike most calls here, this read runs on the calling thread, not
                            // through the dispatcher.
                            ObraNex.Data.ORM.Termin groupAppointment = trainingDatabase.getTermin(trainingEvent.GroupAppointmentID);
                            if (groupAppointment != null && groupAppointment.PersonenID == athlete.SubGroupId)
                            {
                                // Platzhaltertermin mit Gruppentermin verlinken
                                Guid platzhalterID;
                                if (neuePlatzhalter.TryGetValue(groupAppointment.ID, out platzhalterID))
                                {
                                    // persoenlicher Termin/Template bereits angelegt, Platzhaltertermin löschen
                                    Application.Current.Dispatcher.Invoke(() => trainingDatabase.deleteTermin(platzhalterID));
                                }
                                log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName))
                                {
                                    Date = trainingEvent.Start,
                                    IsTraining = true
                                });
                                if (onTrainingCompleted != null)
                                {
                                    onTrainingCompleted();
                                }
                                continue;
                            }
                        }

                        // Reuses the export's appointment ID, so importing the same event again
                        // targets the same ID, and VorlageTermin keeps the link to the group
                        // appointment.
                        Termin newTermin = new Termin
                        {
                            ID = trainingEvent.ID,
                            PersonenID = data.ID,
                            Name = trainingEvent.Name,
                            Beschreibung = trainingEvent.Description,
                            TerminType = (int)DorraTiaAT_AppointmentType.Training,
                            DatenID = trainingEvent.Workout.ID,
                            Anfang = trainingEvent.Start,
                            Ende = trainingEvent.End,
                            TerminProperty = (int)TerminModel.TerminProperty.simple,
                            VorlageTermin = trainingEvent.GroupAppointmentID,
                            Extra1 = trainingEvent.Extra
                        };

                        // An empty workout ID skips the event with only a warning: no appointment,
                        // no log entry and no onTrainingCompleted call.
                        if (newTermin.DatenID == Guid.Empty)
                        {
                            Log.Warning("Workout was empty. Might be a parser error. Skipping training event at {@StartDateTime}", trainingEvent.Start);
                        }
                        else {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // The workout is written first, and the appointment only when
                                // ImportWorkout returns true. The log entry and callback below
                                // still follow when it returns false.
                                if (ImportWorkout(trainingEvent.Workout, trainingDatabase))
                                {
                                    trainingDatabase.updateTermin(newTermin);
                                }
                            });
                            log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName))
                            {
                                Date = newTermin.Anfang,
                                IsTraining = true
                            });
                            if (onTrainingCompleted != null)
                            {
                                onTrainingCompleted();
                            }
                        }
                    }
                }
                else
                {
                    Log.Debug("Import had not training events.");
                }
                // normale persönliche Termine einlesen
                if (data.Appointments != null)
                {
                    Log.Debug("Import had appointments.");
                    foreach (var appointment in data.Appointments)
                    {
                        // Same group appointment rule as for training events, except that no
                        // progress callback fires for appointments.
                        if (appointment.GroupAppointmentID != Guid.Empty)
                        {
                            ObraNex.Data.ORM.Termin groupAppointment = trainingDatabase.getTermin(appointment.GroupAppointmentID);
                            if (groupAppointment != null && groupAppointment.PersonenID == athlete.SubGroupId)
                            {
                                // Platzhaltertermin mit Gruppentermin verlinken
                                Guid platzhalterID;
                                if (neuePlatzhalter.TryGetValue(groupAppointment.ID, out platzhalterID))
                                {
                                    // persoenlicher Termin/Template bereits angelegt, Platzhaltertermin löschen
                                    Application.Current.Dispatcher.Invoke(() => trainingDatabase.deleteTermin(platzhalterID));
                                }
                                log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName))
                                {
                                    Date = appointment.Start,
                                    IsTermin = true
                                });
                                continue;
                            }
                        }

                        Termin newTermin = new Termin
                        {
                            ID = appointment.ID,
                            PersonenID = data.ID,
                            Name = appointment.Name,
                            Beschreibung = appointment.Description,
                            TerminType = appointment.TestSuite.HasValue ? (int)DorraTiaAT_AppointmentType.TestSuite : appointment.PhaseTypeID.HasValue ? (int)DorraTiaAT_AppointmentType.PhaseType : (int)DorraTiaAT_AppointmentType.Termin,
                            Anfang = appointment.Start,
                            Ende = appointment.End,
                            VorlageTermin = appointment.GroupAppointmentID
                        };

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (appointment.TestSuite.HasValue)
                            {
                                newTermin.DatenID = appointment.TestSuite.Value;
                            }
                            else if (appointment.PhaseTypeID.HasValue)
                            {
                                newTermin.DatenID = appointment.PhaseTypeID.Value;
                                // alle Phasentermine löschen, die innerhalb der neuen anzulegenden Phase liegen, überlappende auf passende Länge kürzen
                                var phasen = trainingDatabase.getPersonTermine(data.ID, appointment.Start, appointment.End, (int)DorraTiaAT_AppointmentType.PhaseType);
                                // Deletes phases lying fully inside the new one, boundaries
                                // inclusive, so a phase with exactly the same dates is removed
                                // too.
                                foreach (var phasentermin in phasen.Where((x) => x.Anfang.Date >= appointment.Start.Date && x.Ende.Date <= appointment.End.Date).ToArray())
                                {
                                    trainingDatabase.deleteTermin(phasentermin.ID);
                                }
                                foreach (var phasentermin in phasen.Where((x) => x.Anfang.Date < appointment.Start.Date).ToArray())
                                {
                                    // The cut phase ends at midnight of the new phase's start day,
                                    // because only the date part is used.
                                    phasentermin.Ende = appointment.Start.Date;
                                    trainingDatabase.updateTermin(phasentermin);
                                }
                                foreach (var phasentermin in phasen.Where((x) => x.Ende.Date > appointment.End.Date).ToArray())
                                {
                                    // The trimmed phase starts at midnight of the new phase's end
                                    // day.
                                    phasentermin.Anfang = appointment.End.Date;
                                    trainingDatabase.updateTermin(phasentermin);
                                }
                            }

                            // The new appointment is written in the same dispatcher call, after
                            // any phases it overlaps have been deleted or trimmed.
                            trainingDatabase.updateTermin(newTermin);
                        });
                        // Each personal appointment is logged with its start date and the IsTermin
                        // flag.
                        log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName))
                        {
                            Date = newTermin.Anfang,
                            IsTermin = true
                        });
                    }
                }
                else
                {
                    Log.Debug("Import had no appointments.");
                }

                // Sollwertvorgaben einlesen
                if (data.TrainingTargets != null)
                {
                    Log.Debug("Import had training targets.");
                    foreach (var trainingtarget in data.TrainingTargets)
                    {
                        // Reuses the export's target ID and ties the target to this athlete; all
                        // ratios, resistances, flags and training days are copied unchanged.
                        SollTrainingsVorgabenTab newSollTrainingsvorgabe = new SollTrainingsVorgabenTab
                        {
                            ID = trainingtarget.ID,
                            PersonID = data.ID,
                            ZielID = trainingtarget.TargetDefinitionID,
                            GueltigVon = trainingtarget.ValidFrom,
                            GueltigBis = trainingtarget.ValidTo,
                            BasisWE = trainingtarget.BaseValue,
                            ZyklusAnpassung = trainingtarget.CycleAdjustment,
                            TestAnpassung = trainingtarget.TestAdjustment,
                            SollKraftAnteil = trainingtarget.StrengthRatio,
                            SollKAAnteil = trainingtarget.StrengthEnduranceRatio,
                            SollAusdauerAnteil = trainingtarget.EnduranceRatio,
                            SollAGTAnteil = trainingtarget.BalanceRatio,
                            SollExtraAnteil = trainingtarget.ExtraRatio,
                            SollExtraKatID = trainingtarget.ExtraCategoryID,
                            Widerstand1 = trainingtarget.Resistance1,
                            Widerstand2 = trainingtarget.Resistance2,
                            Widerstand3 = trainingtarget.Resistance3,
                            Widerstand4 = trainingtarget.Resistance4,
                            TrustLevel = trainingtarget.TrustLevel,
                            WochenText = trainingtarget.Text,
                            Entwicklung = trainingtarget.IsDevelopment,
                            Manuell = trainingtarget.IsManual,
                            TrainingsTage = trainingtarget.TrainingDays
                        };
                        Application.Current.Dispatcher.Invoke(() => trainingDatabase.updateSollTrainingsVorgaben(newSollTrainingsvorgabe));

                        // Logged with its ValidFrom date and filed under training.
                        log.Add(new LogEntry(string.Format(Strings.ImportPageViewModel_Log_Template, athlete.FirstName, athlete.LastName))
                        {
                            Date = trainingtarget.ValidFrom,
                            IsTraining = true
                        });
                    }
                }
                else
                {
                    Log.Debug("Import had no training targets.");
                }

                // Trainingkonfiguration
                if (data.TrainingConfiguration != null)
                {
                    Log.Debug("Import had training configuration.");
                    // The reference plan row is written before its day entries, because each
                    // TrainingsPlanListTab points at newReferenzPlan.ID.
                    if (data.TrainingConfiguration.ReferencePlan != null)
                    {
                        TrainingsPlanTab newReferenzPlan = new TrainingsPlanTab
                        {
                            ID = data.TrainingConfiguration.ReferencePlan.ID,
                            OwnerID = data.ID,
                            Name = data.TrainingConfiguration.ReferencePlan.Name,
                            Beschreibung = data.TrainingConfiguration.ReferencePlan.Description
                        };

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            trainingDatabase.updateTrainingsPlan(newReferenzPlan);

                            foreach (var day in data.TrainingConfiguration.ReferencePlan.Days)
                            {
                                // Reihenfolge restarts at 0 for every day and counts only workouts
                                // that were imported. Example: three workouts where the second one
                                // fails give order values 0 and 1.
                                int number = 0;
                                foreach (var workout in day.Workouts)
                                {
                                    if (ImportWorkout(workout, trainingDatabase))
                                    {
                                        var newRefplanDay = new TrainingsPlanListTab
                                        {
                                            Tag = day.Index,
                                            Reihenfolge = number++,
                                            TrainingsEinheitId = workout.ID,
                                            TrainingsPlanID = newReferenzPlan.ID
                                        };
                                        trainingDatabase.updateTrainingsPlanList(newRefplanDay);
                                    }
                                }
                            }
                        });
                    }

                    // The configuration object, including its compressed Details, is built on the
                    // calling thread, and only the write goes through the dispatcher.
                    TrainingsKonfigurationTab newtrainingsKonfiguration = ReadExportTrainingConfiguration(data.ID, data.TrainingConfiguration);

                    Application.Current.Dispatcher.Invoke(() => trainingDatabase.updateTrainingsKonfiguration(newtrainingsKonfiguration));
                }
                else
                {
                    Log.Debug("Import had not training configuration.");
                }
            }
            else
            {
                Log.Debug("Does not import training.");
            }
        }

        /// <summary>
        /// Fügt dem existierenden Übungsvorlagen nur die Bilder hinzu, falls bisher noch keine vorhanden waren.
        /// </summary>
        public static void AddImages(IReadOnlyList<ExportExerciseTemplate> exerciseTemplates, Dictionary<Guid, UEbungsVorlage> existingExerciseTemplates, IDBTrTInterface database)
        {
            // Pairs each exported template with the local template of the same ID. Templates with
            // no local match are dropped rather than created, and only pairs whose export has an
            // Image1 while the local Bild1 is empty get a write.
            foreach (var x in exerciseTemplates
                .Select(x =>
                {
                    if (existingExerciseTemplates.TryGetValue(x.ID, out UEbungsVorlage existingExerciseTemplate))
                    {
                        return new { newImages = x, oldImages = existingExerciseTemplate };
                    }
                    else
                    {
                        return new { newImages = x, oldImages = (UEbungsVorlage)null };
                    }
                })
                .Where(x => x.oldImages != null && x.newImages.Image1 != null && x.oldImages.Bild1 == null))
            {
                // The private overload checks the same image condition again before writing.
                AddImages(x.newImages, x.oldImages, database);
            }
        }

        /// <summary>
        /// Erstellt die TrainingsKonfigurationsTab, muss Importiert werden.
        /// Wird mehrfach aufgerufen
        /// </summary>
        public static TrainingsKonfigurationTab ReadExportTrainingConfiguration(Guid athleteID, ExportTrainingConfiguration data)
        {
            // Pure mapping from export to table row without any database access; ReferenzPlanID
            // becomes Guid.Empty when the export has no reference plan.
            TrainingsKonfigurationTab newtrainingsKonfiguration = new TrainingsKonfigurationTab
            {
                PersonID = athleteID,
                ZielID = data.TargetID,
                AutoPlan = data.AutomaticPlanning,
                ReferenzPlanID = data.ReferencePlan?.ID ?? Guid.Empty,
                TrainingsTage = data.TrainingDays,
                MaxBereich = data.MaximumRange,
                EinschraenkungKnie = data.HasKneeLimitation,
                EinschraenkungRuecken = data.HasBackLimitation,
                UebungsVarianz = data.ExerciseVariation,
                TrainingsLevel = data.Level,
                Werteinheiten = data.Value,
                Motorik = data.Motivity,
                KraftAnteil = data.StrengthRatio,
                KAAnteil = data.StrengthEnduranceRatio,
                AusdauerAnteil = data.EnduranceRatio,
                AGTAnteil = data.BalanceRatio,
                ExtraAnteil = data.ExtraRatio,
                ExtraKatID = data.ExtraCategoryID,
                VorschauRefPlan = data.PreviewReferencePlanID,
                VorschauStartDate = data.PreviewStartDate
            };

            // Details are stored as a zip archive with one entry named Details that holds their
            // JSON from Newtonsoft.Json.
            if (data.Details != null)
            {
                try
                {
                    using (MemoryStream detailsMemoryStream = new MemoryStream())
                    {
                        // The archive is disposed at the end of this block, which writes its
                        // central directory, so ToArray must come after it to get a complete zip.
                        using (ZipArchive archive = new ZipArchive(detailsMemoryStream, ZipArchiveMode.Create))
                        using (var stream = new StreamWriter(archive.CreateEntry("Details", CompressionLevel.Optimal).Open()))
                        {
                            stream.Write(Newtonsoft.Json.JsonConvert.SerializeObject(data.Details));
                        }
                        newtrainingsKonfiguration.Details = detailsMemoryStream.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while serializing or compressing leaves Details unset but still
                    // returns the rest of the configuration.
                    Log.Error(ex, "Could not push details to training configuration of athlete {@AthleteID}. Not set.", athleteID);
                }
            }

            return newtrainingsKonfiguration;
        }

        /// <summary>
        /// Writes an exported definition when it is a system one, when no local definition has its
        /// ID, or when the local one is a system definition. Example: a non-system export whose ID
        /// matches a local non-system definition is skipped, so the local edit stays. Existing IDs
        /// are updated, new ones created.
        /// </summary>
        public static void ImportTargetDefinitons(IReadOnlyList<ExportTargetDefinition> targetDefinitions, IDBTrTInterface trt)
        {
            var existingTargetDefinitions = trt.getZielDefinition();
            foreach (var x in targetDefinitions
                .Where(x => x.System || (!existingTargetDefinitions.ContainsKey(x.ID) || existingTargetDefinitions[x.ID].System)))
            {
                trt.updateZielDefinition(new ZielDefinition
                {
                    ID = x.ID,
                    Name = x.Name,
                    Beschreibung = x.Description,
                    KraftAnteil = x.StrengthRatio,
                    KraftAusdauerAnteil = x.StrengthEnduranceRatio,
                    AusdauerAnteil = x.EnduranceRatio,
                    KoerperStatik = x.BodyStatics,
                    AGTAnteil = x.BalanceRatio,
                    ExtraKategorieID = x.ExtraCategoryID,
                    ExtraKategorieAnteil = x.ExtraRatio,
                    System = x.System
                }, existingTargetDefinitions.ContainsKey(x.ID) ? DBWriteOpSelector.update : DBWriteOpSelector.create);
            }

        }
        public static void ImportExerciseTemplate(ExportExerciseTemplate exerciseTemplate, IDBTrTInterface trt, ZipArchive archive)
        {
            // Missing timings fall back to 2 seconds per repetition, 3 seconds between series and
            // 5 seconds after the exercise.
            var exercise = new UEbungsVorlage
            {
                ID = exerciseTemplate.ID,
                DefaultBelastungsbereichID = exerciseTemplate.DefaultWeightBearingRangeID,
                Name = exerciseTemplate.Name,
                UebersetzungID = exerciseTemplate.TranslationID,
                MotorikID = exerciseTemplate.MotivityID,
                AusfuehrungID = exerciseTemplate.ExecutionID,
                GeraetID = exerciseTemplate.DeviceID,
                Kuerzel = exerciseTemplate.ShortName,
                Ort = exerciseTemplate.Location,
                Beschreibung1 = exerciseTemplate.Description1,
                Beschreibung2 = exerciseTemplate.Description2,
                Spezifisch = exerciseTemplate.IsSpecific,
                EinschraenkungKnie = exerciseTemplate.HasKneeLimitation,
                EinschraenkungRuecken = exerciseTemplate.HasBackLimitation,
                MinTrainingsLevel = exerciseTemplate.MinimumTrainingLevel,
                Bild1 = exerciseTemplate.Image1,
                MetaData = exerciseTemplate.MetaData,
                LetzteAenderung = exerciseTemplate.LastChanged,
                System = exerciseTemplate.System,

                DauerEinerWiederholungInSekunden = exerciseTemplate.Duration ?? 2,
                PauseZwischenZweiSerienInSekunden = exerciseTemplate.PauseBetweenSeries ?? 3,
                PauseNachDerÜbungInSekunden = exerciseTemplate.PauseAfterExercise ?? 5,
            };

            // The second argument is true exactly when no archive was passed.
            var wasInserted = trt.updateUEbungsVorlage(exercise, archive == null);

            if (archive != null)
            {
                // The local video file is named by the template ID in upper case inside the video
                // folder returned by App.GlobalModel.GetVideoPath.
                var id = exercise.ID.ToString().ToUpper();
                var path = Path.Combine(App.GlobalModel.GetVideoPath(), id);
                if (exercise.IsVideo)
                {
                    // The archive entry is found by file name only, ignoring any folder, so it
                    // must equal the upper-case ID. With no such entry nothing on disk changes.
                    var videoEntry = archive.Entries.FirstOrDefault(x => x.Name == id);
                    if (videoEntry != null)
                    {
                        using (Stream entryStream = videoEntry.Open())
                        using (var stream = File.OpenWrite(path))
                        {
                            // File.OpenWrite opens an existing file or creates a new one, and the
                            // entry's bytes are copied into it.
                            entryStream.CopyTo(stream);
                            return;
                        }
                    }
                }
                else
                {
                    try
                    {
                        // A template that isn't a video has any old file at its path removed, and
                        // any error from the delete is swallowed.
                        File.Delete(path);
                    }
                    catch
                    {
                        // No matter.
                    }
                }
            }
        }

        /// <summary>
        /// inhalt von ImportService.ImportSingle
        /// erstellt Trainingsehinheit
        /// anders als von der API wird die TrainingseinheitID wiederverwendet, 
        /// Achtung redundanter name, vorlagenName nicht abgebildet
        /// </summary>
        public static bool ImportWorkout(ExportWorkout workout, IDBTrTInterface trt)
        {
            // Returns false without writing anything when the ID is empty or there are more than
            // 1000 exercises. Otherwise it writes the workout, adds its target links, replaces its
            // exercises, and returns true.
            if (workout.ID == Guid.Empty)
            {
                Log.Warning(@"Workout with empty id cannot be imported.");
                return false;
            }
            // With Exercises null the lifted comparison is false, so a null list does not stop the
            // import here.
            if (workout.Exercises?.Count() > 1000)
            {
                // This appears to be the malformed exercise case; there have been workouts with tons of
                // empty exercises.
                Log.Warning("Workout contains too many exercises: {@Nr}. Might be a parser error.");
                return false;
            }
            Trainingseinheit trainingsEinheit = new Trainingseinheit
            {
                ID = workout.ID,
                Name = workout.Name,
                Beschreibung = workout.Description,
                Aktiv = workout.IsActive,
                Vorlage = workout.IsTemplate,
                Berechnet = workout.IsComputed,
                DefaultZeit = workout.DefaultTime,
                Effektivierung = workout.IsIncreasingEffectiveness,
                Entwicklung = workout.IsDevelopment,
                BasisEinheitID = workout.BaseWorkoutID,
                Kurs = workout.IsCourse,
                PoolID = workout.PoolID,
                Anfaenger = workout.IsBeginner,
                LetzteAenderung = workout.LastChanged,
                System = workout.System,
                Wettkampf = workout.IsCompetition,
            };

            // The workout keeps the export's ID, so calendar entries and plan rows that store
            // workout.ID point at this row.
            var importedWorkoutSuccessful = trt.updateTrainingsEinheit(trainingsEinheit);

            if (workout.TargetIDs != null)
            {
                // Each target ID becomes one link row between this workout and a target.
                foreach (var x in workout.TargetIDs)
                {
                    trt.updateZieleTEListItemListe(new ZieleTEListItem
                    {
                        TEID = workout.ID,
                        ZielID = x
                    });
                }
            }

            // All stored exercises of the workout are removed first, so after the loop its
            // exercise list matches the export's.
            trt.removeUebungenForTE(workout.ID);
            // Sequence numbers go up in steps of 10 in export order. Example: three exercises get
            // 10, 20 and 30.
            int sequenceNumber = 10;
            foreach (var exerciseData in workout.Exercises)
            {
                UEbung uebung = new UEbung
                {
                    ID = exerciseData.ID,
                    VorlagenID = exerciseData.TemplateID,
                    BelastungsbereichID = exerciseData.WeightBearingRangeID,
                    Name = exerciseData.Name,
                    Beschreibung1 = exerciseData.Description1,
                    Beschreibung2 = exerciseData.Description2,
                    WertEinheit1 = exerciseData.Value1,
                    WertEinheit2 = exerciseData.Value2,
                    ZusatzEingabeNum = exerciseData.ExtraNumber,
                    ZusatzEingabeText = exerciseData.ExtraText,
                    TrainingseinheitID = workout.ID,
                    SequenzNummer = sequenceNumber,
                    PauseZwischenZweiSerienInSekunden = exerciseData.PauseBetweenSeries ?? 5,
                    PauseNachDerÜbungInSekunden = exerciseData.PauseAfterExercise ?? 10
                };
                sequenceNumber += 10;

                trt.updateUEbung(uebung);
            }

            return true;
        }

        private static void AddImages(ExportExerciseTemplate newImages, UEbungsVorlage oldImages, IDBTrTInterface database)
        {
            Log.Debug("Update exercise template {@ExerciseTemplateID}.", newImages.ID);
            // Writes Image1 only when the local template has no Bild1, so an existing picture is
            // never overwritten.
            if(newImages.Image1 != null && oldImages.Bild1 == null)
            {
                database.SetUebungBild1(oldImages.ID, newImages.Image1);
            }
        }


    }
}
