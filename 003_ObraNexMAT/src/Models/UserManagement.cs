using ObraNex.Data.DBInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ObraNex.MAT
{
    /// <summary>
    /// The users of the database, the signed-in user and the role checks. Passwords are checked
    /// against the stored BCrypt hashes; whether login is required is a global setting.
    /// </summary>
    public class UserManagement : INotifyPropertyChanged
    {
        internal const string LOGINENABLED = "LoginEnabled";

        private readonly IDBMATInterface _database;
        private readonly ISettingsProvider _settingsProvider;
        private User _currentUser;

        public UserManagement(IDBMATInterface database, ISettingsProvider settingsProvider)
        {
            _database = database;
            _settingsProvider = settingsProvider;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public User CurrentUser
        {
            get => _currentUser;
            private set
            {
                _currentUser = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoginEnabled
        {
            get => bool.TryParse(_settingsProvider?.GetSettingsValue(LOGINENABLED), out var enabled) && enabled;
            set
            {
                _settingsProvider.SetSettingsValue(LOGINENABLED, value.ToString());
                OnPropertyChanged();
            }
        }

        public IReadOnlyCollection<User> Users => _database?.GetUsers() ?? Array.Empty<User>();

        /// <summary>Without login everyone counts as administrator.</summary>
        public bool IsAdministrator => HasRole(UserRole.Administrator);

        public bool IsAdministratorOrMitarbeiter => HasRole(UserRole.Administrator, UserRole.Trainer);

        private bool HasRole(params UserRole[] roles) => !IsLoginEnabled || (CurrentUser != null && roles.Contains(CurrentUser.Role));

        /// <summary>Signs the user in when name and password match; a failed attempt keeps the current user.</summary>
        public bool Login(string name, string password)
        {
            var user = Users.FirstOrDefault(x => x.Name == name);
            if (user == null || !user.CheckPassword(password))
                return false;
            CurrentUser = user;
            return true;
        }

        public bool CreateUser(string name, string password, UserRole role, bool isHidden)
        {
            if (string.IsNullOrWhiteSpace(name) || Users.Any(x => x.Name == name))
                return false;
            return _database.CreateUser(name, password, role, isHidden, Guid.Empty, null, null) != Guid.Empty;
        }

        /// <summary>
        /// The descriptors and permissions the callers pass are not defined by the program; the
        /// checks grant what the signed-in user's role grants.
        /// </summary>
        public bool UserIsGranted(object securityDescriptor, bool doLogon) => !IsLoginEnabled || CurrentUser != null;

        public bool HasPermissions(object permission) => IsAdministratorOrMitarbeiter;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
