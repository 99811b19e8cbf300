/*
 * Drives the startup screen, which either signs in an existing user or creates the first visible
 * Administrator, and can copy a template database to a new file. The ShowLogin and ShowInitialUser
 * flags are computed from the assigned UserManagement and raised again whenever it or the
 * signed-in user changes. The last user name is read from and written back to the settings
 * provider. Commands are built in the constructor because the UserName setter, reached when
 * SettingsProvider is assigned, raises their CanExecuteChanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;

namespace ObraNex.MAT
{
    internal class InitViewModel : BindableBase
    {
        private readonly IMessageBoxService _messageBoxService;
        private ISettingsProvider _settingsProvider;


        private UserManagement _userManagement;
        private string _userName;
        private string _password;
        private string _repeatPassword;


        public InitViewModel(IMessageBoxService messageBoxService, string version)
        {
            _messageBoxService = messageBoxService;
            Version = version;

            LoginCommand = new DelegateCommand(OnLogin, CanLogin);
            CreateInitialUserCommand = new DelegateCommand(OnCreateInitialUser, CanCreateInitialUser);
            CancelCommand = new DelegateCommand(OnCancel);
            PasswordKeyDownCommand = new DelegateCommand<KeyEventArgs>(OnPasswordKeyDown);
            NeueDatenbankCommand = new DelegateCommand(OnNeueDatenbank);
        }

        public ISettingsProvider SettingsProvider
        {
            get => _settingsProvider;
            set
            {
                _settingsProvider = value;

                // Prefills the name remembered by the last successful sign-in, so the value
                // assigned must not be null.
                UserName = _settingsProvider.GetSettingsValue(nameof(UserName));
            }
        }

        public UserManagement UserManagement
        {
            get => _userManagement;
            set
            {
                // Both flags derive from this object, so the view must re-read them; with null
                // both return true.
                _userManagement = value;

                RaisePropertyChanged(nameof(ShowLogin));
                RaisePropertyChanged(nameof(ShowInitialUser));
            }
        }

        public bool IsCancelled { get; private set; }

        public string Version { get; }

        /// <summary>
        /// Login is shown until someone signs in, but only when login is enabled and a visible
        /// non-Administrator user exists; in every other case this stays true.
        /// </summary>
        public bool ShowLogin
        {
            get
            {
                if ((_userManagement?.IsLoginEnabled ?? false) &&
                    _userManagement.Users.Any(x => x.Role != UserRole.Administrator && !x.IsHidden))
                    return _userManagement.CurrentUser == null;

                return true;
            }
        }

        /// <summary>
        /// True when login is disabled or no visible Administrator user exists yet, so the first account
        /// can be created.
        /// </summary>
        public bool ShowInitialUser
        {
            get
            {
                if (_userManagement?.IsLoginEnabled ?? false)
                {
                    return !_userManagement.Users.Any(x => x.Role == UserRole.Administrator && !x.IsHidden);
                }
                else
                {
                    return true;
                }
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                // CanLogin and CanCreateInitialUser read only the user name, so only this setter
                // refreshes command availability; the password setters need not.
                SetValue(ref _userName, value);
                LoginCommand.RaiseCanExecuteChanged();
                CreateInitialUserCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                SetValue(ref _password, value);
            }
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set
            {
                SetValue(ref _repeatPassword, value);
            }
        }

        public DelegateCommand LoginCommand { get; }
        public DelegateCommand CreateInitialUserCommand { get; }
        public DelegateCommand CancelCommand { get; }
        public DelegateCommand<KeyEventArgs> PasswordKeyDownCommand { get; }

        public DelegateCommand NeueDatenbankCommand { get; }


        private void OnLogin()
        {
            // UserManagement must already be assigned, otherwise this dereference throws.
            if (_userManagement.Login(_userName, _password))
            {
                // After a successful Login, CurrentUser is set, which can turn ShowLogin false
                // when login is enabled and a visible non-Administrator exists.
                RaisePropertyChanged(nameof(ShowLogin));

                // Hidden accounts are not remembered, so the next start does not prefill their
                // name.
                if (!_userManagement.CurrentUser.IsHidden)
                {
                    _settingsProvider.SetSettingsValue(nameof(UserName), _userName);
                }
            }
            else
            {
                _messageBoxService.Show(Strings.InitScreen_LoginFailed_Message, Strings.InitScreen_LoginFailed_Caption,
                    MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private bool CanLogin()
        {
            return !string.IsNullOrWhiteSpace(_userName);
        }

        private void OnCreateInitialUser()
        {
            // A mismatched repeat, for example "abc" against "abd", and a failed CreateUser both
            // reach the same error message below.
            if (_password == _repeatPassword)
            {
                if (_userManagement.CreateUser(_userName, _password, UserRole.Administrator, isHidden: false))
                {
                    // The new Administrator is signed in straight away and the name is saved, then
                    // both flags are raised so the screen leaves the creation view.
                    var result = _userManagement.Login(_userName, _password);

                    _settingsProvider.SetSettingsValue(nameof(UserName), _userName);

                    RaisePropertyChanged(nameof(ShowInitialUser));
                    RaisePropertyChanged(nameof(ShowLogin));
                    return;
                }
            }

            MessageBoxResult messageBoxResult = _messageBoxService.Show(
                Strings.InitScreen_CreateUserFailed_Message, Strings.InitScreen_LoginFailed_Caption,
                MessageBoxButton.OK, MessageBoxImage.Stop);
        }

        private bool CanCreateInitialUser()
        {
            return !string.IsNullOrWhiteSpace(_userName);
        }

        private void OnCancel()
        {
            // Only records the cancellation; reading IsCancelled is up to whoever hosts this view
            // model.
            IsCancelled = true;
        }

        private void OnPasswordKeyDown(KeyEventArgs keyEventArgs)
        {
            // Enter in the password box signs in under the same guard the login button uses.
            if (keyEventArgs.Key == Key.Enter)
            {
                if (CanLogin())
                    OnLogin();
            }
        }

        private void OnNeueDatenbank()
        {
            var saveFile = new SaveFileDialogService
            {
                Filter = Strings.General_FileFilter_CyccessDatabase,
                AddExtension = true,
                CheckPathExists = true,
                DefaultExt = ".mdb"
            };

            if (!saveFile.ShowDialog())
            {
                return;
            }

            var dbFilename = saveFile.GetFullFileName();

            try
            {
                // The template is taken from the entry assembly's folder; if that location is
                // unavailable the empty fallback makes the name resolve against the current
                // directory. File.Copy without an overwrite flag throws when the target exists,
                // which lands in the catch.
                File.Copy(
                    Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty,
                        "MyData.mdb"), dbFilename);

                _messageBoxService.Show(string.Format(Strings.InitScreen_NewDatabaseCreated_Message, dbFilename),
                    Strings.InitScreen_NewDatabaseCreated_Caption,
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception exception)
            {
                // Failures are only logged, so the user sees no message when the copy fails.
                Log.Error(exception, "Couldn't copy template database to {dbFilename}", dbFilename);
            }
        }
    }
}
