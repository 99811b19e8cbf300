/*
 * Decides whether login may be switched on. Administrators that are not hidden are counted once;
 * if there are none, enabling needs no password, otherwise the entered password must match any one
 * of them. On success it sets IsLoginEnabled, closes the dialog and shows a confirmation; on
 * failure it shows an error and leaves the dialog open.
 */
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    class EnableLoginViewModel : BindableBase
    {
        private string _password;

        public EnableLoginViewModel(UserManagement userManagement, IMessageBoxService messageBoxService)
        {
            // Hidden administrators are left out; the count is fixed at construction and also
            // feeds PasswordHint.
            AdminCount = userManagement.Users
                .Count(x => x.Role == UserRole.Administrator && x.IsHidden == false);
            NoAdmin = AdminCount == 0;
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            EnableLoginCommand = new DelegateCommand<IClosable>(x =>
            {
                // NoAdmin short-circuits the check, so no password is compared when no visible
                // administrator exists.
                if ( NoAdmin || userManagement.Users.Any(y => y.IsHidden == false && y.Role == UserRole.Administrator && y.CheckPassword(_password)) )
                {
                    userManagement.IsLoginEnabled = true;
                    x.Close();
                    messageBoxService.Show(Strings.EnableLoginViewModel_Ok_Message, Strings.EnableLoginViewModel_Ok_Caption,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                else
                    messageBoxService.Show(Strings.EnableLoginViewModel_Failed_Message, Strings.EnableLoginViewModel_Failed_Caption,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }, x => NoAdmin || !string.IsNullOrEmpty(_password));
        }

        public DelegateCommand<IClosable> CancelCommand { get; }

        public DelegateCommand<IClosable> EnableLoginCommand { get; }

        public bool NoAdmin { get; }

        public int AdminCount { get; }

        public string PasswordHint => string.Format(Strings.EnableLoginViewModel_PasswordHint, AdminCount);

        public string Password
        {
            get => _password;
            set
            {
                // The command is only re-queried when the password actually changes, which enables
                // the button once it is non-empty.
                if (SetValue(ref _password, value))
                    EnableLoginCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
