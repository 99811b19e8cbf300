/*
 * Handles the login dialog: the user name enables LoginCommand, and OnLogin checks the credentials
 * through UserManagement. On success the dialog closes and the user name is stored in the settings
 * unless the logged-in user is hidden; on failure an error box is shown and the dialog stays open.
 * KillCommand shuts down the whole application instead.
 */
using System.Windows;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    internal class LoginViewModel : BindableBase
    {
        private readonly IMessageBoxService _messageBoxService;
        private readonly ISettingsProvider _settingsProvider;
        private readonly UserManagement _userManagement;
        private string _userName;
        private string _password;

        public LoginViewModel(IMessageBoxService messageBoxService, ISettingsProvider settingsProvider, UserManagement userManagement)
        {
            _messageBoxService = messageBoxService;
            _settingsProvider = settingsProvider;
            _userManagement = userManagement;
            LoginCommand = new DelegateCommand<IClosable>(OnLogin, CanLogin);
            KillCommand = new DelegateCommand(() => Application.Current.Shutdown());
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            // The cancel button is only offered when the model is built without a settings
            // provider.
            ShowAbbrechen = settingsProvider == null;
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                SetValue(ref _userName, value);
                // CanLogin depends on the user name only, so Password does not refresh the
                // command.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _password; }
            set { SetValue(ref _password, value); }
        }

        public bool ShowAbbrechen { get; }

        public DelegateCommand<IClosable> LoginCommand { get; }
        public DelegateCommand KillCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        private void OnLogin(IClosable dialog)
        {
            if (_userManagement.Login(_userName, _password)) 
            {
                // Hidden users are logged in but not remembered; a null settings provider skips
                // storing altogether.
                if (!_userManagement.CurrentUser.IsHidden)
                {
                    _settingsProvider?.SetSettingsValue("UserName", _userName);
                }
                dialog.Close();
            }
            else
            {
                // The dialog stays open so the user can correct the credentials.
                _messageBoxService.Show(Strings.InitScreen_LoginFailed_Message, Strings.InitScreen_LoginFailed_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private bool CanLogin(IClosable dialog)
        {
            // A blank password is allowed; only the user name must contain non-whitespace text.
            return string.IsNullOrWhiteSpace(_userName) == false;
        }
    }
}
