/*
 * Backs the user-management dialog. It lists the other visible users and offers commands to
 * create, delete, cancel, disable login and save. Deletions are only collected until SaveCommand
 * runs. After an optional confirmation, SaveCommand changes the current user's password if one is
 * entered, deletes the collected users and saves every listed user. The dialog closes only when
 * all saves succeed.
 */
using DevExpress.Mvvm;
using MAT;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    internal class UserManagementViewModel : BindableBase
    {
        /// <summary>
        /// Users removed by DeleteUserCommand; their Delete runs only inside SaveCommand.
        /// </summary>
        private readonly List<IUserViewModel> _deletedUsers = new List<IUserViewModel>();
        private IUserViewModel _selectedUser;
        private string _oldPassword;
        private string _newPassword;
        private string _repeatNewPassword;

        public UserManagementViewModel(UserManagement userManagement, IDBMATInterface database, IMessageBoxService messageBoxService)
        {
            var linkableItemCreationService = new LinkableItemCreationService(database);
            // Hidden users and the logged-in user, matched by name, are left out, so the current
            // user is changed only through the password fields.
            Users = new ObservableCollection<IUserViewModel>(userManagement.Users.Where(x => !x.IsHidden && (x.Name != userManagement.CurrentUser.Name)).Select(x => new UserViewModel(x, database, linkableItemCreationService)));
            CreateUserCommand = new DelegateCommand(() =>
            {
                // Tries the default name format with 1, 2, 3 and so on, and takes the first one
                // that no listed user has. For example, if the names for 1 and 2 exist, the new
                // user gets the name for 3. First throws if every number in the range is taken.
                var newUserName = Enumerable.Range(0x1, 0x186a0).Select(x => string.Format(Strings.UserManagementViewModel_Benutzername_Default, x)).First(x => !Users.Any(y => y.Name == x));
                var newUserViewModel = new NewUserViewModel(newUserName, database, linkableItemCreationService);
                Users.Add(newUserViewModel);
                // Selecting the new user shows it for editing straight away.
                SelectedUser = newUserViewModel;
            });
            DeleteUserCommand = new DelegateCommand<IUserViewModel>(x =>
            {
                var itemFound = Users.Remove(x);
                _deletedUsers.Add(x);
            });
            CancelCommand= new DelegateCommand<IClosable>(x => x.Close());
            DisableUserManagementCommand = new DelegateCommand<IClosable>(x =>
            {
                // Turns login off and closes the dialog without saving pending edits.
                userManagement.IsLoginEnabled = false;
                x.Close();
                MessageBoxResult result = messageBoxService.Show(Strings.UserManagementViewModel_UserManagementDisabled_Message, Strings.UserManagementViewModel_UserManagementDisabled_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
            });
            SaveCommand = new DelegateCommand<IClosable>(x =>
            {
                if(_deletedUsers.Any())
                {
                    // Answering No stops the whole save, so nothing is deleted or written.
                    if(MessageBox.Show(Strings.UserManagementViewModel_ConfirmDelete_Message, Strings.UserManagementViewModel_ConfirmDelete_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                // The password changes only when a new password is set, the old password checks
                // out and the repeat matches. Otherwise it is skipped and the rest of the save
                // still runs. Logging in again keeps the session on the new password.
                if (_newPassword != null)
                {
                    var currentUser = userManagement.CurrentUser;
                    if (currentUser.CheckPassword(_oldPassword))
                    {
                        if (_newPassword == _repeatNewPassword)
                        {
                            database.UpdateUser(currentUser.ID, currentUser.Name, _newPassword, currentUser.PersonID);
                            userManagement.Login(currentUser.Name, _newPassword);
                        }
                    }
                }
                // Deleting first frees those names in the database before the duplicate-name
                // checks in each Save.
                foreach (var user in _deletedUsers)
                {
                    user.Delete();
                }
                // A user that could not be saved keeps the dialog open with its input.
                var allSaved = true;
                foreach (var user in Users)
                {
                    // Uses &= rather than && so that every user is still saved after an earlier
                    // one fails.
                    allSaved &= user.Save();
                }
                if (allSaved)
                    x.Close();
            });
        }

        public ObservableCollection<IUserViewModel> Users
        {
            get;
        }

        public IUserViewModel SelectedUser
        {
            get => _selectedUser;
            set => SetValue(ref _selectedUser, value);
        }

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

        public DelegateCommand CreateUserCommand
        {
            get;
        }

        public DelegateCommand<IUserViewModel> DeleteUserCommand
        {
            get;
        }

        public DelegateCommand<IClosable> CancelCommand
        {
            get;
        }

        public DelegateCommand<IClosable> DisableUserManagementCommand
        {
            get;
        }

        public DelegateCommand<IClosable> SaveCommand
        {
            get;
        }
    }
}
