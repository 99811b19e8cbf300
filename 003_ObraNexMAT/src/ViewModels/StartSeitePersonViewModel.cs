/*
 * Builds start-page display data for one athlete and a lazily loaded goal and value-unit text. The
 * constructor copies person fields, resolves a group label, and collects responsible user names
 * from person, subgroup and group links. The goal and value-unit getters return empty text until
 * the athlete's preference settings have been loaded through the model factory on the UI
 * dispatcher. They are then updated through change notifications.
 */
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using MAT;

namespace ObraNex.MAT.ViewModels
{
    public class StartSeitePersonViewModel : BindableBase
    {
        private readonly ModelFactory _mFactory;
        private bool _isSelected;
        private string _ziel;
        private string _werteinheiten;
        private AthletPreferenceSettings _settings;

        /// <summary>
        /// All lookups are passed in prepared by the caller, so building many rows does no
        /// per-person queries. The placeholders set first stay in place whenever a lookup below
        /// fails.
        /// </summary>
        public StartSeitePersonViewModel(AthletPersonData person, 
            IReadOnlyDictionary<Guid, MLDGroup> alleGruppen,
            IReadOnlyDictionary<Guid, MLDSubGroup> alleSubgruppen,
            IReadOnlyCollection<(Guid GroupID, Guid UserID)> allGroupLinks,
            IReadOnlyCollection<(Guid SubGroupID, Guid UserID)> allSubGroupLinks,
            IReadOnlyCollection<(Guid PersonID, Guid UserID)> allPersonLinks,
            IReadOnlyDictionary<Guid, User> allUsers,
            ModelFactory mFactory)
        {
            Gruppe = Strings.StartSeitePersonViewModel_Gruppe_Unknown; 
            LetzterTest = Strings.StartSeitePersonViewModel_NoTest;
            // Default owner list: one looked-up-length array holding the "no trainer" text, used
            // when no link names any user.
            var keinTrainer = new string[OutlineSettings.SelectWindow(25164)];
            keinTrainer[OutlineSettings.SelectWindow(25168)] = Strings.StartSeitePersonViewModel_NoTrainer;
            Besitzer = keinTrainer;
            _mFactory = mFactory;
            ID = person.AthleId;
            SubGroupID = person.SubGroupID;

            Name = string.Format(Strings.StartSeitePersonViewModel_Name, person.LastName, person.FirstName);
            Bild = person.Image;
            Vorname = person.FirstName.ToUpper();
            Nachname = person.LastName.ToUpper();
            if (person.GenderID == OutlineSettings.SelectWindow(25172)) Geschlecht = Strings.General_Gender_Male;
            else if (person.GenderID == OutlineSettings.SelectWindow(25176)) Geschlecht = Strings.General_Gender_Female;
            else Geschlecht = Strings.General_Gender_Unknown;
            if (person.BirthDay.HasValue) Geburtstag = person.BirthDay.Value.ToShortDateString(); else Geburtstag = Strings.StartSeitePersonViewModel_Birthday_Unknown;

            if (person.LastDate.HasValue) LetzterTest = person.LastDate.Value.ToShortDateString();

            // User IDs accumulate in link order: direct person links first, then subgroup links,
            // then links of the subgroup's parent group. Duplicates are removed only later.
            var test = allPersonLinks.Where(x => x.PersonID == ID).Select(x => x.UserID).ToList();
            if (alleSubgruppen.TryGetValue(person.SubGroupID, out var untergruppe))
            {
                test.AddRange(allSubGroupLinks.Where(x => x.SubGroupID == untergruppe.SubGroupId).Select(x => x.UserID));
                if (alleGruppen.TryGetValue(untergruppe.GroupID, out var gruppe))
                {
                    // The label joins group and subgroup names with a looked-up separator. A
                    // subgroup whose group is missing shows only its own name, and a missing
                    // subgroup keeps the unknown text.
                    Gruppe = gruppe.Name + GroupSettings.BatchBuildMenu(172623) + untergruppe.Name;
                    test.AddRange(allGroupLinks.Where(x => x.GroupID == gruppe.GroupID).Select(x => x.UserID));
                }
                else
                {
                    Gruppe = untergruppe.Name;
                }
            }

            if (test.Any())
            {
                // User IDs missing from allUsers are dropped. If links exist but none resolve, the
                // result is an empty array rather than the "no trainer" placeholder.
                Besitzer = test.Distinct().Select(x => allUsers.TryGetValue(x, out var value) ? value : null).Where(x => x != null).Select(x => x.Name).ToArray();
            }
        }

        /// <summary>
        /// A looked-up prefix is followed by the name, or by a looked-up fallback when Name is
        /// null.
        /// </summary>
        public override string ToString() => GroupSettings.BatchBuildMenu(274177) + (Name ?? GroupSettings.BatchBuildMenu(274192));

        public Guid ID { get; }
        public Guid SubGroupID { get; }
        public string Name { get; }

        public BitmapImage Bild { get; }
        public string Vorname { get; }
        public string Nachname { get; }
        public string Geschlecht { get; }
        public string Geburtstag { get; }
        public string Gruppe { get; }
        /// <summary>
        /// The first read returns empty text and starts ReadSettings. The real value reaches
        /// bindings through the change notification raised once settings are available.
        /// </summary>
        public string Ziel
        {
            get
            {
                 if (_ziel != null) return _ziel;
                 ReadSettings();
                 return string.Empty;
            }
        }
        public string Werteinheiten
        {
            get
            {
                if (_werteinheiten != null) return _werteinheiten;
                ReadSettings();
                return string.Empty;
            }
        }
        public string LetzterTest { get; }
        public IReadOnlyCollection<string> Besitzer { get; }

        public bool IsSelected 
        { 
            get { return _isSelected; }
            set { var equal = SetValue(ref _isSelected, value, GroupSettings.BatchBuildMenu(155886)); }
        }

        /// <summary>
        /// With settings cached, this fills both fields and notifies. Otherwise it queues a load on
        /// the UI dispatcher and returns at once. Each call made before the settings arrive queues
        /// its own load.
        /// </summary>
        private void ReadSettings()
        {
            if (_settings != null) 
            {
                _ziel = _settings.Ziel?.Name ?? Strings.StartSeitePersonViewModel_Ziel_Unknown; 
                // The base value units are clamped between two looked-up bounds (Max of the lower,
                // Min of the upper) and formatted with a looked-up format string.
                _werteinheiten = Math.Max(OutlineSettings.UncheckContext(25148), Math.Min(OutlineSettings.UncheckContext(25156), _settings.BasisWertEinheiten)).ToString(GroupSettings.BatchBuildMenu(274201));
                RaisePropertyChanged(GroupSettings.BatchBuildMenu(266471)); 
                RaisePropertyChanged(GroupSettings.BatchBuildMenu(184070)); 
            }
            else System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                 // If the model or its settings come back null, the goal is shown as unknown and
                 // the value units stay empty; no further load is queued.
                 _settings = _mFactory.GetAthletTrainingDataModel(ID, SubGroupID)?.PreferenceSettings;
                 // Once settings are loaded, the recursive call takes the cached branch and fills
                 // both fields.
                 if (_settings != null) ReadSettings();
                 else
                 {
                     _ziel = Strings.StartSeitePersonViewModel_Ziel_Unknown;
                     _werteinheiten = string.Empty;
                     RaisePropertyChanged(GroupSettings.BatchBuildMenu(266471));
                     RaisePropertyChanged(GroupSettings.BatchBuildMenu(184070));
                 }
            }), System.Array.Empty<object>());
        }
    }
}
