using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using ObraNex.MAT.Views;
using ObraNex.Data.DBInterface;
using ObraNex.Data.DTO;
using ObraNex.Data.Interfaces;
using ObraNex.Data.ORM;
using MoreLinq;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    internal partial class SynchronizeDatabasesViewModel : BindableBase, IDisposable
    {
        private DatabaseSynchronizationPaneViewModel _rightPane;
        private bool _useSqlCe;
        private bool _useSqlServer;
        private string _sqlCePath;
        private string _sqlServerConnectionString;
        private SynchronizationViewModel _activeSynchronization;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private MLDGroup _selectedGroup;
        private MLDSubGroup _selectedSubGroup;
        private bool _allGroups;
        private bool _allSubGroups;
        private readonly IReadOnlyCollection<Guid> _allLinkedGroups;
        private readonly IReadOnlyCollection<Guid> _allLinkedSubGroups;
        private readonly IReadOnlyCollection<Guid> _allLinkedPersons;
        private bool _overwriteTemplates;
        private NamedConnectionString _selectedPreconfiguredConnectionString;
        private TextAndName _selectedServerType;
        private readonly IDatabaseFactory _databaseFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeDatabasesViewModel"/> class.
        /// </summary>
        /// <param name="database">The database on the left side of the synchronization.</param>
        /// <param name="trainingDatabase">The training database on the left side of the synchronization.</param>
        /// <param name="userManagement">The user management of the application.</param>
        /// <param name="databaseFactory">The database factory which creates databases.</param>
        public SynchronizeDatabasesViewModel(IDBMATInterface database, IDBTrTInterface trainingDatabase, UserManagement userManagement, IDatabaseFactory databaseFactory)
        {
            _allGroups = false;
            _allSubGroups = false;
            _databaseFactory = databaseFactory ?? throw new ArgumentNullException(nameof(databaseFactory));
            // Linked group, sub group and person filters are loaded only for a signed-in user who
            // is not an administrator; otherwise they stay null, which the panes receive as "no
            // restriction" alongside the loaded collections.
            if (userManagement.IsLoginEnabled && userManagement.CurrentUser != null &&
                userManagement.CurrentUser.Role != UserRole.Administrator)
            {
                _allLinkedGroups = database.GetAllLinkedGroups(userManagement.CurrentUser.ID);
                _allLinkedSubGroups = database.GetAllLinkedSubGroups(userManagement.CurrentUser.ID);
                _allLinkedPersons = database.GetAllLinkedPersons(userManagement.CurrentUser.ID);
            }
            ConnectionStrings = databaseFactory.GetPreconfiguredConnectionStrings();
            // The left pane starts with no group or sub group selected, while the right pane is
            // created later with the group and sub group selected at that time.
            LeftPane = new DatabaseSynchronizationPaneViewModel(database, trainingDatabase, null, null, _allLinkedGroups, _allLinkedSubGroups, _allLinkedPersons);
            ServerTypes = new[]
            {
                new TextAndName(Strings.Synchronize_ServerType_Generic, "Generic")
            };
            OkCommand = new DelegateCommand<IClosable>(x => x.Close());
            // Synchronization runs on a worker thread so the dialog stays responsive; the command
            // is enabled only when a right pane is connected and at least one source athlete is
            // selected.
            FromLeftToRightCommand = new DelegateCommand(async () =>
                {
                    await Task.Run(() => Synchronize(LeftPane, _rightPane));
                }, () => _rightPane != null && LeftPane.Athletes.Any(x => x.IsSelected)
            );
            FromRightToLeftCommand = new DelegateCommand(async () =>
                {
                    await Task.Run(() => Synchronize(_rightPane, LeftPane));
                }, () => _rightPane != null && RightPane.Athletes.Any(x => x.IsSelected)
            );
            ConnectRightPaneCommand = new DelegateCommand(async () => await Connect(), CanConnectRightPane);
            BrowseCommand = new DelegateCommand(async () => await Browse());
        }

        /// <summary>
        /// Indicates if data has been changed by a synchronization.
        /// </summary>
        public bool DataChanged { get; private set; }

        /// <summary>
        /// Gets the view model for the left synchronization pane.
        /// </summary>
        public DatabaseSynchronizationPaneViewModel LeftPane { get; }

        /// <summary>
        /// Gets the view model for the right synchronization pane.
        /// </summary>
        /// <value>
        /// The right pane.
        /// </value>
        public DatabaseSynchronizationPaneViewModel RightPane
        {
            get => _rightPane;
            set
            {
                SetValue(ref _rightPane, value);
                FromLeftToRightCommand.RaiseCanExecuteChanged();
                FromRightToLeftCommand.RaiseCanExecuteChanged();
                // Setting the right pane applies the current test-date range to its athletes at
                // once, so a database connected after the dates were entered gets the same
                // preselection.
                SelectAthletesByTestdate(_rightPane);
            }
        }

        /// <summary>
        /// Gets the active synchronization viewmodel.
        /// The active synchronization viewmodel exists only during a synchronization.
        /// </summary>
        public SynchronizationViewModel ActiveSynchronization
        {
            get => _activeSynchronization;
            set => SetValue(ref _activeSynchronization, value);
        }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        public DelegateCommand<IClosable> OkCommand { get; }

        /// <summary>
        /// Gets the from left to right command.
        /// </summary>
        public DelegateCommand FromLeftToRightCommand { get; }

        /// <summary>
        /// Gets the from right to left command.
        /// </summary>
        public DelegateCommand FromRightToLeftCommand { get; }

        /// <summary>
        /// Gets or sets the start date.
        /// If this value is set only athletes with test results after the start date are copied.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                SetValue(ref _startDate, value);
                SelectAthletesByTestdate(LeftPane);
                SelectAthletesByTestdate(_rightPane);
            }
        }

        /// <summary>
        /// Gets or sets the end date.
        /// If this value is set only athletes with test results before the end date are copied.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                SetValue(ref _endDate, value);
                SelectAthletesByTestdate(LeftPane);
                SelectAthletesByTestdate(_rightPane);
            }
        }

        /// <summary>
        /// Groups from both panes are merged and deduplicated by GroupID; the first occurrence
        /// wins, so the left pane's instance is kept when both databases hold the group.
        /// </summary>
        public IEnumerable<MLDGroup> Groups => LeftPane.Groups.Concat(_rightPane?.Groups ?? Enumerable.Empty<MLDGroup>())
            .DistinctBy(x => x.GroupID);

        /// <summary>
        /// Gets or sets the selected group.
        /// If no group is selected all athletes are synchronized.
        /// </summary>
        public MLDGroup SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                if (SetValue(ref _selectedGroup, value))
                {
                    if (value != null)
                    {
                        AllGroups = false;
                    }

                    // With exactly one sub group under the new group it is selected automatically,
                    // and that setter refreshes both panes; otherwise all sub groups are chosen.
                    if (SubGroups.Count() == 1)
                    {
                        SelectedSubGroup = SubGroups.Single();
                    }
                    else
                    {
                        // The flag is read before AllSubGroups is set, because switching it on
                        // clears the sub group and that setter refreshes both panes; the panes are
                        // refreshed here only when the flag was on already, since the setter then
                        // does nothing.
                        var allSubGroups = _allSubGroups;
                        AllSubGroups = true;
                        if (allSubGroups)
                        {
                            LeftPane.RefreshAthletes(_selectedGroup, _selectedSubGroup);
                            _rightPane?.RefreshAthletes(_selectedGroup, _selectedSubGroup);
                        }
                    }

                    // SetValue has already notified once; this second notification follows the
                    // nested AllGroups and sub group changes, so bindings see the final group
                    // value.
                    RaisePropertyChanged(nameof(SelectedGroup));
                }
            }
        }

        /// <summary>
        /// With AllGroups set, sub groups of every group are listed by passing null; results from
        /// both panes are deduplicated by SubGroupId.
        /// </summary>
        public IEnumerable<MLDSubGroup> SubGroups =>
            LeftPane.GetSubGroups(_allGroups ? null : _selectedGroup)
                .Concat(_rightPane?.GetSubGroups(_allGroups ? null : _selectedGroup) ?? Enumerable.Empty<MLDSubGroup>())
                .DistinctBy(x => x.SubGroupId);

        /// <summary>
        /// Gets or sets the selected sub group.
        /// If no sub group is selected all athletes are synchronized.
        /// </summary>
        public MLDSubGroup SelectedSubGroup
        {
            get => _selectedSubGroup;
            set
            {
                // Choosing a concrete sub group clears the "all sub groups" flag; clearing to null
                // keeps the flag, so AllSubGroups can null the selection without turning itself
                // off.
                if (value != null)
                {
                    AllSubGroups = false;
                }
                // The panes are refreshed even when the value did not change, so setting the same
                // sub group again reloads the athlete lists.
                SetValue(ref _selectedSubGroup, value);
                LeftPane.RefreshAthletes(_selectedGroup, _selectedSubGroup);
                _rightPane?.RefreshAthletes(_selectedGroup, _selectedSubGroup);
            }
        }

        public bool AllGroups
        {
            get => _allGroups;
            set
            {
                // Only switching the flag on clears the selection; switching it off keeps the
                // current group or sub group.
                if (SetValue(ref _allGroups, value) && value)
                {
                    SelectedGroup = null;
                }
            }
        }

        public bool AllSubGroups
        {
            get => _allSubGroups;
            set
            {
                if (SetValue(ref _allSubGroups, value) && value)
                {
                    SelectedSubGroup = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets if existing test and training templates at the target database on the right side are overwritten.
        /// </summary>
        public bool OverwriteTemplates
        {
            get => _overwriteTemplates;
            set => SetValue(ref _overwriteTemplates, value);
        }

        public DelegateCommand ConnectRightPaneCommand { get; }

        public bool UseSqlCe
        {
            get => _useSqlCe;
            set
            {
                SetValue(ref _useSqlCe, value);
                ConnectRightPaneCommand.RaiseCanExecuteChanged();
            }
        }

        public string SqlCePath
        {
            get => _sqlCePath;
            set
            {
                SetValue(ref _sqlCePath, value);
                ConnectRightPaneCommand.RaiseCanExecuteChanged();
            }
        }

        public bool UseSqlServer
        {
            get => _useSqlServer;
            set
            {
                SetValue(ref _useSqlServer, value);
                ConnectRightPaneCommand.RaiseCanExecuteChanged();
            }
        }

        public string SqlServerConnectionString
        {
            get => _sqlServerConnectionString;
            set
            {
                SetValue(ref _sqlServerConnectionString, value);
                ConnectRightPaneCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected server type.
        /// </summary>
        public TextAndName SelectedServerType
        {
            get => _selectedServerType;
            set
            {
                SetValue(ref _selectedServerType, value);
                ConnectRightPaneCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The available types of SQL Servers.
        /// </summary>
        public IReadOnlyCollection<TextAndName> ServerTypes { get; }

        /// <summary>
        /// Gets all available pre-configured connection strings.
        /// </summary>
        /// <remarks>
        /// The pre-configured connection strings are stored at the database factory.
        /// </remarks>
        public IReadOnlyCollection<NamedConnectionString> ConnectionStrings { get; }

        /// <summary>
        /// Gets or sets the selected preconfigured connection string.
        /// </summary>
        public NamedConnectionString SelectedPreconfiguredConnectionString
        {
            get => _selectedPreconfiguredConnectionString;
            set
            {
                // A preconfigured entry copies its connection string and server type into the
                // editable fields; selecting null leaves the fields as they were. An unknown
                // server type text gives a null SelectedServerType.
                if (SetValue(ref _selectedPreconfiguredConnectionString, value) && value != null)
                {
                    SqlServerConnectionString = value.ConnectionString;
                    SelectedServerType = ServerTypes.FirstOrDefault(x => x.Text == value.ServerType);
                }
            }
        }

        /// <summary>
        /// Gets the browse command.
        /// </summary>
        public DelegateCommand BrowseCommand { get; }

        /// <summary>
        /// Releases all resources.
        /// </summary>
        public void Dispose()
        {
            // A running synchronization is cancelled before the right database is disposed, so it
            // does not keep working on a disposed connection. The left database is not disposed
            // here.
            ActiveSynchronization?.Cancel();
            _rightPane?.Database?.Dispose();
        }

        /// <summary>
        /// Connects the right side of the synchronization using the configured connection string.
        /// </summary>
        /// <returns>The awaitable task.</returns>
        private async Task Connect()
        {
            // The target database is created from the current settings; if connecting fails, both
            // instances are disposed, and null checks are used there because creation may not have
            // produced them.
            var (db, trainingDb) = CreateDatabase();

            if (await _databaseFactory.ConnectAsync(db, trainingDb))
            {
                // The target database has its own user management, so the user has to sign in to
                // that database separately, and rights from the local session do not apply to it.
                var userManagement = new UserManagement(db, db);
                if (userManagement.IsLoginEnabled)
                {
                    var loginViewModel = new LoginViewModel(new DXMessageBoxService(), null, userManagement);
                    var loginDialog = new LoginDialog
                    {
                        DataContext = loginViewModel
                    };
                    loginDialog.ShowDialog();

                    if (userManagement.CurrentUser != null)
                    {
                        IReadOnlyCollection<Guid> allLinkedGroups = null;
                        IReadOnlyCollection<Guid> allLinkedSubGroups = null;
                        IReadOnlyCollection<Guid> allLinkedPersons = null;
                        if (userManagement.CurrentUser.Role != UserRole.Administrator)
                        {
                            allLinkedGroups = db.GetAllLinkedGroups(userManagement.CurrentUser.ID);
                            allLinkedSubGroups = db.GetAllLinkedSubGroups(userManagement.CurrentUser.ID);
                            allLinkedPersons = db.GetAllLinkedPersons(userManagement.CurrentUser.ID);
                            // A non-administrator's own person record is added to the linked
                            // persons when missing, so the user can always see their own athlete
                            // in the target database.
                            if (userManagement.CurrentUser.PersonID != Guid.Empty)
                            {
                                if (!allLinkedPersons.Contains(userManagement.CurrentUser.PersonID))
                                {
                                    allLinkedPersons = allLinkedPersons
                                        .Concat(new[] { userManagement.CurrentUser.PersonID })
                                        .ToArray();
                                }
                            }
                        }

                        RightPane = new DatabaseSynchronizationPaneViewModel(
                            db,
                            trainingDb,
                            _selectedGroup,
                            _selectedSubGroup,
                            allLinkedGroups,
                            allLinkedSubGroups,
                            allLinkedPersons);
                    }
                    else
                    {
                        // A cancelled or failed sign-in disposes the new connection and leaves any
                        // existing right pane unchanged.
                        db.Dispose();
                        trainingDb.Dispose();
                    }
                }
                else
                {
                    // Without login on the target database, the filters of the local user are
                    // reused for the right pane.
                    RightPane = new DatabaseSynchronizationPaneViewModel(db, trainingDb, _selectedGroup, _selectedSubGroup, _allLinkedGroups, _allLinkedSubGroups, _allLinkedPersons);
                }
            }
            else
            {
                db?.Dispose();
                trainingDb?.Dispose();
            }
        }

        /// <summary>
        /// Creates database and training database based on the settings provided by the user.
        /// </summary>
        /// <returns>The database and training database.</returns>
        /// <summary>
        /// A local file needs its path, a server its type and connection string.
        /// </summary>
        private bool CanConnectRightPane()
        {
            return _useSqlCe ? !string.IsNullOrWhiteSpace(_sqlCePath) : _useSqlServer && _selectedServerType != null && !string.IsNullOrWhiteSpace(_sqlServerConnectionString);
        }

        private (IDBMATInterface db, IDBTrTInterface trainingDb) CreateDatabase()
        {
            // For a SQL CE file no server type is passed and the connection value is the file
            // path; otherwise the selected server type text and the connection string are used.
            var serverType = _useSqlCe ? null : _selectedServerType?.Text;
            var connection = _useSqlCe ? _sqlCePath : _sqlServerConnectionString;

            return _databaseFactory.CreateDatabase(serverType, connection);
        }

        /// <summary>
        /// Synchronizes given databases.
        /// </summary>
        /// <param name="from">Source database.</param>
        /// <param name="to">Target database.</param>
        private void Synchronize(DatabaseSynchronizationPaneViewModel from, DatabaseSynchronizationPaneViewModel to)
        {
            // DataChanged is set before copying starts, so even a cancelled or failed run is
            // reported as a possible change.
            DataChanged = true;
            ActiveSynchronization = new SynchronizationViewModel(from, to, _startDate, _endDate, _overwriteTemplates);
            _activeSynchronization.Synchronize(false);
            // The active synchronization exists only while copying; clearing it lets the view hide
            // its progress.
            ActiveSynchronization = null;
            // Update the statuses
            to.RefreshAthletes(_selectedGroup, _selectedSubGroup);
        }

        /// <summary>
        /// Browses for a database file and connects to it.
        /// </summary>
        /// <returns>The awaitable task.</returns>
        private async Task Browse()
        {
            var dialogService = new OpenFileDialogService
            {
                Filter = Strings.General_FileFilter_CyccessDatabase,
                AddExtension = true,
                CheckFileExists = true
            };

            // Accepted file selected by user, connecting to the selected file
            if (dialogService.ShowDialog())
            {
                SqlCePath = dialogService.GetFullFileName();
                // UseSqlCe is set after the path so that Connect, which reads both fields, uses
                // the chosen file.
                UseSqlCe = true;
                await Connect();
            }
        }

        /// <summary>
        /// Selects athletes for synchronization which have test results in the range of <see cref="StartDate"/> and
        /// <see cref="EndDate"/>.
        /// </summary>
        /// <param name="pane">The synchronization pane containing the athletes.</param>
        private void SelectAthletesByTestdate(DatabaseSynchronizationPaneViewModel pane)
        {
            // Without any date limit no athletes are touched, so manual selections stay as they
            // are.
            if (pane == null || (!_startDate.HasValue && !_endDate.HasValue))
            {
                return;
            }

            // Athletes whose FirstTestDate is DateTime.MinValue have no test date and are skipped.
            // Matching athletes are only ever selected, never deselected, so narrowing the range
            // adds to the existing selection. Both ends are inclusive: with a start of 1 March and
            // an end of 31 March, an athlete first tested on 31 March at midnight is selected, but
            // one first tested later that day is not.
            foreach (var athlete in pane.Athletes.Where(x => x.FirstTestDate != DateTime.MinValue))
            {
                if ((!_startDate.HasValue || athlete.FirstTestDate >= _startDate.Value) && (!_endDate.HasValue || athlete.FirstTestDate <= _endDate.Value))
                {
                    athlete.IsSelected = true;
                }
            }
        }
    }
}
