/*
 * Backs a dialog for editing groups and subgroups, their target-value tests, and importing or
 * exporting one group as a zip file holding JSON. The constructor loads groups, subgroups,
 * athletes and coach links from the database and wraps each group in a GroupViewModel, handing it
 * callbacks for deletion and subgroup creation. Deleting a stored group only queues it, and the
 * queue is applied when Save runs, just before every group is saved. Selection cascades from
 * SelectedItem through TestSuites, SelectedTestSuite, Actions and SelectedAction down to
 * Parameters. Export and import are only enabled while nothing is queued for deletion and no group
 * is dirty.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using ObraNex.MAT.Models;
using ObraNex.MAT.Services;
using Newtonsoft.Json;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Every setter goes through BindableBase.SetValue, which raises change notification only when
    /// the value differs and returns whether it changed; the cascading setters rely on that return
    /// value.
    /// </summary>
    internal class EditGroupsViewModel : BindableBase
    {
        /// <summary>
        /// Factories rather than instances, so each export or import call gets its own dialog
        /// service.
        /// </summary>
        private readonly Func<ISaveFileDialogService> _saveFileDialogService;
        private readonly Func<DevExpress.Mvvm.UI.OpenFileDialogService> _openFileDialogService;
        /// <summary>
        /// Stored groups removed in the UI wait here until Save calls Delete on each one; while the
        /// list is non-empty, Save is enabled and export and import are disabled.
        /// </summary>
        private readonly List<GroupViewModel> _deletedGroups = new List<GroupViewModel>();
        private readonly AthletCommonDataModel _athletCommonDataModel;
        private readonly IDBMATInterface _database;
        private GroupViewModel _selectedGroup;
        private TestSuiteViewModel2 _selectedTestSuite;
        private ActionViewModel _selectedAction;
        private IReadOnlyCollection<ActionViewModel> _actions;
        private IReadOnlyCollection<ParameterViewModel> _parameters;
        private bool _isZielwerteExpanded;
        private bool _isZielwerteEnabled;
        private IReadOnlyCollection<TestSuiteViewModel2> _testSuites;
        private object _selectedItem;
      
        public EditGroupsViewModel(IDBMATInterface database, UserManagement userManagement, AthletCommonDataModel athletCommonDataModel, Func<ISaveFileDialogService> saveFileDialogService, ModelFactory modelFactory, Func<DevExpress.Mvvm.UI.OpenFileDialogService> openFileDialogService)
        {
            _saveFileDialogService = saveFileDialogService;
            _openFileDialogService = openFileDialogService;
            _athletCommonDataModel = athletCommonDataModel;
            _database = database;

            var subGroups = database.getSubGroups();
            // Maps each subgroup id to its parent group id; ToDictionary throws if two subgroups
            // share an id.
            var groupLookUp = subGroups.ToDictionary(x => x.SubGroupId, x => x.GroupID);
            var athletes = database.getAthlets();
            var allGroupLinks = database.GetAllGroupLinks();
            // With login disabled nobody counts as administrator, so creating groups and deleting
            // stored groups are both unavailable.
            bool isAdministrator =
                userManagement.IsLoginEnabled &&
                userManagement.CurrentUser != null &&
                userManagement.CurrentUser.Role == UserRole.Administrator;

            Groups = new ObservableCollection<GroupViewModel>(database.getGroups().Select(x =>
            {
                // A group has athletes if any athlete's subgroup maps to this group; the out value
                // here is the parent group id, and athletes whose subgroup is missing from the
                // lookup are ignored.
                var hasLoginUsers = athletes.Any(y => groupLookUp.TryGetValue(y.SubGroupID, out var subGroupId) && subGroupId == x.GroupID);
                var hasExplicitCoachLinks = allGroupLinks.Any(y => y.Item1 == x.GroupID);
                // The delete callback is passed only for an administrator and an empty, unlinked
                // group; otherwise the GroupViewModel gets null instead of a handler.
                var allowDelete = !hasLoginUsers && !hasExplicitCoachLinks && isAdministrator;

                return new GroupViewModel(
                    x, subGroups, athletes, database,
                    allowDelete ? OnDeleteExistingGroup : null,
                    OnSubGroupCreated,
                    athletCommonDataModel,
                    modelFactory
                    );
            }));
            CreateGroupCommand = new DelegateCommand(() =>
            {
                // Takes the first of the template names numbered 1 to 100 that no group uses yet,
                // e.g. with names 1 and 2 taken it picks 3; if all 100 are taken, First throws
                // InvalidOperationException.
                var newGroupNameIndex =
                    Enumerable.Range(1, 100)
                              .Select(x => string.Format(Strings.EditGroupsViewModel_NewGroupNameTemplate, x))
                              .First(x => Groups.Any(y => y.Name == x) == false);
                // New groups get OnDeleteNewGroup, so deleting one only drops it from the list and
                // never queues a Delete call.
                var newGroup = new GroupViewModel(
                    newGroupNameIndex,
                    database,
                    OnDeleteNewGroup,
                    OnSubGroupCreated,
                    athletCommonDataModel,
                    modelFactory);
                Groups.Add(newGroup);
                SelectedGroup = newGroup;
            },
            () => isAdministrator);
            // Export needs a selected group and no queued deletions, deleted subgroups or dirty
            // groups.
            ExportCommand = new DelegateCommand<IClosable>(ExportSelectedGroup, x => SelectedGroup != null &&
                                                                                    !_deletedGroups.Any() &&
                                                                                    !Groups.Any(y => y.HasDeletedSubGroups) &&
                                                                                    Groups.Any(y => y.IsDirty) == false);
            ImportCommand = new DelegateCommand<IClosable>(ImportGroup, x => !_deletedGroups.Any() &&
                                                                            !Groups.Any(y => y.HasDeletedSubGroups) &&
                                                                            Groups.Any(y => y.IsDirty) == false);
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            SaveCommand = new DelegateCommand<IClosable>(x =>
            {
                // The warning appears only when groups or subgroups are to be deleted; answering
                // No or Cancel leaves everything queued and the dialog open.
                if ((!_deletedGroups.Any() &&
                     !Groups.Any(y => y.HasDeletedSubGroups)) ||
                    MessageBox.Show(Strings.EditGroupsViewModel_SaveChanges_Message,
                                 Strings.EditGroupsViewModel_SaveChanges_Caption,
                                 MessageBoxButton.YesNoCancel, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // Queued deletions run before the remaining groups are saved.
                    foreach (var group in _deletedGroups)
                    {
                        group.Delete();
                    }
                    foreach (var group in Groups)
                    {
                        group.Save();
                    }

                    x.Close();
                }
            }, x => _deletedGroups.Any() ||
                    Groups.Any(y => y.HasDeletedSubGroups) ||
                    Groups.Any(y => y.IsDirty));
        }

        public ObservableCollection<GroupViewModel> Groups { get; }

        public GroupViewModel SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                SetValue(ref _selectedGroup, value);
                // Routes the group through SelectedItem so the target-value panel state is
                // recomputed for the new selection.
                SelectedItem = value;
            }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetValue(ref _selectedItem, null); // Necessary as removing the selected element doesn't change SelectedItem when not nulled
                SetValue(ref _selectedItem, value);

                // A subgroup enables the target-value panel and loads its test suites; anything
                // else, including null, disables and collapses the panel but leaves TestSuites as
                // it was.
                switch (_selectedItem)
                {
                    case SubGroupViewModel subGroup:
                        IsZielwerteEnabled = true;
                        TestSuites = subGroup.TestSuites;
                        break;
                    default:
                        IsZielwerteEnabled = false;
                        IsZielwerteExpanded = false;
                        break;
                }
            }
        }

        public bool IsZielwerteExpanded
        {
            get => _isZielwerteExpanded;
            set => SetValue(ref _isZielwerteExpanded, value);
        }

        public bool IsZielwerteEnabled
        {
            get => _isZielwerteEnabled;
            set => SetValue(ref _isZielwerteEnabled, value);
        }

        public IReadOnlyCollection<TestSuiteViewModel2> TestSuites
        {
            get => _testSuites;
            set
            {
                if (SetValue(ref _testSuites, value))
                {
                    // Runs only on a real change; First throws on an empty collection and also
                    // when the new value is null.
                    SelectedTestSuite = _testSuites.First();
                }
            }
        }

        public TestSuiteViewModel2 SelectedTestSuite
        {
            get => _selectedTestSuite;
            set
            {
                if (SetValue(ref _selectedTestSuite, value))
                {
                    // A null suite clears Actions, and the null-conditional then sets
                    // SelectedAction to null, but a suite with no actions makes First throw.
                    Actions = _selectedTestSuite?.Actions;
                    SelectedAction = _actions?.First();
                }
            }
        }

        public IReadOnlyCollection<ActionViewModel> Actions
        {
            get => _actions;
            private set => SetValue(ref _actions, value);
        }

        public ActionViewModel SelectedAction
        {
            get => _selectedAction;
            set
            {
                if (SetValue(ref _selectedAction, value))
                {
                    // Parameters follow the selected action; a null action clears them.
                    Parameters = _selectedAction?.Parameters;
                }
            }
        }

        public IReadOnlyCollection<ParameterViewModel> Parameters
        {
            get => _parameters;
            set => SetValue(ref _parameters, value);
        }

        public DelegateCommand CreateGroupCommand { get; }

        public DelegateCommand<IClosable> ExportCommand { get; }

        public DelegateCommand<IClosable> ImportCommand { get; }

        public DelegateCommand<IClosable> CancelCommand { get; }

        public DelegateCommand<IClosable> SaveCommand { get; }

        void OnDeleteNewGroup(GroupViewModel groupViewModel)
        {
            Groups.Remove(groupViewModel);
        }

        /// <summary>
        /// Stored groups are queued for deletion at Save and disappear from the list immediately.
        /// </summary>
        void OnDeleteExistingGroup(GroupViewModel groupViewModel)
        {
            _deletedGroups.Add(groupViewModel);
            var found = Groups.Remove(groupViewModel);
        }

        void OnSubGroupCreated(SubGroupViewModel newSubGroup)
        {
            // Selecting through SelectedItem makes the new subgroup's test suites load into the
            // panel.
            SelectedItem = newSubGroup;
        }

        /// <summary>
        /// Writes the selected group's export as group.json into a new zip named by the user,
        /// defaulting to the group name; cancelling the file dialog leaves this dialog open.
        /// </summary>
        void ExportSelectedGroup(IClosable dialog)
        {
            var fileDialog = _saveFileDialogService();
            fileDialog.Filter = Strings.General_FileFilter_ExportierteGruppe;
            fileDialog.DefaultFileName = _selectedGroup.Name;

            if (fileDialog.ShowDialog())
            {
                // FileMode.Create overwrites an existing file; disposing the archive before the
                // stream writes the zip's central directory.
                using (var zipSink = File.Open(fileDialog.GetFullFileName(), FileMode.Create))
                using (var zip = new ZipArchive(zipSink, ZipArchiveMode.Create))
                {
                    ExportService.WriteObjectToZipAsJson(zip, "group.json", _selectedGroup.CreateExport());
                }

                dialog.Close();
            }
        }

        /// <summary>
        /// Reads group.json from a chosen zip and writes its group, subgroups, target tests and
        /// actions straight to the data model and database; Groups is not refreshed here.
        /// </summary>
        void ImportGroup(IClosable dialog)
        {
            var fileDialog = _openFileDialogService();
            fileDialog.Filter = Strings.General_FileFilter_ExportierteGruppe;
            fileDialog.AddExtension = true;
            fileDialog.CheckFileExists = true;

            if (fileDialog.ShowDialog())
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing.
                using (var zipSource = File.Open(fileDialog.GetFullFileName(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var zip =  new ZipArchive(zipSource))
                using (var contentFileStream = zip.Entries.Single(x => x.Name == "group.json").Open())
                using (var contentFileReader = new StreamReader(contentFileStream))
                {
                    var export = JsonConvert.DeserializeObject<ExportGroup>(contentFileReader.ReadToEnd());

                    // The group and its subgroups keep the ids from the export; subgroups are
                    // attached to the id of the group returned here.
                    var group = _athletCommonDataModel.CreateGroup(export.ID, export.Name);

                    foreach (var exportedSubGroup in export.SubGroups)
                    {
                        var subGroup = _athletCommonDataModel.CreateSubGroup(exportedSubGroup.ID, group.GroupID, exportedSubGroup.Name);

                        // Subgroups without target tests get no target person; otherwise one
                        // target person id is fetched or created per subgroup.
                        if (exportedSubGroup.TargetTests != null && exportedSubGroup.TargetTests.Any())
                        {
                            var zielpersonId = _database.GetOrCreateZielpersonID(subGroup.SubGroupId);

                            foreach (var exportedTest in exportedSubGroup.TargetTests)
                            {
                                // A test is reused when the target person already has one for the
                                // same suite and performance filter; otherwise a new one is
                                // created with a fresh Guid and the exported date and info.
                                var existingTest = _database.getMldTests(zielpersonId, exportedTest.TestSuiteID, exportedTest.PerformanceFilterID, false, null, null)?.FirstOrDefault();
                                if (existingTest == null)
                                {
                                    existingTest = new MldTest
                                    {
                                        TestExecutedID = Guid.NewGuid(),
                                        TestSuiteID = exportedTest.TestSuiteID,
                                        Datum = exportedTest.Date,
                                        Info = exportedTest.Info,
                                        PerformanceFilterID = exportedTest.PerformanceFilterID
                                    };
                                    _database.createTest(existingTest, zielpersonId);
                                }

                                // Actions are read once per test before the loop, so an action
                                // saved in this loop is not seen when later exported actions are
                                // matched.
                                var existingActions = _database.getTestListActions(new List<MldTest> { existingTest })?.FirstOrDefault();
                                foreach (var exportedAction in exportedTest.Actions)
                                {
                                    // An action matches on execution type and on a weight
                                    // difference below double.Epsilon, which for typical weights
                                    // means exactly equal weights.
                                    var existingAction = existingActions?.ActionList?.FirstOrDefault(
                                        x => x.Ausfuehrung == (MldAction.ExecutionTypeEnum)exportedAction.ExecutionTypeID &&
                                             Math.Abs(x.Weight - exportedAction.WeightPlusLoad) < double.Epsilon);
                                    if (existingAction != null)
                                    {
                                        // A matching action keeps its own id and only gets the
                                        // exported jump parameters.
                                        _database.UpdateActionParameters(existingAction.ExecutedActionID, exportedAction.JumpParameter);
                                    }
                                    else
                                    {
                                        // An unmatched action is stored as valid under its
                                        // exported id, with an empty long array and null as the
                                        // last argument.
                                        _database.saveAction(new MldAction
                                        {
                                            ExecutedActionID = exportedAction.ID,
                                            Ausfuehrung = (MldAction.ExecutionTypeEnum)exportedAction.ExecutionTypeID,
                                            Weight = exportedAction.WeightPlusLoad,
                                            Gueltig = true
                                        },
                                                          existingTest,
                                                          exportedAction.JumpParameter,
                                                          new long[0],
                                                          null);
                                    }
                                }
                            }
                        }
                    }
                }
                // The dialog closes only after the whole import succeeded; an exception from the
                // zip, JSON or database leaves it open.
                dialog.Close();
            }
        }
    }
}
