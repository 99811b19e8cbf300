/*
 * Coordinates the training planning of one athlete by tying together test results, weekly targets,
 * phase weeks and calendar appointments, all handed out by a ModelFactory in initModel. Many
 * editing methods change those models, save them and then raise TrainingDataChangedEvent with a
 * TrainingUpdateMessage naming the source and kind of change. The model also listens to its own
 * event and recalculates the targets of the coming 12 weeks after test, reference-plan or
 * manual-target changes. Plan calculation runs week by week through ProfCalcWeek, for a date range
 * or in automatic mode, on the thread pool under calcLock. Steps that touch the calendar list or
 * refresh the model from there are marshalled to the UI dispatcher. A further group of methods
 * sends plans, exercise photos and appointments to the training-plan server over HTTP and merges
 * comments, appointments and assigned workouts back in.
 */
using MAT;
using static ObraNex.ElroLin.MoreEnumerable;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Kalender;
using ObraNex.MAT.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using TrainingsplanServer.Interface;
using static ObraNex.Data.DBInterface.CycDBConstants;
using Windows = System.Windows;

namespace ObraNex.MAT.Models.Training
{
    public partial class AthletTrainingMainModel
    {
        /// <summary>
        /// Exposes the appointment-type value TerminModel.IS_TRAINING under this class's name.
        /// </summary>
        public const int TERMTYP_TRAININGSEINHEIT = TerminModel.IS_TRAINING;

        /// <summary>Address of the training-plan server, from App.config (appSettings TrainingsplanServerUrl).</summary>
        public string ServerUrl => System.Configuration.ConfigurationManager.AppSettings["TrainingsplanServerUrl"];

        /// <summary>
        /// Supplies the athlete-specific models. initModel does nothing and returns false while it
        /// is null, and clearModel hands its models back to it.
        /// </summary>
        private ModelFactory _mFactory;
        private TrainingCommonDataModel _commonDataModel;
        private TEMCacheModel _tEMCache;

        /// <summary>
        /// Source of the athlete ID. _athletId is refreshed from here only when the AthletId getter
        /// runs, while event raising and many message constructors read the field directly.
        /// </summary>
        private AthletDataModel _athletData;
        private Guid _athletId;

        private AthletTrainingDataModel _athletTrainingData;

        private AthletTermineModel _athletTrTermin;

        /// <summary>
        /// Receives exceptions thrown by event subscribers; initModel takes it from the factory.
        /// </summary>
        private ConsoleReport _workLog;

        /// <summary>
        /// Incremented for every non-null message that reaches the model's own handler.
        /// </summary>
        private int eventcounter;

        /// <summary>
        /// Serializes raising TrainingDataChangedEvent, because messages are raised both from the
        /// UI thread and from thread-pool calculations.
        /// </summary>
        private object eventLock = new object();
        /// <summary>
        /// Keeps the background calculations of this instance (week range, automatic plan,
        /// reference plan) from running at the same time.
        /// </summary>
        private object calcLock = new object();

        public AthletTrainingMainModel()
        {
        }

        public ModelFactory MFactory { get => _mFactory; set => _mFactory = value; }
        public TrainingCommonDataModel CommonDataModel { get => _commonDataModel; set => _commonDataModel = value; }
        public TEMCacheModel TEMCache { get => _tEMCache; set => _tEMCache = value; }

        public AthletDataModel AthletData { get => _athletData; }
        /// <summary>
        /// Copies the athlete data's ID into _athletId whenever athlete data exists, so reading
        /// this property also keeps the field current for the event code. Without athlete data it
        /// returns the last cached value, which is Guid.Empty at first.
        /// </summary>
        public Guid AthletId
        {
            get
            {
                if (_athletData != null)
                {
                    _athletId = _athletData.AthletId;
                }
                return _athletId;
            }
        }

        public AthletTrainingDataModel AthletTrainingData { get => _athletTrainingData; }
        public AthletTermineModel AthletTrTermin { get => _athletTrTermin; }

        public ConsoleReport WorkLog { get => _workLog; set => _workLog = value; }

        public event EventHandler<TrainingUpdateEventArgs> TrainingDataChangedEvent;
        /// <summary>
        /// Stamps the message with _athletId before raising, so every subscriber sees this model's
        /// athlete whatever the sender put in. Null args or messages are dropped. The handler is
        /// copied to a local first, so an unsubscribe on another thread cannot leave it null
        /// between check and call. Any exception from a subscriber, including the model's own
        /// handler and the recalculations it starts, is caught and written to the work log, so the
        /// caller never sees it.
        /// </summary>
        protected void onTrainingDataChangedEvent(TrainingUpdateEventArgs args)
        {
            if (args == null || args.Message == null) return;
            try
            {
                lock (eventLock)
                {
                    args.Message.Athlet = _athletId;

                    EventHandler<TrainingUpdateEventArgs> handler = TrainingDataChangedEvent;
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_workLog != null)
                {
                    _workLog.addTextNextLine(ex.Message, ConsoleReport.LinePriority.medium);
                }
            }
        }

        /// <summary>
        /// Raises a ForceUpdateAll message synchronously on the WPF application dispatcher, so
        /// subscribers run on the UI thread even when called from a worker, and the call blocks
        /// until they return. Reading AthletId inside the lambda also refreshes _athletId.
        /// </summary>
        public void CreateUpdateNotification()
        {
            Windows.Application.Current.Dispatcher.Invoke(() => {
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.ForceModelUpdate,
                                                TrainingUpdateMessage.MessageContent.ForceUpdateAll, AthletId, null)));
            }
            );
        }

        /// <summary>
        /// Wires the model to one athlete. Common data, unit cache and athlete data are taken from
        /// the factory only when not already set, while the appointment and training-data models
        /// are always fetched anew. The subgroup is written into the person record only when the
        /// athlete data is created here. updateAll loads appointments and refreshes targets before
        /// the own handler is subscribed, so messages raised during this first update are not
        /// answered by it. Each successful call adds one more subscription.
        /// </summary>
        public bool initModel(Guid personID, Guid subGroupID, DateTime date)
        {
            if (_mFactory != null)
            {
                if (_commonDataModel == null)
                {
                    _commonDataModel = _mFactory.TrTCommonData;
                }
                if (_tEMCache == null)
                {
                    _tEMCache = _mFactory.TrTEMCache;
                }
                // The work log is always taken from the factory and replaces any log set before.
                _workLog = _mFactory.WorkLog;
                
                if (_athletData == null)
                {
                    _athletData = _mFactory.GetAthletDataModel(personID);
                    _athletData.AthletPerson.SubGroupId = subGroupID;
                }
                // AthletId is read only after _athletData is set, which also fills _athletId for
                // later events.
                _athletTrTermin = _mFactory.GetAthletTermineModel(AthletId);
                _athletTrainingData = _mFactory.GetAthletTrainingDataModel(personID, subGroupID);
                
                updateAll(date);

                TrainingDataChangedEvent += new EventHandler<TrainingUpdateEventArgs>(trainingDataChangedEventHandler);

                return true;
            }
            return false;
        }

        /// <summary>
        /// With a factory, the appointment and training-data models are handed back to it while the
        /// fields keep their references. Without a factory the fields are only cleared. Always
        /// returns true.
        /// </summary>
        public bool clearModel()
        {
            if (_mFactory != null)
            {
                _mFactory.removeAthletTermineModel(_athletTrTermin);
                _mFactory.removeAthletTrainingDataModel(_athletTrainingData);
            }
            else
            {
                _athletTrTermin = null;
                _athletTrainingData = null;
            }
            return true;
        }

        /// <summary>
        /// Refreshes phases, the coming 12 weeks of targets and, if needed, the reference plan,
        /// without extending the loaded appointment range as updateAll does.
        /// </summary>
        public void doProfessorUpdates()
        {
            bool ergSoll = updateSollvorgaben();
        }

        private void updateAll(DateTime date)
        {
            updateTerminData(date);
            bool erg = updateSollvorgaben();
        }

        /// <summary>
        /// Keeps a year of appointments loaded on both sides of date. When date lies less than 182
        /// days from either end of the loaded range, the range is extended to 365 days before and
        /// after. Example: the loaded range starts January 1 and date is March 1, so mindDateDist
        /// is 59 and the range is extended. Does nothing without an appointment model.
        /// </summary>
        private void updateTerminData(DateTime date)
        {
            if (_athletTrTermin == null) return;
            int mindDateDist  = (date - _athletTrTermin.FirstTermin).Days;
            int maxDateDist   = (_athletTrTermin.LastTermin - date).Days;
            if (mindDateDist < 182 || maxDateDist < 182)
            {
                bool erg = _athletTrTermin.extendDateRangeFromTo(date.AddDays(-365), date.AddDays(365));
            }
        }

        /// <summary>
        /// Returns true when updatePhase created a default phase or the largest target change of
        /// the coming 12 weeks exceeds 0.1. Only in that case is the reference plan checked by
        /// updateRefPlans.
        /// </summary>
        private bool updateSollvorgaben()
        {
            bool hasTestChanged = updatePhase();
            bool erg = false;
            // Recalculates the coming 12 weeks without forcing manual targets away.
            double hasChanged = recalcFutureSollVorgaben(DateTime.Now, 12, false);
            if (hasTestChanged || hasChanged > 0.1)
            {
                updateRefPlans();
                erg = true;
            }
            return erg;
        }

        /// <summary>
        /// Gives the weeks of the coming 12 that have no phase yet a default development phase;
        /// true when one was created.
        /// </summary>
        private bool updatePhase()
        {
            return createDefaultPhase(DateTime.Now, true, Strings.AthletTrainingMainModel_DefaultPhaseName, 12 * 7);
        }

        /// <summary>
        /// maxWeeks counts days, since weekCount grows by 7 per week, so the 12 * 7 passed by
        /// updatePhase covers 12 weeks. The loop stops at the first week that already belongs to a
        /// phase, so only an unbroken run of phase-less weeks from the start week is filled. Weeks
        /// are saved with the new phase's ID before the phase itself. The phase record and the
        /// RestrictedUpdateRequest message appear only when at least one week was assigned;
        /// otherwise the phase object is dropped unsaved and false is returned.
        /// </summary>
        private bool createDefaultPhase(DateTime start, bool entwicklung, string name, int maxWeeks)
        {
            if (_athletTrainingData == null) return false;

            TrainingPhasePlanModel phase = new TrainingPhasePlanModel(CommonDataModel, MFactory, AthletTrTermin);

            //Wichtig, Phase muss an der Wochenstart beginnen und nicht irgendwann sonst
            DateTime day = ModelTools.getFirstDayOfWeek(start);
            phase.Name      = name;
            phase.PersonID  = _athletId;
            bool erg = false;
            int weekCount = 0;
            //Im Unterschied zum Anlegen einer neuen Phase, wird eine Default Phase NIEMALS eine bestehende Phase überschreiben
            while(weekCount < maxWeeks)
            {
                // A week with no record in the training data gets a new model for that week start,
                // so it counts as phase-less.
                TrainingPhaseWeekPlanModel week = _athletTrainingData.getPhaseWeekModel(day);
                if (week == null)
                {
                    week = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, _athletId, day);
                }
                if (week.PhaseID != Guid.Empty)
                {
                    break;
                }
                erg = true;
                week.PhaseID        = phase.ID;
                week.Entwicklung    = entwicklung;
                week.saveToDB();
                weekCount += 7;
                day = day + TimeSpan.FromDays(7);
            }
            if(erg)
            {
                bool erg2 = phase.saveToDB();

                TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.AthletTrainingMainModel,
                                                                            TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, null);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            }

            return erg;
        }

        /// <summary>
        /// length is in days and is compared with a counter that grows by 7 per week, so a length
        /// of 14 assigns two weeks, 10 also assigns two and 2 assigns one. Lengths below 2 are
        /// refused. A null phase, or one with an empty ID, is created new; an existing phase is
        /// first shrunk to the new range before its weeks are assigned.
        /// </summary>
        public bool createUpdatePhase(TrainingPhasePlanModel phaseModel, DateTime startDate, int length, string name, TrainingPhasePlanModel.PhaseKindEnum art, int? werteinheitenProzent, LineToken kategorieVerteilung)
        {
            if (_athletTrainingData == null) return false;


            if (length < 2) return false;
            bool changed = false;
            TrainingPhasePlanModel phase = phaseModel;
            if (phaseModel == null || phaseModel.ID == Guid.Empty)
            {
                phase = new TrainingPhasePlanModel(CommonDataModel, MFactory, AthletTrTermin);
            }
            else
            {
                // endDate is the last moment of the week holding startDate plus length - 1 days.
                // With startDate on a week start and length 14, it is the end of the second week.
                DateTime endDate = ModelTools.getLastMomentOfWeek(ModelTools.getFirstDayOfWeek(startDate) + TimeSpan.FromDays(length - 1));
                // Weeks of the old phase before the new start are released by setting their phase
                // to Guid.Empty. When the new start lies past the old end, the whole old range is
                // released.
                if (phase.StartDate < startDate)
                {
                    if (startDate < phase.EndDate)
                    {
                        _athletTrainingData.setPhaseWeeksTo(phase.StartDate, startDate, Guid.Empty);
                    }
                    else
                    {
                        _athletTrainingData.setPhaseWeeksTo(phase.StartDate, phase.EndDate, Guid.Empty);
                    }
                }

                // Weeks after the new end are released from the week after endDate onward. When
                // the new end lies before the old start, the whole old range is released.
                if (phase.EndDate > endDate)
                {
                    if (endDate > phase.StartDate)
                    {
                        _athletTrainingData.setPhaseWeeksTo(ModelTools.getFirstDayOfWeek(endDate + TimeSpan.FromDays(1)), phase.EndDate, Guid.Empty);
                    }
                    else
                    {
                        _athletTrainingData.setPhaseWeeksTo(phase.StartDate, phase.EndDate, Guid.Empty);
                    }
                }
            }
            phase.KategorieVerteilung = kategorieVerteilung;
                

            DateTime day = ModelTools.getFirstDayOfWeek(startDate);
            phase.Name      = name;
            phase.PersonID  = _athletId;
            phase.PhaseKind = art;
            bool inc        = art == TrainingPhasePlanModel.PhaseKindEnum.Entwicklungsphase;
            bool erg        = false;
            int weekCount = 0;

            // IDs of other phases whose weeks are taken over here; CleanUpPhases later deletes or
            // splits them.
            HashSet<Guid> killedParents = new HashSet<Guid>();

            while (weekCount < length)
            {
                TrainingPhaseWeekPlanModel week = _athletTrainingData.getPhaseWeekModel(day);
                if (week == null)
                {
                    // A week with no record gets a new model for that week start, so gaps inside
                    // the new range are filled.
                    week = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, _athletId, day);
                }
                else
                if (week.PhaseID != Guid.Empty)
                {
                    // Only weeks owned by a different phase are collected; weeks already in this
                    // phase are left out.
                    if (week.PhaseID != phase.ID)
                    {
                        killedParents.Add(week.PhaseID);
                    }
                }

                // erg marks a real change: a week that moves to this phase or flips its
                // development flag. Any given percentage also counts as a change, because it is
                // written every time.
                if (week.PhaseID != phase.ID || week.Entwicklung != inc || werteinheitenProzent != null)
                {
                    erg = true;
                }
                week.PhaseID        = phase.ID;
                week.Entwicklung    = inc;
                if(werteinheitenProzent != null)
                {
                    // The percentage is stored as a factor, so 80 becomes 0.8.
                    week.WEAnpassung = werteinheitenProzent.Value / 100.0d;
                }
                week.saveToDB();
                
                weekCount += 7;
                day = day + TimeSpan.FromDays(7);
            }
            // The phase is saved and displaced phases are cleaned up even when no week changed;
            // only the message depends on erg.
            bool erg2 = phase.saveToDB();
            CleanUpPhases(killedParents);


            if (erg)
            {
                TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.AthletTrainingMainModel,
                                                                            TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, null);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            }
            return erg;
        }

        /// <summary>
        /// For each phase that lost weeks, its remaining weeks are reloaded from the database, and
        /// a phase without weeks is deleted. Otherwise consecutive weeks, in the order the provider
        /// returns them, are compared. The first pair whose start dates lie more than 7 days apart
        /// marks a hole, and the weeks after it move to a second phase plan that copies the person,
        /// name and kind. Only the first hole per phase is handled. Example: weeks starting on the
        /// 1st, 8th and 29th give a 21-day gap, so the week of the 29th starts the new phase.
        /// </summary>
        public void CleanUpPhases(IEnumerable<Guid> ownersOfKilledWeeks)
        {
            foreach(Guid parentID in ownersOfKilledWeeks)
            {
                List<TrainingPhaseWeekPlanTab> weeks = MFactory.GlobalModel.TrTDataProvider.getPhaseWeekPlanByPhaseID(parentID);
                TrainingPhaseWeekPlanTab overHead = weeks.Pairwise((a, b) => new { a, b }).Where(x => (x.b.StartDate - x.a.StartDate).TotalDays > 7.0d).FirstOrDefault()?.b;

                if (!weeks.Any())
                {
                    bool nukedDead = MFactory.GlobalModel.TrTDataProvider.deleteTrainingsPhasePlan(parentID);
                    continue;
                }

                if (overHead != null)
                {
                    TrainingPhasePlanModel dead = _athletTrainingData.getPhasePlanModel(parentID, AthletTrTermin);
                    // The second plan comes from getPhasePlanModel without a phase ID and is saved
                    // before its ID is written into the moved weeks.
                    TrainingPhasePlanModel adpPlane = _athletTrainingData.getPhasePlanModel(AthletTrTermin);
                    {
                        adpPlane.PersonID   = dead.PersonID;
                        adpPlane.Name       = dead.Name;
                        adpPlane.PhaseKind  = dead.PhaseKind;

                        bool erg = adpPlane.saveToDB();

                        // The moved range runs from the first week after the gap to the end of the
                        // last remaining week.
                        _athletTrainingData.setPhaseWeeksTo(overHead.StartDate, ModelTools.getLastMomentOfWeek(weeks.Last().StartDate), adpPlane.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the phase by ID and deletes it, and raises the message only when the deletion
        /// succeeded. An empty ID or missing training data returns false without touching the
        /// database.
        /// </summary>
        public bool removePhase(Guid phaseID)
        {
            if (_athletTrainingData == null || phaseID == Guid.Empty) return false;

            TrainingPhasePlanModel phase = new TrainingPhasePlanModel(CommonDataModel, MFactory, AthletTrTermin, phaseID);
            bool erg = phase.deleteFromDB();

            if (erg)
            {
                TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.AthletTrainingMainModel,
                                                                            TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, null);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            }
            return erg;
        }

        /// <summary>
        /// Wertet nach Änderungen am Trainingsplan oder den Trainingsdaten die DB aus und erstellt 
        /// für alle betroffenen Wochen Sollvorgaben
        /// </summary>
        /// <param name="weeks"> Anzahl der betroffenen Wochen, da die Anzahl der zu überprüfenden Wochen absteigen kann, 4 ist ein vernünftiger Wert</param>
        public double recalcFutureSollVorgaben(DateTime date, int weeks, bool forceClear)
        {
            // Returns the largest difference between a newly calculated weekly target and the
            // stored one; callers compare it with 0.1, and the message raised at the end carries
            // it as data.
            double maxDiff = 0;
            // Without a week count, the span runs from date to the last stored target, rounded up
            // to whole weeks and at least 4. A last target 30 days ahead gives ceil(30 / 7) = 5
            // weeks; one 10 days ahead gives 4.
            if (weeks <= 0)
            {
                weeks = Math.Max(4, (int)Math.Ceiling((_athletTrainingData.GetLastSollvorgabenDatum().Date - date.Date).TotalDays / 7));
            }
            // Without training or athlete data nothing is calculated and 0 is returned.
            if (_athletTrainingData == null || _athletData == null)
            {
                return maxDiff;
            }
            bool hasChanged = false;
            // The counter steps by 1, so weeks = 12 gives 12 iterations. Each iteration moves date
            // forward one week, so the loop covers the given week and the later ones.
            for (int i = 0; i < weeks; i += 1)
            {
                DateTime lastDay    = ModelTools.getLastMomentOfWeek(date);
                // Past weeks are skipped unless editing past targets is allowed. The date still
                // moves on a week.
                if (lastDay <= DateTime.Now && !EditSollVorgabenDialogViewModel.CanChangePastSollvorgaben)
                {
                    date = date.AddDays(7);
                    continue;
                }
                
                DateTime firstDay   = ModelTools.getFirstDayOfWeek(date);
                // The stored target of the week is loaded for comparison and, if present, to be
                // overwritten.
                SollTrainingsVorgabeModel svAlt = _athletTrainingData.loadTrainingsVorgabenForDay(date, _athletData.SelectedTestSuiteID); //für den Fall manuell angelegte SV oder zu überschreibende SV
                // The test result is taken at the end of the week, so a test during the week
                // already counts.
                AthletResultModel calcData = _athletData.getLastValidTestResultForDate(lastDay, true); //nimmt automatisch die letzten Tests
                // A development-phase appointment overlaps the week when it ends after the week's
                // first day and starts on or before its last day. Only the first one found in
                // TerminList is used.
                Termin largestPhaseTermin = _athletTrTermin.TerminList.FirstOrDefault(x => x.Ende.Date > firstDay.Date && x.Anfang.Date <= lastDay.Date 
                                                                                                    && x.TerminType == CalendarAthletenBezugOfGroupTermin.TerminEntwicklungsphase);
                // The appointment's DatenID decides the development flag: equal to
                // EntwicklungsphaseKategorie sets it, and any other value clears it. Without such
                // an appointment, or without a test result, the flag stays as
                // getLastValidTestResultForDate returned it.
                if(largestPhaseTermin != null && calcData != null)
                {
                    if (largestPhaseTermin.DatenID == EntwicklungsphaseKategorie)
                    {
                        calcData.Entwicklung = true;
                    }
                    else
                    {
                        calcData.Entwicklung = false;
                    }
                }

                SollTrainingsVorgabeModel sv = _athletTrainingData.calcSollVorgaben(date, calcData, _athletData.SelectedTestSuiteID);
                double diff = sv.calcDifference(svAlt);
                // maxDiff starts at 0, so negative differences never lower the result.
                if (diff > maxDiff) maxDiff = diff;

                if (svAlt != null) //überschreibe manuell angelegte Sollvorgaben
                {
                    // The new target takes the stored target's ID, so both refer to the same
                    // record when saved.
                    sv.ID = svAlt.ID;
                    // forceClear discards manual targets; with it set, the calculated values
                    // always win.
                    if (svAlt.Manuell && !forceClear)
                    {
                        // Manual settings are carried over only if the category distribution has
                        // the same set of keys. Otherwise the manual target is replaced by the
                        // calculated one. The carried-over target stays manual until a reset.
                        if(sv.SollKategorieVerteilung.Anteile.Count == svAlt.SollKategorieVerteilung.Anteile.Count)
                        {
                            // Equal counts plus every new key being present means both
                            // distributions have exactly the same keys.
                            if(sv.SollKategorieVerteilung.Anteile.Keys.All(x => svAlt.SollKategorieVerteilung.Anteile.ContainsKey(x)))
                            {
                                sv.ZyklusAnpassung = svAlt.ZyklusAnpassung;
                                sv.SollKategorieVerteilung = svAlt.SollKategorieVerteilung;
                                // The carried-over distribution is rescaled to the newly
                                // calculated total CombinedWE.
                                sv.SollKategorieVerteilung.ScaleToSum(sv.CombinedWE);
                                sv.GerätIDs = svAlt.GerätIDs;
                                sv.KategorieIDs = svAlt.KategorieIDs;
                                sv.MotorikIDs = svAlt.MotorikIDs;
                                sv.Trainingstage = svAlt.Trainingstage;
                                sv.Belastungsstufe = svAlt.Belastungsstufe;
                                sv.Manuell = svAlt.Manuell;
                            }
                        }
                    }
                }

                // Debug trace of week index, development flag and resistance distribution.
                Trace.WriteLine($"{i},EVar:{calcData?.Entwicklung},{sv.SollWiderstandsVerteilung}");
                // Every week that was not skipped is saved, even with a zero difference, and
                // counts as a change for the final message.
                sv.saveToDB();
                hasChanged = true;
                date = date.AddDays(7);
            }
            if (hasChanged)
            {
                TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.AthletTrainingMainModel,
                                                                            TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, maxDiff);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            }
            return maxDiff;
        }

        /// <summary>
        /// Acts only in auto-plan mode and only while no reference plan exists. A plan is
        /// calculated from the current week, and a preview plan as well when the preview start lies
        /// less than 14 days ahead. The training data is saved either way. If calcRefPlan returns
        /// null the reference plan stays null, and the next call tries again.
        /// </summary>
        private void updateRefPlans()
        {
            if(_athletTrainingData == null || _athletTrainingData.PreferenceSettings == null)
            {
                return;
            }

            if (_athletTrainingData.IsAutoPlan)
            {
                // The plans always start at the first day of the current week.
                DateTime date = ModelTools.getFirstDayOfWeek(DateTime.Now);
                if (_athletTrainingData.PreferenceSettings.ReferencePlan == null)
                {
                    _athletTrainingData.PreferenceSettings.ReferencePlan    = calcRefPlan(date, null);
                    if (_athletTrainingData.PreferenceSettings.VorschauStartDate < date.AddDays(14))
                    {
                        _athletTrainingData.PreferenceSettings.VorschauRefPlan  = calcRefPlan(date, null);
                    }
                    _athletTrainingData.saveToDB();
                    TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.AthletTrainingMainModel,
                                                                                TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, null);
                    onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
                }
            }
        }

        /// <summary>
        /// True when the stored target and the actual units of date's week differ by more than 0.1
        /// as measured by calcDiff.
        /// </summary>
        public bool checkSollIstVergleich(DateTime date)
        {
            WeekStateModel sollState    = getWeekSollState(date);
            WeekStateModel istState     = getWeekIstState(date);
            if (sollState.calcDiff(istState) > 0.1)
            {
                return true;
            }
            return false;
        }

        //MARK: GetInfo
        //liefert mehr als ein Object, deren Anzeige wird über binding geregelt
        public object getSprechblasenText(DateTime date, int view, bool personInfo, TrainingEinheitModel tem, UEbungModel ueb, bool includeSollvergleich)
        {
            // The one-date overload ends the span at the end of that date's week.
            return getSprechblasenText(date, ModelTools.getLastMomentOfWeek(date), view, personInfo, tem, ueb, includeSollvergleich);
        }

        /// <summary>
        /// Returns a string or an info object for the info panel, depending on view. View 0 gives a
        /// period summary from startDate's week start to endDate, with the comparison list only
        /// when includeSollvergleich is set. Views 1 and 2 need a unit or an exercise and otherwise
        /// return a hint text. View 3 lists the unit's exercises. personInfo takes precedence over
        /// view, and any other combination returns an empty string.
        /// </summary>
        public object getSprechblasenText(DateTime startDate, DateTime endDate, int view, bool personInfo, TrainingEinheitModel tem, UEbungModel ueb, bool includeSollvergleich)
        {
            String txt = String.Empty;
            if (personInfo)
            {
                txt = Strings.AthletTrainingMainModel_Info_Athlete;
            }
            else
            {
                if (view == 0)    //Woche Progress View
                {
                    // getSollIstList is passed as a method group, so the info object can build
                    // comparison rows itself.
                    return new InfoZeitraum(ModelTools.getFirstDayOfWeek(startDate), endDate, includeSollvergleich ? getSollIstList : null, _athletTrTermin, _athletTrainingData, _athletData);
                }
                else
                if (view == 1)    //Woche Calendar View wenn TE ausgewält
                {
                    if (tem == null)
                    {
                        return Strings.AthletTrainingMainModel_Info_SelectTrainingseinheitHint;
                    }
                    return new InfoTrainingseinheit(tem, startDate, _athletTrTermin);
                }
                else
                if (view == 2)
                {
                    if (ueb == null) return Strings.AthletTrainingMainModel_Info_SelectÜbungHint;
                    // The maximum pulse falls back to 0 when training data or preferences are
                    // missing.
                    return new InfoÜbung(startDate, ueb, AthletTrainingData?.PreferenceSettings?.Maximalpuls ?? 0, _athletTrTermin);
                }
                else
                if (view == 3 && tem != null)    //Woche Calendar View wenn nichts ausgewählt
                {
                    txt = string.Format(Strings.AthletTrainingMainModel_Info_TrainingseinheitWithoutHistoryHeader, tem.Name);
                    txt += getUebungListDescription(tem.UebungsListe, tem.WertEinheit, 0, AthletTrainingData?.PreferenceSettings?.Maximalpuls ?? 0);
                }
            }
            return txt;
        }

        /// <summary>
        /// With sel 0, returns one line per category, at most 8, from GetUebungListDescription. Any
        /// other sel lists each non-null exercise in list order, numbered from 1. A null or empty
        /// list gives an empty string.
        /// </summary>
        public static String getUebungListDescription(List<UEbungModel> uebList, double we, int sel, int maximalpuls)
        {
            String txt = string.Empty;
            if (uebList == null || uebList.Count < 1) return txt;

            if (sel == 0)   // Uebungslisten Überblick übersicht, gruppiert nach Kategorien
            {
                foreach ((string relativeWE, string kategorie, string belastungen) in GetUebungListDescription(uebList, we))
                {
                    txt += $"{relativeWE}% {kategorie}{(char)8680}{belastungen}{Environment.NewLine}";
                }
            }
            else // Detaillierter Übersicht, sortiert nach Reihenfolge in der Trainingseinheit
            {
                int count = 1;
                foreach (UEbungModel u in uebList)
                {
                    if (u != null)
                    {
                        txt += $"{count}. {u.getDescriptionText(maximalpuls, false)}{Environment.NewLine}";
                        count++;
                    }
                }
            }
            return txt;
        }

        /// <summary>
        /// Groups exercises by category, keeps the 8 categories with the most Werteinheiten and
        /// shows each share relative to we, so 30 of a we of 120 gives 25. When we is 0 or less,
        /// the absolute amount is shown instead and the short text is requested in mode 1 rather
        /// than 0.
        /// </summary>
        private static IEnumerable<(string relativeWE, string kategorie, string belastungen)> GetUebungListDescription(IEnumerable<UEbungModel> uebList, double we)
        {
            return GetUebungShortInfoContainers(uebList).OrderByDescending(x => x.Value.Werteinheiten).Take(8).Select(sc =>
                {
                    if (we > 0)
                    {
                        return (string.Format(Strings.AthletTrainingMainModel_GetUebungListDescription_RelativeWerteinheiten, sc.Value.Werteinheiten / we * 100),
                                sc.Key.Name, 
                                sc.Value.getShortText(0));
                    }
                    else
                    {
                        return (string.Format(Strings.AthletTrainingMainModel_GetUebungListDescription_AbsoluteWerteinheiten, sc.Value.Werteinheiten),
                                sc.Key.Name,
                                sc.Value.getShortText(1));
                    }
                });
        }

        /// <summary>
        /// The first exercise of a category creates its container through getShortInfo(true), and
        /// later ones add getShortInfo(false) to it. Null exercises and null categories are
        /// skipped, and categories are matched by the key equality of Kategorien.
        /// </summary>
        public static Dictionary<Kategorien, UebungShortInfoContainer> GetUebungShortInfoContainers(IEnumerable<UEbungModel> uebList)
        {
            Dictionary<Kategorien, UebungShortInfoContainer> kategorieDict   = new Dictionary<Kategorien, UebungShortInfoContainer>();
            if (uebList != null)
            {
                foreach (UEbungModel u in uebList)
                {
                    if (u != null && u.Kategorie != null)
                    {
                        if (kategorieDict.ContainsKey(u.Kategorie))
                        {
                            kategorieDict[u.Kategorie].add(u.getShortInfo(false));
                        }
                        else
                        {
                            kategorieDict.Add(u.Kategorie, u.getShortInfo(true));
                        }
                    }
                }
            }

            return kategorieDict;
        }

        /// <summary>
        /// Calculates a one-week reference plan for date's week. It returns null when data is
        /// missing, and in that case only without a report note. It also returns null, with a note,
        /// when TraininsAnpassung is below 0.5, no setup data exists, the setup offers fewer than
        /// 100 WE, or the best plan found holds fewer than 100 WE. report may be null.
        /// </summary>
        public LineStream calcRefPlan(DateTime date, ConsoleReport report)
        {
            if (_athletTrainingData == null || _athletData == null)
            {
                return null;
            }

            AthletResultModel calcData;
            // Without a stored target the test lookup is called with true. With one, the lookup
            // uses the target's Entwicklung, which is then also copied onto the result.
            SollTrainingsVorgabeModel sv = _athletTrainingData.loadTrainingsVorgabenForDay(date, _athletData.SelectedTestSuiteID);
            if (sv == null)
            {
                calcData = _athletData.getLastValidTestResultForDate(date, true); //nimmt automatisch die letzten Tests
            }
            else
            {
                calcData = _athletData.getLastValidTestResultForDate(date, sv.Entwicklung); //nimmt automatisch die letzten Tests
            }
            if(calcData != null && sv != null)
            {
                calcData.Entwicklung = sv.Entwicklung;
            }

            if (calcData != null)
            {
                if (calcData.AthletState != null)
                {
                    // A low TraininsAnpassung stops before any setup data is built.
                    if (calcData.AthletState.TraininsAnpassung < 0.5)
                    {
                        report?.addTextNextLine(Strings.CalcPlanResult_CalcLackOfFitness, ConsoleReport.LinePriority.low);
                        return null;
                    }
                }
            }

            MenuItemStack menu = _athletTrainingData.getCalcSetupData(date, calcData, null, true, _athletData.SelectedTestSuiteID);
            if (menu == null)
            {
                report?.addTextNextLine(Strings.CalcPlanResult_Plan_NoWEAvailable, ConsoleReport.LinePriority.medium);
                return null;
            }
            //Wenn die Verbindungen fehlen, stimmt die Datenbank auf dem Server höchst wahrscheinlich nicht und es ist durch 
            //Daten auf der Datenbank verständlich der falsche Trainingsplan entstanden.
            if (menu.CombinedWE < 100)
            {
                report?.addTextNextLine(Strings.CalcPlanResult_Plan_ProblemWithServer, ConsoleReport.LinePriority.medium);
                return null;
            }

            report?.addTextNextLine($"Einstellungen Mengenstrukturen:{menu.KatalogTEs.Count}, Länge:{menu.FilteredTEs.Count}", ConsoleReport.LinePriority.verbose);
            // The search receives the setup data, the unit cache and the report. lastBorder
            // describes the plan to fill: 7 days from the week start, owned by this athlete.
            DockingPaneAttribute mes = new DockingPaneAttribute();
            mes.SetupData    = menu;
            mes.OpenImage       = 1;
            mes.TEMCache    = _tEMCache;
            mes.Report        = report;
            LineStream lastBorder   = new LineStream();
            lastBorder.TageAnzahl    = 7;
            lastBorder.OwnerID  = AthletId;
            lastBorder.Name       = "Gesamter Refernezplan";
            lastBorder.StartDatum = ModelTools.getFirstDayOfWeek(date);
            DialogOptions dialogResult = new DialogOptions(menu.CloseRegistry);
            LineStream trainingsPlan    = mes.FindBestPlan(lastBorder, dialogResult);
            if (trainingsPlan == null || trainingsPlan.SummeWE < 100)
            {
                report?.addTextNextLine(Strings.CalcPlanResult_Plan_Failed, ConsoleReport.LinePriority.medium);
                return null;
            }

            // Owner and a name containing date are set only on a successful plan.
            trainingsPlan.OwnerID   = AthletId;
            trainingsPlan.Name        = string.Format(Strings.AthletTrainingMainModel_NewRefPlanName, date);
            return trainingsPlan;
        }

        /// <summary>
        /// Recalculates the calculated units of one week, from date to the week's end. In order, it
        /// extends the loaded appointments to the week, checks the latest test and loads the stored
        /// target. It then builds setup data, saves the setup's target and drops calculated units
        /// from date onward. Finally it fetches the remaining plan and lets DatabaseTable fill the
        /// week before the result goes to the calendar. Returns false with a report note when a
        /// check fails. The target is saved before the WE check, so it is kept even when planning
        /// stops there.
        /// </summary>
        public bool ProfCalcWeek(DateTime date, ConsoleReport report)
        {
            Trace.WriteLine($"Prof_Calc_Week:{date}");
            if (_athletTrTermin == null || _athletTrainingData == null || _athletData == null)
            {
                report?.addTextNextLine(Strings.CalcPlanResult_AthletedataNotAviable, ConsoleReport.LinePriority.medium);
                return false;
            }


            // workingDate drops the time of day, so removal and setup start at midnight of date.
            DateTime workingDate    = new DateTime(date.Year, date.Month, date.Day);
            DateTime startDay = ModelTools.getFirstDayOfWeek(date);
            DateTime lastWeekDay    = ModelTools.getLastMomentOfWeek(date);
            // planDayFirst is the index of date within its week, and days before it keep their
            // plan; if the week began two days before date, it is 2. Negative values are clamped
            // to 0.
            int planDayFirst    = (workingDate - startDay).Days;
            if (planDayFirst < 0)
            {
                planDayFirst = 0;
            }
            // Loading the week's appointments first lets the later removal and plan fetch see
            // every unit of the week.
            bool success = _athletTrTermin.extendDateRangeFromTo(startDay, lastWeekDay);

            if (!CheckForLastTest(date, report))
            {
                return false;
            }

            SollTrainingsVorgabeModel sv = _athletTrainingData.loadTrainingsVorgabenForDay(date, _athletData.SelectedTestSuiteID);
            AthletResultModel calcData;
            if (sv == null)
            {
                calcData = _athletData.getLastValidTestResultForDate(date, true); //nimmt automatisch die letzten Tests
            }
            else
            {
                calcData = _athletData.getLastValidTestResultForDate(date, sv.Entwicklung); //nimmt automatisch die letzten Tests
            }

            MenuItemStack menu = _athletTrainingData.getCalcSetupData(workingDate, calcData, sv, true, _athletData.SelectedTestSuiteID);
            if (menu == null)
            {
                report?.addTextNextLine(Strings.CalcPlanResult_Week_NoWEAvailable, ConsoleReport.LinePriority.high);
                return false;
            }

            // The target built by the setup is saved as a new record when none existed, and
            // otherwise under the stored target's ID.
            if(sv == null)
            {
                if (menu.SollVorgabe != null)
                {
                    menu.SollVorgabe.saveToDB();
                }
            }
            else
            {
                if(menu.SollVorgabe != null)
                {
                    menu.SollVorgabe.ID = sv.ID;
                    bool ergSave = menu.SollVorgabe.saveToDB();
                }
            }

            if ( menu.CombinedWE < 100)
            {
                report?.addTextNextLine(Strings.CalcPlanResult_Week_ProblemWithServer, ConsoleReport.LinePriority.high);
                return false;
            }

            report?.addTextNextLine($"Einstellungen Mengenstrukturen:{menu.KatalogTEs.Count}, Länge:{menu.FilteredTEs.Count}", ConsoleReport.LinePriority.verbose);

            // The removal runs synchronously on the UI dispatcher. Invoke waits until it is done,
            // so getTPFromTo below reads the list without those units.
            Windows.Application.Current.Dispatcher.Invoke(() => { _athletTrTermin.removeBerechneteTEFromTo(workingDate, lastWeekDay, false); });
            // What remains of the week, including units before planDayFirst, is the starting plan.
            // If it already holds more WE than the setup allows, planning stops.
            LineStream trainingplan = getTPFromTo(startDay, lastWeekDay, planDayFirst);
            if (trainingplan.SummeWE > menu.CombinedWE) 
            {
                report?.addTextNextLine($"TE ohne Verbindung: {trainingplan.SummeWE - menu.CombinedWE} Für Wochenstart {startDay.ToShortDateString()} wurde ein inkonsistenter Trainingsplan erstellt!", ConsoleReport.LinePriority.high);
                return false;
            }

            List<LineStream> refPlans   = new List<LineStream>();
            refPlans.Add(trainingplan);

            //Den Trainingpläne wird je nach gewünschter Varianz der Übung für die Cleaner ein Zeitstrafabschlag mitgeben
            if (_athletTrainingData.PreferenceSettings != null && _athletTrainingData.PreferenceSettings.UebungsVarianz == 0)
            {
                //bekommt die eigentliche Woche
                updateTimePenalty(menu.FilteredTEs, date);
                // With UebungsVarianz 0, recently used units get a time penalty and plans of later
                // weeks are passed along as well. i takes the values 1 and 3, adding the weeks
                // that start 7 and 21 days later.
                for (int i = 1; i < 5; i += 2)
                {
                    //Die folgenden Wochen
                    LineStream refPlan = getTPFromTo(startDay.AddDays(7 * i), lastWeekDay.AddDays(7 * i), 0);
                    refPlans.Add(refPlan);
                }
            }
            

            Stopwatch timer = new Stopwatch();
            timer.Start();

            // DatabaseTable builds the week from the setup, the preferences and all collected
            // plans, starting at planDayFirst.
            DatabaseTable table = new DatabaseTable(menu, _athletTrainingData.PreferenceSettings, refPlans);
            table.FirstPlanDay = planDayFirst;
            bool erg = table.CreateWeekPlan();
            timer.Stop();

            // A description longer than 5 characters is logged together with the elapsed
            // milliseconds.
            if (table.PlanDescription != null)
            {
                if (table.PlanDescription.Length > 5)
                {
                    string txt = table.PlanDescription + $"\tSortierunszeit: {timer.ElapsedMilliseconds}";
                    report?.addTextNextLine(txt, ConsoleReport.LinePriority.low);
                }
            }

            // The week plan is added as calculated units anchored at noon of the week's first day.
            _athletTrTermin.addTrainingPlan(table.WeekPlan, CalendarAthletenBezugOfGroupTermin.TerminBerechneteTrainingseinheit, startDay.AddHours(12), true);
            return true;
        }

        /// <summary>
        /// Gate for automatic planning. Missing athlete data fails, while having no test result at
        /// all passes. A result fails when TraininsAnpassung is below 0.5, when it has no current
        /// test, or when that test is more than 84 days before date. A test 90 days old fails; one
        /// 80 days old passes.
        /// </summary>
        private bool CheckForLastTest(DateTime date, ConsoleReport report)
        {
            if (_athletData == null)
            {
                return false;
            }
            AthletResultModel calcData = _athletData.getLastValidTestResultForDate(date, true); //nimmt automatisch die letzten Tests
            if (calcData != null)
            {
                if (calcData.AthletState != null)
                {
                    if (calcData.AthletState.TraininsAnpassung < 0.5)
                    {
                        report?.addTextNextLine($"Automatik nicht ausgeführt für Woche:{ModelTools.getFirstDayOfWeek(date).ToShortDateString()}: Keine Anpassung vorgesehen!", ConsoleReport.LinePriority.medium);
                        return false;
                    }
                }

                if (calcData.CurrentCalcTest != null)
                {
                    if (calcData.CurrentCalcTest.Test != null)
                    {
                        // Test age in whole days from the test date to date.
                        int days = (date - calcData.CurrentCalcTest.Test.Datum).Days;
                        if (days > 12 * 7)
                        {
                            report?.addTextNextLine($"Automatik nicht ausgeführt: Ältester Test, der berücksichtigt wird ist {days} Tage alt!", ConsoleReport.LinePriority.low);
                            return false;
                        }
                    }
                    else
                    {
                        report?.addTextNextLine("Automatik nicht ausgeführt: Mindestens ein Test für die Berechnung notwendig!", ConsoleReport.LinePriority.low);
                        return false;
                    }
                }
                else
                {
                    report?.addTextNextLine("Automatik nicht ausgeführt: Mindestens ein Test für die Berechnung notwendig!", ConsoleReport.LinePriority.low);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Plans 12 weeks automatically from date's week. updateAll runs synchronously on the UI
        /// dispatcher first, so this can be called from the thread pool as startAutoPlanCalculation
        /// does. i steps by 4 up to 48, giving 12 passes that each move one week on. Only weeks
        /// whose target and actual values differ are recalculated. Skipped weeks count as success,
        /// and the result turns false if any recalculation failed.
        /// </summary>
        public bool ProfDoAutoplan(DateTime date, ConsoleReport report)
        {
            Windows.Application.Current.Dispatcher.Invoke(() => {
                updateAll(date); //einmal updaten um eigene Einstellungen auf dem neusten Stand zu haben
            }
            );
            if (!CheckForLastTest(date, report))
            {
                return false;
            }

            DateTime startDate = ModelTools.getFirstDayOfWeek(date);
            DateTime workingDate = startDate;
            bool erg = false;
            bool result = true;
            // When date is more than 2 days into its week, the first week is recalculated from
            // date itself, so the days already passed stay; otherwise the first week starts at the
            // week start.
            if ((date - startDate).Days > 2)
            {
                erg = true;
            }
            //Plane die restlichen 12 Wochen
            for (int i = 0; i < 4 * 12; i += 4)
            {
                //automatische Berechnung von Wochen wird nur bei Abweichungen der 
                // IstWerte zu den SollWerten erstellt 
                if(checkSollIstVergleich(workingDate))
                {
                    bool successfuly = false;
                    //Neuberechnung der aktuellen Woche ist notwendig, da Daten verändert wurden
                    if (i == 0 && erg)
                    {
                        successfuly = ProfCalcWeek(date, report);
                        result &= successfuly;
                    }
                    else
                    {
                        successfuly = ProfCalcWeek(workingDate, report);
                        result &= successfuly;
                    }
                }
                else
                {
                    report?.addTextNextLine($"Woche vom {workingDate} hat keine Änderungen, wird übersprungen", ConsoleReport.LinePriority.verbose);
                }
                workingDate = workingDate.AddDays(7);
            }
            return result;
        }

        /// <summary>
        /// Builds the actual state of date's week from the aggregated units of that week; without
        /// appointment data an empty state is returned. Category names are attached to the
        /// distribution for display.
        /// </summary>
        public WeekStateModel getWeekIstState(DateTime date)
        {
            WeekStateModel his = null;
            if (_athletTrTermin == null) 
            {
                his = new WeekStateModel();
                return his;
            }

            DateTime start  = ModelTools.getFirstDayOfWeek(date);
            DateTime end    = ModelTools.getLastMomentOfWeek(date);

            his = new WeekStateModel(_athletTrTermin.getTrainingEinheitAggregatorFromTo(start, end, true));
            if (his != null)
            {
                if (his.KatVerteilung != null)
                {
                    if (CommonDataModel != null)
                    {
                        his.KatVerteilung.Namen = CommonDataModel.KategorieNameDict;
                    }
                }
            }
            return his;
        }

        /// <summary>
        /// Builds the target state of date's week from its stored target, with category names
        /// attached when both distribution and common data exist.
        /// </summary>
        public WeekStateModel getWeekSollState(DateTime date)
        {
            WeekStateModel sollState = null;
            if (_athletTrainingData == null)
            {
                sollState = new WeekStateModel();
                return sollState;
            }

            sollState = new WeekStateModel(_athletTrainingData.loadTrainingsVorgabenForDay(date, _athletData.SelectedTestSuiteID));
            if (sollState != null)
            {
                if (sollState.KatVerteilung != null && CommonDataModel != null)
                {
                    sollState.KatVerteilung.Namen = CommonDataModel.KategorieNameDict;
                }
            }
            return sollState;
        }

        public SollTrainingsVorgabeModel GetSollVorgaben(DateTime date)
        {
            return _athletTrainingData.loadTrainingsVorgabenForDay(date, _athletData.SelectedTestSuiteID);
        }

        //MARK: getSollIstlist
        public List<WeekCompareDataContainer> getSollIstList(DateTime start, int weeks)
        {
            List<WeekCompareDataContainer> erg = new List<WeekCompareDataContainer>();

            WeekCompareDataContainer item = null;
            if (weeks <= 0)
            {
                weeks = 6;
            }

            TrainingPhasePlanModel lastColored      = null; 
            for (int i = 0; i < weeks; i += 1)
            {
                item = new WeekCompareDataContainer();
                item.WeekStart      = start;
                item.SollWerte      = getWeekSollState(start);
                item.IstWerte       = getWeekIstState(start);
                item.HeaderText     = ModelTools.getWeekDescriptionText(start, true);
                item.ExtraTextLeft  = string.Empty;
                item.ExtraTextRigth = string.Empty;

                if (item.SollWerte != null)
                {
                    item.ExtraTextRigth = string.Format(Strings.AthletTrainingMainModel_getSollIstList_Right, item.SollWerte.WochenVorgabe, item.SollWerte.TestVorgabe);
                }

                TrainingPhaseWeekPlanModel weekPhaseInfo = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, AthletId, start);
                if (weekPhaseInfo != null)
                {
                    if (weekPhaseInfo.PhaseID != Guid.Empty)
                    {
                        TrainingPhasePlanModel phase = new TrainingPhasePlanModel(CommonDataModel, MFactory, AthletTrTermin, weekPhaseInfo.PhaseID);
                        // Position within the phase counts from 1, so a week starting 14 days
                        // after the phase start is week 3.
                        int count = (int)(item.WeekStart - phase.StartDate).Days / 7 + 1;
                        item.ExtraTextLeft  = string.Format(Strings.AthletTrainingMainModel_getSollIstList_Left, phase.PhaseApriviation, count, phase.LengthInWeeks);
                        if(lastColored != null && lastColored.PhaseKind == phase.PhaseKind)
                        {
                            item.WeekColor      = ViewModelTools.AdjustSaturation(phase.PhaseColor, -25, -75); //weiterhin indirekt zu erkennen machen, dass es um die selbe Phase geht
                            lastColored         = phase;
                        }
                        else
                        {
                            item.WeekColor      = phase.PhaseColor;
                        }
                    }
                    else
                    {
                        item.ExtraTextLeft   = Strings.AthletTrainingMainModel_getSollIstList_Left_NoPhase;
                        item.WeekColor       = Colors.AntiqueWhite;
                    }
                }
                erg.Add(item);
                start = start.AddDays(7);
            }
            return erg;
        }

        /// <summary>
        /// Week counts below 2 are raised to 2; the result is true when any checked week shows a
        /// target-actual difference above 0.1.
        /// </summary>
        public bool checkIfPlanUpdateNeeded(int weeks, DateTime startDate)
        {
            if(weeks < 2)
            {
                weeks = 2;
            }
            DateTime endWeek    = ModelTools.getLastMomentOfWeek(startDate);
            bool neuplanen      = false;
            // Steps of 1, so weeks = 6 checks 6 weeks. Weeks that have already ended are not
            // checked but still advance endWeek.
            for (int i = 0; i< weeks; i += 1)
            {
                if(endWeek > DateTime.Now)
                {
                    neuplanen |= checkSollIstVergleich(endWeek);
                }
                endWeek = endWeek.AddDays(7);
            }
            return neuplanen;
        }

        /// <summary>
        /// Returns the stored plan of a date range with every unit flagged not modifiable, not
        /// movable, not required and not departed, both before and from dayOffset. Returns null
        /// without appointment or training data.
        /// </summary>
        public LineStream getTPFromTo(DateTime from, DateTime to, int dayOffset)
        {
            if (_athletTrTermin == null || _athletTrainingData == null) return null;
            
            LineStream trainingsPlan = _athletTrTermin.getTrainingPlanFromTo(from, to, true);
            // UpdateTreeNode receives the offset before the units are split into those before it
            // and those from it.
            trainingsPlan.UpdateTreeNode(dayOffset);
            if (dayOffset > 0)
            {
                foreach (TrainingEinheitModel tem in trainingsPlan.GetEinheitenBefore(dayOffset))
                {
                    tem.ModifyAble          = false;
                    tem.Moveable            = false;
                    tem.MustInclude         = false;
                    tem.Departed            = false;
                }
            }

            foreach (TrainingEinheitModel tem in trainingsPlan.GetEinheitenFrom(dayOffset))
            {
                tem.ModifyAble          = false;
                tem.Moveable            = false;
                tem.MustInclude         = false;
                tem.Departed            = false;
            }

            return trainingsPlan;
        }

        /// <summary>
        /// Builds a display range of appointments. Only appointments overlapping the range are
        /// added, each non-draggable and colored by the appointment model. Each is ordered by its
        /// start time in seconds since midnight, so 09:30 gives 34200.
        /// </summary>
        private TerminRange getTerminRangeFromTo(DateTime from, DateTime to)
        {
            TerminRange termine = new TerminRange();
            termine.StartDate   = from;
            termine.EndDate     = to;
            termine.initWeek();
            List<Termin> terminList = _athletTrTermin.findTermineFromTo(termine.StartDate, termine.EndDate);
            if(terminList != null)
            {
                foreach(Termin terminItem in terminList)
                {
                    Termin termin = terminItem;
                    if(termin != null)
                    {
                        if(termin.Anfang <= termine.EndDate && termin.Ende >= termine.StartDate)
                        {
                            TerminEintrag area = new TerminEintrag();
                            area.Name           = termin.Name;
                            area.Beschreibung   = termin.Beschreibung;
                            area.TerminOrderTime= (int)Math.Round(termin.Anfang.TimeOfDay.TotalSeconds);
                            area.IsDragable     = false;
                            area.TerminColor    = _athletTrTermin.getColor(termin);
                            bool work           = termine.addTermin(area, termin.Anfang);
                        }
                    }
                }
            }
            return termine;
        }

        /// <summary>
        /// Every unit's penalty is reset to 0 first, so units not used in the last 30 days end with
        /// none. For used ones, the later and tighter checks overwrite earlier ones, so the
        /// smallest matching band wins: 25 days since last use gives 0.75, 12 days 0.5 and 2 days
        /// 0.1.
        /// </summary>
        private void updateTimePenalty(List<TrainingEinheitModel> teList, DateTime date)
        {
            if (teList == null || teList.Count < 1) return;
            foreach(TrainingEinheitModel item in teList)
            {
                if(item != null)
                {
                    item.PenaltyAllreadyUsed = 0;
                }
            }

            if (_athletTrTermin == null) return;

            Dictionary<Guid, TrainingEinheitModel> dict = getLastUsedTEDict(date);
            // Without any use in the last 30 days all penalties stay 0.
            if (dict.Count < 1) return;
            foreach(TrainingEinheitModel item in teList)
            {
                if(item!=null)
                {
                    if (dict.ContainsKey(item.BasisEinheitID)) // TE wurde innerhalb von 30 Tage genutzt
                    {
                        // Units are matched by BasisEinheitID, so copies of the same base unit
                        // count as one unit.
                        int diffDays = (date - dict[item.BasisEinheitID].PlanedDateTime).Days;
                        if (diffDays <= 30) item.PenaltyAllreadyUsed = 0.75d;
                        if (diffDays <= 17) item.PenaltyAllreadyUsed = 0.5d;
                        if (diffDays <= 9) item.PenaltyAllreadyUsed = 0.25d;
                        if (diffDays <= 3) item.PenaltyAllreadyUsed = 0.1d;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each base unit ID to its latest planned use within the 30 days before date.
        /// </summary>
        private Dictionary<Guid, TrainingEinheitModel> getLastUsedTEDict(DateTime date)
        {
            Dictionary<Guid, TrainingEinheitModel> dict = new Dictionary<Guid, TrainingEinheitModel>();
            if (_athletTrTermin == null) return dict;
            DateTime startDate = date.AddDays(-30);
            // The 30-day range is loaded into the appointment model only when it is not there yet.
            if(!_athletTrTermin.isRangeInList(startDate, date))
            {
                _athletTrTermin.extendDateRangeFromTo(startDate, date);
            }

            List<TrainingEinheitModel> teList = _athletTrTermin.getTrainingEinheitModelListFromTo(startDate, date, true);
            if (teList == null || teList.Count < 1) return dict;

            foreach(TrainingEinheitModel tem in teList)
            {
                if(tem != null)
                {
                    if (dict.ContainsKey(tem.BasisEinheitID))
                    {
                        if(dict[tem.BasisEinheitID].PlanedDateTime < tem.PlanedDateTime)    // speichert immer die letzte Verwendete TE
                        {
                            dict[tem.BasisEinheitID] = tem;
                        }
                    }
                    else
                    {
                        dict.Add(tem.BasisEinheitID, tem);
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Searches the year before date for the unit with the latest planned time that uses
        /// template vLId. Returns that unit's last matching exercise, with usedTime set to the
        /// unit's time and cnt to its number of matching exercises. With no match it returns null,
        /// cnt 0, and usedTime at the start of the search window.
        /// </summary>
        private UEbungModel getLastUsedUEbungUsingVorlage(Guid vLId, DateTime date, out DateTime usedTime, out int cnt)
        {
            UEbungModel ueb = null;
            cnt = 0;
            DateTime dateFirst  = ModelTools.getFirstMomentOfDay(date.AddDays(-365));
            usedTime            = dateFirst;

            if (_athletTrTermin == null || vLId == Guid.Empty) return ueb;
            bool erg = _athletTrTermin.extendDateRangeFromTo(dateFirst, date);

            List<TrainingEinheitModel> teList = _athletTrTermin.getTrainingEinheitModelListFromTo(dateFirst, date, true);
            if (teList == null || teList.Count < 1) return ueb;
            List<UEbungModel> uebBuffer = null;
            foreach (TrainingEinheitModel tem in teList)
            {
                if (tem != null)
                {
                    uebBuffer = tem.getUebungenUsingVorlage(vLId);
                    if (uebBuffer != null && uebBuffer.Count > 0)
                    {
                        if (tem.PlanedDateTime > usedTime)
                        {
                            usedTime    = tem.PlanedDateTime;
                            ueb         = uebBuffer.Last();
                            cnt         = uebBuffer.Count;
                        }
                    }
                }
            }
            return ueb;
        }

        /// <summary>
        /// TestModel, RefPlanSwapper, EditManualSV and RefPlanCalculator messages trigger a
        /// recalculation of the next 12 weeks of targets. That recalculation raises its own message
        /// with the AthletTrainingMainModel source. The nested call lands in a case that does
        /// nothing, so the handler does not recurse further.
        /// </summary>
        private void trainingDataChangedEventHandler(Object sender, TrainingUpdateEventArgs e)
        {
            if (e == null || e.Message == null) return;
            eventcounter++;

            switch (e.Message.Source)
            {
                case TrainingUpdateMessage.MessageSource.Undefined:
                    break;
                case TrainingUpdateMessage.MessageSource.AthletTrainingMainModel:
                    break;
                case TrainingUpdateMessage.MessageSource.TrainingModel:
                    break;
                case TrainingUpdateMessage.MessageSource.TestModel: //Auf die Änderung im Test folgt hier die Berechnung der Sollwerte
                    double hasChanged = recalcFutureSollVorgaben(DateTime.Now, 12, false);
                    break;
                case TrainingUpdateMessage.MessageSource.PreferenceSelector:
                    if (_athletTrainingData != null && _athletTrainingData.IsAutoPlan && e.Message.Data != null && e.Message.Data is double)
                    {
                        double daten = (double)e.Message.Data;
                    }
                    
                    break;
                case TrainingUpdateMessage.MessageSource.AutomatikSchalter:
                    if (_athletTrainingData != null)
                    {
                        bool erg1 = _athletTrainingData.IsAutoPlan;
                    }
                    break;
                case TrainingUpdateMessage.MessageSource.RefPlanSwapper:
                    double hasChangedNow = recalcFutureSollVorgaben(DateTime.Now, 12, false);
                    break;
                case TrainingUpdateMessage.MessageSource.EditManualSV:
                    recalcFutureSollVorgaben(DateTime.Now, 12, false);
                    break;
                case TrainingUpdateMessage.MessageSource.RefPlanCalculator:
                    double hasChanged3 = recalcFutureSollVorgaben(DateTime.Now, 12, false);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes a rearranged calendar week back. Calculated units of the week are removed, then
        /// each day is walked from the week start. Non-course units are placed 20 minutes apart
        /// from 11:30 and saved when their time changed. General appointments get one-minute slots
        /// at the running time and are deleted and added again. Example: two plain units on one day
        /// land at 11:30 and 11:50. Ends with a TerminOrderUpdated message carrying the week.
        /// </summary>
        public void KalenderToTermine(TerminRange week)
        {
            if (week == null || week.TageList == null || _athletTrTermin == null) return;

            // Only calculated-unit appointments of the week are removed; general appointments are
            // moved by delete and re-add below.
            _athletTrTermin.removeTermineFromTo(week.StartDate, week.EndDate, CalendarAthletenBezugOfGroupTermin.TerminBerechneteTrainingseinheit, false);
            DateTime start = ModelTools.getFirstMomentOfDay(week.StartDate);
            foreach (TerminTag tag in week.TageList)
            {
                if (tag != null)
                {
                    if (tag.Termine != null)
                    {
                        if (tag.Termine.Count > 0)
                        {
                            DateTime date = start.AddHours(11.5); // Übungen ohne Startzeit bekommen Start 11:30 Uhr
                            foreach (TerminEintrag te in tag.Termine)
                            {
                                if (te != null)
                                {
                                    if (te.Data is TrainingEinheitModel)    // AthletTermineModel etc wird nicht verändert da nicht vom Typ Termin (Nötig da nur einzelne Termine aus Terminlist geholt werden)
                                    {
                                        TrainingEinheitModel tem = te.Data as TrainingEinheitModel;
                                        if (tem == null) continue;
                                        if (!tem.Kurs)
                                        {
                                            if (tem.PlanedDateTime != date)   // Es ist eine bearbeitete Trainingseinheit
                                            {
                                                tem.PlanedDateTime = date;
                                                bool erg = tem.saveToDB();
                                            }
                                        }
                                        else
                                        {
                                            // A course unit keeps its planned time, and the
                                            // running time jumps to it, so following units come
                                            // after it.
                                            date = tem.PlanedDateTime;
                                        }
                                        // Each unit is added back with a 20-minute appointment,
                                        // matching the spacing of the running time.
                                        var se = _athletTrTermin.addTEMtoTermine(tem, TimeSpan.FromMinutes(20), true, false, Guid.Empty);
                                        date = date.AddMinutes(20);
                                    }
                                    else
                                        if (te is AllgemeinerTerminEintrag && te.Data is Termin) //Allgemeine Termine
                                    {
                                        Termin basis = te.Data as Termin;
                                        // The appointment gets a one-minute slot at the running
                                        // time, and the next entry starts one minute later.
                                        basis.Anfang = date;
                                        date = date.AddMinutes(1);                                      
                                        basis.Ende = date;
                                        _athletTrTermin.deleteTermin(basis);     // Termin wird in Datenbank upgedatet
                                        _athletTrTermin.addTermin(basis); // Upgedateter Termin wird einer GruppenTermin zugeordnet der in der DB liegt aber für den Athleten gültig ist 
                                    }
                                }
                            }
                        }
                    }
                }
                // start advances one day for each TageList entry, including null ones, so list
                // position maps to the day.
                start = start.AddDays(1);
            }
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.KalenderOwner, 
                                                TrainingUpdateMessage.MessageContent.TerminOrderUpdated, _athletId, week);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Deletes the unit's appointment if one is found, deletes the unit unless it is a
        /// competition, and reports the order change.
        /// </summary>
        public void removeTEMFromTermin(TrainingEinheitModel tem)
        {
            if(tem != null && _athletTrTermin != null && tem.TrainingsEinheit != null)
            {
                Termin termin = _athletTrTermin.findTerminWidthTEInList(tem.TrainingsEinheit.ID);
                if(termin != null)
                {
                    _athletTrTermin.deleteTermin(termin);
                }
            }

            if(!tem.Wettkampf)
            {
                //Wettkämpfe sind in gruppenliste, von daher ist die Seinheit bereits unten gelöscht worden
                bool erg = tem.deleteFromDB();
            }
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.KalenderOwner,
                                                                TrainingUpdateMessage.MessageContent.TerminOrderUpdated, _athletId, null);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// An unknown ID returns without deleting or raising a message.
        /// </summary>
        public void DeleteTermin(Guid id)
        {
            Termin termin = _athletTrTermin.findTerminInList(id);
            if (termin == null) return;

            _athletTrTermin.deleteTermin(termin);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.KalenderOwner,
                                                                                                TrainingUpdateMessage.MessageContent.TerminOrderUpdated, _athletId, null)));
        }

        /// <summary>
        /// Competitions are placed as they are, without a copy, and moved to 11:30 when date has no
        /// time of day. Other units are copied, optionally adapted to the latest use of their
        /// exercises, and stored through the unit cache when one exists, otherwise directly in the
        /// database. Returns the new appointment, or null without an appointment model, and raises
        /// an Add message carrying it.
        /// </summary>
        public Termin addTEMToTermin(TrainingEinheitModel tem, DateTime date, TimeSpan dauer, bool übungenAnpassen, bool gruppentermin, Guid vorlageterminID)
        {
            TrainingEinheitModel ntem;
            if(tem == null) return null;

            if(tem.Wettkampf)
            {
                ntem = tem;
                ntem.PlanedDateTime = date;
                if(ntem.PlanedDateTime.TimeOfDay == TimeSpan.Zero)
                {
                    ntem.PlanedDateTime = ntem.PlanedDateTime + TimeSpan.FromHours(11.5);
                }
            }
            else
            {
                ntem = new TrainingEinheitModel(tem);
                ntem.PlanedDateTime = date;
                if (übungenAnpassen)
                {
                    ÜbungenAnpassen(ntem);
                }
                if (_tEMCache != null)
                {
                    _tEMCache.addTrainingEinheit(ntem, true);
                }
                else
                {
                    ntem.saveToDB();
                }
            }

            Termin termin = _athletTrTermin?.addTEMtoTermine(ntem, dauer, true, gruppentermin, vorlageterminID);
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.Termine,
                                                                TrainingUpdateMessage.MessageContent.Add, _athletId, termin);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            return termin;
        }

        /// <summary>
        /// Adapts each exercise of the unit in turn; the individual results are not collected.
        /// </summary>
        public void ÜbungenAnpassen(TrainingEinheitModel te)
        {
            if (te.UebungsListe == null) return;
            foreach (UEbungModel uebModel in te.UebungsListe)
            {
                bool bier = UebungAnpassen(te, uebModel);
            }
        }

        /// <summary>
        /// Copies the additional text from the latest use of the same template within the year
        /// before the unit's planned time. This happens only when that use has the same load zone
        /// and its WertEinheit1 and ZusatzEingabeNum each lie within 0.1 of this exercise. Returns
        /// true only when the text was copied.
        /// </summary>
        public bool UebungAnpassen(TrainingEinheitModel te, UEbungModel uebungModel)
        {
            UEbungModel uebung;
            DateTime date;
            int cnt;
            uebung  = getLastUsedUEbungUsingVorlage(uebungModel.VorlageID, te.PlanedDateTime, out date, out cnt);

            if (uebung != null)
            {
                if (uebungModel.Belastungsbereich.ID == uebung.Belastungsbereich.ID)
                {
                    if (Math.Abs(uebung.UEbung.WertEinheit1 - uebungModel.UEbung.WertEinheit1) < 0.1d)
                    {
                        if (Math.Abs(uebung.UEbung.ZusatzEingabeNum - uebungModel.UEbung.ZusatzEingabeNum) < 0.1d)
                        {
                            uebungModel.UEbung.ZusatzEingabeText = uebung.UEbung.ZusatzEingabeText;
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Adds a new exercise built from template uvm with a fresh ID and saves the exercise list
        /// at once. It then refreshes the unit's statistics, marks the unit as not calculated and
        /// reports the change with the unit and exercise as data.
        /// </summary>
        public void addUebungToTEM(TrainingEinheitModel tem, UEbungsVorlageModel uvm, DateTime beforeDate)
        {
            if(tem == null || uvm == null)
            {
                return;
            }
            UEbungModel uebModel = new UEbungModel(MFactory, CommonDataModel, uvm);
            if(uebModel == null || uebModel.UEbung == null)
            {
                return;
            }
            uebModel.generateNewID();
            DateTime date;
            int cnt = 0;
            // The lookup for the template's last use runs up to the end of beforeDate's week.
            UEbungModel uebung  = getLastUsedUEbungUsingVorlage(uvm.VorlageID, ModelTools.getLastMomentOfWeek(beforeDate), out date, out cnt);
            if (cnt == 0 && uebung != null)
            {
                if(uebung.UEbung != null)
                {
                    uebModel.UEbung.WertEinheit1            = uebung.UEbung.WertEinheit1;
                    uebModel.UEbung.WertEinheit2            = uebung.UEbung.WertEinheit2;                    
                    uebModel.UEbung.ZusatzEingabeNum        = uebung.UEbung.ZusatzEingabeNum;
                    uebModel.UEbung.ZusatzEingabeText       = uebung.UEbung.ZusatzEingabeText;
                }
            }
            bool erg  = tem.addUEbung(uebModel, -1);
            bool erg2 = tem.saveUebungsListToDB(); //Da ansonsten nicht gewährleistet ist, dass an der Datenbank nichts verändert wird
            tem.updateStatistik(false);
            tem.Berechnet       = false;
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.TrainingModel,
                                                                TrainingUpdateMessage.MessageContent.ModelChanged, _athletId, (tem, uebModel));
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Moves the unit's appointment to the unit's planned time and keeps its duration by
        /// reading it before Anfang is set and writing it back afterwards.
        /// </summary>
        public void changeTerminforTEM(TrainingEinheitModel tem)
        {
            if(tem == null || _athletTrTermin == null)
            {
                return;
            }

            Termin ct                               = _athletTrTermin.findTerminWidthTEInList(tem.TEID);
            TerminModel termin                 = new TerminModel(MFactory, ct);
            TimeSpan dauer                          = termin.Dauer;
            termin.Anfang                           = tem.PlanedDateTime;
            termin.Dauer                            = dauer;
            bool erg        = termin.saveToDB();    //muss in die DB gesaved werden bevor Termin veschoben wird
            bool erg2       = tem.saveToDB();
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.TrainingModel,
                                                                TrainingUpdateMessage.MessageContent.ModelChanged, _athletId, termin);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Raises FullPlanUpdate, then recalculates week by week on the thread pool while holding
        /// calcLock. An exception ends the loop and raises CalculationAborted. The log line and
        /// EndCalculation follow in every case.
        /// </summary>
        public async Task startWeekPlanCalculation(DateTime startDate, DateTime endDate, ConsoleReport log)
        {
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PlanWeekCalculator,
                                                                    TrainingUpdateMessage.MessageContent.FullPlanUpdate, _athletId, startDate);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            await Task.Run(() =>
            {
                try
                {
                    lock(calcLock)
                    {
                        // The step goes to the start of date's week plus 7 days, so only the first
                        // pass may begin mid-week, covering that day to the week end; later passes
                        // cover whole weeks until endDate.
                        for (DateTime date = startDate; date < endDate; date = ModelTools.getFirstDayOfWeek(date).Date + TimeSpan.FromDays(7))
                        {
                            bool erg = ProfCalcWeek(date, log);    //Berechnet fortlaufend Trainingsplan für ganzes Jahr
                        }
                    }
                }
                catch (Exception e)     // Exception beim Erstellen eines Plans
                {
                    if (e != null)
                    {
                        log?.addTextNextLine(e.Message, ConsoleReport.LinePriority.high);
                        message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PlanWeekCalculator,
                                                                            TrainingUpdateMessage.MessageContent.CalculationAborted, _athletId, e.Message);
                        onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
                    }
                }
            });
            log?.addTextNextLine("Trainingsplan erstellt!", ConsoleReport.LinePriority.medium);
            message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PlanWeekCalculator,
                                                                    TrainingUpdateMessage.MessageContent.EndCalculation, _athletId, startDate);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Same pattern for automatic planning: FullPlanUpdate, then ProfDoAutoplan on the thread
        /// pool under calcLock, then CalculationAborted on an exception, and EndCalculation last.
        /// Being async void, it returns to the caller at the first await, and EndCalculation is the
        /// only sign that the work is done.
        /// </summary>
        public async void startAutoPlanCalculation(DateTime date, ConsoleReport log)
        {
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PlanAutoCalculator,
                                                                TrainingUpdateMessage.MessageContent.FullPlanUpdate, _athletId, date);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            //um Berechnung nicht im AatTVM verwenden zu müssen, wird auf dem Windows Thread Pool berechnet
            await Task.Run(() =>
            {
                try
                {
                    lock (calcLock)
                    {
                        bool erg = ProfDoAutoplan(date, log);
                    }
                }
                catch (Exception e)     // Exception beim Erstellen eines Plans
                {
                    log?.addTextNextLine(e.Message, ConsoleReport.LinePriority.high);
                    message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PlanAutoCalculator,
                                                                        TrainingUpdateMessage.MessageContent.CalculationAborted, _athletId, e.Message);
                    onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
                }
            });
            log?.addTextNextLine("Trainingsplan erstellt!", ConsoleReport.LinePriority.medium);
            message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PlanAutoCalculator,
                                                                    TrainingUpdateMessage.MessageContent.EndCalculation, _athletId, date);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Adds a plan as calculated units anchored at date and reports a FullWeekUpdate.
        /// </summary>
        public void insertWeekPlan(LineStream plan, DateTime date)
        {
            if(plan != null &_athletTrTermin != null)
            {
                _athletTrTermin.addTrainingPlan(plan, CalendarAthletenBezugOfGroupTermin.TerminBerechneteTrainingseinheit, date, true);
                TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.RefPlanCalculator,
                                                                TrainingUpdateMessage.MessageContent.FullWeekUpdate, _athletId, date);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            }
        }

        /// <summary>
        /// Replaces and saves the preferences, then reports them with the training data as message
        /// data.
        /// </summary>
        public void saveAthletData(AthletPreferenceSettings prefSettings)
        {
            if (_athletTrainingData == null) return;
            _athletTrainingData.PreferenceSettings = prefSettings;
            _athletTrainingData.saveToDB();

            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.PreferenceSelector,
                                                                        TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, _athletTrainingData);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Removes calculated units and stored targets for one year from "from". Both messages
        /// carry the RefPlanSwapper source, which the own handler, once initModel subscribed it,
        /// answers with a 12-week recalculation from now. The second message comes after the
        /// deletion, so targets for the coming 12 weeks are rebuilt.
        /// </summary>
        public void cleanFuturTrainingsplan(DateTime from)
        {
            if (_athletTrTermin == null) return;
            _athletTrTermin.removeBerechneteTEFromTo(from, from.AddYears(1), false);
            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.RefPlanSwapper,
                                                                        TrainingUpdateMessage.MessageContent.FullPlanUpdate, _athletId, from);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            _athletTrainingData.deleteSollVorgabenFromTo(from, from.AddYears(1), false);
            message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.RefPlanSwapper,
                                                                        TrainingUpdateMessage.MessageContent.FullTestUpdate, _athletId, from);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }

        /// <summary>
        /// Saves each week and clears its NeedSave flag, then reports the whole list.
        /// </summary>
        public void saveWeekList(List<TrainingPhaseWeekPlanModel> weekList)
        {
            if (weekList == null || weekList.Count < 1) return;

            foreach(TrainingPhaseWeekPlanModel item in weekList)
            {
                if(item != null)
                {
                    bool erg = item.saveToDB();
                    item.NeedSave = false;
                }
            }

            TrainingUpdateMessage message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.EditPhases,
                                                                       TrainingUpdateMessage.MessageContent.ListUpdated, _athletId, weekList);
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
        }


        /// <summary>
        /// Calculates a new reference plan on the thread pool under calcLock. It stores the plan
        /// both as reference and as preview plan, with the preview starting at the week 14 days
        /// from now. Without preferences nothing happens, and a null result leaves the old plan in
        /// place.
        /// </summary>
        private async void startRefPlanCalculation(DateTime date, ConsoleReport log)
        {
            TrainingUpdateMessage message;
            if (_athletTrainingData != null && _athletTrainingData.PreferenceSettings != null)
            {
                message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.RefPlanCalculator,
                                                                    TrainingUpdateMessage.MessageContent.FullRefPlanUpdate, _athletId, date);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
                //um Berechnung nicht im AatTVM verwenden zu müssen, wird auf dem Windows Thread Pool berechnet
                await Task.Run(() => 
                {
                    try
                    {
                        lock (calcLock)
                        {
                            LineStream newPlan = calcRefPlan(date, log); //Berechne neuen Plan
                            if (newPlan != null)
                            {
                                if (_athletTrainingData.PreferenceSettings.UseRefPlan)  // Lösche alten Referenzplan
                                {
                                    // The old reference plan is deleted only after a new one has
                                    // been calculated.
                                    bool deletePlan = _athletTrainingData.PreferenceSettings.ReferencePlan.deleteFromDB();
                                }
                                _athletTrainingData.PreferenceSettings.ReferencePlan = newPlan;
                                _athletTrainingData.PreferenceSettings.ReferencePlan.MFactory = MFactory;
                                bool erg = _athletTrainingData.PreferenceSettings.ReferencePlan.saveToDB(); //Speichere Plan
                                _athletTrainingData.PreferenceSettings.VorschauStartDate = ModelTools.getFirstDayOfWeek(DateTime.Now.AddDays(14));
                                _athletTrainingData.PreferenceSettings.VorschauRefPlan = _athletTrainingData.PreferenceSettings.ReferencePlan; // Setze Plan als VorschauRefPlan
                            }
                        }
                    }
                    catch (Exception e)     // Exception beim Erstellen eines Plans
                    {
                        log?.addTextNextLine(e.Message, ConsoleReport.LinePriority.high);
                        message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.RefPlanCalculator,
                                                                            TrainingUpdateMessage.MessageContent.CalculationAborted, _athletId, e.Message);
                        onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
                    }
                });
                log?.addTextNextLine("Trainingsplan erstellt!", ConsoleReport.LinePriority.medium); 
                message = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.RefPlanCalculator,
                                                                    TrainingUpdateMessage.MessageContent.EndCalculation, _athletId, date);
                onTrainingDataChangedEvent(new TrainingUpdateEventArgs(message));
            }
        }

        /// <summary>
        /// Turns a plan into a display range starting at startdatum. Each unit becomes a collapsed,
        /// non-draggable 30-minute entry named after its unit, placed on the day given by its
        /// position in Tage. A null plan gives a range with only the start set.
        /// </summary>
        private TerminRange toTerminRange(LineStream plan, DateTime startdatum)
        {
            TerminRange range = new TerminRange();
            range.StartDate = startdatum;
            if(plan == null)
            {
                return range;
            }

            // The plan length TageAnzahl is added as days, and each entry in Tage
            // advances the day by one.
            range.EndDate = range.StartDate.AddDays(plan.TageAnzahl);
            range.initWeek();
            int offset = 0;
            if (plan.Tage != null)
            {
                foreach (DialogOptions item in plan.Tage)
                {
                    if (item != null)
                    {
                        if (item.Einheiten != null)
                        {
                            if (item.Einheiten.Count > 0)
                            {
                                foreach (TrainingEinheitModel tem in item.Einheiten)
                                {
                                    TerminEintragTraining name = new TerminEintragTraining(tem, _athletId);
                                    name.StartExpanded  = false;
                                    name.IsDragable     = false;
                                    name.TerminDuration = 30;
                                    if (tem.TrainingsEinheit != null)
                                    {
                                        name.Name = tem.TrainingsEinheit.Name;
                                    }
                                    bool erg = range.addTermin(name, range.StartDate.AddDays(offset));
                                }
                            }
                        }
                    }
                    // offset advances for null days too, keeping position and day in step.
                    offset += 1;
                }
            }
            return range;
        }

        public void TrainingseinheitUpdated(TrainingEinheitModel trainingseinheit)
        {
            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.TrainingModel,
                TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, trainingseinheit)));
        }

        // Die Dauer der Datenübertragung soll nicht zu sehen sein. Bildschirm wartet irgendwann automatisch
        public async Task<bool> UploadTrainingsplan(HttpClient httpClient, DateTime from, DateTime to, UploadWaitIndicator waitIndicator)
        {
            // Uploads the plan of a date range in three steps: units, photos of the templates the
            // server asks for, and appointments of undefined type as messages. A failed request
            // makes the result false, but the remaining requests still run. An exception ends the
            // upload and returns false.
            try
            {
                // Only units with at least one exercise are sent. Group units get an ID combined
                // with the athlete's ID, so each member's copy has its own ID, and units without a
                // main category get a fixed color value.
                JsonTrainingsplan trainingsplan = new JsonTrainingsplan() // Lese den Trainingsplan im Zeitraum, welcher zum AthletTermineModel angezeigt wird
                {
                    AthletID = AthletId, From = from.Date, To = to.Date,
                    Workouts = AthletTrTermin.getTrainingEinheitModelListFromTo(from, to, true).Where(x => x.UebungsListe?.Any() ?? false).Select(x => new JsonTrainingseinheit()
                    {
                        ID = x.IsGruppentermin ? CreateGruppenTEID(x.TEID, AthletId) : x.TEID,
                        Name = x.Name, Color = x.HauptKategorie?.Farbe ?? 12345678, Time = x.PlanedDateTime,
                        Exercises = x.UebungsListe.Select(CreateJsonÜbung).ToArray()
                    }).ToArray()
                };
                bool success = true;
                // The wait indicator shows how many units are being sent.
                waitIndicator.Details = string.Format(Strings.WaitIndicator_Upload_Content, trainingsplan.Workouts.Length);

                // Set on the client's default headers, so it also applies to later requests made
                // with the same client.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", "<BASIC_AUTH_CREDENTIALS>");
                
                IReadOnlyCollection<Guid> vorlagenIDs = Array.Empty<Guid>();
                
                // The plan is posted as indented JSON, and a successful reply is read as the IDs
                // of templates whose photos the server wants.
                using (HttpResponseMessage response = await httpClient.PostAsync("api/v1/Trainingsplan", new StringContent(
                    Newtonsoft.Json.JsonConvert.SerializeObject(trainingsplan, Newtonsoft.Json.Formatting.Indented), Encoding.UTF8, "application/json")))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        string body = await response.Content.ReadAsStringAsync();
                        vorlagenIDs = Newtonsoft.Json.JsonConvert.DeserializeObject<Guid[]>(body);
                    }
                    else
                    {
                        Log.Error("Upload of {AthleteID} {From} {To} resulted in server error {StatusCode}.", trainingsplan.AthletID, trainingsplan.From, trainingsplan.To, response.StatusCode);
                        success = false;
                    }
                }

                // Templates missing from the common data, or without an image, are skipped.
                foreach (Guid vorlagenID in vorlagenIDs)
                {
                    if (CommonDataModel.UebungsVorlageDict.TryGetValue(vorlagenID, out UEbungsVorlage vorlage))
                    {
                        byte[] data = vorlage.Bild1;

                        if (data != null)
                        {
                            // Images above 500 * 1024 = 512000 bytes are decoded and saved again
                            // as JPEG at that size before the upload.
                            if (data.Length > 500 * 1024)
                            {
                                using (MemoryStream memory = new MemoryStream(data))
                                {
                                    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(memory))
                                    {
                                        data = Übungsinfo.SaveJpgAtFileSize(bitmap, 500 * 1024);
                                    }
                                }
                            }
                            using (HttpResponseMessage response = await httpClient.PostAsync($"api/v1/ExercisePhotos/{vorlagenID}", new ByteArrayContent(data)))
                            {
                                if (!response.IsSuccessStatusCode)
                                {
                                    Log.Error("Upload of {VorlagenID} {ImageSize} resulted in server error {StatusCode}.", vorlagenID, data.Length, response.StatusCode);
                                    success = false;
                                }
                            }
                            data = null;
                        }
                    }
                }

                // Appointments of undefined type are sent when their start or end date falls
                // between from and to. DownloadMessages gives this same type to the appointments
                // it creates.
                var terminIDsToCreate = AthletTrTermin.TerminList.Where(termin => termin.TerminType == CalendarAthletenBezugOfGroupTermin.TerminUndefiniert && (termin.Anfang.Date >= from.Date && termin.Anfang.Date <= to.Date || termin.Ende.Date >= from.Date && termin.Ende.Date <= to.Date)).ToArray();
                foreach(var termin in terminIDsToCreate)
                {
                    // An empty description is replaced by a fixed text.
                    var message = new JsonMessage()
                    {
                        AthletID = AthletId,
                        AppointmentID = termin.ID,
                        StartTime = termin.Anfang,
                        EndTime = termin.Ende,
                        Caption = termin.Name,
                        Content = string.IsNullOrWhiteSpace(termin.Beschreibung) ? "Kein Beschreibungstext vorhanden." : termin.Beschreibung
                    };
                    using (HttpResponseMessage response = await httpClient.PostAsync("api/v1/Message", new StringContent(
                    Newtonsoft.Json.JsonConvert.SerializeObject(message, Newtonsoft.Json.Formatting.Indented), Encoding.UTF8, "application/json")))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            Log.Error("Upload of {AppointmentID} {StartTime} {EndTime} resulted in server error {StatusCode}.", termin.ID, termin.Anfang, termin.Ende, response.StatusCode);
                            success = false;
                        }
                    }
                }

                return success;
            }
            catch(Exception ex)
            {
                Log.Error(ex, "Upload of Trainingsplan failed.");
                return false;
            }
        }

        /// <summary>
        /// Builds a per-athlete ID for a group unit from the first 8 bytes of the unit ID and the
        /// first 8 bytes of the athlete ID, in ToByteArray order. GetTrainingseinheitFromMessage
        /// maps such IDs back by their first 8 bytes.
        /// </summary>
        private Guid CreateGruppenTEID(Guid teid, Guid athletId)
        {
            var bytes = teid.ToByteArray();
            var athletBytes = athletId.ToByteArray();
            var byteArray = new byte[]{ bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5], bytes[6], bytes[7], athletBytes[0], athletBytes[1], athletBytes[2], athletBytes[3], athletBytes[4], athletBytes[5], athletBytes[6], athletBytes[7] };
            return new Guid(byteArray);
        }

        // Die Dauer der Datenübertragung soll nicht zu sehen sein. Bildschirm wartet irgendwann automatisch
        public async Task<bool> DownloadMessages(HttpClient httpClient, UploadWaitIndicator waitIndicator)
        {
            // Applies downloaded messages in three passes: unit comments, exercise comments by
            // index, and appointments. The comment passes use only messages addressed to this
            // athlete, while the appointment pass does not filter by athlete. For group units the
            // comment is appended with the athlete's name; for other units it replaces the
            // existing comment.
            if (waitIndicator != null) waitIndicator.Details = string.Empty;
            try
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", "<BASIC_AUTH_CREDENTIALS>");

                using (HttpResponseMessage response = await httpClient.GetAsync($"api/v1/TrainingMessages/{AthletId}"))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var messages = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonMessage[]>(await response.Content.ReadAsStringAsync());
                        foreach (JsonMessage message in messages.Where(x => x.TrainingseinheitID.HasValue && x.TrainingseinheitID.Value != Guid.Empty && !x.UbungIndex.HasValue && x.AthletID == AthletId))
                        {
                            var temModel = GetTrainingseinheitFromMessage(message.TrainingseinheitID.Value);
                            if (temModel != null)
                            {
                                if(temModel.IsGruppentermin)
                                {
                                    temModel.Kommentar += $"{AthletData.AthletPerson.FirstName} {AthletData.AthletPerson.LastName}: {message.Content}{Environment.NewLine}";
                                }
                                else
                                {
                                    temModel.Kommentar = message.Content;
                                }
                                temModel.saveToDB();
                            }
                        }

                        foreach (JsonMessage message in messages.Where(x => x.TrainingseinheitID.HasValue && x.TrainingseinheitID.Value != Guid.Empty && x.UbungIndex.HasValue && x.AthletID == AthletId))
                        {
                            var temModel = GetTrainingseinheitFromMessage(message.TrainingseinheitID.Value);
                            // A message whose index lies beyond the exercise list is skipped.
                            if (temModel?.UebungsListe != null && temModel.UebungsListe.Count > message.UbungIndex.Value)
                            {
                                var uebung = temModel.UebungsListe[message.UbungIndex.Value];
                                if (temModel.IsGruppentermin)
                                {
                                    uebung.Kommentar += $"{AthletData.AthletPerson.FirstName} {AthletData.AthletPerson.LastName}: {message.Content}{Environment.NewLine}";
                                }
                                else
                                {
                                    uebung.Kommentar = message.Content;
                                }
                                uebung.saveToDB();
                            }
                        }
                        // Appointment messages need an ID, a caption and both times. Content
                        // "delete" removes a known appointment. Other content updates a known
                        // appointment or, for an unknown ID, creates an undefined-type appointment
                        // for this athlete under the message's ID.
                        foreach (JsonMessage message in messages.Where(x => x.AppointmentID.HasValue && x.AppointmentID.Value != Guid.Empty && !string.IsNullOrWhiteSpace(x.Caption) && x.StartTime.HasValue && x.EndTime.HasValue))
                        {
                            var termin = AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == message.AppointmentID.Value);
                            if (termin != null)
                            {
                                if (message.Content == "delete")
                                {
                                    AthletTrTermin.deleteTermin(termin);
                                }
                                else
                                {
                                    termin.Anfang = message.StartTime.Value;
                                    termin.Ende = message.EndTime.Value;
                                    termin.Name = message.Caption;
                                    termin.Beschreibung = message.Content ?? string.Empty;
                                    AthletTrTermin.UpdateTerminInDB(termin);
                                }
                            }
                            else if (message.Content != "delete")
                            {
                                Termin newTermin = new Termin() // Neuer Termin wird angelegt
                                {
                                    ID = message.AppointmentID.Value,
                                    PersonenID = AthletId,
                                    Anfang = message.StartTime.Value,
                                    Ende = message.EndTime.Value,
                                    Name = message.Caption,
                                    Beschreibung = message.Content ?? string.Empty,
                                    TerminType = CalendarAthletenBezugOfGroupTermin.TerminUndefiniert
                                };
                                AthletTrTermin.addTermin(newTermin); // zuordnung entsprechend der Person der in _atTrTermin liegt
                            }
                        }
                        return true;
                    }
                    else // Konnte Kommentar nicht herunterladen
                    {
                        Log.Error("Download messages error for {AthleteID} {StatusCode}.", AthletId, response.StatusCode);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Download messages failed for {AthleteID}.", AthletId);
                return false;
            }
        }

        // Die Dauer der Datenübertragung soll nicht zu sehen sein. Bildschirm wartet irgendwann automatisch
        public async Task<bool> DownloadTrainingseinheiten(HttpClient httpClient, UploadWaitIndicator waitIndicator)
        {
            // Creates units for workouts assigned on the server whose IDs are not yet among the
            // athlete's units, so repeated downloads add nothing twice. Each exercise gets a fresh
            // ID, the heart-rate zone found for its bounds, and its minutes as WertEinheit1. The
            // appointment lasts the sum of the minutes, so 20 and 25 give 45 minutes.
            if (waitIndicator != null) waitIndicator.Details = string.Empty;
            try
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", "<BASIC_AUTH_CREDENTIALS>");

                using (HttpResponseMessage response = await httpClient.GetAsync($"api/v1/AssignedWorkouts/{AthletId}"))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var workouts = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonTrainingseinheit[]>(await response.Content.ReadAsStringAsync());
                        // IDs of all units the appointment model knows, used to skip workouts
                        // already present.
                        var existingTrainingseinheiten = new HashSet<Guid>(AthletTrTermin.getAllTrainingsEinheitenIDs());
                        // Candidate zones are fetched once for the whole download.
                        var allBelastungsbereiche = CommonDataModel.getBelastungsbereichList(LineToken.containerSet);

                        foreach (JsonTrainingseinheit jtem in workouts.Where(x => !existingTrainingseinheiten.Contains(x.ID)))
                        {
                            TrainingEinheitModel temModel = new TrainingEinheitModel(MFactory, CommonDataModel, new Trainingseinheit() { ID = jtem.ID, Name = jtem.Name });
                            temModel.PlanedDateTime = jtem.Time;
                            foreach (JsonUbung ju in jtem.Exercises)
                            {
                                var belastungsbereich = GetAusdauerBelastungsbereich(allBelastungsbereiche, ju.MinimumHeartRate ?? 0, ju.MaximumHeartRate ?? 0);
                                if (belastungsbereich != null)
                                {
                                    temModel.addUEbung(new UEbungModel(MFactory, CommonDataModel, new UEbung()
                                    {
                                        ID = Guid.NewGuid(),
                                        Name = ju.Name,
                                        Beschreibung1 = ju.Description,
                                        BelastungsbereichID = belastungsbereich.ID,
                                        VorlagenID = ju.ImageID,
                                        WertEinheit1 = (double)(ju.Minutes ?? 0)
                                    }), jtem.Exercises.Length);
                                }
                            }
                            temModel.updateStatistik(false);
                            if (TEMCache != null)
                            {
                                TEMCache.addTrainingEinheit(temModel, true);
                            }
                            else
                            {
                                temModel.saveToDB();
                            }
                            Termin termin = _athletTrTermin?.addTEMtoTermine(temModel, TimeSpan.FromMinutes(jtem.Exercises.Sum(x => x.Minutes ?? 0)), true, true, Guid.Empty);
                            TrainingUpdateMessage trmessage = new TrainingUpdateMessage(TrainingUpdateMessage.MessageSource.AthletTrainingMainModel,
                                                                            TrainingUpdateMessage.MessageContent.RestrictedUpdateRequest, _athletId, termin);
                            onTrainingDataChangedEvent(new TrainingUpdateEventArgs(trmessage));
                        }
                        return true;
                    }
                    else
                    {
                        Log.Error("Download Trainingseinheiten error for {AthleteID} {StatusCode}.", AthletId, response.StatusCode);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Download Trainingseinheiten failed for {AthleteID}.", AthletId);
                return false;
            }
        }

        /// <summary>
        /// Picks the zone whose truncated bounds equal the given heart rates, else the zone with
        /// the fixed ID, else the first zone. Returns null only for an empty list.
        /// </summary>
        private Belastungsbereich GetAusdauerBelastungsbereich(List<Belastungsbereich> belastungsbereiche, int minimumHeartRate, int maximumHeartRate)
        {
            return belastungsbereiche.FirstOrDefault(x => (int)x.ZusatzEingabeNumMin == minimumHeartRate && (int)x.ZusatzEingabeNumMax == maximumHeartRate) ??
                belastungsbereiche.FirstOrDefault(x => x.ID == new Guid("2ef84b1e-8b32-4c75-a13d-e68f93f033e1")) ?? // Ausdauer
                belastungsbereiche.FirstOrDefault();
        }

        /// <summary>
        /// Looks the unit up in the cache by ID. Failing that, it takes the first cached unit whose
        /// TEID shares the first 8 bytes, which resolves IDs built by CreateGruppenTEID.
        /// </summary>
        private TrainingEinheitModel GetTrainingseinheitFromMessage(Guid trainingseinheitID)
        {
            var cachedItem = TEMCache.getTrainingEinheitModelById(trainingseinheitID);
            if (cachedItem != null)
            {
                return cachedItem;
            }
            else
            {
                var trainingseinheitBytes = trainingseinheitID.ToByteArray();
                var temModel = TEMCache.TemCache.Values.FirstOrDefault(candidate =>
                {
                    var candidateBytes = candidate.TEID.ToByteArray();
                    return candidateBytes[0] == trainingseinheitBytes[0] &&
                           candidateBytes[1] == trainingseinheitBytes[1] &&
                           candidateBytes[2] == trainingseinheitBytes[2] &&
                           candidateBytes[3] == trainingseinheitBytes[3] &&
                           candidateBytes[4] == trainingseinheitBytes[4] &&
                           candidateBytes[5] == trainingseinheitBytes[5] &&
                           candidateBytes[6] == trainingseinheitBytes[6] &&
                           candidateBytes[7] == trainingseinheitBytes[7];
                });
                return temModel;
            }
        }

        //MARK: CreateJsonÜbung
        private JsonUbung CreateJsonÜbung(UEbungModel übung)
        {
            // Converts an exercise to its upload form. Name, template ID and description are
            // always set, and the remaining fields depend on the category ID; unlisted categories
            // keep only those three. The int casts truncate, so 3.7 sets becomes 3.
            JsonUbung jüb = new JsonUbung()
            {
                Name = übung.Name,
                ImageID = übung.VorlageID,
                Description = übung.Beschreibung1,
            };

            // An empty load text is sent as "0 kg".
            if (übung.Kategorie.ID == LineToken.queryHandle || übung.Kategorie.ID == LineToken.colorToken)
            {
                jüb.Sets = (int)übung.UEbung.WertEinheit1;
                jüb.Repetitions = (int)übung.UEbung.ZusatzEingabeNum;
                jüb.Load = string.IsNullOrWhiteSpace(übung.UEbung.ZusatzEingabeText) ? "0 kg" : übung.UEbung.ZusatzEingabeText;
                jüb.SecondsForOneRepetition = übung.VorlageModel.Vorlage.DauerEinerWiederholungInSekunden;
                jüb.SecondsBetweenSets = übung.UEbung.PauseZwischenZweiSerienInSekunden;
                jüb.SecondsAfterExercise = übung.UEbung.PauseNachDerÜbungInSekunden;
            }
            else if (übung.Kategorie.ID == LineToken.userData)
            {
                jüb.Sets = (int)übung.UEbung.WertEinheit1;
                jüb.Repetitions = (int)übung.UEbung.ZusatzEingabeNum;
                // The pattern declares a "sekunden" and a "minuten" group, one for each keyword.
                // A match without a usable number falls to no assignment at all. The groups take
                // two or more digits starting 1 to 9, so "45" matches and "5" does not.
                Match match = Regex.Match(übung.UEbung.ZusatzEingabeText, @"^.*Sekunden.*(ZeitProWdhgInSekunden.*(?<sekunden>[1-9][0-9]+)|ZeitProWdhgInMinuten.*(?<minuten>[1-9][0-9]+)).*$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture);
                // Minutes are converted to seconds, so 12 gives 720; without any match the
                // template's duration per repetition is used.
                if(match.Success && match.Groups["sekunden"].Success)
                {
                    int secondsPerRep;
                    if(int.TryParse(match.Groups["sekunden"].Value, out secondsPerRep))
                    {
                        jüb.SecondsForOneRepetition = secondsPerRep;
                    }
                }
                else
                    if (match.Success && match.Groups["minuten"].Success)
                {
                    int minutesPerRep;
                    if (int.TryParse(match.Groups["minuten"].Value, out minutesPerRep))
                    {
                        jüb.SecondsForOneRepetition = minutesPerRep * 60;
                    }
                }
                else
                {
                    jüb.SecondsForOneRepetition = übung.VorlageModel.Vorlage.DauerEinerWiederholungInSekunden;
                }
                jüb.SecondsBetweenSets = übung.UEbung.PauseZwischenZweiSerienInSekunden;
                jüb.SecondsAfterExercise = übung.UEbung.PauseNachDerÜbungInSekunden;
            }
            else if (übung.Kategorie.ID == new Guid("ABC844C0-C327-44EE-81F6-8365E5E420A9")
                || übung.Kategorie.ID == new Guid("555F80D1-DD2F-43DE-A4A6-1514B0D0F8A6")
                || übung.Kategorie.ID == new Guid("6FBC8AF3-02BE-41DE-A3F8-83929C983B81"))
            {
                // For these categories one repetition lasts ZusatzEingabeNum seconds.
                jüb.Sets = (int)übung.UEbung.WertEinheit1;
                jüb.Repetitions = 1;
                jüb.SecondsForOneRepetition = (int)übung.UEbung.ZusatzEingabeNum;
                jüb.SecondsBetweenSets = übung.UEbung.PauseZwischenZweiSerienInSekunden;
                jüb.SecondsAfterExercise = übung.UEbung.PauseNachDerÜbungInSekunden;
            }
            else if (übung.Kategorie.ID == new Guid("A2CD2083-A0BB-437E-8ABC-18738E1EDC57"))
            {
                jüb.Sets = (int)übung.UEbung.WertEinheit1;
                jüb.Repetitions = 1;
                jüb.SecondsForOneRepetition = übung.VorlageModel.Vorlage.DauerEinerWiederholungInSekunden;
                jüb.SecondsBetweenSets = übung.UEbung.PauseZwischenZweiSerienInSekunden;
                jüb.SecondsAfterExercise = übung.UEbung.PauseNachDerÜbungInSekunden;
            }
            else if (übung.Kategorie.ID == LineToken.containerSet || übung.Kategorie.ID == new Guid("2CD6A162-6A54-4612-98E2-BF8D939DCC6A"))
            {
                // Sends the duration in minutes and the heart-rate bounds of the exercise's zone,
                // the fields DownloadTrainingseinheiten reads back.
                jüb.Minutes = (int)übung.UEbung.WertEinheit1;
                jüb.MinimumHeartRate = (int)übung.Belastungsbereich.ZusatzEingabeNumMin;
                jüb.MaximumHeartRate = (int)übung.Belastungsbereich.ZusatzEingabeNumMax;
            }

            return jüb;
        }
    }
}
