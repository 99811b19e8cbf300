/*
 * Backs the dialog that registers a new athlete or edits an existing one, and can mark other
 * athletes to be merged into this one. The constructor builds the list of merge candidates and the
 * training goal choices. update() then copies the registration model's athlete data into the
 * backing fields. The bound properties keep gender mutually exclusive and derive a default user
 * name, and the IDataErrorInfo indexer checks each field as it is edited. Anlegen() repeats those
 * checks, asks for confirmation before a merge, writes the values back into the model, and creates
 * or updates the linked user account. Selecting a merge candidate locks that athlete in the
 * database, and deselecting it unlocks it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Microsoft.Win32;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using WPFLocalizeExtension.Extensions;

namespace ObraNex.MAT.ViewModels
{
    class AthletRegistrationViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Only reached through the MFactory property; Anlegen and UserNameIsValid read GlobalModel
        /// from it, so it must be set before either runs.
        /// </summary>
        private ModelFactory _mFactory;
        private GlobalModel _globalModelData;

        /// <summary>
        /// Source and target of the athlete data; update() reads from it and Anlegen() writes back
        /// into it.
        /// </summary>
        private AthletRegistrationModel _registrationModel;
        private AthletRegistrationView _view;

        private string _firstName;
        private string _lastName;

        private bool _sexFemaleChecked;
        private bool _sexMaleChecked;
        private DateTime _geburtsdatum;

        private ObservableCollection<GroupLine> _groupList;
        private GroupLine _selectedGroup;

        /// <summary>
        /// Null when the athlete has no photo of its own; Anlegen substitutes the shared
        /// placeholder image in that case.
        /// </summary>
        private BitmapImage _image;
        /// <summary>
        /// Tracks whether the photo is the placeholder, so a newly chosen photo is not treated as a
        /// default.
        /// </summary>
        private bool _isDefaultImage;

        private string _userName;
        private string _password;

        private bool _showMergePanel;

        /// <summary>
        /// A null userName means the athlete has no account yet, so the user name stays editable
        /// and follows the entered name. athletId is left out of the merge candidates so that an
        /// athlete cannot be merged into itself.
        /// </summary>
        public AthletRegistrationViewModel(
            string userName,
            IReadOnlyCollection<AthletPersonData> athletsList,
            Guid athletId,
            IDBMATInterface database,
            AthletTrainingDataModel athletTrainingDataModel,
            TrainingCommonDataModel trainingCommonData)
        {
            _userName = userName;
            IsUserNameEditable = userName == null;

            // Every candidate gets a reference to this same list, so each can clear the others'
            // selection. The list is still empty while the candidates are being built, and it is
            // filled by AddRange before any of them can be selected.
            var allUsers = new List<MergableAthleteViewModel>();
            allUsers.AddRange(athletsList
                .Where(x => x.AthleId != athletId)
                .Select(x => new MergableAthleteViewModel(x, allUsers, database))
                .OrderBy(x => x.Name));
            OtherUsers = allUsers;

            // The first entry has an empty ID and acts as a prompt. The validation for Ziel
            // rejects it, so the user has to pick a real goal.
            Ziele = trainingCommonData.ZielDefinitionDict
                .Select(x => new IdAndName(x.Key, x.Value.Name))
                .Prepend(new IdAndName(Guid.Empty, Strings.AthletRegistrationViewModel_ZielAuswählenHinweis))
                .ToArray();

            if (athletTrainingDataModel != null)
            {
                // Clamps the stored preference to 1..5. For example, 0 becomes 1, 7 becomes 5 and
                // 3 stays 3.
                _werteinheiten = Math.Max(1, Math.Min(5, athletTrainingDataModel.PreferenceSettings.BasisWertEinheiten));
                // If the saved goal is missing or no longer in the list, the prompt entry is
                // selected.
                _ziel = Ziele.FirstOrDefault(x => x.ID == athletTrainingDataModel.PreferenceSettings.Ziel?.ID) //Null-safe: leere Prefs
                    ?? Ziele.First();
            }
            else
            {
                // Without training data the defaults are one unit and the prompt entry, which
                // still has to be changed before validation passes.
                _werteinheiten = 1;
                _ziel = Ziele.First();
            }
        }

        private double _werteinheiten;
        public double Werteinheiten
        {
            get => _werteinheiten;
            set => SetValue(ref _werteinheiten, value);
        }

        public IReadOnlyCollection<IdAndName> Ziele { get; } //nur ein Ziel aus dieser Liste wählbar
        private IdAndName _ziel;
        public IdAndName Ziel
        {
            get => _ziel;
            set => SetValue(ref _ziel, value);
        }

        public IReadOnlyCollection<MergableAthleteViewModel> OtherUsers { get; set; }

        public bool IsUserNameEditable { get; }

        /// <summary>
        /// Hides the merge option when there is no other athlete.
        /// </summary>
        public bool CanMerge => OtherUsers.Any();
        /// <summary>
        /// Hiding the panel deselects every candidate. Each candidate's IsSelected setter unlocks
        /// the athletes that were selected, so nothing stays locked after the panel is closed.
        /// </summary>
        public bool ShowMergePanel
        {
            get => _showMergePanel;
            set
            {
                if (SetValue(ref _showMergePanel, value))
                {
                    if (!_showMergePanel)
                    {
                        foreach (var otherUser in OtherUsers)
                        {
                            otherUser.IsSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies GlobalModel into _globalModelData only when both the factory and its GlobalModel
        /// are non-null; otherwise the previous copy is kept.
        /// </summary>
        public ModelFactory MFactory
        {
            get { return _mFactory; }
            set
            {
                _mFactory = value;
                if ((_mFactory == null) || (_mFactory.GlobalModel == null))
                {
                    return;
                }

                _globalModelData = _mFactory.GlobalModel;
            }
        }

        private bool _isLocked;

        public AthletRegistrationModel RegistrationModel
        {
            get { return _registrationModel; }
            set { _registrationModel = value; }
        }

        public AthletRegistrationView View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        /// A real change to the first name rebuilds the default user name, but only while the user
        /// name is editable. Any user name typed by hand before that is overwritten.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (SetValue(ref _firstName, value))
                {
                    if (IsUserNameEditable)
                    {
                        UserName = string.Format(Strings.AthletRegistrationViewModel_Benutzername_Default, _firstName, _lastName);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the default user name from both name parts whenever the setter runs and the
        /// user name is editable.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set
            {
                SetValue(ref _lastName, value);
                if (IsUserNameEditable)
                {
                    UserName = string.Format(Strings.AthletRegistrationViewModel_Benutzername_Default, _firstName, _lastName);
                }
            }
        }

        public string UserName
        {
            get => _userName;
            set => SetValue(ref _userName, value);
        }

        public string Password
        {
            get => _password;
            set => SetValue(ref _password, value);
        }

        /// <summary>
        /// Setting one gender flag makes the other one its opposite whenever both would otherwise
        /// be equal. Example: both flags false, then setting this flag true leaves male false;
        /// setting it false again turns male true. Both names are raised because either flag may
        /// have changed.
        /// </summary>
        public bool SexFemaleChecked
        {
            get { return _sexFemaleChecked; }
            set
            {
                if (value != _sexFemaleChecked)
                {
                    _sexFemaleChecked = value;

                    // Only runs when the two flags would be equal. After this, the flags are
                    // always opposite.
                    if (_sexMaleChecked == _sexFemaleChecked)
                    {
                        _sexMaleChecked = _sexFemaleChecked == false;
                    }

                    RaisePropertyChanged("SexMaleChecked");
                    RaisePropertyChanged("SexFemaleChecked");
                }
            }
        }

        /// <summary>
        /// Mirror of SexFemaleChecked, with the same rule that the two flags end up opposite.
        /// </summary>
        public bool SexMaleChecked
        {
            get { return _sexMaleChecked; }
            set
            {
                if (value != _sexMaleChecked)
                {
                    _sexMaleChecked = value;

                    if (_sexMaleChecked == _sexFemaleChecked)
                    {
                        _sexFemaleChecked = _sexMaleChecked == false;
                    }

                    RaisePropertyChanged("SexMaleChecked");
                    RaisePropertyChanged("SexFemaleChecked");
                }
            }
        }

        public DateTime Geburtsdatum
        {
            get { return _geburtsdatum; }
            set
            {
                SetValue(ref _geburtsdatum, value);
            }
        }

        /// <summary>
        /// Created on first access so bindings never see null. The setter does not raise a change;
        /// update() announces it itself.
        /// </summary>
        public ObservableCollection<GroupLine> GroupList
        {
            get
            {
                if (_groupList == null)
                {
                    _groupList = new ObservableCollection<GroupLine>();
                }
                return _groupList;
            }
            set { _groupList = value; }

        }

        public GroupLine SelectedGroup
        {
            get { return _selectedGroup; }
            set
            {
                SetValue(ref _selectedGroup, value);
            }
        }

        public BitmapImage Image
        {
            get { return _image; }
            set
            {
                SetValue(ref _image, value);
            }
        }

        /// <summary>
        /// No object-level error; all checks are done per property in the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns null when the named property is valid and a localized message otherwise.
        /// Properties not listed here are always valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string sResult = null;

                if (columnName == "FirstName")
                {
                    if (string.IsNullOrEmpty(_firstName))
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_KeinVorname;
                    }
                }
                if (columnName == "LastName")
                {
                    if (string.IsNullOrEmpty(_lastName))
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_KeinNachname;
                    }
                }
                // An empty or blank user name is allowed, and no account is then created. Only a
                // non-blank name is checked against existing users.
                if (columnName == nameof(UserName))
                {
                    if (!string.IsNullOrWhiteSpace(_userName))
                    {
                        if (!UserNameIsValid)
                        {
                            sResult = Strings.AthletRegistrationViewModel_Error_BenutzernameUngültig;
                        }
                    }
                }
                // Both gender entries report the same error, so the two radio buttons are marked
                // together.
                if (columnName == "SexMaleChecked")
                {
                    if (!_sexFemaleChecked && !_sexMaleChecked || _sexFemaleChecked && _sexMaleChecked)
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_KeinGeschlecht;
                    }
                }
                if (columnName == "SexFemaleChecked")
                {
                    if (!_sexFemaleChecked && !_sexMaleChecked || _sexFemaleChecked && _sexMaleChecked)
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_KeinGeschlecht;
                    }
                }
                // The year-1900 check also catches an unset DateTime, whose year is 1. If both
                // checks fail, the second message replaces the first.
                if (columnName == "Geburtsdatum")
                {
                    if (_geburtsdatum.Year < 1900)
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_KeinGeburtsjahr;
                    }

                    // Allows dates up to one month ahead of now; anything later counts as too
                    // young.
                    if (_geburtsdatum > DateTime.Now.AddMonths(1))
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_ZuJung;
                    }
                }
                if (columnName == "SelectedGroup")
                {
                    if (_selectedGroup == null)
                    {
                        sResult = Strings.AthletRegistrationViewModel_Error_KeineGruppe;
                    }
                }

                // Also rejects the prompt entry, whose ID is Guid.Empty.
                if (columnName == nameof(Ziel))
                {
                    if (_ziel == null || _ziel.ID == Guid.Empty)
                        sResult = Strings.AthletRegistrationViewModel_Error_KeinZiel;
                }

                return sResult;
            }
        }

        /// <summary>
        /// Needs MFactory to be set before it is read, and in the editable case also
        /// RegistrationModel.
        /// </summary>
        private bool UserNameIsValid
        {
            get
            {
                // Names are compared exactly and case-sensitively. A name with no existing user is
                // accepted, because Anlegen then creates that user.
                var user = _mFactory.GlobalModel.UserManagement.Users.FirstOrDefault(x => x.Name == _userName);
                if (user != null)
                {
                    // An editable user name is accepted only if the user is unlinked or already
                    // belongs to this athlete, and only if the user has the Kunde role. This stops
                    // the dialog from taking over another athlete's account or a staff account.
                    if (IsUserNameEditable) //Diese UserAnlege-View wird immer mit dem Parameter userName=null aufgerufen, wenn der Nutzer noch nicht existiert und über die ggf neue Athletenseite angelegt werden soll.
                    {
                        return (user.PersonID == Guid.Empty || user.PersonID == _registrationModel.AthletData?.AthleId) //Darf leer sein, oder wenn neu. In diesem Fall übernehmen wir den Nutzer, wenn der Athlet gespeichert wird.
                            && user.Role == UserRole.Kunde; //muss ggf normaler Athlet sein, also hat null pw -> kein login möglich bzw. ein vorher gesetztes pw gemerkt
                    }
                    else
                    {
                        return true; //darf vorher u.U. existieren. Z.B. wurde gerade erst der Athlet angelegt (force login), wo die neu gesetztes pw bereits hinterlegt wurde.
                    }
                }
                else
                {
                    return true; //OK, wird angelegt
                }
            }
        }

        /// <summary>
        /// Closes the view without writing anything into the registration model.
        /// </summary>
        [Command]
        public void Abbruch()
        {
            if (_view != null)
            {
                _view.Close();
            }
        }

        /// <summary>
        /// Fills the dialog from the registration model: the athlete's data and the subgroups
        /// offered, each shown with its group.
        /// </summary>
        public void update()
        {
            // Without a model the dialog keeps its current values.
            if (_registrationModel == null)
                return;

            // Missing subgroups give an empty list. A subgroup whose group is not found is shown
            // by its own name only. The list is sorted by the displayed name.
            GroupList = new ObservableCollection<GroupLine>((_registrationModel.Subgroups ?? new MLDSubGroup[0])
                .Select(x => new GroupLine(_registrationModel.Groups?.FirstOrDefault(y => y.GroupID == x.GroupID), x))
                .OrderBy(x => x.Name));
            var person = _registrationModel.AthletData;
            if (person == null)
                return;

            // Writes the backing fields directly instead of using the setters. This keeps
            // FirstName/LastName from overwriting the user name and the gender setters from
            // forcing a choice; a single change notification follows below.
            _firstName = person.FirstName;
            _lastName = person.LastName;
            // GenderID 1 is male and 2 is female. A new athlete (empty AthleId) starts with
            // neither selected, so the user has to choose.
            _sexMaleChecked = person.AthleId != Guid.Empty && person.GenderID == 1;
            _sexFemaleChecked = person.AthleId != Guid.Empty && person.GenderID == 2;
            // A missing birthday keeps the previous value; the default DateTime then fails
            // validation.
            if (person.BirthDay.HasValue)
                _geburtsdatum = person.BirthDay.Value;
            // The placeholder photo is not kept as the dialog's image; Anlegen sets it again if no
            // photo was chosen.
            _image = person.IsDefaultImage ? null : person.Image;
            _isDefaultImage = person.IsDefaultImage;
            // Stays null if the athlete's subgroup is not among those offered, so a group must be
            // chosen.
            _selectedGroup = GroupList.FirstOrDefault(x => x.Id == person.SubGroupId);
            RaisePropertiesChanged(nameof(FirstName), nameof(LastName), nameof(SexMaleChecked), nameof(SexFemaleChecked), nameof(Geburtsdatum), nameof(Image), nameof(GroupList), nameof(SelectedGroup));
        }

        /// <summary>
        /// Set while accounts are being merged into this athlete; the dialog shows it read-only.
        /// </summary>
        public bool IsLocked
        {
            get => _isLocked;
            set => SetValue(ref _isLocked, value);
        }

        /// <summary>
        /// Checks all fields, asks for confirmation of any merge, copies the values into the
        /// model's athlete, updates the user account and closes the view. Any failed check or a
        /// cancelled confirmation returns with nothing written.
        /// </summary>
        [Command]
        public void Anlegen()
        {
            // Every failed check appends its message and a line break, so all problems are shown
            // in one message box.
            var sErrorMessage = string.Empty;

            if (string.IsNullOrEmpty(_firstName))
            {
                sErrorMessage = Strings.AthletRegistrationViewModel_Error_KeinVorname + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(_lastName))
            {
                sErrorMessage = sErrorMessage + Strings.AthletRegistrationViewModel_Error_KeinNachname + Environment.NewLine;
            }

            // Only the both-unchecked case is tested here, since the gender setters never leave
            // both checked.
            if (!_sexFemaleChecked && !_sexMaleChecked)
            {
                sErrorMessage = sErrorMessage + Strings.AthletRegistrationViewModel_Error_KeinGeschlecht + Environment.NewLine;
            }

            // Uses the same bounds as the indexer but with a single combined message.
            if (Geburtsdatum.Year < 1900 || Geburtsdatum > DateTime.Now.AddMonths(1))
            {
                sErrorMessage = sErrorMessage + Strings.AthletRegistrationViewModel_Error_GeburtsdatumUngültig + Environment.NewLine;
            }

            if (_selectedGroup == null)
            {
                sErrorMessage = sErrorMessage + Strings.AthletRegistrationViewModel_Error_KeineGruppe + Environment.NewLine;
            }

            if (!string.IsNullOrWhiteSpace(_userName) && !UserNameIsValid)
            {
                sErrorMessage = sErrorMessage + Strings.AthletRegistrationViewModel_Error_BenutzernameUngültig + Environment.NewLine;
            }

            if (sErrorMessage != string.Empty)
            {
                MessageBoxResult result = MessageBox.Show(sErrorMessage, Strings.AthletRegistrationViewModel_Error_Caption, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }

            // The merge itself is not done here. The selected candidates stay selected, and their
            // locks stay held, after the dialog closes.
            var mergeCount = OtherUsers.Count(x => x.IsSelected);
            // With several candidates, the confirmation lists their names separated by ", ".
            if (mergeCount > 1)
            {
                if (MessageBox.Show(
                    string.Format(Strings.AthletRegistrationViewModel_MehrereZusammenführen_Message, _firstName, _lastName, string.Join(", ", OtherUsers.Where(x => x.IsSelected).Select(x => x.Name))),
                    Strings.AthletRegistrationViewModel_Zusammenführen_Caption,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning) != MessageBoxResult.OK)
                {
                    return;
                }
            }
            else if (mergeCount == 1)
            {
                var mergedUser = OtherUsers.Single(x => x.IsSelected);
                if (MessageBox.Show(
                    string.Format(Strings.AthletRegistrationViewModel_EinenZusammenführen_Message, mergedUser.Name, _firstName, _lastName),
                    Strings.AthletRegistrationViewModel_Zusammenführen_Caption,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning) != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // Without a registration model nothing is saved and the view simply closes.
            if (_registrationModel != null)
            {
                // Creates the athlete object on first save and stores it in the model, so the
                // caller can read it afterwards.
                var person = _registrationModel.AthletData ??= new AthletPersonDataModel();

                person.FirstName = _firstName;
                person.LastName = _lastName;
                // Defaults to male with empty text before the checks below. If both flags were
                // set, the female branch runs last and wins.
                person.GenderID = 1;
                person.GenderText = "";

                if (_sexMaleChecked)
                {
                    person.GenderID = 1;
                    person.GenderText = Strings.General_Gender_Male;
                }
                if (_sexFemaleChecked)
                {
                    person.GenderID = 2;
                    person.GenderText = Strings.General_Gender_Female;
                }

                person.SubGroup = _selectedGroup.SubGroupName;
                person.SubGroupId = _selectedGroup.Id;

                // Reads the group from the data provider, not from GroupList. Single throws unless
                // exactly one subgroup with the selected ID exists there.
                var subGroup = _mFactory.GlobalModel.MATDataProvider.getSubGroups().Single(x => x.SubGroupId == _selectedGroup.Id);
                // A subgroup without a known group leaves the athlete with an empty group ID and
                // name.
                var group = _mFactory.GlobalModel.MATDataProvider.getGroups().FirstOrDefault(x => x.GroupID == subGroup.GroupID);
                if (group != null)
                {
                    person.GroupId = group.GroupID;
                    person.Group = group.Name;
                }
                else
                {
                    person.GroupId = Guid.Empty;
                    person.Group = string.Empty;
                }

                person.BirthDay = _geburtsdatum;

                person.Image = _image;
                person.IsDefaultImage = _isDefaultImage;

                // Always stores some image: the application resource "PhotoNotAvailable" is used
                // and marked as default when no photo was chosen.
                if (person.Image == null)
                {
                    person.Image = Application.Current.FindResource("PhotoNotAvailable") as BitmapImage;
                    person.IsDefaultImage = true;
                }

                // Only a new athlete gets an ID, a join date and an empty test history. An
                // existing athlete keeps its ID and statistics.
                if (person.AthleId == Guid.Empty)
                {
                    person.LastDate = DateTime.Today;
                    person.LastTestDate = string.Empty;
                    person.NrTests = 0;
                    person.NrTestsText = Strings.AthletPersonDataModel_NoTestsTestCount;

                    person.AthleId = Guid.NewGuid();
                    person.Gruppenbeitritt = DateTime.Now.Date;
                }

                // Marks the model as changed so the caller knows the dialog was confirmed.
                _registrationModel.DataModified = true;

                // A blank user name skips account handling, so the athlete is saved without a
                // login.
                if (!string.IsNullOrWhiteSpace(_userName))
                {
                    var existingUser = _mFactory.GlobalModel.UserManagement.Users.FirstOrDefault(x => x.Name == _userName);
                    // A new account is created with the Kunde role and linked to the athlete's ID,
                    // which was assigned just above for a new athlete.
                    if (existingUser == null)
                    {
                        var userId = _mFactory.GlobalModel.MATDataProvider.CreateUser(_userName, _password, UserRole.Kunde, true, person.AthleId, null, null);
                    }
                    else
                    {
                        // An existing account is linked to this athlete and gets the entered
                        // password, which may be null.
                        _mFactory.GlobalModel.MATDataProvider.UpdateUser(existingUser.ID, existingUser.Name, _password, person.AthleId);
                        var loginUser = _mFactory.GlobalModel.UserManagement.CurrentUser;
                        if (loginUser != null)
                        {
                            // If the edited account is the one logged in and a password was given,
                            // it logs in again with the new password; the result is not used.
                            if (loginUser.ID == existingUser.ID && _password != null)
                            {
                                var ok = _mFactory.GlobalModel.UserManagement.Login(existingUser.Name, _password);
                            }
                        }
                    }
                }
            }
               
            if (_view != null)
            {
                _view.Close();
            }
        }

        /// <summary>
        /// Lets the user pick a photo file and loads it through the registration model.
        /// </summary>
        [Command]
        public void Bild()
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = Strings.AthletRegistrationViewModel_BildDialog_Titel,
                Filter = Strings.General_FileFilter_Athletenfoto,
            };
            // The dialog is modal; cancelling it leaves the current image unchanged.
            var dialogResult = openFileDialog.ShowDialog();
            if (openFileDialog == null || dialogResult != true)
            {
                return;
            }

            var filename = openFileDialog.FileName;

            // Without a registration model the chosen file is ignored.
            if (_registrationModel != null)
            {
                Image = _registrationModel.LoadImage(filename);
                // If the model returns no image, the photo counts as default and Anlegen
                // substitutes the placeholder.
                _isDefaultImage = _image == null;
            }
        }

        /// <summary>
        /// One entry in the subgroup list: Id is the subgroup's ID, Name is the text shown, and
        /// SubGroupName is what Anlegen stores on the athlete.
        /// </summary>
        public class GroupLine
        {
            public GroupLine(MLDGroup group, MLDSubGroup subGroup)
            {
                Id = subGroup.SubGroupId;
                // Example: group "A" with subgroup "B" is shown as "A - B"; without a group just
                // "B".
                Name = group != null
                    ? group.Name + @" - " + subGroup.Name
                    : subGroup.Name;
                SubGroupName = subGroup.Name;
            }

            public Guid Id { get; }
            public string Name { get; }
            public string SubGroupName { get; }
        }
    }

    /// <summary>
    /// One athlete offered for merging. At most one can be selected at a time, and a selected
    /// athlete holds a database lock until it is deselected.
    /// </summary>
    class MergableAthleteViewModel : BindableBase
    {
        /// <summary>
        /// The list shared by all candidates, used to clear the others when this one is selected.
        /// </summary>
        private readonly IReadOnlyCollection<MergableAthleteViewModel> _allUsers;
        private readonly IDBMATInterface _database;
        /// <summary>
        /// Only chooses between the two wordings of the second sentence of the "already open"
        /// message.
        /// </summary>
        private readonly bool _isFemale;
        public MergableAthleteViewModel(AthletPersonData data, IReadOnlyCollection<MergableAthleteViewModel> allUsers, IDBMATInterface database)
        {
            _allUsers = allUsers;
            _database = database;

            Name = string.Format(Strings.AthletRegistrationViewModel_AndererAthlet_Format, data.FirstName, data.LastName);
            ID = data.AthleId;
            _isFemale = data.GenderID == 2;
        }

        public string Name { get; }
        public Guid ID { get; }

        private bool _isSelected;
        /// <summary>
        /// Selecting first locks the athlete and gives up if another machine holds the lock.
        /// Deselecting unlocks it. Selecting one deselects all the others, which unlocks them in
        /// turn.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value && !_isSelected)
                {
                    // Returns the machine name holding the lock. The lock counts as acquired only
                    // if it is this machine; a null name means the holder is unknown.
                    var lockedByName = _database.TryLockAthlete(ID);
                    if (lockedByName != Environment.MachineName)
                    {
                        MessageBox.Show(
                            (lockedByName == null
                                ? string.Format(Strings.AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt, Name)
                                : string.Format(Strings.AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt, Name, lockedByName))
                            + Environment.NewLine
                            + (_isFemale ? Strings.AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz2_Weiblich : Strings.AthletRegistrationViewModel_AthletBereitsGeöffnet_Message_Satz2_Männlich),
                            Strings.AthletRegistrationViewModel_AthletBereitsGeöffnet_Caption,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        // Returns before SetValue, so the checkbox stays unchecked and the view is
                        // not told of a change.
                        return;
                    }
                }
                // Only a real change from selected to unselected releases the lock, so repeated
                // false assignments do not unlock twice.
                if (!value && _isSelected)
                {
                    _database.UnlockAthlete(ID);
                }

                //Sofern die Ausgangssituation auf etwas anderes gesetzt war, würde sonst beim initialen Setzen in alle anderen per foreach geschrieben werden, was unerwünschtes Verhalten ist.
                if (SetValue(ref _isSelected, value) && value)
                {
                    //Wenn dieser hier ausgewählt wurde, dann den Rest nun dezelektieren
                    foreach (var unSelect in _allUsers.Except(new [] { this }))
                    {
                        // Setting false on the others never reaches this loop again, because the
                        // loop only runs when the value is true, so there is no recursion.
                        unSelect.IsSelected = false;
                    }
                }
            }
        }
    }
}
