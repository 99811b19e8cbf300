/*
 * Builds serializable export objects for athletes from the measurement and training data
 * providers, and writes any object as an indented JSON entry into a zip archive. ExportSingle is
 * the hub. It loads one athlete's data model and maps the personal fields. It then adds, depending
 * on its flags, the date-filtered tests with their force curves, training events, appointments,
 * phases, the training configuration and the training targets. It also fills a caller-owned
 * workout dictionary and exercise-template set that can be shared across several calls. The
 * Create* helpers map database rows to export objects, and can give copies of group data fresh
 * GUIDs. ExportSingle and its helpers wrap their provider calls in
 * Application.Current.Dispatcher.Invoke, so the UI thread runs them while the caller waits.
 */
using Newtonsoft.Json;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Data.ORM.Mld;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Stateless apart from _readCounter. Every method takes its providers and its output
    /// collections as parameters.
    /// </summary>
    internal static class ExportService
    {
        /// <summary>
        /// Incremented on every CreateForceCurveData call that reads a curve. Its parity picks the
        /// boolean passed to getMeasureCurve, so that argument alternates false, true, false, and
        /// so on, across all calls in the process.
        /// </summary>
        static int _readCounter;

        /// <summary>
        /// The factory creates the data model, and the disposer receives it in the finally block,
        /// whether the export succeeds or throws. referencedWorkouts and
        /// referencedExerciseTemplateIDs are optional accumulators: when non-null they are extended
        /// in place, and entries already present are not fetched again. The export flags are
        /// independent, except that group appointments are only loaded when exportTraining or
        /// exportPhases is set together with gruppenTermineExportieren.
        /// </summary>
        public static ExportAthlete ExportSingle(
            Guid athleteId,
            Func<AthletDataModel> athleteDataModelFactory,
            Action<AthletDataModel> athleteDataModelDisposer,
            Func<Guid, AthletPersonDataModel> athletePersonDataModelFactory,
            bool exportTests,
            bool exportLog,
            bool exportTraining,
            bool exportPhases,
            DateTime startDate,
            DateTime endDate,
            Dictionary<Guid, ExportWorkout> referencedWorkouts,
            ISet<Guid> referencedExerciseTemplateIDs,
            IDBMATInterface matDataProvider,
            IDBTrTInterface trtDataProvider,
            bool gruppenTermineExportieren)
        {
            // Created outside the try so that the finally block always has a model to hand to the
            // disposer.
            AthletDataModel athleteDataModel = athleteDataModelFactory();
            try
            {
                // The id and person must be set before readTestsAndActionsFromDB runs, since that
                // read happens on this model.
                athleteDataModel.AthletId = athleteId;
                athleteDataModel.AthletPerson = athletePersonDataModelFactory(athleteId);

                // Test data is only read when the model reports it is not loaded yet. The read
                // runs on the UI thread, and Invoke blocks until it has finished.
                if (!athleteDataModel.DataOk)
                {
                    Application.Current.Dispatcher.Invoke(() => athleteDataModel.readTestsAndActionsFromDB());
                }

                // A null list becomes empty, so the LINQ below can run without null checks.
                if (athleteDataModel.TestActions == null)
                {
                    athleteDataModel.TestActions = new List<MldTestActions>();
                }

                // Image stays null for the default picture, so only custom images are converted to
                // bytes. StartDate and EndDate record the requested window in the export.
                ExportAthlete exportAthlete = new ExportAthlete
                {
                    ID = athleteId,
                    FirstName = athleteDataModel.AthletPerson.FirstName,
                    LastName = athleteDataModel.AthletPerson.LastName,
                    Gender = athleteDataModel.AthletPerson.GenderID,
                    DateOfBirth = athleteDataModel.AthletPerson.BirthDay,
                    Group = athleteDataModel.AthletPerson.Group,
                    GroupId = athleteDataModel.AthletPerson.GroupId,
                    SubGroup = athleteDataModel.AthletPerson.SubGroup,
                    SubGroupId = athleteDataModel.AthletPerson.SubGroupId,
                    JoinDate = athleteDataModel.AthletPerson.Gruppenbeitritt,
                    Image = athleteDataModel.AthletPerson.IsDefaultImage ? null : ModelTools.BitmapImageToByteArray(athleteDataModel.AthletPerson.Image),
                    StartDate = startDate,
                    EndDate = endDate,
                };

                // Tests and each test's Actions are deferred LINQ sequences with no ToArray. Their
                // lambdas, including the curve reads, run when the sequence is enumerated.
                if (exportTests)
                {
                    exportAthlete.Tests = athleteDataModel.TestActions.SelectMany(
                        testActions =>
                        {
                            // The lower bound compares the full timestamp, but the upper bound
                            // compares only the date part. For example, with endDate at midnight,
                            // a test at 15:00 on that same day still passes, because its Date
                            // equals endDate.
                            if (testActions.Test.Datum >= startDate && testActions.Test.Datum.Date <= endDate)
                            {
                                // Replaces a null ActionList with an empty one, so both the
                                // Actions projection and the cleanup loop below can enumerate it.
                                if (testActions.ActionList == null)
                                {
                                    testActions.ActionList = new List<MldAction>();
                                }

                                // Shared by all actions of this test. After the first failing
                                // action, every later action yields nothing, and the test itself
                                // is dropped when the flag is seen set.
                                bool abort = false;
                                ExportTest test = new ExportTest
                                {
                                    ID = testActions.Test.TestExecutedID,
                                    TestSuiteID = testActions.Test.TestSuiteID,
                                    PerformanceFilterID = testActions.Test.PerformanceFilterID,
                                    ComputerName = testActions.Test.ComputerName,
                                    Date = testActions.Test.Datum,
                                    Weight = testActions.Test.Gewicht,
                                    Actions = testActions.ActionList.SelectMany(
                                        action =>
                                        {
                                            // Skips further reads once an earlier action of the
                                            // same test has failed.
                                            if (abort)
                                                return Enumerable.Empty<ExportAction>();

                                            // Assigned inside the dispatcher delegate. Invoke is
                                            // synchronous, so the value is available right after
                                            // the call.
                                            Double?[] jumpParameter = null;

                                            Application.Current.Dispatcher.Invoke(() =>
                                            {
                                                try
                                                {
                                                    // Decodes the stored curve into action.ForceCurve
                                                    // before the jump parameters are read. A read
                                                    // failure rethrows from there and lands in the catch
                                                    // below.
                                                    CreateForceCurveData(action, matDataProvider);

                                                    jumpParameter = matDataProvider.ReadJumpParameter(action, false);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failed read is logged with the action id and the
                                                    // test id. Instead of rethrowing, it marks the whole
                                                    // test for abort.
                                                    Log.Error(ex, MAT_Main.LogLocation_ExportService_ExportSingle_ActionleseException_1, action.ExecutedActionID, testActions.Test.TestExecutedID);
                                                    abort = true;
                                                }
                                            });

                                            // Checks the flag again, because the delegate above
                                            // may just have set it.
                                            if (abort)
                                                return Enumerable.Empty<ExportAction>();

                                            ExportAction exportAction = new ExportAction
                                            {
                                                ID = action.ExecutedActionID,
                                                ExecutionTypeID = (int)action.Ausfuehrung,
                                                WeightPlusLoad = action.Weight,
                                                ForceCurve = action.ForceCurve,
                                                Valid = action.Gueltig,
                                                JumpParameter = jumpParameter,
                                                JumpTime = action.JumpTime,
                                            };

                                            // When a force curve exists but has no time axis, the
                                            // times are read separately by action id.
                                            if (exportAction.ForceCurve != null && exportAction.ForceCurve.Times == null)
                                            {
                                                Application.Current.Dispatcher.Invoke(
                                                    () => exportAction.ForceCurve.Times = matDataProvider.ReadForceCurveDataTimes(action.ExecutedActionID, false));
                                            }

                                            // Clears the curve on the action once the export
                                            // object holds a reference to it.
                                            action.ForceCurve = null;
                                            return new[] { exportAction };
                                        }),
                                    Info = testActions.Test.Info,
                                };

                                // A log is only written when the flag is on and the test has a
                                // protocol. Otherwise test.Log is left unset.
                                if (exportLog)
                                {
                                    if (testActions.Test.Protocol != null)
                                    {
                                        test.Log = new ExportTestLog
                                        {
                                            Slider1 = testActions.Test.Protocol.Slider1,
                                            Slider2 = testActions.Test.Protocol.Slider2,
                                            Slider3 = testActions.Test.Protocol.Slider3,
                                            Slider4 = testActions.Test.Protocol.Slider4,
                                            Comment = testActions.Test.Protocol.UserText,
                                            ShortComment = testActions.Test.Protocol.ShortComment,
                                        };
                                    }
                                }

                                // Drops raw and decoded curve data from every action of this test.
                                foreach (MldAction action in testActions.ActionList)
                                {
                                    action.BinCurve = null;
                                    action.ForceCurve = null;
                                }

                                // An aborted test contributes nothing, and the warning names its
                                // executed-test id.
                                if (abort)
                                {
                                    Log.Warning(MAT_Main.LogLocation_ExportService_ExportSingle_AbortEnd_1, testActions.Test.TestExecutedID);
                                    return Enumerable.Empty<ExportTest>();
                                }

                                return new[] { test };
                            }

                            // Tests outside the date window contribute nothing.
                            return Enumerable.Empty<ExportTest>();
                        });

                    // Uses the same window rule as Tests. Unlike Tests, this is materialized at
                    // once, so it is filled even if Tests is never enumerated.
                    exportAthlete.TestTimes = athleteDataModel.TestActions
                        .Where(x => x.Test.Datum >= startDate && x.Test.Datum.Date <= endDate)
                        .Select(x => x.Test.Datum)
                        .ToArray();
                }

                // Starts as an empty list, so the code below works when there is no training
                // provider or the query returns null.
                List<Termin> dbTermine = new List<Termin>();
                if (trtDataProvider != null)
                {
                    // The person's own appointments in the window. The trailing -1 is passed
                    // through to the provider.
                    List<Termin> personTermine = Application.Current.Dispatcher.Invoke(() => trtDataProvider.getPersonTermine(athleteId, startDate, endDate, -1));
                    if (personTermine != null)
                    {
                        dbTermine = personTermine;
                    }
                }

                // Personal appointments created from a group template carry that template's id in
                // VorlageTermin. Collecting those ids lets the group copies be skipped later, so
                // the personal version wins and nothing appears twice. Guid.Empty marks
                // appointments without a template and is left out.
                HashSet<Guid> ausgeblendeteGruppentermine = new HashSet<Guid>(dbTermine.Where(x => x.VorlageTermin != Guid.Empty).Select(x => x.VorlageTermin));

                // Group data starts at the later of startDate and the join date, so group
                // appointments from before the athlete joined are not loaded.
                DateTime firstGruppentermin = startDate;
                if (exportAthlete.JoinDate != null)
                {
                    if (firstGruppentermin < exportAthlete.JoinDate.Value)
                    {
                        firstGruppentermin = exportAthlete.JoinDate.Value;
                    }
                }

                // Stays empty unless group appointments are requested, so the group branches below
                // then add nothing.
                List<Termin> gruppeTermine = new List<Termin>();
                if ((exportTraining || exportPhases) && gruppenTermineExportieren && trtDataProvider != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The subgroup id is passed to the same provider call that reads personal
                        // appointments.
                        gruppeTermine = trtDataProvider.getPersonTermine(exportAthlete.SubGroupId, firstGruppentermin, endDate, -1);
                        foreach (Termin gruppeTermin in gruppeTermine)
                        {
                            // Group appointments that begin before the first group day are moved
                            // forward by whole days, so only their date changes and the time of
                            // day stays. Example: one starting three days earlier at 09:00 becomes
                            // 09:00 on the first day. Ende is not changed.
                            if (gruppeTermin.Anfang.Date < firstGruppentermin.Date)
                            {
                                gruppeTermin.Anfang += firstGruppentermin.Date - gruppeTermin.Anfang.Date;
                            }
                        }
                    });
                }

                if (exportTraining)
                {
                    if (trtDataProvider != null)
                    {
                        // These are filled together in a single dispatcher call, so the UI thread
                        // runs all four reads in one go.
                        IReadOnlyList<(Guid TargetID, Guid WorkoutID)> linksBetweenWorkoutAndTargetDefiniton = null;
                        IReadOnlyList<(Termin Termin, Trainingseinheit Trainingseinheit)> personTrainingstermine = null;
                        // Starts as an empty array, so the Concat below still works when group
                        // appointments are not exported.
                        IReadOnlyList<(Termin Termin, Trainingseinheit Trainingseinheit)> gruppeTrainingstermine = new (Termin Termin, Trainingseinheit Trainingseinheit)[0];
                        List<SollTrainingsVorgabenTab> sollTrainingsVorgabenByPersonID = null;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            linksBetweenWorkoutAndTargetDefiniton = trtDataProvider.GetAllZielTELinks();
                            personTrainingstermine = trtDataProvider.getTrainingstermine(athleteId, startDate, endDate);
                            sollTrainingsVorgabenByPersonID = trtDataProvider.getSollTrainingsVorgabenByPersonID(athleteId, startDate, endDate);
                            if (gruppenTermineExportieren)
                            {
                                gruppeTrainingstermine = trtDataProvider.getTrainingstermine(exportAthlete.SubGroupId, firstGruppentermin, endDate);
                            }
                        });

                        // Personal events come first, then group events. Null entries for skipped
                        // personal events are removed before the array is built.
                        exportAthlete.TrainingEvents = Enumerable.Concat(
                                    personTrainingstermine
                                        .Select(x =>
                                        {
                                            // A personal event without a training unit, or with an
                                            // empty unit id, is logged and skipped.
                                            if (x.Trainingseinheit == null || x.Trainingseinheit.ID == Guid.Empty)
                                            {
                                                Log.Warning(MAT_Main.LogLocation_ExportService_ExportSingle_EinzeltrainingOhneEinheit_1);
                                                return null;
                                            }

                                            List<UEbung> uebungsListe = null;
                                            Application.Current.Dispatcher.Invoke(() => uebungsListe = trtDataProvider.getUEbungsListe(x.Trainingseinheit.ID));

                                            // A unit with more than 28 exercises is skipped
                                            // entirely with a warning. Exactly 28 still passes.
                                            if (uebungsListe.Count > 28)
                                            {
                                                Log.Warning(MAT_Main.LogLocation_ExportService_ExportSingle_WarnungNurDie28UebungenExportiert_1);
                                                return null;
                                            }

                                            // Keeps the real appointment and workout ids.
                                            // GroupAppointmentID links to the template
                                            // appointment, or is empty.
                                            return new ExportTrainingEvent
                                            {
                                                ID = x.Termin.ID,
                                                Name = x.Termin.Name,
                                                Description = x.Termin.Beschreibung,
                                                Start = x.Termin.Anfang,
                                                End = x.Termin.Ende,
                                                Property = x.Termin.TerminProperty,
                                                Extra = x.Termin.Extra1,
                                                Workout = CreateExportWorkout(x.Trainingseinheit, uebungsListe, linksBetweenWorkoutAndTargetDefiniton, null, false),
                                                GroupAppointmentID = x.Termin.VorlageTermin,
                                            };
                                        }),
                                    gruppeTrainingstermine
                                        .Where(x => !ausgeblendeteGruppentermine.Contains(x.Termin.ID))
                                        .Select(x =>
                                        {
                                            // Group events whose template was replaced by a
                                            // personal copy were filtered out above.
                                            List<UEbung> uebungsListe = null;
                                            Application.Current.Dispatcher.Invoke(() => uebungsListe = trtDataProvider.getUEbungsListe(x.Trainingseinheit.ID));

                                            // Group events get a fresh id, a zero Property and
                                            // workout and exercise ids generated by createFakeID.
                                            // The group appointment's own id goes into
                                            // GroupAppointmentID.
                                            return new ExportTrainingEvent
                                            {
                                                ID = Guid.NewGuid(),
                                                Name = x.Termin.Name,
                                                Description = x.Termin.Beschreibung,
                                                Start = x.Termin.Anfang,
                                                End = x.Termin.Ende,
                                                Property = 0,
                                                Extra = x.Termin.Extra1,
                                                GroupAppointmentID = x.Termin.ID,
                                                Workout = CreateExportWorkout(x.Trainingseinheit, uebungsListe, linksBetweenWorkoutAndTargetDefiniton, null, true),
                                            };
                                        }))
                                .Where(x => x != null)
                                .ToArray();

                        // Only Termin and TestSuite appointments are exported here. Phase
                        // appointments are added separately below.
                        exportAthlete.Appointments = Enumerable.Concat(
                            dbTermine.SelectMany(x =>
                            {
                                // Only Termin and TestSuite types are mapped here. Any other type
                                // yields nothing.
                                if (x.TerminType == (int)DorraTiaAT_AppointmentType.Termin)
                                {
                                    return new[] { new ExportAppointment { ID = x.ID, Name = x.Name, Description = x.Beschreibung, Start = x.Anfang, End = x.Ende, GroupAppointmentID = x.VorlageTermin } };
                                }

                                if (x.TerminType == (int)DorraTiaAT_AppointmentType.TestSuite)
                                {
                                    // For TestSuite appointments, DatenID is exported as the
                                    // TestSuite reference.
                                    return new[] { new ExportAppointment { ID = x.ID, Name = x.Name, Description = x.Beschreibung, Start = x.Anfang, End = x.Ende, TestSuite = x.DatenID, GroupAppointmentID = x.VorlageTermin } };
                                }

                                return Enumerable.Empty<ExportAppointment>();
                            }),
                            gruppeTermine
                            .Where(x => !ausgeblendeteGruppentermine.Contains(x.ID))
                            .SelectMany(x =>
                            {
                                if (x.TerminType == (int)DorraTiaAT_AppointmentType.Termin)
                                {
                                    // A group copy gets a new id and points back to the group
                                    // appointment through GroupAppointmentID.
                                    return new[] { new ExportAppointment { ID = Guid.NewGuid(), Name = x.Name, Description = x.Beschreibung, Start = x.Anfang, End = x.Ende, GroupAppointmentID = x.ID } };
                                }

                                if (x.TerminType == (int)DorraTiaAT_AppointmentType.TestSuite)
                                {
                                    return new[] { new ExportAppointment { ID = Guid.NewGuid(), Name = x.Name, Description = x.Beschreibung, Start = x.Anfang, End = x.Ende, TestSuite = x.DatenID, GroupAppointmentID = x.ID } };
                                }

                                return Enumerable.Empty<ExportAppointment>();
                            }))
                            .ToArray();

                        // Returns null when the athlete has no training configuration. The null
                        // checks below rely on that.
                        exportAthlete.TrainingConfiguration = CreateExportTrainingConfiguration(athleteId, linksBetweenWorkoutAndTargetDefiniton, trtDataProvider);
                        // Every target in the window is exported with its real id.
                        exportAthlete.TrainingTargets = sollTrainingsVorgabenByPersonID
                            .Select(x => CreateTrainingTarget(x, false))
                            .ToArray();

                        // The dictionary is keyed by base workout id. ContainsKey lets an entry
                        // added by an earlier athlete or event be reused rather than read again.
                        if (referencedWorkouts != null)
                        {
                            foreach (ExportTrainingEvent trainingEvent in exportAthlete.TrainingEvents)
                            {
                                if (trainingEvent.Workout != null)
                                {
                                    // Guid.Empty means the workout has no base, so nothing is
                                    // added for it.
                                    if (trainingEvent.Workout.BaseWorkoutID != Guid.Empty)
                                    {
                                        if (!referencedWorkouts.ContainsKey(trainingEvent.Workout.BaseWorkoutID))
                                        {
                                            Trainingseinheit trainingseinheit = null;
                                            Application.Current.Dispatcher.Invoke(() => trainingseinheit = trtDataProvider.getTrainingsEinheit(trainingEvent.Workout.BaseWorkoutID));
                                            // A missing base unit leaves no entry, so a later
                                            // event with the same base id tries the read again.
                                            if (trainingseinheit != null)
                                            {
                                                List<UEbung> uebungsListe = null;
                                                Application.Current.Dispatcher.Invoke(() => uebungsListe = trtDataProvider.getUEbungsListe(trainingEvent.Workout.BaseWorkoutID));
                                                referencedWorkouts[trainingEvent.Workout.BaseWorkoutID] = CreateExportWorkout(trainingseinheit, uebungsListe, linksBetweenWorkoutAndTargetDefiniton, null, false);
                                            }
                                        }
                                    }
                                }
                            }

                            // The reference plan's workouts go into the same dictionary, but they
                            // are built with fake ids, unlike the base workouts of training
                            // events.
                            if (exportAthlete.TrainingConfiguration != null && exportAthlete.TrainingConfiguration.ReferencePlan != null)
                            {
                                foreach (ExportWorkout referencePlanWorkout in exportAthlete.TrainingConfiguration.ReferencePlan.Days.SelectMany(x => x.Workouts))
                                {
                                    if (referencePlanWorkout.BaseWorkoutID != Guid.Empty)
                                    {
                                        if (!referencedWorkouts.ContainsKey(referencePlanWorkout.BaseWorkoutID))
                                        {
                                            Trainingseinheit trainingsEinheit = null;
                                            Application.Current.Dispatcher.Invoke(() => trainingsEinheit = trtDataProvider.getTrainingsEinheit(referencePlanWorkout.BaseWorkoutID));
                                            if (trainingsEinheit != null)
                                            {
                                                List<UEbung> uebungsListe = null;
                                                Application.Current.Dispatcher.Invoke(() => uebungsListe = trtDataProvider.getUEbungsListe(referencePlanWorkout.BaseWorkoutID));
                                                referencedWorkouts[referencePlanWorkout.BaseWorkoutID] = CreateExportWorkout(trainingsEinheit, uebungsListe, linksBetweenWorkoutAndTargetDefiniton, null, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // ISet.Add ignores an id that is already present, so each template id is
                        // kept once across all athletes that share the set.
                        if (referencedExerciseTemplateIDs != null)
                        {
                            foreach (ExportExercise exportExercise in exportAthlete.TrainingEvents
                                .Where(x => x.Workout?.Exercises != null)
                                .SelectMany(x => x.Workout.Exercises))
                            {
                                bool hasBeenAdded = referencedExerciseTemplateIDs.Add(exportExercise.TemplateID);
                            }
                        }
                    }
                }

                // Phase appointments are appended after those from the training branch. The ??
                // covers the case where exportTraining was off and Appointments was never
                // assigned.
                if (exportPhases)
                {
                    if (trtDataProvider != null)
                    {
                        exportAthlete.Appointments = Enumerable.Concat(
                            Enumerable.Concat(
                            exportAthlete.Appointments ?? Enumerable.Empty<ExportAppointment>(),
                            dbTermine.SelectMany(x =>
                            {
                                // Only PhaseType appointments are added here. DatenID becomes the
                                // PhaseTypeID.
                                if (x.TerminType == (int)DorraTiaAT_AppointmentType.PhaseType)
                                {
                                    return new[] { new ExportAppointment { ID = x.ID, Name = x.Name, Description = x.Beschreibung, Start = x.Anfang, End = x.Ende, PhaseTypeID = x.DatenID, GroupAppointmentID = x.VorlageTermin } };
                                }

                                return Enumerable.Empty<ExportAppointment>();
                            })),
                            gruppeTermine
                            .Where(x => !ausgeblendeteGruppentermine.Contains(x.ID))
                            .SelectMany(x =>
                            {
                                if (x.TerminType == (int)DorraTiaAT_AppointmentType.PhaseType)
                                {
                                    // Group phases get a fresh id and a back-link to the group
                                    // appointment, the same as the other group appointment copies.
                                    return new[] { new ExportAppointment { ID = Guid.NewGuid(), Name = x.Name, Description = x.Beschreibung, Start = x.Anfang, End = x.Ende, PhaseTypeID = x.DatenID, GroupAppointmentID = x.ID } };
                                }

                                return Enumerable.Empty<ExportAppointment>();
                            }))
                            .ToArray();
                    }
                }

                return exportAthlete;
            }
            catch (Exception e)
            {
                // The failure is logged with the athlete id and rethrown, so the caller decides
                // how to continue. The finally block still hands the model to the disposer.
                Log.Error(e, MAT_Main.LogLocation_ExportService_ExportSingle_FehlerBeimExportVonAthlet_1, athleteId);
                throw;
            }
            finally
            {
                athleteDataModelDisposer(athleteDataModel);
            }
        }

        /// <summary>
        /// fakeID swaps the stored id for a new GUID. All other fields are copied one to one.
        /// </summary>
        private static ExportTrainingTarget CreateTrainingTarget(SollTrainingsVorgabenTab sollTrainingsVorgabe, bool fakeID)
        {
            return new ExportTrainingTarget
            {
                ID = fakeID ? Guid.NewGuid() : sollTrainingsVorgabe.ID,
                TargetDefinitionID = sollTrainingsVorgabe.ZielID,
                ValidFrom = sollTrainingsVorgabe.GueltigVon,
                ValidTo = sollTrainingsVorgabe.GueltigBis,
                BaseValue = sollTrainingsVorgabe.BasisWE,
                CycleAdjustment = sollTrainingsVorgabe.ZyklusAnpassung,
                TestAdjustment = sollTrainingsVorgabe.TestAnpassung,
                StrengthRatio = sollTrainingsVorgabe.SollKraftAnteil,
                StrengthEnduranceRatio = sollTrainingsVorgabe.SollKAAnteil,
                EnduranceRatio = sollTrainingsVorgabe.SollAusdauerAnteil,
                BalanceRatio = sollTrainingsVorgabe.SollAGTAnteil,
                ExtraRatio = sollTrainingsVorgabe.SollExtraAnteil,
                ExtraCategoryID = sollTrainingsVorgabe.SollExtraKatID,
                Resistance1 = sollTrainingsVorgabe.Widerstand1,
                Resistance2 = sollTrainingsVorgabe.Widerstand2,
                Resistance3 = sollTrainingsVorgabe.Widerstand3,
                Resistance4 = sollTrainingsVorgabe.Widerstand4,
                TrustLevel = sollTrainingsVorgabe.TrustLevel,
                Text = sollTrainingsVorgabe.WochenText,
                IsDevelopment = sollTrainingsVorgabe.Entwicklung,
                IsManual = sollTrainingsVorgabe.Manuell,
                TrainingDays = sollTrainingsVorgabe.TrainingsTage,
            };
        }

        /// <summary>
        /// Reads the athlete's configuration on the UI thread. It returns null if there is none,
        /// and otherwise also builds the referenced plan.
        /// </summary>
        private static ExportTrainingConfiguration CreateExportTrainingConfiguration(
            Guid athleteId,
            IReadOnlyList<(Guid TargetID, Guid WorkoutID)> linksBetweenWorkoutAndTargetDefiniton,
            IDBTrTInterface trtDataProvider)
        {
            TrainingsKonfigurationTab trainingskonfiguration = null;
            Application.Current.Dispatcher.Invoke(() => trainingskonfiguration = trtDataProvider.getTrainingsKonfigurationByPersonID(athleteId));
            if (trainingskonfiguration == null)
            {
                return null;
            }

            return CreateExportTrainingConfiguration(trainingskonfiguration, CreateExportPlan(trainingskonfiguration.ReferenzPlanID, linksBetweenWorkoutAndTargetDefiniton, trtDataProvider));
        }

        /// <summary>
        /// Maps the configuration row to its export form. Details holds a zip with a single JSON
        /// entry, which is unpacked and deserialized. Any failure, including an archive that does
        /// not have exactly one entry (Single throws), is logged with the person id and leaves
        /// Details unset instead of failing the export.
        /// </summary>
        public static ExportTrainingConfiguration CreateExportTrainingConfiguration(TrainingsKonfigurationTab trainingskonfiguration, ExportPlan referencePlan)
        {
            ExportTrainingConfiguration exportTrainingConfiguration = new ExportTrainingConfiguration
            {
                TargetID = trainingskonfiguration.ZielID,
                AutomaticPlanning = trainingskonfiguration.AutoPlan,
                ReferencePlan = referencePlan,
                TrainingDays = trainingskonfiguration.TrainingsTage,
                MaximumRange = trainingskonfiguration.MaxBereich,
                HasKneeLimitation = trainingskonfiguration.EinschraenkungKnie,
                HasBackLimitation = trainingskonfiguration.EinschraenkungRuecken,
                ExerciseVariation = trainingskonfiguration.UebungsVarianz,
                Level = trainingskonfiguration.TrainingsLevel,
                Value = trainingskonfiguration.Werteinheiten,
                Motivity = trainingskonfiguration.Motorik,
                StrengthRatio = trainingskonfiguration.KraftAnteil,
                StrengthEnduranceRatio = trainingskonfiguration.KAAnteil,
                EnduranceRatio = trainingskonfiguration.AusdauerAnteil,
                BalanceRatio = trainingskonfiguration.AGTAnteil,
                ExtraRatio = trainingskonfiguration.ExtraAnteil,
                ExtraCategoryID = trainingskonfiguration.ExtraKatID,
                PreviewReferencePlanID = trainingskonfiguration.VorschauRefPlan,
                PreviewStartDate = trainingskonfiguration.VorschauStartDate,
            };

            if (trainingskonfiguration.Details != null)
            {
                try
                {
                    using (MemoryStream detailsStream = new MemoryStream(trainingskonfiguration.Details))
                    {
                        using (ZipArchive archive = new ZipArchive(detailsStream))
                        {
                            using (Stream entryStream = archive.Entries.Single().Open())
                            {
                                using (StreamReader entryReader = new StreamReader(entryStream))
                                {
                                    exportTrainingConfiguration.Details = JsonConvert.DeserializeObject<KonfigurationsTabDetails>(entryReader.ReadToEnd());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, MAT_Main.LogLocation_ExportService_ExportSingle_FailedParsingKonfigurationsTabDetails_1, trainingskonfiguration.PersonID);
                }
            }

            return exportTrainingConfiguration;
        }

        /// <summary>
        /// Returns null when the plan id is empty or the plan row is missing.
        /// </summary>
        private static ExportPlan CreateExportPlan(
            Guid referencePlanId,
            IReadOnlyList<(Guid TargetID, Guid WorkoutID)> linksBetweenWorkoutAndTargetDefiniton,
            IDBTrTInterface trtDataProvider)
        {
            if (referencePlanId == Guid.Empty)
            {
                return null;
            }

            TrainingsPlanTab plan = null;
            Application.Current.Dispatcher.Invoke(() => plan = trtDataProvider.getTrainingsPlanByID(referencePlanId));
            if (plan == null)
            {
                return null;
            }

            List<TrainingsPlanListTab> content = null;
            Application.Current.Dispatcher.Invoke(() => content = trtDataProvider.getTrainingsPlanListByID(referencePlanId));
            
            // The rows are grouped by Tag into one day per distinct value, in the order each value
            // first appears. Within a day, workouts are ordered by Reihenfolge, and each one is
            // loaded by id on the UI thread.
            return new ExportPlan
            {
                ID = referencePlanId,
                Name = plan.Name,
                Description = plan.Beschreibung,
                Days = content
                    .GroupBy(x => x.Tag)
                    .Select(x =>
                    {
                        return CreateExportDayOfPlan(x.Key,
                            x.OrderBy(y => y.Reihenfolge).Select(y =>
                            {
                                Trainingseinheit trainingsEinheit = null;
                                Application.Current.Dispatcher.Invoke(() => trainingsEinheit = trtDataProvider.getTrainingsEinheit(y.TrainingsEinheitId));
                                return trainingsEinheit;
                            }),
                            linksBetweenWorkoutAndTargetDefiniton,
                            trtDataProvider);
                    })
                    .ToArray(),
            };
        }

        /// <summary>
        /// Index is the day key from the plan. Each workout has its exercises read on the UI
        /// thread, and all ids stay real, not faked.
        /// </summary>
        private static ExportDayOfPlan CreateExportDayOfPlan(
            Int32 index,
            IEnumerable<Trainingseinheit> trainingseinheiten,
            IReadOnlyList<(Guid TargetID, Guid WorkoutID)> linksBetweenWorkoutAndTargetDefiniton,
            IDBTrTInterface trtDataProvider)
        {
            return new ExportDayOfPlan
            {
                Index = index,
                Workouts = trainingseinheiten
                    .Select(x =>
                    {
                        List<UEbung> uebungsListe = null;
                        Application.Current.Dispatcher.Invoke(() => uebungsListe = trtDataProvider.getUEbungsListe(x.ID));
                        return CreateExportWorkout(x, uebungsListe, linksBetweenWorkoutAndTargetDefiniton, null, false);
                    })
                    .ToArray(),
            };
        }

        /// <summary>
        /// With createFakeID set, the workout and all its exercises get new GUIDs. TargetIDs are
        /// still matched against the real trainingseinheit.ID. A null exercise list becomes an
        /// empty array. date is copied as given.
        /// </summary>
        public static ExportWorkout CreateExportWorkout(Trainingseinheit trainingseinheit, IReadOnlyList<UEbung> uebungen, IReadOnlyList<(Guid TargetID, Guid WorkoutID)> linksBetweenWorkoutAndTargetDefiniton, DateTime? date, Boolean createFakeID)
        {
            return new ExportWorkout
            {
                ID = createFakeID ? Guid.NewGuid() : trainingseinheit.ID,
                Name = trainingseinheit.Name,
                Description = trainingseinheit.Beschreibung,
                IsActive = trainingseinheit.Aktiv,
                IsTemplate = trainingseinheit.Vorlage,
                IsComputed = trainingseinheit.Berechnet,
                DefaultTime = trainingseinheit.DefaultZeit,
                IsIncreasingEffectiveness = trainingseinheit.Effektivierung,
                IsDevelopment = trainingseinheit.Entwicklung,
                BaseWorkoutID = trainingseinheit.BasisEinheitID,
                IsCourse = trainingseinheit.Kurs,
                PoolID = trainingseinheit.PoolID,
                IsBeginner = trainingseinheit.Anfaenger,
                Date = date,
                Exercises = uebungen?.Select(x => CreateExportExercise(x, createFakeID)).ToArray() ?? new ExportExercise[0],
                TargetIDs = linksBetweenWorkoutAndTargetDefiniton.Where(x => x.WorkoutID == trainingseinheit.ID).Select(x => x.TargetID).ToArray(),
                System = trainingseinheit.System,
                LastChanged = trainingseinheit.LetzteAenderung,
                IsCompetition = trainingseinheit.Wettkampf,
            };
        }

        /// <summary>
        /// Copies the exercise fields. Only the ID is replaced when createFakeID is set. TemplateID
        /// is what ExportSingle collects into the template set.
        /// </summary>
        private static ExportExercise CreateExportExercise(UEbung uebung, Boolean createFakeID)
        {
            return new ExportExercise
            {
                ID = createFakeID ? Guid.NewGuid() : uebung.ID,
                TemplateID = uebung.VorlagenID,
                WeightBearingRangeID = uebung.BelastungsbereichID,
                Name = uebung.Name,
                Description1 = uebung.Beschreibung1,
                Description2 = uebung.Beschreibung2,
                Value1 = uebung.WertEinheit1,
                Value2 = uebung.WertEinheit2,
                ExtraNumber = uebung.ZusatzEingabeNum,
                ExtraText = uebung.ZusatzEingabeText,
                PauseBetweenSeries = uebung.PauseZwischenZweiSerienInSekunden,
                PauseAfterExercise = uebung.PauseNachDerÜbungInSekunden,
            };
        }

        /// <summary>
        /// Fills action.ForceCurve only when it is still null, and clears BinCurve in every case on
        /// return. A failure while reading curve or markers is logged, the raw fields are reset and
        /// the exception is rethrown. A failure while decoding instead leaves ForceCurve null.
        /// </summary>
        public static void CreateForceCurveData(MldAction action, IDBMATInterface matDataProvider)
        {
            if (action.ForceCurve == null)
            {
                try
                {
                    // The post-increment reads the old counter value. 0 passes false, 1 passes
                    // true, 2 passes false, and so on.
                    action.BinCurve = matDataProvider.getMeasureCurve(action.ExecutedActionID, _readCounter++ % 2 != 0);
                    action.Marker = matDataProvider.getJumpMarker(action.ExecutedActionID, false);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, MAT_Main.LogLocation_ExportService_ExportSingle_FailedReadingForceCurveData_1, action.ExecutedActionID);
                    action.BinCurve = null;
                    action.Marker = null;
                    throw;
                }

                if (action.BinCurve != null)
                {
                    try
                    {
                        // A null result is replaced by a plain object that matches neither curve
                        // type, so the else branch sets ForceCurve to null.
                        var mldActionData = DataConverter.ByteArrayToObject(action.BinCurve) ?? new object();

                        // alte Kraftkurve
                        if (mldActionData.GetType() == typeof(ForceCurveData))
                            action.ForceCurve = (ForceCurveData)mldActionData;

                        // neue Kraftkurve
                        else if (mldActionData.GetType() == typeof(ObraNex.Data.ORM.Mld.CurveContainerSingle))
                        {
                            // Kontainer
                            ObraNex.Data.ORM.Mld.CurveContainerSingle cContainer = mldActionData as ObraNex.Data.ORM.Mld.CurveContainerSingle;

                            if (cContainer != null)
                            {
                                // Kurven auslesen
                                if (cContainer.CurveLst != null)
                                {
                                    // falls Kurven vorhanden sind, wird ForceCurveData reingesteckt
                                    if (cContainer.CurveLst.Count > 0)
                                    {
                                        // Only reached when the container holds at least one
                                        // curve.
                                        action.ForceCurve = new ForceCurveData();

                                        // Starts at 100 and shrinks to the shortest curve, so it
                                        // is min(100, shortest length). Example: curves of 80 and
                                        // 120 samples give 80.
                                        Int32 curveLength = 100;

                                        foreach (ObraNex.Data.ORM.Mld.CurveSingle curve in cContainer.CurveLst)
                                        {
                                            // kürzeste Kurve suchen
                                            if (curve.Data.Length < curveLength)
                                                curveLength = curve.Data.Length;

                                            // ForceCurveData
                                            if (curve.CurvePosition == ObraNex.Data.ORM.Mld.Enums.CurvePosition.A)
                                                action.ForceCurve.FVorne = curve.Data;

                                            // A curve whose position is not A, B, One or Two is
                                            // ignored. A later curve with the same position
                                            // overwrites an earlier one.
                                            if (curve.CurvePosition == ObraNex.Data.ORM.Mld.Enums.CurvePosition.B)
                                                action.ForceCurve.FHinten = curve.Data;

                                            if (curve.CurvePosition == ObraNex.Data.ORM.Mld.Enums.CurvePosition.One)
                                                action.ForceCurve.FLinks = curve.Data;

                                            if (curve.CurvePosition == ObraNex.Data.ORM.Mld.Enums.CurvePosition.Two)
                                                action.ForceCurve.FRechts = curve.Data;
                                        }

                                        // alle Kurven für Kniebelasung (zur Zeit kann Gesamtkraft nur aus links und rechts berechnet werden)
                                        if (action.ForceCurve.FRechts != null)
                                        {
                                            // Summing only up to curveLength keeps both indexes
                                            // inside the shorter array. With left at 80 samples
                                            // and right at 120, 80 sums are produced.
                                            if (action.ForceCurve.FLinks != null && curveLength > 0)
                                            {
                                                action.ForceCurve.GesamtKraft = new float[curveLength];

                                                for (Int32 i = 0; i < curveLength; i++)
                                                    action.ForceCurve.GesamtKraft[i] = action.ForceCurve.FRechts[i] + action.ForceCurve.FLinks[i];
                                            }
                                        }

                                        // Kontroll- und Zeitkurven
                                        if (action.Marker != null && action.Marker.Length > 9)
                                        {
                                            // Marker data is used only when it has more than nine
                                            // entries, so that index 8 exists. Index 8 becomes
                                            // Jumped and index 0 becomes V0.
                                            action.ForceCurve.Jumped = Convert.ToInt32(action.Marker[8]); //jumpstart
                                            action.ForceCurve.V0 = Convert.ToInt32(action.Marker[0]); //jump-onset
                                        }
                                        else
                                        {
                                            // Without enough markers, the curve is assumed to run
                                            // from sample 1 to its last usable sample.
                                            action.ForceCurve.Jumped = curveLength - 1;
                                            action.ForceCurve.V0 = 1;
                                        }
                                    }
                                }
                            }
                        }
                        else
                            action.ForceCurve = null;
                    }
                    catch
                    {
                        // Any decoding error leaves the action without a curve instead of failing
                        // the export.
                        action.ForceCurve = null;
                    }
                }
            }

            // Runs whether or not decoding happened, so the raw bytes are never kept on the action
            // after this call.
            action.BinCurve = null;
        }

        /// <summary>
        /// Appends ids to the caller's lists without checking for duplicates, so the same id can
        /// appear many times across athletes. Weight-bearing ranges come only from the reference
        /// plan's exercises. The subgroup id is always added.
        /// </summary>
        public static void GetReferencedStuff(ExportAthlete exportAthlete, List<Guid> referencedCategories, List<Guid> referencedTargetDefinitions, List<Guid> referencedWeightBearingRanges, List<Guid> referencedDevices, List<Guid> referencedSubGroups)
        {
            if (exportAthlete.TrainingConfiguration != null)
            {
                referencedCategories.Add(exportAthlete.TrainingConfiguration.ExtraCategoryID);
                referencedTargetDefinitions.Add(exportAthlete.TrainingConfiguration.TargetID);
                if (exportAthlete.TrainingConfiguration.ReferencePlan != null)
                {
                    referencedWeightBearingRanges.AddRange(exportAthlete.TrainingConfiguration.ReferencePlan.Days.SelectMany(x => x.Workouts.SelectMany(y => y.Exercises.Select(z => z.WeightBearingRangeID))));
                }
            }

            if (exportAthlete.TrainingTargets != null)
            {
                referencedCategories.AddRange(exportAthlete.TrainingTargets.Select(x => x.ExtraCategoryID));
                referencedTargetDefinitions.AddRange(exportAthlete.TrainingTargets.Select(x => x.TargetDefinitionID));
            }

            referencedSubGroups.Add(exportAthlete.SubGroupId);
        }

        /// <summary>
        /// A field-by-field copy of a target definition with its real id.
        /// </summary>
        public static ExportTargetDefinition CreateExportTargetDefinition(ZielDefinition zielDefinition)
        {
            return new ExportTargetDefinition
            {
                ID = zielDefinition.ID,
                Name = zielDefinition.Name,
                Description = zielDefinition.Beschreibung,
                StrengthRatio = zielDefinition.KraftAnteil,
                StrengthEnduranceRatio = zielDefinition.KraftAusdauerAnteil,
                EnduranceRatio = zielDefinition.AusdauerAnteil,
                BodyStatics = zielDefinition.KoerperStatik,
                BalanceRatio = zielDefinition.AGTAnteil,
                ExtraCategoryID = zielDefinition.ExtraKategorieID,
                ExtraRatio = zielDefinition.ExtraKategorieAnteil,
                System = zielDefinition.System,
            };
        }

        /// <summary>
        /// Copies the template fields. Image1 and MetaData are read inside a dispatcher call, and
        /// only when images are requested, so an export without images never touches those
        /// properties.
        /// </summary>
        public static ExportExerciseTemplate CreateExportExerciseTemplate(UEbungsVorlage uebungsVorlage, Boolean exportExerciseTemplateImages)
        {
            ExportExerciseTemplate exportExerciseTemplate = new ExportExerciseTemplate();
            exportExerciseTemplate.ID = uebungsVorlage.ID;
            exportExerciseTemplate.DefaultWeightBearingRangeID = uebungsVorlage.DefaultBelastungsbereichID;
            exportExerciseTemplate.Name = uebungsVorlage.Name;
            exportExerciseTemplate.TranslationID = uebungsVorlage.UebersetzungID;
            exportExerciseTemplate.MotivityID = uebungsVorlage.MotorikID;
            exportExerciseTemplate.ExecutionID = uebungsVorlage.AusfuehrungID;
            exportExerciseTemplate.DeviceID = uebungsVorlage.GeraetID;
            exportExerciseTemplate.ShortName = uebungsVorlage.Kuerzel;
            exportExerciseTemplate.Location = uebungsVorlage.Ort;
            exportExerciseTemplate.Description1 = uebungsVorlage.Beschreibung1;
            exportExerciseTemplate.Description2 = uebungsVorlage.Beschreibung2;
            exportExerciseTemplate.IsSpecific = uebungsVorlage.Spezifisch;
            exportExerciseTemplate.HasKneeLimitation = uebungsVorlage.EinschraenkungKnie;
            exportExerciseTemplate.HasBackLimitation = uebungsVorlage.EinschraenkungRuecken;
            exportExerciseTemplate.MinimumTrainingLevel = uebungsVorlage.MinTrainingsLevel;
            exportExerciseTemplate.LastChanged = uebungsVorlage.LetzteAenderung;
            exportExerciseTemplate.System = uebungsVorlage.System;
            exportExerciseTemplate.Duration = uebungsVorlage.DauerEinerWiederholungInSekunden;
            exportExerciseTemplate.PauseBetweenSeries = uebungsVorlage.PauseZwischenZweiSerienInSekunden;
            exportExerciseTemplate.PauseAfterExercise = uebungsVorlage.PauseNachDerÜbungInSekunden;

            if (exportExerciseTemplateImages)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    exportExerciseTemplate.Image1 = uebungsVorlage.Bild1;
                    exportExerciseTemplate.MetaData = uebungsVorlage.MetaData;
                });
            }

            return exportExerciseTemplate;
        }

        /// <summary>
        /// The entry name and the JSON are not meant to be localized. The writer's using block
        /// closes the entry stream, and ZipArchive needs that before it creates the next entry. The
        /// data is serialized with indentation at the optimal compression level.
        /// </summary>
        [Localizable(false)]
        public static void WriteObjectToZipAsJson(ZipArchive archive, String entryName, Object data)
        {
            using (StreamWriter sw = new StreamWriter(archive.CreateEntry(entryName, CompressionLevel.Optimal).Open()))
            {
                sw.Write(JsonConvert.SerializeObject(data, Formatting.Indented));
            }
        }
    }
}
