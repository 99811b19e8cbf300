/*
 * Compares one selected test and attempt of an athlete with that athlete's earlier tests, and
 * packs the result into a Testergebnis or a message string. Setting CurrentTestId runs updateTest,
 * which clears all derived state and loads the test, its actions and the older test list from
 * AthletDataM. Setting CurrentActionId then runs updateAction, which needs that test state, so the
 * test must be chosen before the action. updateAction chains the filters in a fixed order:
 * comparable older tests, one comparison test, min/max envelopes, comparable earlier attempts, the
 * best of them, a reference acceleration way and a critical flag. generateActionDescription only
 * reads the fields these updates leave behind.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using Serilog;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Models
{
    public class TestDescriptionModel
    {
        /// <summary>
        /// Evaluated on every read, so each access calls ParseAppSetting and reads the
        /// configuration again; the critical-way check and generateActionDescription each read it
        /// separately.
        /// </summary>
        private double WEGABWEICHUNG => ParseAppSetting();

        // globals
        private ModelFactory _factory;
        private AthletDataModel _athletDataM;

        private Guid _currentTestId;
        private MldTest _currentTest;
        private MldTestActions _currentTestAction;

        private Guid _currentActionId;

        private MldAction _currentAction;

        /// <summary>
        /// Reference attempt used by the filters. It is the ShallowCopy result of _currentAction
        /// with Gueltig forced to true, so filters that reject a reference whose Gueltig is false
        /// still accept the selected attempt.
        /// </summary>
        private MldAction validCurrentAction;

        private bool _testActive;

        // previous and comparison test and actions
        private MldTestActions _previousTest;

        /// <summary>
        /// Older test picked by updateAction from _comparableTestList; its ActionList supplies the
        /// earlier attempts that are compared.
        /// </summary>
        private MldTestActions _comparablePreTest;
        private MldAction _comparablePreAction;

        private List<MldTestActions> _olderTestList;

        /// <summary>
        /// Stays true unless updateAction finds at least two comparable earlier attempts whose best
        /// one is not the current attempt itself.
        /// </summary>
        private bool _firstAction;
        private bool _firstTest;
        private bool _currentActionIsCritical;
        /// <summary>
        /// Reference value at ArrayData index 10 that the current attempt is measured against; it
        /// is 0 until updateAction computes it.
        /// </summary>
        private double _comparableAccelerationWay;

        // comparison conditions
        private double _tolerance;

        /// <summary>
        /// Envelope of even ArrayData indices over the comparable tests; both are null when no
        /// attempt passes calcMinMaxAction's checks.
        /// </summary>
        private MldAction _minAction;
        private MldAction _maxAction;

        // final results
        private List<MldTestActions> _comparableTestList;
        private List<MldAction> _comparablePreActionList;
        private List<MldAction> _comparableActionsInCurrentTest;
        private MldAction _bestActionInCurrentTest;
        /// <summary>
        /// Set only when the best comparable attempt in the current test has a higher Ppos_rel than
        /// the selected attempt.
        /// </summary>
        private bool _betterCoparableTestExists;
        
        // constructors
        public TestDescriptionModel()
        {
            _currentTestId = Guid.Empty;
            _currentActionId = Guid.Empty;

            _firstAction = true;
            _firstTest = true;
            
            // The constructor starts at 10, while initModel resets the tolerance to 0.1; the value
            // in force decides how far Load and LastinProzent may differ.
            _tolerance = 10;
        }
        
        // properties manual
        public ModelFactory Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        public Guid AthletId
        {
            get
            {
                // With no athlete data model loaded there is no athlete, so Guid.Empty is
                // returned.
                if (_athletDataM == null)
                    return Guid.Empty;
                return _athletDataM.AthletId;
            }
        }

        public AthletDataModel AthletDataM
        {
            get { return _athletDataM; }
            set { _athletDataM = value; }
        }

        public Guid CurrentTestId
        {
            get { return _currentTestId; }
            // Assigning runs updateTest, which also wipes every action-derived field, so
            // CurrentActionId has to be set again afterwards.
            set
            {
                _currentTestId = value;
                updateTest();
            }
        }

        public MldTest CurrentTest
        {
            get { return _currentTest; }
        }

        public MldTestActions CurrentTestAction
        {
            get { return _currentTestAction; }
        }

        public Guid CurrentActionId
        {
            get { return _currentActionId; }
            // Assigning runs updateAction, which returns early unless AthletDataM and a valid test
            // are already loaded.
            set
            {
                _currentActionId = value;
                updateAction();
            }
        }

        public MldAction CurrentAction
        {
            get { return _currentAction; }
        }

        public bool TestActive
        {
            get { return _testActive; }
            set { _testActive = value; }
        }

        public MldTestActions PreviousTest
        {
            get { return _previousTest; }
        }

        public MldTestActions ComparablePreTest
        {
            get { return _comparablePreTest; }
        }

        public MldAction ComparablePreAction
        {
            get { return _comparablePreAction; }
        }

        public List<MldTestActions> OlderTestList
        {
            // Returns a copy, so callers cannot change the internal list; the copy constructor
            // throws ArgumentNullException while _olderTestList is still null.
            get { return new List<MldTestActions>(_olderTestList); }
        }

        public bool FirstAction
        {
            get { return _firstAction; }
        }

        public bool FirstTest
        {
            get { return _firstTest; }
            set { _firstTest = value; }
        }

        public bool CurrentActionIsCritical
        {
            get { return _currentActionIsCritical; }
        }

        public double ComparableAccelerationWay
        {
            get { return _comparableAccelerationWay; }
        }

        public double Tolerance
        {
            get { return _tolerance; }
            set
            {
                // Non-positive values are replaced by 0.1, so Tolerance = 0 or -5 both end up as
                // 0.1.
                if (value > 0)
                    _tolerance = value;
                else
                    _tolerance = 0.1;
            }
        }

        public MldAction MinAction
        {
            get { return _minAction; }
            set { _minAction = value; }
        }

        public MldAction MaxAction
        {
            get { return _maxAction; }
            set { _maxAction = value; }
        }

        public List<MldTestActions> ComparableTestList
        {
            get { return _comparableTestList; }
        }

        public List<MldAction> ComparablePreActionList
        {
            get { return _comparablePreActionList; }
        }

        public List<MldAction> ComparableActionsInCurrentTest
        {
            get { return _comparableActionsInCurrentTest; }
        }

        public MldAction BestActionInCurrentTest
        {
            get { return _bestActionInCurrentTest; }
        }

        public bool BetterCoparableTestExists
        {
            get { return _betterCoparableTestExists; }
        }

        // methods
        public void initModel()
        {
            // Only the ids and tolerance are reset here; the data model and factory references
            // stay as they are.
            _currentTestId = Guid.Empty;
            _currentActionId = Guid.Empty;
            _tolerance = 0.1;

            initTestData();
            initActionData();
        }

        private void initTestData()
        {
            // Clears the test-level results so that nothing from a previously selected test
            // survives a failed lookup.
            _currentTest = null;
            _currentTestAction = null;
            _previousTest = null;
            _olderTestList = null;

            _firstTest = true;
        }

        private void initActionData()
        {
            // Clears every result that depends on the selected attempt; updateTest calls this too,
            // because attempts belong to one test.
            _currentAction = null;
            validCurrentAction = null;
            _comparablePreTest = null;
            _comparablePreAction = null;
            _comparableTestList = null;
            _comparablePreActionList = null;
            _comparableActionsInCurrentTest = null;
            _bestActionInCurrentTest = null;
            _minAction = null;
            _maxAction = null;

            _firstAction = true;

            _currentActionIsCritical = false;
            _betterCoparableTestExists = false;
            _comparableAccelerationWay = 0;
        }

        private void updateTest()
        {
            initTestData();
            initActionData();

            // Without athlete data nothing can be loaded, and the model stays in the cleared
            // state.
            if (_athletDataM == null)
            {
                return;
            }

            _currentTest = _athletDataM.getTest(_currentTestId);
            _currentTestAction = _athletDataM.getTestAction(_currentTestId);

            // A test id that is not found leaves _olderTestList null, so a later updateAction
            // finds no comparable tests.
            if (_currentTest == null)
            {
                return;
            }

            // get older tests
            _olderTestList = AthletDataM.getPrevTestActionList(_currentTestId);

            // Choosing the previous test: with no older tests it stays null; with one it is
            // element 0 and _firstTest stays true; with three it is element 1 and _firstTest
            // becomes false.
            if (_olderTestList != null)
            {
                if (_olderTestList.Count < 1)
                {
                    _previousTest = null;
                }

                if (_olderTestList.Count == 1)
                {
                    _previousTest = _olderTestList[0];
                }

                // take second test
                if (_olderTestList.Count > 1)
                {
                    _previousTest = _olderTestList[1];
                    _firstTest = false;
                }
            }
        }

        private void updateAction()
        {
            initActionData();

            // All three must be present, because the attempt is looked up inside the current
            // test's action set.
            if ((_athletDataM == null) || (_currentTestAction == null) || (_currentTest == null))
            {
                return;
            }

            _currentAction = _athletDataM.getActionFromTestAction(_currentTestAction, _currentActionId);

            if (_currentAction == null)
            {
                return;
            }

            validCurrentAction = _currentAction.ShallowCopy();
            validCurrentAction.Gueltig = true;

            // When no older test holds a comparable attempt, the method stops here, leaving the
            // comparison fields null and the flags as initActionData set them.
            if (!filterComparableTests(validCurrentAction))
            {
                return;
            }
            // choose first older test as comparable, preferring one that is not the current test
            if (_comparableTestList != null)
            {
                if (_comparableTestList.Count > 0)
                {
                    // Element 0 is the fallback; the loop then takes the first entry that is not
                    // the same object as _currentTestAction.
                    _comparablePreTest = _comparableTestList[0];

                    foreach (MldTestActions testAction in _comparableTestList)
                    {
                        if (testAction != _currentTestAction)
                        {
                            _comparablePreTest = testAction;
                            break;
                        }
                    }
                }
            }

            // Runs only after filterComparableTests returned true, so _comparableTestList is
            // non-null here.
            calcMinMaxAction();

            if (!filterComparableActions(validCurrentAction))
            {
                _comparablePreAction = null;
                return;
            }

            if (_comparablePreActionList == null || _comparablePreActionList.Count < 1)
            {
                return;
            }

            // filterBestAction can still return null when no entry has a positive Ppos_rel.
            if (_comparablePreActionList.Count > 0)
            {
                _comparablePreAction = filterBestAction(_comparablePreActionList);
            }

            // With a single entry this is true and the current attempt's own path becomes the
            // reference.
            // With two or more entries it is false only when the best earlier attempt is the
            // current attempt itself.
            _firstAction = _comparablePreAction != _currentAction || _comparablePreActionList.Count < 2;

            if (_firstAction)
            {
                // Using the attempt's own value as reference makes the deviation below 0, so a
                // first attempt is never marked critical.
                _comparableAccelerationWay = validCurrentAction.ArrayData[10];
            }
            else
            {
                // Average of the other comparable earlier attempts; see calcMeanWay for how the
                // current attempt is left out.
                _comparableAccelerationWay = calcMeanWay(_comparablePreActionList);
            }

            // check current action's acceleration way (Wegbeschleunigung)
            if (Math.Abs(_comparableAccelerationWay - validCurrentAction.ArrayData[10]) > WEGABWEICHUNG)
            {
                // With the default limit of 70: a reference of 45 and a current value of 120
                // differ by 75, which is more than 70, so the attempt is critical; a value of 110
                // differs by 65 and is not.
                _currentActionIsCritical = true;
            }
            else
            {
                _currentActionIsCritical = false;
            }

            // check current test for better comparable actions

            _comparableActionsInCurrentTest = filterComparableActionsInTestAction(_currentTestAction, validCurrentAction);
            // Searches the selected test itself, using the same comparability rules as for the
            // earlier tests.
            _bestActionInCurrentTest = filterBestAction(_comparableActionsInCurrentTest);

            // When no better attempt is found the flag keeps the false value that initActionData
            // set.
            if (_bestActionInCurrentTest != null)
            {
                if (_bestActionInCurrentTest.Ppos_rel > _currentAction.Ppos_rel)
                {
                    _betterCoparableTestExists = true;
                }
            }
            else
            {
                _betterCoparableTestExists = false;
            }
        }

        private bool filterComparableTests(MldAction refAction)
        {
            // Cleared first so that an early return never leaves a list from an earlier call
            // behind.
            _comparableTestList = null;

            if (_olderTestList == null || _olderTestList.Count < 1 || refAction == null)
            {
                return false;
            }

            if (!refAction.Gueltig)
            {
                return false;
            }

            _comparableTestList = new List<MldTestActions>();

            // A test is added at most once, as soon as any one of its attempts is comparable; the
            // inner break stops at that first match.
            foreach (MldTestActions testAction in _olderTestList)
            {
                if (testAction.ActionList != null && testAction.ActionList.Count > 0)
                {
                    foreach (MldAction action in testAction.ActionList)
                    {
                        if (testIfComparable(action, refAction, _tolerance))
                        {
                            // make sure it's not a synth action, so put in the Test only if at least one action is valid and comparable
                            _comparableTestList.Add(testAction);
                            break;
                        }
                    }
                }
            }

            return _comparableTestList.Count > 0;
        }

        private bool testIfComparable(MldAction a, MldAction b, double tolerance)
        {
            // A negative tolerance rejects every pair, and so does a null on either side.
            if (a == null || b == null || tolerance < 0)
            {
                return false;
            }

            // Load difference must be strictly below the tolerance: with tolerance 10, loads 50
            // and 59.5 match, 50 and 60 do not. Both attempts must have Gueltig set and share
            // Ausfuehrung.
            if (!(a.Gueltig && b.Gueltig && a.Ausfuehrung == b.Ausfuehrung && Math.Abs(a.Load - b.Load) < tolerance))
            {
                return false;
            }

            // check exliminations arary values
            if (a.Ausfuehrung == MldAction.ExecutionTypeEnum.armDruck)
            {
                // For armDruck, ArrayData index 56 may differ by at most 100; a difference of
                // exactly 100 still matches.
                if (Math.Abs(a.ArrayData[56] - b.ArrayData[56]) > 100)
                {
                    return false;
                }
            }

            if (a.Ausfuehrung == MldAction.ExecutionTypeEnum.armZug ||
                a.Ausfuehrung == MldAction.ExecutionTypeEnum.ONHands ||
                a.Ausfuehrung == 0) // take Action without Type
            {
                // Same limit of 100 applied to index 53 for armZug, ONHands and attempts with
                // Ausfuehrung 0; any other execution type skips the array checks.
                if (Math.Abs(a.ArrayData[53] - b.ArrayData[53]) > 100)
                {
                    return false;
                }
            }

            // ok then
            return true;
        }

        private bool filterComparableActions(MldAction refAction)
        {
            // Both outputs are reset first, so updateAction sees null for them on every early
            // return.
            _comparablePreAction = null;
            _comparablePreActionList = null;

            // Depends on _comparablePreTest, so updateAction must pick that test before calling
            // this.
            if (_comparablePreTest == null || _comparablePreTest.ActionList == null)
            {
                return false;
            }

            if (!refAction.Gueltig)
            {
                return false;
            }

            _comparablePreActionList = new List<MldAction>();

            foreach (MldAction action in _comparablePreTest.ActionList)
            {
                if (testIfComparable(action, refAction, _tolerance))
                {
                    _comparablePreActionList.Add(action);
                }
            }

            return _comparablePreActionList.Count > 0;
        }

        private List<MldAction> filterComparableActionsInTestAction(MldTestActions testAction, MldAction refAction)
        {
            List<MldAction> actionList = null;

            // Returns null rather than an empty list on bad input; filterBestAction treats both as
            // no result.
            if (testAction == null || testAction.ActionList == null || refAction == null || !refAction.Gueltig)
            {
                return null;
            }

            actionList = new List<MldAction>();

            foreach (MldAction action in testAction.ActionList)
            {
                if (testIfComparable(action, refAction, _tolerance))
                {
                    actionList.Add(action);
                }
            }

            return actionList;
        }

        private MldAction filterBestAction(List<MldAction> actions)
        {
            if (actions == null || actions.Count < 1)
            {
                return null;
            }

            MldAction bestAction = null;

            // Starting at 0 means only attempts with a positive Ppos_rel can win; with values -2,
            // 3 and 5 the one with 5 is returned, and with only -2 and 0 the result is null.
            double bestValue = 0;

            foreach (MldAction action in actions)
            {
                if (action.Gueltig)
                {
                    // Strict comparison: on a tie the earlier attempt in the list is kept.
                    if (bestValue < action.Ppos_rel)
                    {
                        bestAction = action;
                        bestValue = action.Ppos_rel;
                    }
                }
            }

            return bestAction;
        }

        private double calcMeanWay(List<MldAction> actions)
        {
            if (actions == null || actions.Count < 1)
            {
                return 0;
            }

            double sumOfWay = 0;
            int count = 0;

            double averageWay = 0;

            foreach (MldAction action in actions)
            {
                if (action.Gueltig)
                {
                    // Attempts with the same ExecutedActionID as the selected attempt are skipped:
                    // values 40, 50 and the selected attempt's own 60 give (40 + 50) / 2 = 45.
                    if (action.ExecutedActionID != validCurrentAction.ExecutedActionID)
                    {
                        sumOfWay = sumOfWay + action.ArrayData[10];
                        ++count;
                    }
                }
            }

            // When every entry is skipped or lacks Gueltig, the mean is 0 instead of a division by
            // zero.
            if (count > 0)
            {
                averageWay = sumOfWay / count;
            }

            return averageWay;
        }

        private void calcMinMaxAction()
        {
            _minAction = new MldAction();
            _maxAction = new MldAction();

            // The minimum holder is seeded by initMax and the maximum holder by initMin before any
            // values are compared.
            _minAction.initMax();
            _maxAction.initMin();


            var actionsFound = false;

            foreach (MldTestActions testAction in _comparableTestList)
            {
                if (testAction.ActionList != null && testAction.ActionList.Count > 0)
                {
                    foreach (MldAction action in testAction.ActionList)
                    {
                        // accept only valid actions
                        if (action.Gueltig && action.ArrayData != null && action.ArrayData.Length >= 64 &&
                            Math.Abs(action.LastinProzent - _currentAction.LastinProzent) < _tolerance &&  action.Ausfuehrung == _currentAction.Ausfuehrung)
                        {
                            actionsFound = true;
                            // Only even indices 0, 2, ... 62 are tracked; odd indices keep their
                            // seeded values.
                            for (int i = 0; i < 64; i = i + 2)
                            {
                                if (action.ArrayData[i] > _maxAction.ArrayData[i])
                                {
                                    _maxAction.ArrayData[i] = action.ArrayData[i];
                                }

                                if (action.ArrayData[i] < _minAction.ArrayData[i])
                                {
                                    _minAction.ArrayData[i] = action.ArrayData[i];
                                }
                            }
                        }
                    }
                }
            }

            // Nulls signal that no envelope exists, rather than returning the seeded limits as if
            // they were data.
            if (!actionsFound)
            {
                _minAction = null;
                _maxAction = null;
            }
        }

        public object generateActionDescription()
        {
            // Returns a localized message string instead of a result object when there is nothing
            // to describe; callers receive either type through object.
            if (_currentTest == null || _currentTestAction == null)
            {
                return Strings.TestDescriptionModel_NoTestSelected;
            }

            if (_currentAction == null)
            {
                return Strings.TestDescriptionModel_NoActionSelected;
            }

            // Reads Factory.GlobalModel, so Factory must be assigned before a result can be built.
            return new Testergebnis(_currentTest, _currentAction, _comparablePreAction, _comparablePreActionList,
                _maxAction, _comparableAccelerationWay,
                _testActive, _firstTest, _firstAction, _betterCoparableTestExists, _currentActionIsCritical, 
                WEGABWEICHUNG, Factory.GlobalModel.SettingsProvider);
        }

        private static double ParseAppSetting()
        {
            try
            {
                // A missing key falls back to 70.0; a value that does not parse with the invariant
                // culture, such as a decimal comma, is logged and also yields 70.
                string s = ConfigurationManager.AppSettings["CriticalWayDeviationNotI18N"];
                if (s is null)
                    s = "70.0";
                return double.Parse(s, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "CriticalWayDeviation not configured in App settings");
                return 70;
            }
        }
    }
}
