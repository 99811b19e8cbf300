/*
 * Represents one group node on the start page, with its subgroups as child nodes. The constructor
 * picks the subgroups whose GroupID matches this group, builds a view model for each and sorts
 * them by name. The node's expanded state is stored in the "SelectedGroups" setting as a
 * semicolon-separated list of group IDs. The constructor restores that state from the setting, and
 * the IsExpanded setter adds or removes this group's ID whenever the state changes.
 */
namespace ObraNex.MAT.ViewModels
{
    using DevExpress.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ObraNex.Data.ORM;
    using ObraNex.MAT.Models;
    using ObraNex.Data.DBInterface;
    using System.Runtime.CompilerServices;
    public class StartSeiteGruppeViewModel : BindableBase
    {
        /// <summary>
        /// Stays null when the design-time constructor is used, which is why IsExpanded calls it
        /// with ?.
        /// </summary>
        private readonly ISettingsProvider _settingsProvider;
        private bool _isExpanded;
        private bool _isSelected;

        public StartSeiteGruppeViewModel(MLDGroup gruppe, IReadOnlyDictionary<Guid, MLDSubGroup> alleSubgruppen, IReadOnlyCollection<AthletPersonData> athletList, ISettingsProvider settingsProvider,
            IReadOnlyDictionary<Guid, MLDGroup> alleGruppen, IReadOnlyCollection<(Guid gruppenGuid, Guid personGuid)> allGroupLinks, IReadOnlyCollection<(Guid subGruppenGuid, Guid personGuid)> allSubGroupLinks,
            IReadOnlyCollection<(Guid personGuid, Guid athletprofil)> allPersonLinks, IReadOnlyDictionary<Guid, User> allUsers, ModelFactory mFactory)
        {
            _settingsProvider = settingsProvider;
            Name = gruppe.Name;
            ID = gruppe.GroupID;
            // Every subgroup view model receives the same shared lookups and factory; only the
            // GroupID filter differs per group.
            SubGroups = alleSubgruppen.Values
                .Where(x => x.GroupID == gruppe.GroupID).Select(x => new StartSeiteSubgruppeViewModel(x, athletList, settingsProvider, alleGruppen, alleSubgruppen, allGroupLinks, allSubGroupLinks, allPersonLinks, allUsers, mFactory))
                .OrderBy(x => x.Name).ToArray();
            // A missing setting counts as empty, so the node starts collapsed; going through the
            // setter then finds the ID already listed and writes nothing back.
            if ((settingsProvider.GetSettingsValue("SelectedGroups") ?? string.Empty).Contains(ID.ToString()))
            {
                IsExpanded = true;
            }
        }

        /// <summary>
        /// Leaves ID as Guid.Empty and the settings provider null.
        /// </summary>
        [Obsolete("Nur für die SelectionTableViewModelDesignTimeFactory!")]
        internal StartSeiteGruppeViewModel(string name, params StartSeiteSubgruppeViewModel[] subGroups)
        {
            Name = name;
            SubGroups = subGroups;
        }

        public Guid ID { get; }

        public string Name { get; }

        public IReadOnlyCollection<StartSeiteSubgruppeViewModel> SubGroups { get; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                bool oldValue = _isExpanded;
                _isExpanded = value;
                if (oldValue == value)
                {
                    return;
                }
                // RemoveEmptyEntries drops blank tokens, so "A;;B" gives [A, B] and an empty
                // setting gives an empty list.
                List<string> selectedGroups = (_settingsProvider?.GetSettingsValue("SelectedGroups") ?? string.Empty)
                    .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (_isExpanded)
                {
                    // Skips the write when the ID is already listed, e.g. expanding C with "A;B"
                    // stored saves "A;B;C".
                    if (!selectedGroups.Contains(ID.ToString()))
                    {
                        selectedGroups.Add(ID.ToString());
                        _settingsProvider?.SetSettingsValue("SelectedGroups", string.Join(";", selectedGroups));
                    }
                }
                else if (selectedGroups.Remove(ID.ToString()))
                {
                    _settingsProvider?.SetSettingsValue("SelectedGroups", string.Join(";", selectedGroups));
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // SetValue assigns the value and raises PropertyChanged only when it differs from the
            // current one.
            set { SetValue(ref _isSelected, value, nameof(IsSelected)); }
        }
    }
}
