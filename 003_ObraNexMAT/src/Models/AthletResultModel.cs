/*
 * Computes an athlete's result views for one selected test. Setting CurrentTestId looks up that
 * test's actions and runs recalcTest. recalcTest resets every result container, collects the
 * athlete's comparable tests in the look-back window (newest first, trimmed to four) and runs
 * updateAll. updateAll evaluates the current and previous performance with MemoryScope, builds the
 * per-test history series, feeds them into a Context for the distribution, builds advisory texts
 * through OutlineEventArgs and finally snapshots the athlete state; each step reads fields written
 * by the steps before it. TrainingTarget and Entwicklung rerun parts of that chain, while the
 * container classes hold the values the views read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MAT;
using ObraNex.MAT;
using ObraNex.Data;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Models
{
    public partial class AthletResultModel
    {
        /// <summary>
        /// The athlete's data model; tests come from its TestActions, and the computed window is
        /// written back to its CalcActions.
        /// </summary>
        private AthletDataModel _athletDataM;
        private ModelFactory _factory;

        /// <summary>
        /// The selected test, looked up by id in the CurrentTestId setter.
        /// </summary>
        private MldTestActions _currentTestActions;
        /// <summary>
        /// The entry of _calcActions whose TestExecutedID matches the selected test; null before a
        /// calculation or when the selected test is not in the window.
        /// </summary>
        private MldTestActions _currentCalcTest;

        /// <summary>
        /// Cached selected id; the getter refreshes it from the current test actions on every read.
        /// </summary>
        private Guid _currentTestId = Guid.Empty;

        private DateTime _lastTest;

        /// <summary>
        /// Window of comparable tests, newest first, at most four entries after recalcTest; null
        /// before a calculation or when none can be computed.
        /// </summary>
        private List<MldTestActions> _calcActions;
        /// <summary>
        /// MemoryScope evaluations of the matched test and of the second entry of _calcActions, set
        /// in updatePerformance.
        /// </summary>
        private MemoryScope _currentPerformance;
        private MemoryScope _prevPerformance;

        /// <summary>
        /// Starts as an empty DockingPaneInfo on each reset and is replaced by the current
        /// MemoryScope's Results in updatePerformance.
        /// </summary>
        private DockingPaneInfo _performanceResults;

        private GeneralResultContainer _generalResult = null;
        private DosisResultContainer _dosisResult = null;
        private KompassResultContainer _kompassResult = null;
        private RiscResultContainer _risikoResult = null;
        private AthletCalculateState _athletState = null;
        /// <summary>
        /// Passed to every Context as TrainingstagWert.
        /// </summary>
        private double _trainingTarget;
        private bool _entwicklung;

        /// <summary>
        /// Creating every container here lets initAllResults and the update methods use the fields
        /// directly without null checks.
        /// </summary>
        public AthletResultModel()
        {
            _generalResult = new GeneralResultContainer();
            _dosisResult = new DosisResultContainer();
            _kompassResult = new KompassResultContainer();
            _risikoResult = new RiscResultContainer();
            _athletState = new AthletCalculateState();
        }

        public AthletDataModel AthletDataM
        {
            get { return _athletDataM; }
            set
            {
                _athletDataM = value;
            }
        }

        /// <summary>
        /// Guid.Empty stands for no athlete and is returned when either the data model or its
        /// person is missing.
        /// </summary>
        public Guid AthletID
        {
            get 
            {
                if (_athletDataM == null || _athletDataM.AthletPerson == null)
                {
                    return Guid.Empty;
                }
                return _athletDataM.AthletPerson.AthleId;
            }
        }
        
        public ModelFactory Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        public MldTestActions CurrentTestActions
        {
            get { return _currentTestActions; }
        }

        public MldTestActions CurrentCalcTest
        {
            get { return _currentCalcTest; }
        }

        /// <summary>
        /// The getter derives the id from the current test actions and stores it, so it reads
        /// Guid.Empty when no test is selected. The setter acts only on a different id: it looks
        /// the actions up in the data model (null without a model) and then recalculates all
        /// results.
        /// </summary>
        public Guid CurrentTestId
        {
            get
            {
                if (_currentTestActions != null && _currentTestActions.Test != null)
                {
                    _currentTestId = _currentTestActions.Test.TestExecutedID;
                }
                else
                {
                    _currentTestId = Guid.Empty;
                }
                return _currentTestId;
            }
            set
            {
                if (_currentTestId != value)
                {
                    _currentTestId = value;
                    if (_athletDataM != null)
                    {
                        _currentTestActions = _athletDataM.getTestAction(_currentTestId);
                    }
                    else
                    {
                        _currentTestActions = null;
                    }
                    recalcTest();
                }
            }
        }

        /// <summary>
        /// Date of the matched calculation test, or a fixed fallback date when there is none.
        /// </summary>
        public DateTime LastTest
        {
            get
            {
                if (_currentCalcTest != null && _currentCalcTest.Test != null)
                {
                    _lastTest = _currentCalcTest.Test.Datum;
                }
                else
                {
                    _lastTest = new DateTime(2000, 01, 01);
                }
                return _lastTest;
            }
        }

        public MemoryScope CurrentPerformance
        {
            get { return _currentPerformance; }
        }

        public MemoryScope PrevPerformance
        {
            get { return _prevPerformance; }
        }

        /// <summary>
        /// Lazily creates an empty DockingPaneInfo, so callers never receive null.
        /// </summary>
        public DockingPaneInfo PerformanceResults
        {
            get
            {
                if (_performanceResults == null)
                {
                    initPerformanceResults();
                }
                return _performanceResults;
            }
        }

        /// <summary>
        /// Like the other container properties below, recreates the container if its field is null;
        /// the constructor already fills all of them.
        /// </summary>
        public GeneralResultContainer GeneralResult
        {
            get
            {
                if (_generalResult == null)
                {
                    _generalResult = new GeneralResultContainer();
                }
                return _generalResult;
            }
        }

        public DosisResultContainer DosisResult
        {
            get
            {
                if (_dosisResult == null)
                {
                    _dosisResult = new DosisResultContainer();
                }
                return _dosisResult;
            }
        }

        public KompassResultContainer KompassResult
        {
            get
            {
                if (_kompassResult == null)
                {
                    _kompassResult = new KompassResultContainer();
                }
                return _kompassResult;
            }
        }

        public RiscResultContainer RisikoResult
        {
            get
            {
                if (_risikoResult == null)
                {
                    _risikoResult = new RiscResultContainer();
                }
                return _risikoResult;
            }
        }

        public AthletCalculateState AthletState
        {
            get
            {
                if (_athletState == null)
                {
                    _athletState = new AthletCalculateState();
                }
                return _athletState;
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, reruns the chain that follows
        /// updatePerformance, in the same order as updateAll; performance itself does not read the
        /// target, so it is kept.
        /// </summary>
        public double TrainingTarget
        {
            get { return _trainingTarget; }
            set
            {
                _trainingTarget = value;
                updateVerlauf();
                updateDistribution();
                updateProfessor();
                updateAthletState();
            }
        }

        /// <summary>
        /// Only a real change triggers updateEffektivierung; the flag reaches the calculation as
        /// Context.MitToleranz.
        /// </summary>
        public bool Entwicklung
        {
            get { return _entwicklung; }
            set
            {
                if (_entwicklung != value)
                {
                    _entwicklung = value;
                    updateEffektivierung();
                }
            }
        }

        /// <summary>
        /// Returns the Kompass container's array itself, not a copy, so writes by the caller change
        /// the stored results.
        /// </summary>
        public double[] getWiderstandsverteilung()
        {
            if(_kompassResult == null)
            {
                return null;
            }
            return _kompassResult.DistributionResults;
        }

        private int recalcCounter = 0;
        /// <summary>
        /// Guards recalcTest against reentry: a nested call returns at once, and each exit path
        /// below clears the flag again.
        /// </summary>
        private bool recalcInProgress = false;

        public void recalcTest()
        {
            recalcCounter++;

            if(recalcInProgress)
            {
                return;
            }
            recalcInProgress = true;

            // Resetting first means that an early return below leaves empty results instead of
            // those of the previously selected test.
            initAllResults();

            if (_athletDataM == null)
            {
                recalcInProgress = false;
                return;
            }

            // The data model receives the same list instance, so the trimming below also shortens
            // its CalcActions.
            _calcActions = ComputeCalcActions();
            _athletDataM.CalcActions = _calcActions;

            if (_calcActions == null)
            {
                recalcInProgress = false;
                return;
            }

            // ComputeCalcActions returns a list only when the current test and its Test exist, so
            // the comparison below can dereference them. If several entries share the id, the last
            // match wins.
            _currentCalcTest = null;

            foreach (var testAction in _calcActions)
            {
                if (testAction.Test.TestExecutedID == _currentTestActions.Test.TestExecutedID)
                {
                    _currentCalcTest = testAction;
                }
            }

            // The list is newest first, so removing the tail keeps the four newest tests; with six
            // tests, count is 2 and RemoveRange(4, 2) leaves indices 0 to 3. _currentCalcTest was
            // found before trimming and stays set even if its entry is removed.
            if (_calcActions.Count > 4)
            {
                var count = _calcActions.Count - 4;
                _calcActions.RemoveRange(_calcActions.Count - count, count);
            }

            updateAll();

            recalcInProgress = false;
        }

        /// <summary>
        /// A reactive jump counts when it lies on or before the current test date and no more than
        /// DefaultLookBackMonths months before it. For example, DefaultLookBackMonths = 3 (or -3,
        /// because of Math.Abs) gives a three-month window. It also has to pass FilterTest.
        /// </summary>
        private bool IsReaktivJumpInRange(MldTestActions x) => x.Test.IsReaktivJump && x.Test.Datum <= CurrentTestActions.Test.Datum &&x.Test.Datum >= CurrentTestActions.Test.Datum.AddMonths(-Math.Abs(AthletDataM.DefaultLookBackMonths)) && FilterTest(x);

        /// <summary>
        /// With the filter Alle every test passes. Training passes only tests with Training
        /// == true. KeinTraining passes only tests with Training == false.
        /// </summary>
        private bool FilterTest(MldTestActions test)
        {

            if (_athletDataM.TestFilterState != ViewModels.TestFilterState.Alle)
            {
                if (_athletDataM.TestFilterState == ViewModels.TestFilterState.Training && test.Test.Training == true)
                    return true;

                if (_athletDataM.TestFilterState == ViewModels.TestFilterState.KeinTraining)
                    return test.Test.Training == false;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same date window and filter as the jump predicates, to isometric tests.
        /// </summary>
        private bool IsIsometricTestInRange(MldTestActions x) => x.Test.IsIsometricTest && x.Test.Datum <= CurrentTestActions.Test.Datum && x.Test.Datum >= CurrentTestActions.Test.Datum.AddMonths(-Math.Abs(AthletDataM.DefaultLookBackMonths)) && FilterTest(x);

        /// <summary>
        /// Uses the same date window and filter as IsReaktivJumpInRange, but for loaded and base
        /// jumps, the tests MemoryScope evaluates.
        /// </summary>
        private bool IsJumpInRange(MldTestActions x) => (x.Test.IsLoadedJump || x.Test.IsBaseJump) && x.Test.Datum <= CurrentTestActions.Test.Datum && x.Test.Datum >= CurrentTestActions.Test.Datum.AddMonths(-Math.Abs(AthletDataM.DefaultLookBackMonths)) && FilterTest(x);

        /// <summary>
        /// The athlete's tests of the current test's kind (isometric, reactive jump, or loaded and
        /// base jumps) inside the look-back window, newest first; null without a current test.
        /// </summary>
        public List<MldTestActions> ComputeCalcActions()
        {
            if (_athletDataM?.TestActions == null || CurrentTestActions?.Test == null)
                return null;
            // Picks the predicate by the current test's kind: isometric first, then reactive jump,
            // otherwise loaded or base jumps. Null entries and entries without a Test are dropped
            // before the predicate reads x.Test.
            Func<MldTestActions, bool> inRange = CurrentTestActions.Test.IsIsometricTest ? (Func<MldTestActions, bool>)IsIsometricTestInRange : CurrentTestActions.Test.IsReaktivJump ? (Func<MldTestActions, bool>)IsReaktivJumpInRange : IsJumpInRange;
            return _athletDataM.TestActions.Where(x => x?.Test != null && inRange(x)).OrderByDescending(x => x.Test.Datum).ToList();
        }

        /// <summary>
        /// Works on the fields directly and relies on the constructor having created every
        /// container.
        /// </summary>
        private void initAllResults()
        {
            _calcActions = null;
            initPerformanceResults();

            _generalResult.init();
            _dosisResult.init();
            _kompassResult.init();
            _risikoResult.init();
            _athletState.init();
        }

        private void initPerformanceResults()
        {
            _performanceResults = new DockingPaneInfo();
        }

        /// <summary>
        /// The order carries data: updatePerformance sets both performances and ResultsOk,
        /// updateVerlauf fills the Kompass series that updateDistribution reads, updateProfessor
        /// reads the distribution and sets TrainingsAnpassung, and updateAthletState copies both.
        /// </summary>
        public void updateAll()
        {
            updatePerformance();
            updateVerlauf();
            updateDistribution();
            updateProfessor();
            updateAthletState();
        }

        /// <summary>
        /// Reruns only the distribution and the state, and only when the last performance
        /// evaluation was usable; the advisory texts are not rebuilt here.
        /// </summary>
        public void updateEffektivierung()
        {
            if (_generalResult != null)
            {
                if (_generalResult.ResultsOk == true)
                {
                    updateDistribution();
                    updateAthletState();
                }
            }
        }

        private void updateDistribution()
        {
            // GenderID falls back to 0 when no athlete or person is set. MitToleranz carries the
            // Entwicklung flag.
            var context = new Context(_currentPerformance);
            context.VorherigerTest = _prevPerformance;
            context.TrainingstagWert = TrainingTarget;
            context.Kategorie = 0;
            context.MitToleranz = _entwicklung == true;

            if (_athletDataM != null)
            {
                if (_athletDataM.AthletPerson != null)
                {
                    context.Kategorie = _athletDataM.AthletPerson.GenderID;
                }
            }  

            // These series come from updateVerlauf, so the distribution reflects the history built
            // by that method's last run.
            context.Trainingsbelastungen = _kompassResult.Verlauf;
            context.TestZeitpunkt = _kompassResult.VerlaufSteigung;
            context.Berechnen();

            // Replaces the array reference; updateAthletState keeps its own clone.
            _kompassResult.DistributionResults = context.GesamtTage;

        }

        private void updatePerformance()
        {
            // Without a window or a matched test there is nothing to evaluate, and ResultsOk false
            // stops updateAthletState and updateEffektivierung.
            if(_calcActions == null || _currentCalcTest == null)
            {
                _currentPerformance = null;
                _prevPerformance = null;
                _generalResult.ResultsOk = false;
                return;
            }

            // MemoryScope receives the whole window plus the test to evaluate.
            _currentPerformance = new MemoryScope(_calcActions, _currentCalcTest, 0.0);

            _generalResult.ResultsOk = _currentPerformance.Dataok;
            _performanceResults = _currentPerformance.Results;
            _risikoResult.Risiko = _currentPerformance.Results.risiko;


            // _calcActions[1] is the second newest test in the window, which is the test before
            // the current one when the current test is the newest. With a single test there is no
            // previous evaluation, and PrevTestDate and WeightText keep their current values,
            // which are empty after a recalcTest reset.
            if (_calcActions.Count > 1)
            {
                _prevPerformance = new MemoryScope(_calcActions, _calcActions[1], 0.0);
                if (_prevPerformance != null)
                {
                    _generalResult.PrevTestDate = _calcActions[1].Test.DisplayDatum;
                    // The weight change is current minus previous body weight; for example, 72.5
                    // and 71 give 1.5.
                    var weight = (double)(_currentCalcTest.Test.Gewicht - _calcActions[1].Test.Gewicht);
                    _dosisResult.WeightText = String.Format(Strings.AthletResultModel_WeightChange, weight);
                }
                else
                {
                    _generalResult.PrevTestDate = Strings.AthletResultModel_NoPreviousTestDate;
                    _dosisResult.WeightText = string.Empty;
                }
            }
            else
            {
                _prevPerformance = null;
            }
        }

        /// <summary>
        /// Collects both performances, the gender (0 without a person), the distribution and the
        /// Kompass trend, lets OutlineEventArgs build the texts, and copies them into the three
        /// containers.
        /// </summary>
        private void updateProfessor()
        {
            OutlineEventArgs professorResults = new OutlineEventArgs();
            professorResults.CurrentPerformance = _currentPerformance;
            professorResults.PrevPerformance = _prevPerformance;
            professorResults.GenderID = 0;

            if (_athletDataM != null && _athletDataM.AthletPerson != null)
            {
                professorResults.GenderID = _athletDataM.AthletPerson.GenderID;
            }            
            
            professorResults.DistributionResults = _kompassResult.DistributionResults;
            
            // The trend is the last strength value minus the one before it; for Verlauf [8, 6,
            // 10], c is 2 and the trend is 10 − 6 = 4. Fewer than two values give 0.
            if(_kompassResult.Verlauf != null && _kompassResult.Verlauf.Count > 1)
            {
                var c = _kompassResult.Verlauf.Count - 1;
                professorResults.KompassTrend = _kompassResult.Verlauf[c] - _kompassResult.Verlauf[c - 1];
            }
            else
            {
                professorResults.KompassTrend = 0;
            }

            professorResults.BuildTexts();

            // Dosis parts are joined by single line breaks; Kompass and Risiko parts are joined by
            // three, which leaves two blank lines between them.
            _dosisResult.ProfessorText = professorResults.DosisEinleitung + Environment.NewLine + professorResults.DosisHauptteil + Environment.NewLine + professorResults.DosisSchluss;
            _dosisResult.BelastungsEmpfehlung = professorResults.BelastungsEmpfehlung;
            _dosisResult.TrainingsAnpassung = professorResults.TrainingsAnpassung;

            _kompassResult.ProfessorText = professorResults.KompassEinleitung + Environment.NewLine + Environment.NewLine + Environment.NewLine + 
                                            professorResults.KompassHauptteil + Environment.NewLine + Environment.NewLine + Environment.NewLine + 
                                            professorResults.KompassSchluss;

            _risikoResult.ProfessorText = professorResults.RisikoEinleitung + Environment.NewLine + Environment.NewLine + Environment.NewLine + 
                                            professorResults.RisikoHauptteil + Environment.NewLine + Environment.NewLine + Environment.NewLine + 
                                            professorResults.RisikoSchluss;

            _risikoResult.RisikoStatus = professorResults.RisikoStatus;
        }

        private void updateVerlauf()
        {
            // New lists are assigned even when nothing is computed, so the views and
            // updateDistribution see empty series rather than ones from an earlier test.
            _dosisResult.Verlauf = new List<double>();
            _dosisResult.VerlaufToolTip = new List<string>();

            _kompassResult.Verlauf = new List<double>();
            _kompassResult.VerlaufSteigung = new List<double>();
            _kompassResult.VerlaufToolTip = new List<string>();

            _risikoResult.Verlauf = new List<double>();
            _risikoResult.VerlaufToolTip = new List<string>();

            if (_calcActions == null || _currentCalcTest == null)
                return;

            // A reversed copy puts the series in chronological order, oldest first, without
            // changing _calcActions.
            var list = new List<MldTestActions>(_calcActions);
            list.Reverse();

            var id = 0;
            var weight = 0.0;
            var kraft = 0.0;
            MemoryScope current = null;
            MemoryScope prev = null;

            foreach (var te in list)
            {
                // Each test is evaluated against the full reversed window.
                current = new MemoryScope(list, te, 0.0);
                if (current != null)
                {
                    // Tests whose data is not usable add no point, so the series can be shorter
                    // than the window.
                    if (current.Dataok == true)
                    {
                        _dosisResult.Verlauf.Add(current.Results.trainingskapazitaet);
                        _risikoResult.Verlauf.Add((double)current.Results.risiko);
                        _kompassResult.VerlaufSteigung.Add(current.Results.meanGradient);

                        // The load shown in tooltips is the mean of the two loads; for example, 80
                        // and 90 give 85.
                        weight = (double)(te.ElastomaxLoad + te.StatomaxLoad) / 2;


                        _dosisResult.VerlaufToolTip.Add(string.Format(Strings.AthletResultModel_Dosis_Tooltip, te.Test.DisplayDatum, current.Results.trainingskapazitaet, weight, te.Test.Gewicht));

                        // The sign of risiko picks the side: positive values use the right
                        // tooltip, and zero or negative ones use the left tooltip with the value
                        // negated so it prints as positive.
                        if (current.Results.risiko > 0)
                            _risikoResult.VerlaufToolTip.Add(string.Format(Strings.AthletResultModel_DysbalanceRechts_Tooltip, te.Test.DisplayDatum, Math.Abs(current.Results.risiko), weight, te.Test.Gewicht));
                        else
                            _risikoResult.VerlaufToolTip.Add(string.Format(Strings.AthletResultModel_DysbalanceLinks_Tooltip, te.Test.DisplayDatum, -current.Results.risiko, weight, te.Test.Gewicht));

                        // id counts only added points, so ChartMark is the index of the current
                        // test within the charted series; the match compares Test objects by
                        // reference.
                        if(te.Test == _currentCalcTest.Test)
                        {
                            _dosisResult.ChartMark = id;
                            _kompassResult.ChartMark = id;
                            _risikoResult.ChartMark = id;
                        }

                        id++;

                        // Unlike in updateDistribution, Kategorie and MitToleranz are not set
                        // here. Trainingsbelastungen holds only the strength values of earlier
                        // tests, while VerlaufSteigung already includes this test's gradient.
                        var context = new Context(current);

                        context.VorherigerTest = prev;
                        context.TrainingstagWert = TrainingTarget;

                        context.Trainingsbelastungen = _kompassResult.Verlauf;
                        context.TestZeitpunkt = _kompassResult.VerlaufSteigung;
                        context.Berechnen();

                        var dataM = context.GesamtTage;

                        // The strength value is (5 − (d[2] + d[5])) × 4. For example, d[2] = 1.5
                        // and d[5] = 2 give 6. When trainingskapazitaet is 1 or less it is forced to 0 and
                        // the no-training tooltip is used.
                        if (dataM != null && dataM.Length > 5)
                        {
                            kraft = (5.0 - (dataM[2] + dataM[5])) * 4;

                            if (current.Results.trainingskapazitaet > 1)
                            {
                                _kompassResult.VerlaufToolTip.Add(string.Format(Strings.AthletResultModel_Kompass_Tooltip, te.Test.DisplayDatum, kraft, weight, te.Test.Gewicht));
                            }
                            else
                            {
                                kraft = 0;
                                _kompassResult.VerlaufToolTip.Add(string.Format(Strings.AthletResultModel_KompassKeinTraining_Tooltip, te.Test.DisplayDatum, weight, te.Test.Gewicht));
                            }

                            // A point is added to the Kompass series only when the distribution
                            // has at least six values, so it can have fewer entries than the Dosis
                            // and Risiko series.
                            _kompassResult.Verlauf.Add(kraft);
                        }
                    }
                }

                // prev becomes this test's evaluation even when its data was not usable.
                prev = current;
            }


            // _calcActions is newest first, so VerlaufFirstDate gets the newest date and
            // VerlaufLastDate the oldest.
            if (_calcActions.Count > 1)
            {
                _generalResult.VerlaufFirstDate = _calcActions[0].Test.DisplayDatum;
                _generalResult.VerlaufLastDate = _calcActions[_calcActions.Count - 1].Test.DisplayDatum;
            }
        }

        /// <summary>
        /// Resets the state first, so any early return below leaves it as init left it.
        /// </summary>
        private void updateAthletState()
        {
            if (_athletState == null)
            {
                _athletState = new AthletCalculateState();
            }
            _athletState.init();

            if (_generalResult == null || _generalResult.ResultsOk == false)
            {
                return;
            }

            if (_performanceResults == null || _kompassResult == null)
            {
                return;
            }

            _athletState.BelastungsreserveNeu = _performanceResults.trainingskapazitaet;
            _athletState.BelastungsreserveAlt = 0.0;
          

            // No previous evaluation means there is only one test in the window, which marks it as
            // the first test; BelastungsreserveAlt then stays 0.
            if (_prevPerformance == null)
            {
                _athletState.FirstTest = true;
            }
            else
            {
                _athletState.FirstTest = false;
                if(_prevPerformance.Results != null)
                {
                    _athletState.BelastungsreserveAlt = _prevPerformance.Results.trainingskapazitaet;
                }
            }

            if (_kompassResult != null)
            {
                // Clone gives the state its own copy of the distribution, so later writes to the
                // Kompass array do not change it.
                _athletState.DistributionResults = (double[])_kompassResult.DistributionResults.Clone();
            }

            if (_dosisResult != null)
            {
                _athletState.TraininsAnpassung = _dosisResult.TrainingsAnpassung;
            }

            // Set only after every value above has been copied.
            _athletState.ResultOK = true;

            return;
        }
    }

    /// <summary>
    /// Shared status and date texts; init returns every field to false or an empty string.
    /// </summary>
    public class GeneralResultContainer
    {
        public bool ResultsOk;
        public string PrevTestDate = string.Empty;
        public string VerlaufFirstDate;
        public string VerlaufLastDate;

        public GeneralResultContainer()
        {
            init();
        }

        public void init()
        {

            ResultsOk = false;
            PrevTestDate = string.Empty;
            VerlaufFirstDate = string.Empty;
            VerlaufLastDate = string.Empty;
        }
    }

    /// <summary>
    /// ChartMark -1 means no point is marked; init also replaces both series with new empty lists.
    /// </summary>
    public class DosisResultContainer
    {
        public string ProfessorText;
        public string WeightText;
        public int BelastungsEmpfehlung;
        public double TrainingsAnpassung = 0.0;

        public List<double> Verlauf;
        public List<string> VerlaufToolTip;
        public int ChartMark = -1;

        public DosisResultContainer()
        {
            init();
        }

        public void init()
        {
            ProfessorText = string.Empty;
            WeightText = string.Empty;
            BelastungsEmpfehlung = 0;
            TrainingsAnpassung = 0.0;

            ChartMark = -1;

            Verlauf = new List<double>();
            VerlaufToolTip = new List<string>();
        }
    }

    /// <summary>
    /// Before the first calculation, DistributionResults holds five zeros; updateDistribution later
    /// replaces it with the Context result.
    /// </summary>
    public class KompassResultContainer
    {
        public string ProfessorText;

        public double[] DistributionResults;

        public List<double> Verlauf;
        public List<double> VerlaufSteigung;
        public List<string> VerlaufToolTip;
        public int ChartMark = -1;

        public KompassResultContainer()
        {
            init();
        }

        public void init()
        {
            ProfessorText = string.Empty;
            DistributionResults = new double[5];

            Verlauf = new List<double>();
            VerlaufSteigung = new List<double>();
            VerlaufToolTip = new List<string>();

            ChartMark = -1;
        }
    }
}
