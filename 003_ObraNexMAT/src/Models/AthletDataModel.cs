/*
 * Keeps one athlete's test history in memory and keeps it in step with the MAT data provider
 * reached through DatabaseProvider. readTestsAndActionsFromDB fills two parallel lists:
 * _testActions holds each test with its action list, and _tests holds the same MldTest objects on
 * their own. createNewTest, deleteTest and TransferTest edit both lists, alongside the matching
 * provider call when one is made. Methods that change actions, such as addAction, deleteAction and
 * setActionValid, call doUpdate on the owning MldTestActions and raise ActionChanged. The lookup
 * and comparison helpers search those lists by ID, or filter actions by validity, execution type,
 * load and suite-specific parameters to find matches or min/max reference values.
 */
using DevExpress.Xpf.Scheduling;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Per-athlete model; the lists below stay null until a load from the database or a first
    /// createNewTest allocates them.
    /// </summary>
    public class AthletDataModel : DBModelBase
    {

        public Guid SelectedTestSuiteID { get; set; } = Guid.Empty;

        public ModelFactory Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }




        public AthletPersonDataModel AthletPerson
        {
            get { return _athletPerson; }
            set { _athletPerson = value; }
        }




        /// <summary>
        /// When a person is attached, the person's AthleId is the source of truth: the getter
        /// refreshes the cached _athletId from it and the setter writes through to it, so both stay
        /// equal.
        /// </summary>
        public Guid AthletId
        {
            get
            {
                if (_athletPerson != null)
                {
                    _athletId = _athletPerson.AthleId;
                }
                return _athletId;
            }
            set
            {
                _athletId = value;
                if (_athletPerson != null)
                {
                    _athletPerson.AthleId = this._athletId;
                }
            }
        }

        /// <summary>
        /// Built fresh on every read from first name, last name and last test date joined by single
        /// spaces; without a person the localized unknown-name string is returned instead.
        /// </summary>
        public string Name
        {
            get
            {
                if (_athletPerson != null)
                {
                    _name = _athletPerson.FirstName + " " + _athletPerson.LastName + " " + _athletPerson.LastTestDate;
                }
                else
                {
                    _name = Strings.AthletDataModel_UnknownName;
                }
                return _name;
            }

        }




        public TestFilterState TestFilterState { get; set; } = TestFilterState.Alle;



        public double DefaultTolerance
        {
            get { return _defaultTolerance; }
            set { _defaultTolerance = value; }
        }

        public int DefaultLookBackMonths
        {
            get { return _defaultLookBackMonths; }
            set { _defaultLookBackMonths = value; }
        }




        public List<MldTest> Tests
        {
            get
            {
                return _tests;
            }
            set
            {
                _tests = value;
            }
        }




        /// <summary>
        /// DataOk is cleared first and set again only after a complete load, so it stays false when
        /// there is no provider or no person.
        /// </summary>
        public void readTestsAndActionsFromDB()
        {
            DataOk = false;
            IDBMATInterface mdp = DatabaseProvider?.MATDataProvider;
            if (mdp != null && _athletPerson != null)
            {
                Trace.WriteLine("---------------" + _athletPerson.FirstName + " " + _athletPerson.LastName);

                // The shared static timer on SelectionTableViewModel brackets only the database
                // fetch and the per-entry doUpdate pass.
                SelectionTableViewModel.TestUndActionTimer.Start();
                _testActions = DatabaseProvider.MATDataProvider.GetTestsAndActions(_athletPerson.AthleId);
                // _tests is projected from the freshly loaded _testActions, so both lists share
                // the same MldTest instances in the same order.
                _tests = _testActions.Select(x => x.Test).ToList();

                // Each loaded entry gets doUpdate so its derived values match the action list just
                // read; null entries are skipped by the conditional call.
                foreach (MldTestActions ta in _testActions)
                {
                    ta?.doUpdate();
                }
                SelectionTableViewModel.TestUndActionTimer.Stop();
                DataOk = true;
            }

        }




        /// <summary>
        /// Creates an unsaved-looking test stamped with the current time and machine name, and puts
        /// it at index 0 of both lists, which is the slot getLastTest and getLastTestID read.
        /// Example: with 3 tests already loaded, the Info text is formatted with 4.
        /// </summary>
        public MldTest createNewTest(bool inDB, Guid TestSuit)
        {


            if (_tests == null)
            {
                _tests = new List<MldTest>();
            }
            MldTest test = new MldTest
            {
                Datum = DateTime.Now,
                DisplayDatum = Strings.AthletDataModel_NewTestDate,
                TestExecutedID = Guid.NewGuid(),
                TestSuiteID = TestSuit,
                PerformanceFilterID = new Guid("e155340f-43c1-4924-8718-f711f5324de5"),

                ComputerName = Environment.MachineName,
                Info = string.Format(Strings.AthletDataModel_NewTestInfo, _tests.Count + 1)
            };
            // Inserting at the front keeps the newest test first in _tests; the database write
            // below happens only when inDB is set and both a provider and a person exist.
            _tests.Insert(0, test);
            if (inDB)
            {
                if (DatabaseProvider?.MATDataProvider != null && _athletPerson != null)
                {
                    bool ret = DatabaseProvider.MATDataProvider.createTest(test, _athletPerson.AthleId);
                }
            }

            if (_testActions == null)
            {
                _testActions = new List<MldTestActions>();
            }
            // The matching MldTestActions gets an empty action list rather than null, so addAction
            // and the lookups can use it at once.
            MldTestActions ta_new = new MldTestActions();
            ta_new.Test = test;
            ta_new.ActionList = new List<MldAction>();
            _testActions.Insert(0, ta_new);
            ActionChanged?.Invoke(this, new EventArgs());

            return test;
        }

        /// <summary>
        /// Moves every action of the source test to the target test, both in the database and in
        /// memory, and rewrites each action's TestExecutedID. Nothing happens when the source has
        /// no actions or when no loaded test has targetTestID.
        /// </summary>
        public void MoveActions(MldTestActions sourceTestActions, Guid targetTestID)
        {
            MldTestActions targetTestActions = TestActions.FirstOrDefault(x => x.Test?.TestExecutedID == targetTestID);
            if (sourceTestActions.ActionList == null || !sourceTestActions.ActionList.Any() || targetTestActions == null)
            {
                return;
            }

            // Iterating over a copy is required because each action is removed from the source
            // list inside the loop, which would break a foreach over the live list.
            foreach (MldAction action in sourceTestActions.ActionList.ToArray())
            {
                DatabaseProvider.MATDataProvider.MoveAction(action.ExecutedActionID, targetTestID);
                sourceTestActions.ActionList.Remove(action);
                action.TestExecutedID = targetTestID;
                // The target's list is created on demand, so a target that had no actions receives
                // the first moved one.
                if(targetTestActions.ActionList == null)
                {
                    targetTestActions.ActionList = new List<MldAction>() { action };
                } else
                {
                    targetTestActions.ActionList.Add(action);

                }
            }
        }



        /// <summary>
        /// Removes a test from memory and, when inDB is set and a provider exists, from the
        /// database. With inDB and a provider, the return value is the database result and
        /// ActionChanged fires only on success; otherwise it returns true and always raises the
        /// event.
        /// </summary>
        public bool deleteTest(MldTestActions Test, bool inDB)
        {

            if (Test == null || Test.Test == null)
            {
                return false;
            }

            if (_testActions == null || _testActions.Count < 1)
            {
                return false;
            }

            // The ID is saved before Test.Test is set to null below, because getTest and the
            // database call still need it afterwards.
            Guid testId = Test.Test.TestExecutedID;

            if (Test.ActionList != null)
            {
                Test.ActionList.Clear();
            }
            Test.ActionList = null;
            Test.Test = null;
            bool ret = _testActions.Remove(Test);
            // The standalone MldTest is found by ID and removed from _tests as well, keeping the
            // two parallel lists in step.
            MldTest rmtest = getTest(testId);
            if (rmtest != null && _tests != null)
            {
                _tests.Remove(rmtest);
            }

            if (inDB)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    ret = DatabaseProvider.MATDataProvider.deleteTest(testId);
                    if (ret)
                    {
                        ActionChanged?.Invoke(this, new EventArgs());
                    }
                    return ret;
                }
            }
            ActionChanged?.Invoke(this, new EventArgs());
            return true;
        }


        /// <summary>
        /// Drops the test from both in-memory lists first, then asks the provider to reassign it
        /// from the current AthletId to targetAthleteID, and finally raises ActionChanged.
        /// </summary>
        public void TransferTest(Guid targetAthleteID, Guid testExecutedID)
        {
            MldTestActions rmta = getTestAction(testExecutedID);
            if (rmta != null)
            {
                _testActions?.Remove(rmta);
            }
            MldTest rmtest = getTest(testExecutedID);
            if (rmtest != null)
            {
                _tests?.Remove(rmtest);
            }

            DatabaseProvider.MATDataProvider.TransferTest(AthletId, targetAthleteID, testExecutedID);
            ActionChanged?.Invoke(this, new EventArgs());
        }




        /// <summary>
        /// The list every action lookup and mutator walks; replacing it does not touch _tests, so a
        /// caller that sets it must keep the two lists consistent.
        /// </summary>
        public List<MldTestActions> TestActions
        {
            get
            {
                return _testActions;
            }
            set
            {
                _testActions = value;
            }
        }

        public List<MldTestActions> CalcActions
        {
            get
            {
                return _calcActions;
            }
            set
            {
                _calcActions = value;
            }
        }

        /// <summary>
        /// Sets the weight on the in-memory test, then writes it through the provider. Returns
        /// false when the test is not loaded or no provider exists.
        /// </summary>
        public bool updateGewicht(Guid TestId, double Gewicht)
        {
            bool erg = false;
            MldTestActions ta = getTestAction(TestId);
            if (ta != null)
            {
                if (ta.Test != null)
                {
                    ta.Test.Gewicht = Gewicht;
                    if (DatabaseProvider?.MATDataProvider != null)
                    {
                        // Dispatcher.Invoke runs the update synchronously on the UI thread, so erg
                        // holds the provider's result by the time it is returned.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            erg = DatabaseProvider.MATDataProvider.updateWeight(ta.Test);
                        });
                    }
                }
            }
            return erg;
        }

        /// <summary>
        /// Appends the action to the test's list (creating the list if needed) and recomputes the
        /// test through doUpdate. A null action or an unknown test ID returns false and changes
        /// nothing.
        /// </summary>
        public bool addAction(Guid TestId, MldAction Action, bool inDB)
        {
            if (Action == null)
            {
                return false;
            }
            MldTestActions ta = getTestAction(TestId);
            if (ta == null)
            {
                return false;
            }
            if (ta.ActionList == null)
            {
                ta.ActionList = new List<MldAction>();
            }
            ta.ActionList.Add(Action);
            ta.doUpdate();

            if (inDB)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    // The force curve is serialized to bytes up front and handed to saveAction
                    // together with its time values and jump parameters. The save runs
                    // synchronously on the UI thread, and ActionChanged fires only when it
                    // succeeds.
                    byte[] curves = DataConverter.ObjectToByteArray(Action.ForceCurve);
                    bool success = false;

                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        success = DatabaseProvider.MATDataProvider.saveAction(Action, ta.Test, Action.JumpParameter, Action.ForceCurve.Times, curves);
                    });

                    if (success)
                    {
                        ActionChanged?.Invoke(this, new EventArgs());
                    }
                    return success;

                }
            }
            ActionChanged?.Invoke(this, new EventArgs());
            return false;
        }

        public event EventHandler ActionChanged;

        /// <summary>
        /// Removes an action from a known test and recomputes that test. With InDB and a provider,
        /// the database result is returned and decides whether ActionChanged fires; otherwise it
        /// returns true after raising the event.
        /// </summary>
        public bool deleteAction(Guid TestId, Guid ActionId, bool InDB)
        {
            MldTestActions ta = getTestAction(TestId);
            if (ta == null)
            {
                return false;
            }
            MldAction action = getActionFromTestAction(ta, ActionId);
            if (action == null)
            {
                return false;
            }
            bool ret = ta.ActionList.Remove(action);
            ta.doUpdate();
            if (InDB)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    ret = DatabaseProvider.MATDataProvider.deleteAction(ActionId);
                    if (ret)
                    {
                        ActionChanged?.Invoke(this, new EventArgs());
                    }
                    return ret;

                }
            }
            ActionChanged?.Invoke(this, new EventArgs());
            return true;
        }

        /// <summary>
        /// Same as the overload above, but the owning test is found by scanning every loaded test's
        /// actions for ActionId, for callers that do not know the test.
        /// </summary>
        public bool deleteAction(Guid ActionId, bool InDB)
        {
            MldTestActions ta = getTestActionGlobal(ActionId);
            if (ta == null)
            {
                return false;
            }
            MldAction action = getActionFromTestAction(ta, ActionId);
            if (action == null)
            {
                return false;
            }
            bool ret = ta.ActionList.Remove(action);
            ta.doUpdate();
            if (InDB)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    ret = DatabaseProvider.MATDataProvider.deleteAction(ActionId);
                    if (ret)
                    {
                        ActionChanged?.Invoke(this, new EventArgs());
                    }
                    return ret;

                }
            }
            ActionChanged?.Invoke(this, new EventArgs());
            return true;
        }


        /// <summary>
        /// Marks an action valid or invalid and recomputes its test. Validity controls which
        /// actions the comparison helpers below consider when onlyvalid is set, and always in
        /// getMatchingAction, getMaxLoadKG and getLoadedActions.
        /// </summary>
        public bool setActionValid(Guid ActionId, bool valid, bool InDB)
        {
            MldTestActions ta = getTestActionGlobal(ActionId);
            if (ta == null)
            {
                return false;
            }
            MldAction action = getActionGlobal(ActionId);
            if (action == null)
            {
                return false;
            }
            action.Gueltig = valid;
            ta.doUpdate();
            if (InDB)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    bool ret = DatabaseProvider.MATDataProvider.updateActionValid(action.ExecutedActionID, valid);
                    if (ret)
                    {
                        ActionChanged?.Invoke(this, new EventArgs());
                    }
                    return ret;

                }
            }
            ActionChanged?.Invoke(this, new EventArgs());
            return true;
        }

        /// <summary>
        /// Changes an action's execution type in memory and, when asked, in the database. The
        /// execution type is one of the keys the matching helpers compare, so this can change which
        /// actions count as matches.
        /// </summary>
        public bool setActionExecutionType(Guid ActionId, MldAction.ExecutionTypeEnum Ausfuehrung, bool InDB)
        {
            MldTestActions ta = getTestActionGlobal(ActionId);
            if (ta == null)
            {
                return false;
            }
            MldAction action = getActionGlobal(ActionId);
            if (action == null)
            {
                return false;
            }
            action.Ausfuehrung = Ausfuehrung;
            ta.doUpdate();
            if (InDB)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    bool ret = DatabaseProvider.MATDataProvider.updateActionExecutionType(action.ExecutedActionID, Ausfuehrung);
                    if (ret)
                    {
                        ActionChanged?.Invoke(this, new EventArgs());
                    }
                    return ret;

                }
            }
            ActionChanged?.Invoke(this, new EventArgs());
            return true;
        }

        /// <summary>
        /// Stores the value in the action's ArrayData slot at IndGen.SollAbsprunghoehe and sends
        /// the same index and value to the provider. The event fires whether or not a provider
        /// exists; unknown IDs return without any change.
        /// </summary>
        public void SetSollabsprunghoehe(Guid actionId, double sollabsprunghoehe)
        {
            var testAction = getTestActionGlobal(actionId);
            if (testAction == null)
            {
                return;
            }
            MldAction action = getActionGlobal(actionId);
            if (action == null)
            {
                return;
            }
            action.ArrayData[IndGen.SollAbsprunghoehe] = sollabsprunghoehe;
            DatabaseProvider?.MATDataProvider?.UpdateActionParameter(actionId, IndGen.SollAbsprunghoehe, sollabsprunghoehe);
            ActionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same pattern as SetSollabsprunghoehe, using the IndIsom.Kniewinkel slot, which
        /// calcMinMaxActions compares for isometric suites.
        /// </summary>
        public void SetKniewinkel(Guid actionId, double kniewinkel)
        {
            var testAction = getTestActionGlobal(actionId);
            if (testAction == null)
            {
                return;
            }
            MldAction action = getActionGlobal(actionId);
            if (action == null)
            {
                return;
            }
            action.ArrayData[IndIsom.Kniewinkel] = kniewinkel;
            DatabaseProvider?.MATDataProvider?.UpdateActionParameter(actionId, IndIsom.Kniewinkel, kniewinkel);
            ActionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Reloads raw curve bytes and jump markers from the database for every action of the given
        /// test. ForceCurve is cleared so the stored binary curve and markers take its place.
        /// Returns false only for a null argument.
        /// </summary>
        public bool importCurves(MldTestActions ta)
        {
            if (ta == null)
            {
                return false;
            }

            byte[] bincurve = null;
            long[] marker = null;

            foreach (MldAction action in ta.ActionList)
            {
                bincurve = DatabaseProvider.MATDataProvider.getMeasureCurve(action.ExecutedActionID);
                marker = DatabaseProvider.MATDataProvider.getJumpMarker(action.ExecutedActionID);
                action.ForceCurve = null;
                action.BinCurve = bincurve;
                action.Marker = marker;
            }


            return true;
        }

        /// <summary>
        /// Writes the in-memory Protocol of a loaded test back to the database. Returns false when
        /// the test is not loaded or no provider exists.
        /// </summary>
        public bool updateProtocol(Guid TestId)
        {
            bool ret = false;
            MldTest test = getTest(TestId);
            if (test != null)
            {
                if (DatabaseProvider?.MATDataProvider != null)
                {
                    ret = DatabaseProvider.MATDataProvider.updateProtocol(test.TestExecutedID, test.Protocol);
                }
            }
            return ret;
        }

        /// <summary>
        /// Linear search of _tests by TestExecutedID; returns the first match, or null for empty
        /// lists or unknown IDs.
        /// </summary>
        public MldTest getTest(Guid TestID)
        {
            if (_tests == null || _tests.Count < 1)
            {
                return null;
            }
            foreach (MldTest test in _tests)
            {
                if (test.TestExecutedID == TestID)
                {
                    return test;
                }
            }


            return null;
        }

        /// <summary>
        /// Linear search of _testActions by the ID of each entry's test; entries are expected to
        /// have a non-null Test here.
        /// </summary>
        public MldTestActions getTestAction(Guid TestID)
        {
            if (_testActions == null || _testActions.Count < 1)
            {
                return null;
            }
            foreach (MldTestActions test in _testActions)
            {
                if (test.Test.TestExecutedID == TestID)
                {
                    return test;
                }
            }


            return null;
        }

        /// <summary>
        /// Returns the entry right after the given test in _testActions, which is the previous test
        /// when the list is newest first. Example: for entries [A, B, C], asking for A gives B,
        /// asking for C gives null, and an unknown ID leaves idx at Count and also gives null.
        /// </summary>
        public MldTestActions getPrevTestAction(Guid TestID)
        {
            if (_testActions == null || _testActions.Count < 1)
            {
                return null;
            }
            int idx = 0;
            idx = 0;

            while (idx < _testActions.Count)
            {
                if (_testActions[idx].Test.TestExecutedID == TestID)
                {
                    break;
                }
                idx++;
            }

            if ((idx + 1) < _testActions.Count)
            {
                return _testActions[idx + 1];
            }
            return null;
        }

        /// <summary>
        /// Treats index 0 as the latest test, matching createNewTest, which inserts new tests at
        /// the front.
        /// </summary>
        public MldTest getLastTest()
        {
            if (_tests == null || _tests.Count < 1)
            {
                return null;
            }
            return _tests[0];
        }

        /// <summary>
        /// Like getLastTest but returns only the ID, giving Guid.Empty when there are no tests or
        /// the first slot is null.
        /// </summary>
        public Guid getLastTestID()
        {
            Guid result = Guid.Empty;
            if (_tests == null || _tests.Count < 1)
            {
                return result;
            }
            var test = _tests[0];
            if (test != null)
            {
                result = test.TestExecutedID;
            }
            return result;
        }

        /// <summary>
        /// Among tests of the same suite, picks the one with the latest Datum strictly before the
        /// given test's Datum; a test on the same timestamp is not counted as earlier.
        /// </summary>
        public MldTest getTestBefor(MldTest test)
        {
            if (test == null)
            {
                return null;
            }
            return _tests.Where(x => x.TestSuiteID == test.TestSuiteID).OrderByDescending(x => x.Datum).FirstOrDefault(x => x.Datum < test.Datum);
        }

        /// <summary>
        /// For an isometric test, finds the loaded-jump test closest in time, accepting at most 3
        /// days either way. Example: an isometric test on day 10 with loaded jumps on days 8 and 14
        /// gives day 8, because 2 days beats 4; a single jump on day 14 gives null. Equal distances
        /// keep list order, since OrderBy is stable.
        /// </summary>
        public MldTest GetAssociatedLoadedJump(MldTest isoTest)
        {
            if (isoTest == null || !isoTest.IsIsometricTest)
            {
                return null;
            }
            return _tests.Where(x => x.IsLoadedJump).OrderBy(x => Math.Abs((x.Datum - isoTest.Datum).TotalDays)).FirstOrDefault(x => Math.Abs((x.Datum - isoTest.Datum).TotalDays) <= 3.0);
        }

        /// <summary>
        /// Builds a result model wired to this athlete and factory, then walks _tests from the
        /// front. Tests dated on or after the given date are skipped, and each earlier test is
        /// tried as CurrentTestId until the result reports ResultsOk. If none qualifies,
        /// CurrentTestId keeps the last test tried, and the walk stops early at a null entry.
        /// </summary>
        public AthletResultModel getLastValidTestResultForDate(DateTime date, bool entwicklung = false)
        {

            AthletResultModel result = new AthletResultModel();
            result.Factory = this._factory;
            result.AthletDataM = this;
            result.TrainingTarget = PerformanceType.Neutral;
            result.Entwicklung = entwicklung;

            if (_tests == null || _tests.Count < 1)
            {
                return result;
            }
            int ind = 0;
            bool gefunden = false;
            while (ind < _tests.Count && _tests[ind] != null && !gefunden)
            {
                if (_tests[ind].Datum >= date)
                {
                    ind++;
                    continue;
                }

                result.CurrentTestId = _tests[ind].TestExecutedID;
                // GeneralResult is read right after CurrentTestId is assigned, so it reflects the
                // test just set.
                if (result.GeneralResult != null)
                {

                    if (result.GeneralResult.ResultsOk)
                    {
                        // Setting gefunden and continuing ends the loop while leaving ind and
                        // CurrentTestId on the accepted test.
                        gefunden = true;
                        continue;
                    }
                }
                ind++;
            }

            return result;
        }

        /// <summary>
        /// Returns the given test first, followed by every loaded test dated strictly earlier, in
        /// _testActions order. Returns null when the test is unknown or has no action list.
        /// </summary>
        public List<MldTestActions> getPrevTestActionList(Guid TestId)
        {
            if (_testActions == null || _testActions.Count < 1)
            {
                return null;
            }
            MldTestActions ta_ret = getTestAction(TestId);
            if (ta_ret == null || ta_ret.Test == null || ta_ret.ActionList == null)
            {
                return null;
            }
            List<MldTestActions> result = new List<MldTestActions>();
            DateTime dt = ta_ret.Test.Datum;
            foreach (MldTestActions ta in _testActions)
            {
                if (ta.Test != null)
                {
                    if (ta.Test.Datum < dt)
                    {
                        result.Add(ta);
                    }
                }
            }
            // Putting the reference test at the front means getNewestMatchingAction checks it
            // before any older test.
            result.Insert(0, ta_ret);
            return result;
        }

        public MldAction getActionFromTestAction(MldTestActions testAction, Guid ActionId)
        {
            if (testAction == null || testAction.ActionList == null)
            {
                return null;
            }
            foreach (MldAction action in testAction.ActionList)
            {
                if (action.ExecutedActionID == ActionId)
                {
                    return action;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans the actions of every loaded test and returns the first action with this ID;
        /// getTestActionGlobal below does the same scan but returns the owning entry.
        /// </summary>
        public MldAction getActionGlobal(Guid ActionId)
        {
            if (_testActions == null || _testActions.Count < 1)
            {
                return null;
            }
            foreach (MldTestActions ta in _testActions)
            {
                if (ta.ActionList != null)
                {
                    foreach (MldAction action in ta.ActionList)
                    {
                        if (action.ExecutedActionID == ActionId)
                        {
                            return action;
                        }
                    }
                }
            }

            return null;
        }

        public MldTestActions getTestActionGlobal(Guid ActionId)
        {
            if (_testActions == null || _testActions.Count < 1)
            {
                return null;
            }
            foreach (MldTestActions ta in _testActions)
            {
                if (ta.ActionList != null)
                {
                    foreach (MldAction action in ta.ActionList)
                    {
                        if (action.ExecutedActionID == ActionId)
                        {
                            return ta;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Computes per-index min and max over ArrayData slots 0..IndGen.LastElem of all comparable
        /// actions in tests. Comparable means: valid if onlyvalid is set, LastinProzent within
        /// tolerance of the reference, the same execution type, and for drop-jump or isometric
        /// suites a drop height or knee angle within the provider limits. The reference action and
        /// its ArrayData must be non-null, because they are read before the list check. Returns
        /// true whenever tests is non-empty, even if nothing matched.
        /// </summary>
        public bool calcMinMaxActions(Guid testSuiteID, List<MldTestActions> tests, MldAction action, double tolerance, out MldAction min, out MldAction max, bool onlyvalid)
        {
            double percent = action.LastinProzent;
            MldAction.ExecutionTypeEnum ausfuehrung = action.Ausfuehrung;
            double dropheight = action.ArrayData[IndDrop.ActualDropHeight];
            double kniewinkel = action.ArrayData[IndIsom.Kniewinkel];

            min = null;
            max = null;

            if (tests == null || tests.Count < 1)
            {
                return false;
            }

            // min is seeded via initMax and max via initMin; the loop below only ever lowers min
            // and raises max, slot by slot.
            min = new MldAction();
            max = new MldAction();
            min.initMax();
            max.initMin();

            bool valid_ok = false;
            foreach (MldTestActions ta in tests)
            {
                if (ta.ActionList == null)
                {
                    continue;
                }
                if (ta.ActionList.Count < 1)
                {
                    continue;
                }
                foreach (MldAction act in ta.ActionList)
                {
                    if (onlyvalid)
                    {
                        valid_ok = act.Gueltig;
                    }
                    else
                    {
                        valid_ok = true;
                    }
                    // Actions whose ArrayData is shorter than the general plus drop-jump layout
                    // are skipped, so the drop-height and knee-angle slots read below exist.
                    if (valid_ok && act.ArrayData != null && act.ArrayData.Length >= (IndGen.LastElem + IndDrop.LastElem + 1))
                    {
                        // Strict comparison: with a reference at 80 percent and tolerance 5, an
                        // action at 84.9 passes but one at 85 does not.
                        if (Math.Abs(act.LastinProzent - percent) < tolerance)
                        {
                            {
                                if (act.Ausfuehrung == ausfuehrung)
                                {
                                    // Loaded and base jumps need no extra filter; suites not named
                                    // here also fall through to the min/max update with no extra
                                    // filter.
                                    if ((testSuiteID == CycDBConstants.LoadedJump) ||
                                        (testSuiteID == CycDBConstants.BaseJump))
                                    {
                                    }
                                    else if (testSuiteID == CycDBConstants.DropJump)
                                    {
                                        if (Math.Abs(act.ArrayData[IndDrop.ActualDropHeight] - dropheight) < DBMATInterface.GrenzDropHeight)
                                        {
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    else if (testSuiteID == CycDBConstants.Isometric)
                                    {
                                        if (Math.Abs(act.ArrayData[IndIsom.Kniewinkel] - kniewinkel) < DBMATInterface.GrenzKniewinkel)
                                        {
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }


                                    for (int idx = 0; idx <= IndGen.LastElem; idx++)
                                    {
                                        if (act.ArrayData[idx] > max.ArrayData[idx])
                                        {
                                            max.ArrayData[idx] = act.ArrayData[idx];
                                        }

                                        if (act.ArrayData[idx] < min.ArrayData[idx])
                                        {
                                            min.ArrayData[idx] = act.ArrayData[idx];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Collects actions of one test that share the reference's execution type and have Load
        /// within tolerance of it, strictly, with validity required only if onlyvalid is set.
        /// Returns an empty list when nothing matches and null on missing input.
        /// </summary>
        public List<MldAction> getMatchingActionList(MldTestActions actions, MldAction refaction, double tolerance, bool onlyvalid)
        {
            List<MldAction> actlist = null;
            if (actions == null || actions.ActionList == null || actions.ActionList.Count < 1 || refaction == null)
            {
                return null;
            }
            actlist = new List<MldAction>();
            bool isvalid;
            foreach (MldAction act in actions.ActionList)
            {
                if (onlyvalid)
                {
                    isvalid = act.Gueltig;
                }
                else
                {
                    isvalid = true;
                }
                if (isvalid)
                {
                    if (act.Ausfuehrung == refaction.Ausfuehrung)
                    {
                        if (Math.Abs(act.Load - refaction.Load) < tolerance)
                        {
                            actlist.Add(act);
                        }
                    }
                }


            }


            return actlist;
        }

        /// <summary>
        /// Applies the same load and execution-type filter as getMatchingActionList but always
        /// requires validity, optionally excludes the reference action itself by ID, and returns
        /// the candidate with the highest Ppos_rel.
        /// </summary>
        public MldAction getMatchingAction(MldTestActions testAction, MldAction refaction, double tolerance, bool includeRef)
        {
            List<MldAction> actlist = null;
            MldAction matchedAction = null;

            if (testAction == null || testAction.ActionList == null || testAction.ActionList.Count < 1 || refaction == null)
            {
                return null;
            }
            actlist = new List<MldAction>();
            foreach (MldAction act in testAction.ActionList)
            {
                if (act.Gueltig)
                {
                    if (act.Ausfuehrung == refaction.Ausfuehrung)
                    {
                        if (Math.Abs(act.Load - refaction.Load) < tolerance)
                        {
                            if (includeRef)
                            {
                                actlist.Add(act);
                            }
                            else
                            {
                                if (act.ExecutedActionID != refaction.ExecutedActionID)
                                {
                                    actlist.Add(act);
                                }
                            }
                        }
                    }
                }
            }

            if (actlist != null)
            {
                if (actlist.Count > 0)
                {
                    // The -1 seed means an action is picked only if its Ppos_rel exceeds -1; on
                    // equal values the earlier action in the list wins because the comparison is
                    // strict.
                    double maxppos_rel = -1;
                    foreach (MldAction act in actlist)
                    {
                        if (maxppos_rel < act.Ppos_rel)
                        {
                            matchedAction = act;
                            maxppos_rel = act.Ppos_rel;
                        }
                    }
                }
            }

            return matchedAction;
        }

        /// <summary>
        /// Walks testActions in the order given and returns the first match from getMatchingAction,
        /// excluding the reference action itself, along with the test that holds it. It is the
        /// newest only if the list is ordered newest first, as getPrevTestActionList builds it.
        /// </summary>
        public MldAction getNewestMatchingAction(List<MldTestActions> testActions, MldAction refaction, double tolerance, out MldTestActions matchingTestAction)
        {

            matchingTestAction = null;
            if (testActions == null || testActions.Count < 1)
            {
                return null;
            }

            MldAction result = null;
            foreach (MldTestActions ta in testActions)
            {
                result = getMatchingAction(ta, refaction, tolerance, false);
                if (result != null)
                {
                    matchingTestAction = ta;
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the highest load among valid actions overall and separately for elasto and stato
        /// execution. Returns true only if all three strictly exceed minLoad. Example: elasto 60,
        /// stato 0, minLoad 0 gives false, because stato is not above 0.
        /// </summary>
        public bool getMaxLoadKG(MldTestActions actions, double minLoad, out double elasto, out double stato, out double maxload)
        {
            elasto = 0;
            stato = 0;
            maxload = 0;
            if (actions == null || actions.ActionList == null || actions.ActionList.Count < 1)
            {
                return false;
            }

            foreach (MldAction action in actions.ActionList)
            {
                if (action.Gueltig)
                {
                    if (action.Load > maxload)
                    {
                        maxload = action.Load;
                    }

                    if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto)
                    {
                        if (action.Load > elasto)
                        {
                            elasto = action.Load;
                        }
                    }
                    if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.stato)
                    {
                        if (action.Load > stato)
                        {
                            stato = action.Load;
                        }
                    }
                }
            }
            if (elasto > minLoad && stato > minLoad && maxload > minLoad)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Returns valid actions of the requested execution type whose LastinProzent is strictly
        /// above minLoadPercent; any type other than elasto or stato returns null. maxAction is the
        /// first action with the highest percentage, or null when the list comes back empty.
        /// </summary>
        public List<MldAction> getLoadedActions(MldTestActions test, MldAction.ExecutionTypeEnum Ausführung, double minLoadPercent, out MldAction maxAction)
        {
            maxAction = null;
            if (test == null || test.ActionList == null || test.ActionList.Count < 1)
            {
                return null;
            }
            if (Ausführung != MldAction.ExecutionTypeEnum.elasto && Ausführung != MldAction.ExecutionTypeEnum.stato)
            {
                return null;
            }
            List<MldAction> result = new List<MldAction>();
            double max = 0.0;
            foreach (MldAction action in test.ActionList)
            {
                if (action.Gueltig)
                {
                    if (action.Ausfuehrung == Ausführung)
                    {
                        if (action.LastinProzent > minLoadPercent)
                        {
                            result.Add(action);
                            if (action.LastinProzent > max)
                            {
                                max = action.LastinProzent;
                                maxAction = action;
                            }
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Passes straight through to the provider; nothing in the in-memory lists changes.
        /// </summary>
        public void CloseTest(MldTest test)
        {
            DatabaseProvider.MATDataProvider.CloseTest(test);
        }

        /// <summary>
        /// Passes the training flag to the provider only; the loaded MldTest objects are not
        /// updated here.
        /// </summary>
        public void UpdateTraining(MldTest test, bool training)
        {
            DatabaseProvider.MATDataProvider.UpdateTraining(test, training);
        }




        /// <summary>
        /// Handed on to every AthletResultModel created by getLastValidTestResultForDate.
        /// </summary>
        private ModelFactory _factory;
        private AthletPersonDataModel _athletPerson;
        private Guid _athletId;
        /// <summary>
        /// Only a cache for the Name getter, which rebuilds it on each read.
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// Default load tolerance exposed through DefaultTolerance; this class only stores it, and
        /// the matching helpers take their tolerance as a parameter.
        /// </summary>
        private double _defaultTolerance = 0.05;
        private int _defaultLookBackMonths = 12;
        /// <summary>
        /// Parallel to _testActions: same MldTest objects, kept with the newest test first by
        /// createNewTest.
        /// </summary>
        private List<MldTest> _tests;
        private List<MldTestActions> _testActions;
        /// <summary>
        /// Stored and returned by CalcActions only; no method here reads or fills it.
        /// </summary>
        private List<MldTestActions> _calcActions;

    }

}
