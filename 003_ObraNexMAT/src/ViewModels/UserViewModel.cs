using DevExpress.Mvvm;
using MAT;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// An existing user; the role is fixed and only name, password and links can change.
    /// </summary>
    internal class UserViewModel : BindableBase, IUserViewModel
    {
        private readonly UserRole _role;
        private readonly Guid _id;
        private readonly IDBMATInterface _database;
        private string _password;
        private string _name;

        public UserViewModel(User user, IDBMATInterface database, LinkableItemCreationService linkableItemCreationService)
        {
            _database = database;
            _name = user.Name;
            _id = user.ID;
            _role = user.Role;
            LinkableItems = linkableItemCreationService.CreateLinkableItems(user.Role, user);
        }
        public void Delete()
        {
            _database.DeleteUser(_id);
        }

        public bool Save()
        {
            // A name held by another user ID is logged and this user is not saved, which Save
            // reports; keeping its own name is allowed.
            if (_database.GetUsers().Any(x => x.Name == _name && (x.ID != _id)))
            {
                Serilog.Log.Warning(Strings.UserViewModel_NameBereitsVergeben_Message_Ausgabe, _name, _id);
                return false;
            }
            // Only Kunde users store a person ID; other roles always write Guid.Empty and save
            // their links per item.
            _database.UpdateUser(_id, _name, _password, _role == UserRole.Kunde ? LinkableItems.FirstOrDefault(x => x.IsLinked)?.ID ?? Guid.Empty : Guid.Empty);
            if (_role != UserRole.Kunde)
            {
                foreach (var item in LinkableItems)
                {
                    item.Save(_id, _database);
                }
            }
            return true;
        }

        public string Name
        {
            get => _name;
            set => SetValue(ref _name, value);
        }

        public string Password
        {
            get => _password; 
            set => SetValue(ref _password, value);
        }

        public string Role => _role.ToString();

        public IReadOnlyList<ILinkableItemViewModel> LinkableItems { get; }
    }
}
