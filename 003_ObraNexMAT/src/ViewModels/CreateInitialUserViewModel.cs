/*
 * Collects the name and password for a first account, creates it with the Administrator role, logs
 * it in and stores the name in the settings. LoginCommand runs this and closes the dialog, while
 * KillCommand shuts the whole application down instead.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Services;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    internal class CreateInitialUserViewModel : BindableBase
    {
        readonly IMessageBoxService _messageBoxService;
        readonly ISettingsProvider _settingsProvider;
        readonly UserManagement _userManagement;

        public CreateInitialUserViewModel(IMessageBoxService messageBoxService, ISettingsProvider settingsProvider, UserManagement userManagement)
        {
            _messageBoxService = messageBoxService;
            _settingsProvider = settingsProvider;
            _userManagement = userManagement;
            // CanLogin only requires a non-blank user name, so only the UserName setter
            // re-evaluates it; the password check happens when the command runs.
            LoginCommand = new DelegateCommand<IClosable>(OnLogin, CanLogin);
            // Shutdown ends the application rather than only closing this dialog.
            KillCommand = new DelegateCommand(() => Application.Current.Shutdown());
        }

        public string UserName
        {
            get => _userName;
            set
            {
                SetValue(ref _userName, value);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get => _password;
            set => SetValue(ref _password, value);
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set => SetValue(ref _repeatPassword, value);
        }

        string _userName;
        string _password;
        string _repeatPassword;

        public DelegateCommand<IClosable> LoginCommand { get; }

        public DelegateCommand KillCommand { get; }

        void OnLogin(IClosable dialog)
        {
            // Passwords are compared with ordinal, case-sensitive string equality. A mismatch
            // shows the same error as a failed CreateUser and keeps the dialog open.
            if (_password == _repeatPassword)
            {
                // The first account gets the Administrator role (all rights),
                // so it can administer further users.
                var erfolg = _userManagement.CreateUser(_userName, _password, UserRole.Administrator, true);
                if (erfolg)
                {
                    var login = _userManagement.Login(_userName, _password);
                    // The name is stored under the CurrentUserName key before the dialog closes.
                    _settingsProvider.SetSettingsValue("CurrentUserName", _userName);
                    dialog.Close();
                }
                else
                {
                    _messageBoxService.Show(Strings.CreateInitialUserViewModel_Error_Message, Strings.CreateInitialUserViewModel_Error_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                _messageBoxService.Show(Strings.CreateInitialUserViewModel_Error_Message, Strings.CreateInitialUserViewModel_Error_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        bool CanLogin(IClosable dialog)
        {
            return !string.IsNullOrWhiteSpace(_userName);
        }

    }
}
