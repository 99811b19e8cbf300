/*
 * View model for a password-change dialog: the view binds three password fields and passes its
 * closable window to two commands. Save checks the old password against the logged-in user, then
 * requires the new password and its repeat to match. Only then does it write the new password to
 * the database, log the same user in again with it, and close the window. Either mismatch shows a
 * warning box and leaves the dialog open, while Cancel simply closes it.
 */
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// represents the passwort change anzeige view, has all changing data and a clou
    /// </summary>
    class ChangePasswordViewModel: BindableBase
    {
        private string _oldPassword;
        private string _newPassword;
        private string _repeatNewPassword;
        
        public ChangePasswordViewModel(UserManagement userManagement, IDBMATInterface database, IMessageBoxService messageBoxService)
        {
            // Cancel writes nothing, so the typed values are dropped along with the dialog.
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            SaveCommand = new DelegateCommand<IClosable>(x =>
            {
                var currentUser = userManagement.CurrentUser;

                // The old password is checked first; if it fails, control falls to the block below
                // and the new passwords are never compared.
                if (currentUser.CheckPassword(_oldPassword))
                {
                    // Plain string equality: two untouched fields are both null, compare equal,
                    // and go on to the update.
                    if (_newPassword == _repeatNewPassword)
                    {
                        // Only the password changes; ID, name and person ID are passed back
                        // unchanged from the current user.
                        database.UpdateUser(currentUser.ID, currentUser.Name, _newPassword, currentUser.PersonID);
                        // Logs the same user in again with the new password right after the
                        // database update.
                        bool userLoginResult = userManagement.Login(currentUser.Name, _newPassword);
                        x.Close();
                        return;
                    }

                    var msg = Strings.ChangePasswordViewModel_Error_NewPasswordsMismatch_Message;
                    var caption = Strings.ChangePasswordViewModel_Error_Caption;
                    var result = messageBoxService.Show(msg, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                    // Returning without closing keeps the dialog open so the entries can be
                    // corrected.
                    return;
                }

                {
                    // Reached only when CheckPassword rejected the old password.
                    var msg = Strings.ChangePasswordViewModel_Error_OldPasswordMismatch_Message;
                    var caption = Strings.ChangePasswordViewModel_Error_Caption;
                    var result = messageBoxService.Show(msg, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            });
        }

        /// <summary>
        /// SetValue stores the value and raises change notification for the binding.
        /// </summary>
        public string OldPassword
        {
            get => _oldPassword;
            set => SetValue(ref _oldPassword, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            set => SetValue(ref _newPassword, value);
        }

        public string RepeatNewPassword
        {
            get => _repeatNewPassword;
            set => SetValue(ref _repeatNewPassword, value);
        }

        public DelegateCommand<IClosable> CancelCommand { get; }
        public DelegateCommand<IClosable> SaveCommand { get; }
    }
}
