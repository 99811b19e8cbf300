/*
 * Holds the input for a user that does not yet exist in the database and creates that user when
 * Save is called. The Role setter asks the LinkableItemCreationService for a fresh set of linkable
 * items for the chosen role. The LinkableItems setter moves the PropertyChanged subscriptions from
 * the old items to the new ones, so linking a person can fill in the name. Save writes the user
 * once and then, for roles other than Kunde, saves each item's links under the new user ID.
 */
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ObraNex.MAT.ViewModels
{
    internal class NewUserViewModel : BindableBase, IUserViewModel
    {
        private readonly IDBMATInterface _database;
        private readonly LinkableItemCreationService _linkableItemCreationService;
        private string _name;
        private string _password;
        private UserRole _role;
        private IReadOnlyList<ILinkableItemViewModel> _linkableItems;
        /// <summary>
        /// Set when Save has created the user, so a later SaveCommand run does not create it a
        /// second time.
        /// </summary>
        private bool _created;

        public NewUserViewModel(string name, IDBMATInterface database, LinkableItemCreationService linkableItemCreationService)
        {
            _name = name;
            _database = database;
            _linkableItemCreationService = linkableItemCreationService;
            // Goes through the property rather than the field so that linkable items are built. If
            // the first role equals the default in _role, SetValue reports no change, but the
            // LinkableItems == null check still forces creation.
            Role = Roles.First();
        }

        public void Delete()
        {
            
        }

        public bool Save()
        {
            // A user that an earlier save of the dialog created is not created again.
            if (_created)
                return true;
            // A duplicate name is logged and the user is not created, which Save reports, so the
            // dialog stays open with the input.
            if(_database.GetUsers().Any(x => x.Name == _name))
            {
                Serilog.Log.Warning(Strings.UserViewModel_PersonalBereitsEingelogt_Message_Ausgabe, _name);
                return false;
            }
            // A Kunde user stores one linked person as its person ID, the first linked item or
            // Guid.Empty; other roles store their links as separate items.
            if(_role == UserRole.Kunde)
            {
                _database.CreateUser(_name, _password, _role, false, _linkableItems.FirstOrDefault(x => x.IsLinked)?.ID ?? Guid.Empty, null, null);
            }
            else
            {
                var userId = _database.CreateUser(_name, _password, _role, false, Guid.Empty, null, null);
                // Links are only saved when CreateUser returned a real ID.
                if (userId != Guid.Empty)
                {
                    foreach (var item in _linkableItems)
                    {
                        item.Save(userId, _database);
                    }
                }
            }
            // The assignment yields true, so this marks the user as created and reports success in
            // one step.
            return _created = true;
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

        public IReadOnlyList<ILinkableItemViewModel> LinkableItems
        {
            get => _linkableItems;
            // Handlers are removed from the old items before the swap, so discarded items no
            // longer change this user's name.
            private set
            {
                if (_linkableItems != null)
                {
                    foreach (var item in _linkableItems)
                    {
                        item.PropertyChanged -= OnLinkableItemPropertyChanged;
                    }
                }
                SetValue(ref _linkableItems, value);
                if (_linkableItems != null)
                {
                    foreach (var item in _linkableItems)
                    {
                        item.PropertyChanged += OnLinkableItemPropertyChanged;
                    }
                }
            }
        }

        private void OnLinkableItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matched by literal property name; other property changes are ignored.
            if (e.PropertyName == "IsLinked")
            {
                var lsender = sender as ILinkableItemViewModel;
                if (lsender != null)
                {
                    // Linking a person to a Kunde user takes that person's name as the user
                    // name.
                    if (lsender.IsLinked && _role == UserRole.Kunde)
                    {
                        // Only linking renames the user; unlinking leaves the name as it is.
                        Name = lsender.Name;
                    }
                }
            }
        }
        public string Role
        {
            get => _role.ToString();
            set
            {
                // A string that is not a UserRole name is ignored and the role stays unchanged.
                if (Enum.TryParse(value, out UserRole role))
                {
                    // Items are rebuilt with a null user when the role actually changed or none
                    // exist yet, so switching roles discards earlier link choices.
                    if (SetValue(ref _role, role) || LinkableItems == null)
                    {
                        LinkableItems = _linkableItemCreationService.CreateLinkableItems(_role, null);
                    }
                }
            }
        }
        /// <summary>
        /// Enum names in declaration order, built into a new array on each read.
        /// </summary>
        public IReadOnlyList<string> Roles => Enum.GetValues(typeof(UserRole)).Cast<UserRole>().Select(x => x.ToString()).ToArray();
    }
}
