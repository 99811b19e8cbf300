using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

using ObraNex.Data.DBInterface;
using ObraNex.Data.Interfaces;
using ObraNex.Data.Services;
using ObraNex.MAT.Core;
using ObraNex.MAT.Services;
using ObraNex.MAT.ViewModels;
using ObraNex.MAT.Views;
using ObraNex.Measure;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Global model containing shared informations of application like paths to "App-data" folder and alternate "db"
    /// as well as references to the singleton objects.
    /// </summary>
    public class GlobalModel: IDatabaseProvider, IDisposable
    {
        /// <summary>
        /// Class attribute variables
        /// <list type="bullet">
        /// <item>
        /// <description><c>_factory</c>factory to to init models for pages</description>
        /// </item>
        /// <item>
        /// <description><c>_errorLogger</c> Contains all errors and warnings that have occoured</description>
        /// </item>
        /// <item>
        /// <description><c>_mainWindow</c> Reference to the main window to change page contents when poping subpages.</description>
        /// </item>
        /// <item>
        /// <description><c>_alternateDBPath</c> Path to the alternate database if no database can be found in the local 'App-data' folder.</description>
        /// </item>
        /// <item>
        /// <description><c>_defaultDBPath</c> path to 'App-data folder in user folder'.</description>
        /// </item>
        /// <item>
        /// <description><c>_hardwareInfo</c> contains information like <c>CPUId</c> and <c>MAC-address</c> of this computer. This information is needed to generate the licenses.</description>
        /// </item>
        /// <item>
        /// <description><c>_measureProvider</c> Object allows acceess to the data of TMS measure system.</description>
        /// </item>
        /// </list>
        /// </summary>
        private ModelFactory _factory;
        private ErrorLog _errorLogger;
        private MainWindow _mainWindow;
        private string _alternateDBPath;
        private string _defaultDBPath;
        private HWInfo _hardwareInfo;
        private SPSLinkMeasureProvider _measureProvider;
        /// <summary>
        /// Folder of the entry assembly; empty when there is none, so the paths built from it
        /// become relative.
        /// </summary>
        private readonly string _exePath;
        private PipeServer _pipeServer;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalModel"/> class.
        /// </summary>
        public GlobalModel()
        {
            _alternateDBPath = string.Empty;
            _defaultDBPath = string.Empty;
            _hardwareInfo = new HWInfo();
            _exePath = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="GlobalModel"/> class.
        /// </summary>
        ~GlobalModel()
        {
            // The finalizer passes false, so no managed providers are touched during finalization.
            Dispose(false);
        }

        private void Dispose(bool cleanManaged)
        {
            if (cleanManaged)
            {
                // Shuts down the import pipe before the databases, so no late import reaches a
                // disposed provider.
                _pipeServer?.Dispose();
                MATDataProvider?.Dispose();
                TrTDataProvider?.Dispose();
                // The measure provider is closed, not disposed.
                _measureProvider?.closeMeasureProvider();
            }
        }

        
        /// <summary>
        /// Disposes all resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Initializes global model and all services.
        /// </summary>
        /// <returns></returns>
        public async Task Init()
        {
            // Set paths
            _defaultDBPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MobilAT\App-Data";
            // Fallback database folder beside the executable, used when neither configuration nor
            // local settings give a usable database.
            _alternateDBPath = _exePath + @"\App-Data";

            _errorLogger = new ErrorLog();
            // Limits the warning file to 1000 before new entries are written.
            _errorLogger.CheckSize(_errorLogger.WarningFileName, 1000);
            _errorLogger.AddWarning("GlobalModel, initialize: ");
            _errorLogger.AddError("GlobalModel, initialize: ");
            _errorLogger.ShowErrorDialog = true;
            _errorLogger.ShowWarningDialog = true;

            // hardware info
            _hardwareInfo.Update();

            AppDataJsonSettingsProvider localSettings = new AppDataJsonSettingsProvider();

            // Loading all databases
            IDatabaseFactory factory = new SimpleDatabaseFactory();

            // try to load from configuration file
            (IDBMATInterface, IDBTrTInterface) provider = factory.CreateDatabaseFromConfiguration();
            MATDataProvider = provider.Item1;
            TrTDataProvider = provider.Item2;

            // if config file didn't work out, try to load local mdb
            if (MATDataProvider == null)
            {
                // Second attempt: database class and name from local JSON settings, with the class
                // defaulting to the local mdb interface.
                provider = factory.CreateDatabase(
                    localSettings.GetSettingsValue(res.DBClass) ?? "ObraNex.Data.MATDB.LDBMATInterface", 
                    localSettings.GetSettingsValue(res.DBName)
                    );

                MATDataProvider = provider.Item1;
                TrTDataProvider = provider.Item2;
            }

            // if this doesn't work, load demo mdb from WORKING DIRECTORY
            if (MATDataProvider == null)
            {
                // Last attempt with no class name, pointing at the application folder.
                // MATDataProvider is not checked again after this, so a failure here surfaces in
                // the repair step.
                provider = factory.CreateDatabase(null, _alternateDBPath);
                MATDataProvider = provider.Item1;
                TrTDataProvider = provider.Item2;
            }

            // check if database is well formed and create missing tables and columns
            bool verifyAndRepair = await Task.Run(VerifyAndRepairDatabase);

            // Connect and Init run only when verification succeeds. Otherwise the providers stay
            // unconnected but are still passed on to the services below.
            if (verifyAndRepair)
            {
                if (MATDataProvider.Connect())
                    MATDataProvider.Init(localSettings);

                if (TrTDataProvider.Connect())
                    TrTDataProvider.Init();
            }

            // now database is initialized, setup services using database

            SettingsProvider = new LocalAndGlobalSettingsProvider(localSettings, MATDataProvider);
            // The license file is read from the executable folder, and uses the hardware info
            // refreshed above.
            LicenseInfo = new License(this, Path.Combine(_exePath, "license.spslic"), _errorLogger, _hardwareInfo);
            // This replaces any measure provider created earlier by the lazy getter, without
            // closing it.
            _measureProvider = new SPSLinkMeasureProvider();
            UserManagement = new UserManagement(MATDataProvider, SettingsProvider);

        }

        /// <summary>
        /// Run through Task.Run so the schema check and repair don't block the UI thread.
        /// </summary>
        private bool VerifyAndRepairDatabase()
        {
            return MATDataProvider.VerifyAndRepair(false);
        }

        /// <summary>
        /// Gets global path for video storage
        /// </summary>
        /// <returns>Global path for all videos (value of <c>VideoPath</c> in AppSettings)</returns>
        public string GetVideoPath()
        {
            // A missing key falls back to a Videos folder beside the executable. An empty value is
            // returned as it is.
            string videoPath = ConfigurationManager.AppSettings["VideoPath"];
            if (videoPath == null)
                videoPath = Path.Combine(_exePath, "Videos");

            return videoPath;
        }

        /// <summary>
        /// Gets or sets factory for Pages Models
        /// </summary>
        public ModelFactory Factory
        {
            get
            {
                return _factory;
            }

            set
            {
                _factory = value;
            }
        }

        /// <summary>
        /// Gets or sets error logger
        /// </summary>
        internal ErrorLog ErrorLogger
        {
            get
            {
                // Created on demand so logging works even before Init has run.
                if (_errorLogger == null)
                    _errorLogger = new ErrorLog();
                return _errorLogger;
            }

            set
            {
                _errorLogger = value;
            }
        }


        /// <summary>
        /// Gets or sets reference to main window
        /// </summary>
        public MainWindow MainWindow
        {
            get
            {
                return _mainWindow;
            }

            set
            {
                _mainWindow = value;
            }
        }

        /// <summary>
        /// Gets the alternate database path (in the application folder).
        /// </summary>
        public string AlternateDBPath
        {
            get
            {
                return _alternateDBPath;
            }
        }

        /// <summary>
        /// Gets path to 'editable-database-folder'
        /// </summary>
        public string DefaultDBPath
        {
            get
            {
                return _defaultDBPath;
            }
        }

        /// <summary>
        /// Get access to licensing informations
        /// </summary>
        public License LicenseInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets object containing hardware indentification (i.e. mac-adress, cpu-id and host-name).
        /// </summary>
        public HWInfo HardwareInfo
        {
            get
            {
                return _hardwareInfo;
            }
        }

        /// <summary>
        /// Gets object containing data provider for mobilAT database
        /// </summary>
        public IDBMATInterface MATDataProvider
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets object containing data provider for trainings plan database
        /// </summary>
        public IDBTrTInterface TrTDataProvider
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets provider for local and global settings.
        /// </summary>
        public ISettingsProvider SettingsProvider
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets object for shared access to the TMS measure system.
        /// </summary>
        public SPSLinkMeasureProvider MeasureProvider
        {
            get
            {
                // The old VC++-Mobil.AT-Application has MeasureServer.exe or MeasureServer64 Object that created a local server SPS.TMS_AT holding a second instance
                // of TMS handling the shared access. We use serial access of the C# measure system directly.

                if (_measureProvider == null)
                    _measureProvider = new SPSLinkMeasureProvider();
                return _measureProvider;
            }

            set
            {
                _measureProvider = value;
            }
        }

        /// <summary>
        /// Gets or sets user management.
        /// </summary>
        public UserManagement UserManagement
        { get; private set; }

        /// <summary>
        /// Changes the database and initializes.
        /// </summary>
        /// <param name="newDatabase">The new database.</param>
        /// <param name="newTrainingDatabase">new training database</param>
        public void ChangeDatabase(IDBMATInterface newDatabase, IDBTrTInterface newTrainingDatabase)
        {
            // unload previous database
            MATDataProvider?.Dispose();
            // Old providers are disposed before the swap; the caller must not use them afterwards.
            TrTDataProvider?.Dispose();

            MATDataProvider = newDatabase;
            TrTDataProvider = newTrainingDatabase;

            AppDataJsonSettingsProvider localSettings = new AppDataJsonSettingsProvider();
            // The results of both Init calls are not acted on; the services are rebuilt whatever
            // they return.
            bool connected = MATDataProvider.Init(localSettings);
            bool trConnected = TrTDataProvider.Init();

            // Settings and user management are rebuilt so they point at the new database, not the
            // disposed one.
            SettingsProvider = new LocalAndGlobalSettingsProvider(localSettings, MATDataProvider);
            UserManagement = new UserManagement(MATDataProvider, SettingsProvider);

            // Updates the status shown only when the main window uses a MainViewModel.
            if (MainWindow?.DataContext is MainViewModel mainViewModel)
                mainViewModel.DatabaseStatus = newDatabase.Title;
        }

        /// <summary>
        /// Starts the import server.
        /// </summary>
        /// <param name="onImportData">The on import data.</param>
        public void StartImportServer(Action<string> onImportData)
        {
            // A second call replaces the server without disposing the earlier one.
            _pipeServer = new PipeServer(onImportData);
            _pipeServer.Start();
        }
    }
}
