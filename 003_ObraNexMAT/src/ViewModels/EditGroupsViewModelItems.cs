/*
 * Builds the editable view of one subgroup: its name plus four fixed test suites, each holding one
 * action view model per action description. On construction every suite looks up its target test
 * for the subgroup's target person and, when it finds one with actions, hands that test's first
 * action to each action view model. Changes bubble up from actions to suite to subgroup through
 * the IsDirty properties. Save writes the subgroup row, then each suite, which creates its target
 * test only when an action changed and none exists yet, and then saves only the changed actions.
 * Delete and CreateExport both work through the same target person ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    class SubGroupViewModel : BindableBase
    {
        /// <summary>
        /// The same database interface is passed on to every suite and, through the descriptions,
        /// to every action view model.
        /// </summary>
        private readonly IDBMATInterface _database;
        private readonly Guid _id;
        private readonly Guid _groupId;
        private readonly bool _isNew;
        private readonly AthletCommonDataModel _athletCommonDataModel;
        /// <summary>
        /// Resolved once in the constructor; the suites read and write their target tests under
        /// this ID, and the export uses it too.
        /// </summary>
        private readonly Guid _zielpersonID;
        private readonly ModelFactory _modelFactory;
        private string _name;
        /// <summary>
        /// Tracks only the subgroup's own changes (new or renamed); suite changes are reported
        /// separately through TestSuites.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Shared by both public constructors; building TestSuites here makes each suite query the
        /// database at construction time, even for a new subgroup.
        /// </summary>
        private SubGroupViewModel(IDBMATInterface database, Guid subGroupId,
            Guid groupID, string name,
            AthletCommonDataModel athletCommonDataModel, ModelFactory modelFactory)
        {
            _database = database;
            _id = subGroupId;
            _groupId = groupID;
            _name = name;
            _athletCommonDataModel = athletCommonDataModel;
            _modelFactory = modelFactory;
            // Called for new subgroups too, with the freshly generated ID, so the suites have a
            // target person before anything is saved.
            _zielpersonID = database.GetOrCreateZielpersonID(subGroupId);
            // Suite order and each suite's action list are fixed here; the values are the weights
            // the profile and the reports look the targets up by (loaded jump 120/30, isometric
            // knee angle 70/100), the rest default to 0.
            TestSuites = new[]
            {
                new TestSuiteViewModel2(Strings.General_LoadedJump,
                    _zielpersonID, name, CycDBConstants.LoadedJump, database,
                    new ActionDescription(Strings.EditGroupsViewModel_LoadedJump_Stato100, MldAction.ExecutionTypeEnum.stato, 120),
                    new ActionDescription(Strings.EditGroupsViewModel_LoadedJump_Elasto100, MldAction.ExecutionTypeEnum.elasto, 120),
                    new ActionDescription(Strings.EditGroupsViewModel_LoadedJump_StatoLoad, MldAction.ExecutionTypeEnum.stato, 30),
                    new ActionDescription(Strings.EditGroupsViewModel_LoadedJump_ElastoLoad, MldAction.ExecutionTypeEnum.elasto, 30)),
                new TestSuiteViewModel2(Strings.General_BaseJump,
                    _zielpersonID, name, CycDBConstants.BaseJump, database,
                    new ActionDescription(Strings.EditGroupsViewModel_BaseJump_Stato, MldAction.ExecutionTypeEnum.stato),
                    new ActionDescription(Strings.EditGroupsViewModel_BaseJump_Elasto, MldAction.ExecutionTypeEnum.elasto),
                    new ActionDescription(Strings.EditGroupsViewModel_BaseJump_Links, MldAction.ExecutionTypeEnum.einbeinLinks),
                    new ActionDescription(Strings.EditGroupsViewModel_BaseJump_Rechts, MldAction.ExecutionTypeEnum.einbeinRechts)),
                new TestSuiteViewModel2(Strings.General_ReactiveJump,
                    _zielpersonID, name, CycDBConstants.DropJump, database,
                    new ActionDescription(Strings.EditGroupsViewModel_ReactiveJump_Reaktiv, MldAction.ExecutionTypeEnum.reaktiv)),
                new TestSuiteViewModel2(Strings.General_Isometric,
                    _zielpersonID, name, CycDBConstants.Isometric, database,
                    new ActionDescription(Strings.EditGroupsViewModel_Isometric_Beidbeinig70, MldAction.ExecutionTypeEnum.unbekannt, 70),
                    new ActionDescription(Strings.EditGroupsViewModel_Isometric_Beidbeinig100, MldAction.ExecutionTypeEnum.unbekannt, 100),
                    new ActionDescription(Strings.EditGroupsViewModel_Isometric_Links70, MldAction.ExecutionTypeEnum.einbeinLinks, 70),
                    new ActionDescription(Strings.EditGroupsViewModel_Isometric_Rechts70, MldAction.ExecutionTypeEnum.einbeinRechts, 70),
                    new ActionDescription(Strings.EditGroupsViewModel_Isometric_Links100, MldAction.ExecutionTypeEnum.einbeinLinks, 100),
                    new ActionDescription(Strings.EditGroupsViewModel_Isometric_Rechts100, MldAction.ExecutionTypeEnum.einbeinRechts, 100))
            };
        }

        /// <summary>
        /// An existing subgroup; without an onDelete callback it cannot be deleted.
        /// </summary>
        public SubGroupViewModel(MLDSubGroup subGroup, IDBMATInterface database, Action<SubGroupViewModel> onDelete,
            AthletCommonDataModel athletCommonDataModel, ModelFactory modelFactory)
            : this(database, subGroup.SubGroupId, subGroup.GroupID, subGroup.Name, athletCommonDataModel, modelFactory)
        {
            // The lambda captures onDelete, and the can-execute check keeps the command disabled
            // when it is null.
            DeleteCommand = new DelegateCommand(() => onDelete(this), () => onDelete != null);
        }

        /// <summary>
        /// A new subgroup of the group; it is written on Save and counts as changed from the start.
        /// </summary>
        public SubGroupViewModel(string name, Guid groupId, IDBMATInterface database, Action<SubGroupViewModel> onDelete,
            AthletCommonDataModel athletCommonDataModel, ModelFactory modelFactory)
            : this(database, Guid.NewGuid(), groupId, name, athletCommonDataModel, modelFactory)
        {
            // A new subgroup has no row yet, which is why Delete returns early for it.
            _isNew = true;
            // Makes IsDirty true even if no suite is touched, so an unedited new subgroup still
            // reports changes.
            _isDirty = true;
            DeleteCommand = new DelegateCommand(() => onDelete(this), () => onDelete != null);
        }

        /// <summary>
        /// For example, an existing subgroup with an untouched name whose one isometric action was
        /// edited reports true through its suite.
        /// </summary>
        public bool IsDirty => _isDirty || TestSuites.Any(x => x.IsDirty);

        public void Delete()
        {
            if (_isNew) return;
            // The athlete data of the target person is deleted first, and only then the subgroup
            // row.
            var zielPersonID = _database.GetOrCreateZielpersonID(_id);
            _athletCommonDataModel.DeleteAthlet(zielPersonID, true);
            _database.DeleteSubGroup(_id);
        }

        public void Save()
        {
            // Runs on every Save whatever _isDirty says; each suite then decides on its own
            // whether it has anything to write.
            _database.CreateOrUpdateSubGroup(_id, _groupId, _name);
            foreach (var testSuite in TestSuites)
            {
                testSuite.Save();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                // _isDirty is set even when SetValue finds the value unchanged.
                SetValue(ref _name, value);
                _isDirty = true;
                // Makes WPF re-query the CanExecute state of commands after a rename.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
        }

        public DelegateCommand DeleteCommand { get; }

        public IReadOnlyCollection<TestSuiteViewModel2> TestSuites { get; }

        public ExportSubGroup CreateExport()
        {
            // Exports only this subgroup's target person's tests (the target values the import
            // reads) over the widest date range, with every other option flag off and no filters.
            var exportedTests = ExportService.ExportSingle(_zielpersonID, () =>
            {
                // Supplies the athlete data model for the target person; the next callback hands
                // it back to the factory for removal.
                return this._modelFactory.GetAthletDataModel(this._zielpersonID);
            }, (athleteDataModel) =>
            {
                this._modelFactory.removeAthletDataModel(athleteDataModel);
                return;
            }, (athleteId) =>
            {
                // Gives the export a person model that carries only the athlete ID.
                return new AthletPersonDataModel() { AthleId = athleteId };
            }, true, false, false, false, DateTime.MinValue, DateTime.MaxValue, null, null, this._database, null, false);
            // Uses the current in-memory name, which may not have been saved yet.
            return new ExportSubGroup
            {
                ID = _id,
                Name = _name,
                TargetTests = exportedTests.Tests
            };
        }
    }

    /// <summary>
    /// Immutable recipe for one action: display name, execution type and the weight value, which
    /// defaults to 0.
    /// </summary>
    public class ActionDescription
    {
        private readonly string _name;
        private readonly MldAction.ExecutionTypeEnum _executionType;
        private readonly int _value;

        public ActionDescription(string name, MldAction.ExecutionTypeEnum executionType, int value = 0)
        {
            _name = name;
            _executionType = executionType;
            _value = value;
        }

        /// <summary>
        /// Each call builds a new view model; without a target test action the view model gets
        /// null.
        /// </summary>
        public ActionViewModel CreateActionViewModel(Guid testSuiteID, IDBMATInterface database, MldTestActions zielwertTestAction = null)
        {
            return new ActionViewModel(testSuiteID, _name, database, _executionType, _value, zielwertTestAction);
        }
    }

    public class TestSuiteViewModel2 : BindableBase
    {
        private readonly Guid _zielpersonID;
        private readonly string _subGroupName;
        private readonly Guid _testSuiteID;
        private readonly IDBMATInterface _database;
        /// <summary>
        /// Set in the constructor when a target test exists, otherwise on the first Save that has
        /// changes; later saves reuse it.
        /// </summary>
        private MldTest _zielwertTest;

        public TestSuiteViewModel2(string name, Guid zielpersonID, string subGroupName, Guid testSuiteID, IDBMATInterface database,
            params ActionDescription[] actions)
        {
            _zielpersonID = zielpersonID;
            _subGroupName = subGroupName;
            _testSuiteID = testSuiteID;
            _database = database;
            Name = name;
            // The suite's tests for the target person; when there are several, only the first
            // counts as the target test.
            var zws = database.getMldTests(zielpersonID, testSuiteID, Guid.Empty, false, null, null);
            if (zws != null)
            {
                if (zws.Any())
                {
                    _zielwertTest = zws.First();
                    // Only the first action of these tests is passed on, and every action view
                    // model in the suite gets that same one.
                    var actionsOfTest = database.getTestListActions(zws);
                    if (actionsOfTest != null && actionsOfTest.Any())
                    {
                        var zielwertTestAction = actionsOfTest.First();
                        Actions = actions.Select(x => x.CreateActionViewModel(testSuiteID, database, zielwertTestAction))
                          .ToArray();
                    }
                }
            }
            // Covers no tests and tests without actions; in the second case _zielwertTest stays
            // set while the actions get no target test action.
            if (Actions == null)
                Actions = actions.Select(x => x.CreateActionViewModel(testSuiteID, database)).ToArray();
        }

        /// <summary>
        /// A suite has no state of its own, so only edited actions make it dirty.
        /// </summary>
        public bool IsDirty => Actions.Any(x => x.IsDirty);

        public void Save()
        {
            if (IsDirty)
            {
                // The test is created lazily, so suites without edits never get an empty target
                // test in the database.
                if (_zielwertTest == null)
                {
                    _zielwertTest = new MldTest()
                    {
                        TestExecutedID = Guid.NewGuid(),
                        TestSuiteID = _testSuiteID,
                        Datum = DateTime.Now,
                        Info = Strings.Action_CreateDefaultTest_String + _subGroupName + Strings.Action_CreateDefaultTest_String_zu + Name,
                        PerformanceFilterID = new Guid(Strings.Action_CreateDefaultTest_File_DEFAULT_FILTER)
                    };

                    // Stored under the target person so the constructor's lookup finds it next
                    // time.
                    this._database.createTest(_zielwertTest, this._zielpersonID);
                }

                foreach (var action in Actions.Where(x => x.IsDirty))
                {
                    // Unchanged actions are skipped; every changed one is saved against the same
                    // target test.
                    action.Save(_zielwertTest);
                }
            }
        }

        public string Name { get; }

        public IReadOnlyCollection<ActionViewModel> Actions { get; }
    }
}
