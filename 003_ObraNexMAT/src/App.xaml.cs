/*
 * Runs the WPF application's start-up and shutdown. A named mutex keeps one instance running, and
 * a second instance only forwards its command-line file to the first over a named pipe before it
 * exits. The first instance applies the cached UI language, shows the init screen and builds the
 * shared GlobalModel. In order, it then checks the license, looks for a newer installer, offers
 * video downloads, makes sure a database is selected, waits for login, applies the stored
 * language, updates screen templates, opens the main window, runs a one-time database migration
 * and imports a file given on the command line. Several of these steps end start-up early by
 * calling Shutdown and returning, while exit disposes the global model and releases the mutex.
 */
using DevExpress.Xpf.Core;
using Serilog;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.Services;
using ObraNex.MAT.Core;
using ObraNex.MAT.Models;
using ObraNex.MAT.Services;
using ObraNex.MAT.ViewModels;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using System.Diagnostics;
using System.Security.Cryptography;

namespace ObraNex.MAT
{
    /// <inheritdoc />
    public partial class App
    {
        /// <summary>
        /// Compared with the downloaded server version, stored as the license-checked marker and
        /// inserted in the changelog header; IsNewer needs it to stay dot-separated integers,
        /// otherwise every comparison returns false.
        /// </summary>
        public const string VERSION = "2.4.0";

        // settings keys and values read and written at start-up
        internal const string LOGINDISABLED = "LicenseCheckedForVersion";
        /// <summary>
        /// Both lists are stored as semicolon-joined version strings; only versions in the
        /// last-popup list stop the update prompt, and a declined version moves from this list to
        /// that one on its second decline.
        /// </summary>
        internal const string SKIPPEDVERSIONS = "SkippedVersions";
        internal const string LASTPOPUPVERSION = "LastPopupVersion";
        internal const string HIDEVIDEOHINT = "DownloadTutorialVideos";
        /// <summary>
        /// Value compared with the HIDEVIDEOHINT and MIGRATESQLDONE settings; any other stored
        /// value, including null, counts as not set.
        /// </summary>
        internal const string TRUE = "never";
        internal const string MIGRATESQLDONE = "MigrateSqlDone";
        /// <summary>
        /// Holds a language code chosen for the next start; OnStartup applies it once and then
        /// clears it to null.
        /// </summary>
        internal const string SETLANGUAGEAFTERRESTART = "SetLanguageAfterRestart";
        internal const string LANGUAGECODE = "LanguageCode";
        /// <summary>
        /// Fallback used when neither the settings nor the cached file give a language code.
        /// </summary>
        internal const string DEFAULT_TRANSLATION = "de";

        // files
        private const string INSTALLERNAME = "ObraNexMAT_Setup_";
        private const string VIDEOSEARCHPATTERN = "*.mp4";
        /// <summary>
        /// Both paths are combined with the entry assembly's directory, and the migration at the
        /// end of start-up runs only if both files exist.
        /// </summary>
        private const string CEDATABASE = @"App-Data\MAT.sdf";
        private const string DBSCRIPT = @"App-Data\MigrateToExpress.sql";

        /// <summary>
        /// Named system mutex shared by all instances of the program; it stays null in designer
        /// mode.
        /// </summary>
        private static readonly Mutex MUTEX;

        /// <summary>
        /// File caching the last applied language code, so that the parameterless
        /// ApplyLanguageSettings call can pick a language before any settings provider exists.
        /// </summary>
        private readonly string _translationsActivePath;

        static App()
        {
            // Check if program is running in Visual Studio Designer
            // This is important because otherwise the mutex would cause problems i.e. while working with UserControls in the designer
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            // Created without initial ownership; OnStartup takes ownership later with a
            // zero-timeout wait.
            MUTEX = new Mutex(false, "DA01CBC6-CF09-4FD5-95D7-72F4305F002D");
        }

        public App()
        {
            string location = Assembly.GetEntryAssembly()?.Location;
            // If the entry assembly has no location, GetDirectoryName yields null, and the path
            // falls back to the relative Translations\active_translation.txt under the current
            // directory.
            _translationsActivePath = Path.Combine(Path.GetDirectoryName(location) ?? string.Empty, "Translations", "active_translation.txt");
        }

        /// <summary>
        /// Set once in OnStartup right after the model factory finishes; it stays null if start-up
        /// ends at the instance check.
        /// </summary>
        internal static GlobalModel GlobalModel { get; private set; }

        /// <summary>
        /// Two known binding exceptions are recognised by text in their message or stack trace and
        /// swallowed. Every other exception is logged, shown in a message box and left with Handled
        /// false, so it keeps propagating.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // don't know how to catch a exception inside CycEditorCloseCommand
            if (e.Exception is InvalidOperationException && e.Exception.Message.Contains("BindingExpressionBase"))
            {
                // Both conditions must hold: an InvalidOperationException whose message mentions
                // BindingExpressionBase and whose stack trace contains this element name.
                if (e.Exception.StackTrace.Contains("BtETKoerpergroesse"))
                {
                    Log.Information(e.Exception, "Settings.KoerperGroesse = 0.0");
                    e.Handled = true;
                    return;
                }
            }

            // don't know how to catch a exception inside CycEditorCloseCommand
            if (e.Exception is NullReferenceException &&
                e.Exception.StackTrace.Contains("StringFormat=yyyy-MM-dd"))
            {
                Log.Information(e.Exception, "ShuttleSettings.Datum = null, DateTime.MinValue");
                e.Handled = true;
                return;
            }

            Log.Error(e.Exception, "Unhandled exception occured");

            string messageBoxText = string.Format(Strings.App_Application_DispatcherUnhandledException_Content,
                e.Exception.Message, e.Exception.Source, e.Exception.StackTrace);

            // A failure to show the message box is ignored, so the original exception still goes
            // on with Handled set to false.
            try
            {
                _ = MessageBox.Show(messageBoxText,
                    Strings.App_Application_DispatcherUnhandledException_Header,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
            );
            }
            catch
            {
                // ignored
            }

            e.Handled = false;
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            Log.Information("\n Application end \n");

            // Null when the app exits before OnStartup assigned the model, as in a second instance
            // that only forwarded its file.
            GlobalModel?.Dispose();

            // The zero-timeout wait takes the mutex without blocking. Release is called only when
            // that wait succeeded, because ReleaseMutex throws if the calling thread does not own
            // the mutex.
            if (MUTEX.WaitOne(TimeSpan.Zero))
            {
                MUTEX.ReleaseMutex();
            }
        }

        /// <summary>
        /// Declared async void because it is an event handler. Each await uses
        /// ConfigureAwait(true), so the code after it runs back on the UI thread where the windows
        /// live.
        /// </summary>
        private async void OnStartup(object sender, StartupEventArgs e)
        {
            // Logger
            Log.Logger = new LoggerConfiguration()
                .ReadFrom.AppSettings()
                .CreateLogger();

            // This first language pass has no settings provider yet, so it reads the code that the
            // previous run's provider pass cached in the file.
            Log.Information("\n Application start \n");

            // Set language settings BEFORE the main window displays
            // All objects tha will be used by viewmodels or XAML bindings needs to be created AFTER this code block!
            ApplyLanguageSettings();

            // Check for running instances
            if (!MUTEX.WaitOne(TimeSpan.Zero))
            {
                // Reached when another process holds the mutex; this instance then never keeps the
                // mutex and always shuts down.
                if (e.Args.Length > 0) // if command line args (video selection) given
                {
                    Log.Information("Sending commandline file name: {0}", e.Args[0]);
                    // Path.Combine returns the argument unchanged when it is already absolute, so
                    // C:\data\a.mp4 is forwarded as is, while a.mp4 becomes the current directory
                    // plus a.mp4.
                    SendFileNameForImport(Path.Combine(Environment.CurrentDirectory, e.Args[0]));
                    Current.Shutdown();
                }
                else
                {
                    Log.Error("Multiple MAT instances started");
                    _ = MessageBox.Show(Strings.App_OnStartup_MultipleInstances_Content, Strings.App_OnStartup_MultipleInstances_Header, MessageBoxButton.OK, MessageBoxImage.Error);
                    Current.Shutdown();
                }

                return;
            }

            InitViewModel initViewModel = new InitViewModel(new DXMessageBoxService(), VERSION);
            InitScreen initWnd = new InitScreen()
            {
                DataContext = initViewModel,
            };
            // The wait display is switched off during login and again after the main window
            // appears.
            initWnd.ShowWait(true);
            initWnd.Show();

            initWnd.DisplayText = Strings.App_OnStartup_Init_LoadSettings;
            Tools.WaitForIdle();

            ModelFactory modelFactory = new ModelFactory();
            // Builds the shared model, which the license, settings, database and login steps below
            // all go through.
            GlobalModel global = await modelFactory.CreateGlobalModel().ConfigureAwait(true);
            App.GlobalModel = global;

            MainViewModel _mainVM = new MainViewModel(modelFactory);
            _mainVM.LicenseStatus = Strings.App_OnStartup_InitialLicenseStatus;

            // License
            initWnd.DisplayText = Strings.App_OnStartup_Init_CheckLicense;
            // Runs whenever the stored marker differs from VERSION or the license is invalid.
            // Example: a marker of 2.3.0 with VERSION 2.4.0 enters here even with a valid license,
            // so the dialogs come back once after each upgrade.
            if (global.SettingsProvider.GetSettingsValue(LOGINDISABLED) != VERSION || !global.LicenseInfo.IsValid)
            {
                if (!global.LicenseInfo.IsValid)
                {
                    Log.Information("No valid license. Entering serial number");

                    initWnd.DisplayText = Strings.App_OnStartup_Init_NoLicenseFound;

                    // The dialog works on the same LicenseInfo instance, so IsValid is read again
                    // after it closes.
                    new EnterSerialNumberDialog()
                    {
                        DataContext = new EnterSerialNumberDialogViewModel(global.LicenseInfo),
                    }.ShowDialog();

                    if (!global.LicenseInfo.IsValid)
                    {
                        Log.Error("App shutdown. No valid license found");

                        MessageBoxResult result = MessageBox.Show(Strings.App_OnStartup_Shutdown_NoLicenseFound);
                        // Shutdown does not stop this method, hence the explicit return after the
                        // init window is closed.
                        Current.Shutdown();

                        // the message box seems to continue in another thread
                        Thread.Sleep(1000);

                        initWnd.Close();
                        initWnd = null;

                        return;
                    }
                }
                else if (global.LicenseInfo.IsEvaluationLicense)
                {
                    // An evaluation license is still valid; the serial dialog is offered, but
                    // start-up continues whatever the user does in it.
                    Log.Debug("Evaluation license");

                    new EnterSerialNumberDialog()
                    {
                        DataContext = new EnterSerialNumberDialogViewModel(global.LicenseInfo),
                    }.ShowDialog();
                }

                // Storing VERSION as the marker skips this whole block on later starts of the same
                // version while the license stays valid.
                if (global.LicenseInfo.IsValid)
                {
                    global.SettingsProvider.SetSettingsValue(LOGINDISABLED, VERSION);
                }
            }

            Log.Information("{0}", global.LicenseInfo.Status);

            // application version
            string versionURI = ConfigurationManager.AppSettings["AppVersionServer"] ?? string.Empty; // file to access the version online
            string downloadBasePath = ConfigurationManager.AppSettings["DownloadBasePath"] ?? String.Empty; // file base path to download installer
            string changelogBaseURI = ConfigurationManager.AppSettings["ChangelogBaseURI"] ?? string.Empty; // base uri for customer-specific changelog
            // The update check is skipped unless all three settings are non-empty.
            if (!(string.IsNullOrEmpty(versionURI) || string.IsNullOrEmpty(downloadBasePath) || string.IsNullOrEmpty(changelogBaseURI)))
            {
                Log.Debug("MAT.App.onStartup.DifferentAppVersion {0}", VERSION);
                initWnd.DisplayText = Strings.App_OnStartup_Init_CheckNewVersion;

                try
                {
                    // download new version file and compare to current version
                    string newVersion;
                    using (WebClient client = new WebClient())
                    {
                        // Trimmed so that a trailing newline in the server file does not break the
                        // equality and IsNewer checks.
                        newVersion = client.DownloadString(versionURI).Trim();
                    }

                    Log.Debug("new application version file {0}", newVersion);

                    // RemoveEmptyEntries turns a missing or empty setting into an empty list
                    // rather than a list with one empty entry.
                    List<string> versionToIgnore = (global.SettingsProvider.GetSettingsValue(SKIPPEDVERSIONS) ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    List<string> versionToShowNextTime = (global.SettingsProvider.GetSettingsValue(LASTPOPUPVERSION) ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    string fileName = INSTALLERNAME + newVersion + ".exe";

                    // Example with VERSION 2.4.0 and server 2.5.0: the first decline adds 2.5.0 to
                    // the skipped list, and the next start prompts again. The second decline moves
                    // it to the last-popup list, after which 2.5.0 is not offered again.
                    if (newVersion != VERSION && IsNewer(newVersion) && !versionToShowNextTime.Contains(newVersion))
                    {
                        Log.Debug("Asking the user to install the new version");

                        string changelog;
                        try
                        {
                            using (WebClient client = new WebClient())
                            {
                                // A failed changelog download only drops the changelog text from
                                // the prompt, because GetChangelogMessage turns null into an empty
                                // string.
                                changelog = client.DownloadString(changelogBaseURI);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Warning(ex, "Error downloading the change log from {0}", changelogBaseURI);
                            changelog = null;
                        }

                        bool ask_new_version = MessageBox.Show(string.Format(Strings.App_OnStartup_AskNewVersion_Content, fileName) + GetChangelogMessage(changelog), string.Format(Strings.App_OnStartup_AskNewVersion_Header, newVersion),
                                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

                        if (ask_new_version)
                        {
                            initWnd.DisplayText = Strings.App_OnStartup_Init_DownloadingNewVersion;
                            bool updateStarted = false;

                            // Download and hash work run on a pool thread so the init window stays
                            // responsive; every UI change inside goes through the window's
                            // Dispatcher.
                            await Task.Run(() =>
                            {
                                // If the temp path cannot be read, the empty folder makes the file
                                // land relative to the current directory.
                                string httpTempFolder = string.Empty;
                                try
                                {
                                    httpTempFolder = Path.GetTempPath();
                                }
                                catch (Exception ex)
                                {
                                    Log.Error(ex, "Could not retrieve environment variable.");
                                }

                                try
                                {
                                    string tempFile = Path.Combine(httpTempFolder, fileName);
                                    // A leftover file with the same name from an earlier attempt
                                    // is removed before downloading.
                                    if (File.Exists(tempFile))
                                    {
                                        File.Delete(tempFile);
                                    }

                                    Log.Debug("Downloading file {0}\nFrom {1}", fileName, downloadBasePath);
                                    initWnd.Dispatcher.Invoke(() => initWnd.DisplayText = Strings.App_OnStartup_Init_Downloading);
                                    using (WebClient client = new WebClient())
                                    {
                                        client.DownloadFile(downloadBasePath + fileName, tempFile);
                                    }

                                    // Stays false unless the hash file downloads and matches, so
                                    // any error in this block leads to the throw below and skips
                                    // the installer.
                                    bool fileIntact = false;
                                    try
                                    {
                                        //download hash file to compare against
                                        string installerHash;
                                        string md5Name = INSTALLERNAME + newVersion + ".md5";
                                        using (WebClient client = new WebClient())
                                        {
                                            installerHash = client.DownloadString(downloadBasePath + md5Name);
                                        }
                                        fileIntact = false;

                                        //validate schecksum of downloaded installer against uploaded MD5 file
                                        using (MD5 md5Hash = MD5.Create())
                                        {
                                            using (FileStream installerFS = File.OpenRead(tempFile))
                                            {
                                                //compute hash of downloaded installer
                                                string localHash = String.Join("", md5Hash.ComputeHash(installerFS).Select(x => x.ToString("x2")));
                                                fileIntact = (localHash == installerHash);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Warning(ex, "Download checksum comparison failed, Comparison result: {0}", fileIntact);
                                    }

                                    if (!fileIntact)
                                    {
                                        throw new Exception("Checksum comparison of Update failed!");
                                    }

                                    initWnd.Dispatcher.Invoke(() => initWnd.DisplayText = Strings.App_OnStartup_Init_StartingUpdateInstallation);
                                    Thread.Sleep(1000);
                                    // Shell execute with the runas verb asks Windows to start the
                                    // installer elevated.
                                    bool started = new Process
                                    {
                                        StartInfo =
                                                    {
                                                        FileName = tempFile,
                                                        UseShellExecute = true,
                                                        Verb = "runas",
                                                    },
                                        }.Start();

                                    if (!started)
                                    {
                                        throw new Exception();
                                    }

                                    // This flag makes the awaiting code return after the lambda,
                                    // so no further start-up steps run while the application shuts
                                    // down.
                                    updateStarted = true;
                                    initWnd.Dispatcher.Invoke(initWnd.Close);
                                    initWnd.Dispatcher.Invoke(() => Current.Shutdown());
                                }
                                catch (Exception ex)
                                {
                                    // Any download, hash or process-start failure lands here;
                                    // start-up then continues with the current version after
                                    // showing the error text for two seconds.
                                    Log.Warning(ex, "Error downloading the new MAT version. We cannot get the file {0} from {1} or save it in {2}", fileName, downloadBasePath, httpTempFolder);

                                    initWnd.Dispatcher.Invoke(() => initWnd.DisplayText = Strings.App_OnStartup_Init_UpdateError);
                                    Thread.Sleep(2000);
                                }
                            }).ConfigureAwait(true);

                            if (updateStarted)
                            {
                                return;
                            }
                        }
                        else if (versionToIgnore.Contains(newVersion))
                        {
                            // Second decline of the same version, as in the example above.
                            Log.Debug("Removing version {0} from the list of versions to ignore", newVersion);
                            _ = versionToIgnore.Remove(newVersion);
                            global.SettingsProvider.SetSettingsValue(SKIPPEDVERSIONS, string.Join(";", versionToIgnore));

                            versionToShowNextTime.Add(newVersion);
                            global.SettingsProvider.SetSettingsValue(LASTPOPUPVERSION, string.Join(";", versionToShowNextTime));
                        }
                        else
                        {
                            // First decline of this version.
                            Log.Debug("Adding version {0} to the list of versions to ignore", newVersion);
                            versionToIgnore.Add(newVersion);
                            global.SettingsProvider.SetSettingsValue(SKIPPEDVERSIONS, string.Join(";", versionToIgnore));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors in the version download or in settings access only skip the update
                    // step.
                    Log.Warning(ex, "Error checking the new MAT version.");
                }
            }

            // video download dialogue
            try
            {
                // The hint is suppressed only when the setting equals the TRUE constant.
                if (global.SettingsProvider.GetSettingsValue(HIDEVIDEOHINT) == TRUE)
                {
                    Log.Debug("Hiding video hint");
                }
                else
                {
                    // EnumerateFiles throws if the video folder is missing; the outer catch then
                    // logs the error and start-up continues.
                    if (!Directory.EnumerateFiles(global.GetVideoPath(), VIDEOSEARCHPATTERN).Any())
                    {
                        Log.Debug("No local videos found, showing the download dialog");
                        new VideoDownloadHintDialog()
                        {
                            DataContext = new VideoDownloadHintViewModel(global.SettingsProvider),
                        }.ShowDialog();
                    }
                    else
                    {
                        // This task is not awaited, so start-up continues while the server list is
                        // fetched in the background.
                        Task.Run(() =>
                        {
                            try
                            {
                                // Created without a settings provider, only to fetch the server
                                // list and, if needed, to serve as the dialog's data context.
                                VideoDownloadHintViewModel videoDownloadHintViewModel = new VideoDownloadHintViewModel(null);
                                IEnumerable<string> serverFiles = videoDownloadHintViewModel.GetServerFiles().Select(x => x.Name.ToUpperInvariant());

                                IEnumerable<string> localFiles = Directory.EnumerateFiles(global.GetVideoPath(), VIDEOSEARCHPATTERN).Select(x => Path.GetFileNameWithoutExtension(x)?.ToUpperInvariant());

                                // Names are compared upper-cased, with local ones stripped of
                                // their extension, so the dialog opens when any server name has no
                                // local match.
                                if (serverFiles.Except(localFiles).Any())
                                {
                                    // ShowDialog must run on the UI thread, so it is marshalled
                                    // through the application dispatcher and blocks this worker
                                    // until the dialog closes.
                                    bool? result = Dispatcher.Invoke(
                                        new Func<bool?>(() => new VideoDownloadHintDialog()
                                        {
                                            DataContext = videoDownloadHintViewModel,
                                        }.ShowDialog()));
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Warning(ex, "Error requesting/comparing Videodownload filelist.");
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Error checking local videos.");
            }

            // selecting a database
            if (!global.MATDataProvider.DBok)
            {
                Log.Warning("Database connection error: {0}", global.MATDataProvider.Title);

                // The dialog fills vm.NewDatabase, and start-up continues only if both data
                // providers were set.
                ChangeDatabaseViewModel vm = new ChangeDatabaseViewModel(Strings.App_OnStartup_ChooseDatabase_Header, new SimpleDatabaseFactory());
                initWnd.DisplayText = Strings.App_OnStartup_Init_LoadSettings;
                bool? result = new ChangeDatabaseDialog()
                {
                    DataContext = vm,
                }.ShowDialog();

                if (vm.NewDatabase.MATDataProvider != null && vm.NewDatabase.TrTDataProvider != null)
                {
                    Log.Debug("Selecting database {0}", vm.NewDatabase.MATDataProvider.Title);
                    initWnd.DisplayText = Strings.App_OnStartup_Init_DatabaseUpdate;
                    // Switches the shared model to the chosen providers before any later step
                    // reads from the database.
                    global.ChangeDatabase(vm.NewDatabase.MATDataProvider, vm.NewDatabase.TrTDataProvider);
                }
                else
                {
                    Log.Error("No database selected");

                    MessageBoxResult result2 = MessageBox.Show(Strings.App_OnStartup_Shutdown_NoDatabase);
                    Current.Shutdown();

                    return;
                }
            }

            // The init view model receives these only after the database is settled.
            initViewModel.SettingsProvider = global.SettingsProvider;
            initViewModel.UserManagement = global.UserManagement;

            // login
            if (global.UserManagement.IsLoginEnabled)
            {
                initWnd.ShowWait(false);
                Log.Information("Show login dialog");
            }

            // Polls until a user is logged in or the init screen reports a cancel, calling
            // WaitForIdle between checks; when login is disabled, the loop does not run at all.
            while (global.UserManagement.IsLoginEnabled && global.UserManagement.CurrentUser == null)
            {
                if (initViewModel.IsCancelled)
                {
                    Log.Error("Login canceled. Shutting down");
                    Current.Shutdown();
                    return;
                }

                Tools.WaitForIdle();
            }

            if (global.UserManagement.IsLoginEnabled)
            {
                initWnd.ShowWait(true);
                Log.Information("User \"{0}\" logged in", global.UserManagement.CurrentUser.Name);
            }

            initWnd.DisplayText = Strings.App_OnStartup_Init_OpeningDatabase;


            // Check if language has been swapped and set correct language at app start
            string setLanguageAfterRestart = global.SettingsProvider.GetSettingsValue(SETLANGUAGEAFTERRESTART);
            // A pending language from a previous run wins over the stored code. The current
            // translation is saved, the new one is loaded, the code is updated and the pending
            // value is cleared, so the swap happens only once.
            if (setLanguageAfterRestart != null)
            {
                string currentLanguage = global.SettingsProvider.GetSettingsValue(LANGUAGECODE) ?? DEFAULT_TRANSLATION;

                if (setLanguageAfterRestart != currentLanguage)
                {
                    // Save prev translation to import
                    global.MATDataProvider.SaveTranslation(currentLanguage);
                    global.MATDataProvider.LoadTranslation(setLanguageAfterRestart);

                    // Set required app-setting
                    global.SettingsProvider.SetSettingsValue(LANGUAGECODE, setLanguageAfterRestart);
                }
                
                // Reset language settings
                global.SettingsProvider.SetSettingsValue(SETLANGUAGEAFTERRESTART, null);
                // Each branch calls the provider overload exactly once, which matters because that
                // overload overrides FrameworkElement metadata.
                ApplyLanguageSettings(global.SettingsProvider);
            }
            else
            {
                // Set language at app start -> needs to be performed after translation context has been loaded
                ApplyLanguageSettings(global.SettingsProvider);
            }

            // Options are matched case-insensitively and written as -logo:path or
            // -manufacturerlogo:path.
            SetLogoFromCommandLine("logo", "HeaderLogo", e.Args, global.SettingsProvider);
            SetLogoFromCommandLine("manufacturerlogo", "FooterLogo", e.Args, global.SettingsProvider);

            MainWindow mainWindow = new MainWindow();
            // The shared model gets the window before the template updater and the main view model
            // initialisation run.
            global.MainWindow = mainWindow;
            mainWindow.Title = string.Empty;
            Tools.WaitForIdle();

            // update native screens
            bool updated = await Task.Run(() => new SystemvorlagenUpdater(global.TrTDataProvider).Run(text => initWnd.Dispatcher.Invoke(() => initWnd.DisplayText = text))).ConfigureAwait(true);
            // The updater reports progress text back through the init window's dispatcher. A true
            // result means templates changed, so the template cache and the base data are
            // reloaded.
            if (updated)
            {
                global.Factory.TrTEMCache.initCache();

                // Upgrade
                global.Factory.TrTCommonData.readBaseData();
            }

            GlobalModel.MATDataProvider.MaxMustermannsTestsVerschieben();

            // open Main dialog
            _mainVM.Init();
            _mainVM.DatabaseStatus = global.MATDataProvider.Title;
            Tools.WaitForIdle();
            // The view model is initialised before the window receives it and is shown.
            mainWindow.MainViewModel = _mainVM;
            mainWindow.Show();
            Tools.WaitForIdle();

            initWnd.ShowWait(false);

            // The status is copied now and again on every property change raised by LicenseInfo,
            // whichever property it names.
            _mainVM.LicenseStatus = global.LicenseInfo.Status;
            global.LicenseInfo.PropertyChanged += new PropertyChangedEventHandler((o, args) => {
                _mainVM.LicenseStatus = global.LicenseInfo.Status;
                });

            // Closed only after the main window has been shown.
            initWnd.Close();

            // Migration - setting from CycLib Dev-Express on MAT prod-Express
            Log.Debug("Checking database migration");
            string baseDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty;
            string dbPathCE = Path.Combine(baseDirectory, CEDATABASE);
            // Runs only when the script file and the old database both exist and the done flag
            // does not equal TRUE.
            if (File.Exists(Path.Combine(baseDirectory, DBSCRIPT)))
            {
                if (File.Exists(dbPathCE))
                {
                    if (global.SettingsProvider.GetSettingsValue(MIGRATESQLDONE) != TRUE)
                    {
                        Log.Information("Startet migration from SqlServer to Express");
                        try
                        {
                            // Both old providers open the same old database file and are disposed
                            // once the dialog closes.
                            using (var oldMatDataProvider = new MATDataProviderCE() { DBPath = dbPathCE })
                            {
                                using (var oldTrTDataProvider = new TrtDataProviderCE() { DBPath = dbPathCE })
                                {
                                    _ = oldMatDataProvider.Connect();
                                    _ = oldTrTDataProvider.Connect();

                                    _ = new MigrateFromCycToCyc2Dialog
                                    {
                                        DataContext = new MigrateFromCycToCyc2DialogViewModel(global.MATDataProvider, global.TrTDataProvider, oldMatDataProvider, oldTrTDataProvider),
                                    }.ShowDialog();
                                }
                            }

                            // Marked done after the dialog closes, whatever its result. An
                            // exception before this line leaves the flag unset, so the next start
                            // tries again.
                            global.SettingsProvider.SetSettingsValue(MIGRATESQLDONE, TRUE);

                            ((SelectionTableViewModel)_mainVM.TabList.First(x => x.TabContent is SelectionTableViewModel).TabContent).ReloadDatabase();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "MigrateFromCycToCyc2DialogViewModel error.");
                        }
                    }
                }
            }

            // The first argument is imported only if it names an existing file, with a relative
            // name resolved against the current directory, and only when the first tab holds a
            // selection table.
            if (e.Args.Length > 0 && File.Exists(e.Args[0]))
            {
                TabContainer tab = _mainVM.TabList.FirstOrDefault();
                (tab?.TabContent as SelectionTableViewModel)?.ImportData(e.Args[0]);
            }
        }

        /// <summary>
        /// Sets the logo and manufacturer logo according to the command line.
        /// </summary>
        /// <param name="option">The command line option, given as -option:path.</param>
        /// <param name="key">The settings key that should be set.</param>
        /// <param name="args">The command line arguments.</param>
        /// <param name="settingsProvider">The settings provider.</param>
        private static void SetLogoFromCommandLine(string option, string key, IReadOnlyCollection<string> args, ISettingsProvider settingsProvider)
        {
            // Only the first matching argument is used. Example: with option logo and argument
            // -LOGO:C:\a.png, Substring(4 + 2) drops the six characters -LOGO: and leaves
            // C:\a.png.
            string va = args.FirstOrDefault(x => x.StartsWith($"-{option}:", StringComparison.CurrentCultureIgnoreCase));
            if (va != null)
            {
                Log.Information("Set logo from CommandLine: " + va);
                string path = va.Substring(option.Length + 2);
                if (path.Length > 0)
                {
                    // A null result from CopyAndLoadImage counts as failure.
                    if (ReportDialogService.CopyAndLoadImage(path, key, settingsProvider) != null)
                    {
                        Log.Information(@"Set logo from Commandline OK");
                    }
                    else
                    {
                        Log.Warning(@"CommandLine """ + va + @""" could not be set");
                    }
                }
                else
                {
                    Log.Warning(@"CommandLine """ + va + @""" could not be set");
                }
            }
        }

        /// <summary>
        /// Hands a file path from a second instance to the running one over the local pipe named
        /// ScopeOneImport.
        /// </summary>
        private void SendFileNameForImport(string path)
        {
            try
            {
                using (NamedPipeClientStream pipeStream = new NamedPipeClientStream(".", "ScopeOneImport", PipeDirection.Out, PipeOptions.Asynchronous, System.Security.Principal.TokenImpersonationLevel.Impersonation))
                {
                    // Connect waits at most 10 milliseconds and throws TimeoutException if nobody
                    // listens; the catch then logs the error and the path is not delivered.
                    pipeStream.Connect(10);
                    if (pipeStream.IsConnected)
                    {
                        StreamString sstream = new StreamString(pipeStream);
                        sstream.WriteString(path);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Login Instance");
            }
        }

        /// <summary>
        /// Returns the template header plus one line per newer changelog entry, or an empty string
        /// when the changelog is empty or has no newer entry.
        /// </summary>
        private string GetChangelogMessage(string changelog)
        {
            if (!string.IsNullOrEmpty(changelog))
            {
                IReadOnlyCollection<string> filteredChangelog = FilterChangelog(changelog);

                if (filteredChangelog.Any())
                {
                    return string.Format(Strings.App_OnStartup_ChangelogTemplate, VERSION) + string.Join(Environment.NewLine, filteredChangelog);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Filters only newer versions lines.
        /// </summary>
        /// <param name="changelog">The changelog.</param>
        /// <returns>The filteres changelog.</returns>
        private IReadOnlyCollection<string> FilterChangelog(string changelog)
        {
            try
            {
                return changelog.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).SelectMany(line =>
                    {
                        try
                        {
                            string[] strings = line.Split(';');
                            if (strings.Length == 3)
                            {
                                if (IsNewer(strings[0]))
                                {
                                    return new[] { "Version " + strings[1] };
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }

                        return Enumerable.Empty<string>();
                    })
                    .ToArray();
            }
            catch
            {
                // Any failure returns an empty list, so the prompt is shown without a changelog.
                return new string[0];
            }
        }

        /// <summary>
        /// Comparison of the local version against a version string containing dot-separated numbers.
        /// </summary>
        /// <param name="newVersion">The new version.</param>
        /// <returns>True if the newVersion is bigger than the local version.</returns>
        private bool IsNewer(string newVersion)
        {
            try
            {
                //Cannot test assembly version in Debugging -> always overwrite AssemblyInfo.Version via Build
                int[] oldDigits = VERSION.Split('.').Select(int.Parse).ToArray();
                // Any part that is not an integer makes int.Parse throw, and the catch then
                // returns false.
                int[] newDigits = newVersion.Split('.').Select(int.Parse).ToArray();

                foreach ((int oldDigit, int newDigit) in oldDigits.Zip(newDigits, (oldDigit, newDigit) => (oldDigit, newDigit)))
                {
                    if (oldDigit < newDigit)
                    {
                        return true;
                    }

                    if (oldDigit > newDigit)
                    {
                        return false;
                    }
                }

                return newDigits.Length > oldDigits.Length;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Without a provider, the language comes from the cache file. With one, it comes from the
        /// settings and is written back to the file for the next start.
        /// </summary>
        private void ApplyLanguageSettings(ISettingsProvider settingsProvider = null)
        {
            string translation = DEFAULT_TRANSLATION;

            // Save current selected translation to file
            // Workaround to cache the active translation when switching states from "Verbindung am Server trennen" to "Verbindung am Server herstellen"
            // That is necessary because of the swap of the translation db backend
            try
            {
                if (settingsProvider == null)
                {
                    if (File.Exists(_translationsActivePath))
                    {
                        translation = File.ReadAllText(_translationsActivePath);
                    }
                }
                else
                {
                    translation = settingsProvider.GetSettingsValue(LANGUAGECODE) ?? DEFAULT_TRANSLATION;
                    File.WriteAllText(_translationsActivePath, translation);
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Browsing active translations failed.");
            }

            // System language culture
            if (CultureInfo.CurrentUICulture.Name != translation)
            {
                // The culture is kept when the UI culture or its parent already matches. Example:
                // translation de with UI culture de-DE keeps de-DE through the parent check, while
                // with en-US all four culture properties are set to de.
                if (CultureInfo.CurrentUICulture.Parent.Name != translation)
                {
                    CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(translation);
                    CultureInfo.CurrentUICulture = new CultureInfo(translation);
                    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(translation);
                    CultureInfo.CurrentCulture = new CultureInfo(translation);
                }
            }

            // The resource classes follow CurrentCulture, which may stay a specific culture such
            // as de-DE while the translation is the neutral de.
            LocalizeDictionary.Instance.Culture = CultureInfo.CurrentCulture;
            global::ObraNex.MAT.Strings.Culture = CultureInfo.CurrentCulture;
            global::ObraNex.Data.Strings.Culture = CultureInfo.CurrentCulture;
            global::ObraNex.ElroLin.Strings.Culture = CultureInfo.CurrentCulture;

            // Runs only for the provider call. WPF throws if OverrideMetadata is called a second
            // time for the same type, and the class handler would otherwise be registered again.
            if (settingsProvider != null)
            {
                // xaml (binding) culture
                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name)));

                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(Run),
                    new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name)));

                EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnGotKeyboardFocus));
            }
        }

        /// <summary>
        /// Selects all text when an editable TextBox receives keyboard focus while F2 is held down.
        /// </summary>
        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is TextBox textBox && !textBox.IsReadOnly && e.KeyboardDevice.IsKeyDown(Key.F2))
            {
                textBox.SelectAll();
            }
        }
    }
}
