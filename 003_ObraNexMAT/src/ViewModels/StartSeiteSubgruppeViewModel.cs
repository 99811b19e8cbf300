/*
 * Represents one subgroup on the start page with its athletes as child rows. It keeps an expanded
 * flag that is persisted in a settings value listing the IDs of expanded subgroups. The
 * constructor restores the expanded state from that list. The IsExpanded setter adds or removes
 * this subgroup's ID in the list whenever the flag changes, so the state survives restarts.
 */
using DevExpress.Mvvm;
using System;
using System.Linq;
using System.Collections.Generic;
using ObraNex.Data.ORM;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;
using MAT;

namespace ObraNex.MAT.ViewModels
{
    public class StartSeiteSubgruppeViewModel : BindableBase
    {
        private readonly ISettingsProvider _settingsProvider;
        private bool _isExpanded;
        private bool _isSelected;

        /// <summary>
        /// Only non-null persons whose SubGroupID equals this subgroup get a row, sorted by the
        /// formatted name. All lookups are handed through unchanged to each person row.
        /// </summary>
        public StartSeiteSubgruppeViewModel(
            MLDSubGroup subgruppe, 
            IReadOnlyCollection<AthletPersonData> personen,
            ISettingsProvider settingsProvider,
            IReadOnlyDictionary<Guid, MLDGroup> alleGruppen,
            IReadOnlyDictionary<Guid, MLDSubGroup> alleSubgruppen,
            IReadOnlyCollection<(Guid GroupID, Guid UserID)> allGroupLinks,
            IReadOnlyCollection<(Guid SubGroupID, Guid UserID)> allSubGroupLinks,
            IReadOnlyCollection<(Guid PersonID, Guid UserID)> allPersonLinks,
            IReadOnlyDictionary<Guid, User> allUsers,
            ModelFactory mFactory)
        {
            _settingsProvider = settingsProvider;
            ID = subgruppe.SubGroupId;
            Name = subgruppe.Name;
            Personen = personen.Where(x => x != null && x.SubGroupID == subgruppe.SubGroupId).Select(x => new StartSeitePersonViewModel(x, alleGruppen, alleSubgruppen, allGroupLinks, allSubGroupLinks, allPersonLinks, allUsers, mFactory)).OrderBy(x => x.Name).ToArray();
            // This is a plain substring test on the stored text. Setting IsExpanded here goes
            // through the setter, which finds the ID already listed and writes nothing back.
            if ((settingsProvider.GetSettingsValue(GroupSettings.BatchBuildMenu(274142)) ?? string.Empty).Contains(ID.ToString())) IsExpanded = OutlineSettings.SelectWindow(25144) != default;
        }

        /// <summary>
        /// Leaves ID empty and Personen null; only Name is set.
        /// </summary>
        [Obsolete("Nur für die SelectionTableViewModelDesignTimeFactory!")]
        internal StartSeiteSubgruppeViewModel(string name) => Name = name;

        public Guid ID { get; }
        public string Name { get; }

        //Personen
        public IReadOnlyCollection<StartSeitePersonViewModel> Personen { get; }
        /// <summary>
        /// The value is stored directly, without a change notification. Settings are touched only
        /// when the value actually changes, so reassigning the same value causes no read or write.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                var prevValue = _isExpanded;
                _isExpanded = value;
                if (prevValue != value)
                {
                    if (_isExpanded)
                    {
                        var trennzeichen = new char[OutlineSettings.SelectWindow(25112)];
                        trennzeichen[OutlineSettings.SelectWindow(25116)] = (char)OutlineSettings.SelectWindow(25120);
                        // The stored list is split on a single looked-up separator character using
                        // looked-up split options. Example: stored IDs [A, B], expanding C writes
                        // [A, B, C] joined with a looked-up separator. With no settings provider,
                        // nothing is read or written.
                        var subgruppen = (_settingsProvider?.GetSettingsValue(GroupSettings.BatchBuildMenu(274142)) ?? string.Empty).Split(trennzeichen, (StringSplitOptions)OutlineSettings.SelectWindow(25124)).ToList();
                        if (!subgruppen.Contains(ID.ToString()))
                        {
                            subgruppen.Add(ID.ToString());
                            _settingsProvider?.SetSettingsValue(GroupSettings.BatchBuildMenu(274142), string.Join(GroupSettings.BatchBuildMenu(274139), subgruppen));
                        }
                    }
                    else
                    {
                        var trennzeichen = new char[OutlineSettings.SelectWindow(25128)];
                        trennzeichen[OutlineSettings.SelectWindow(25132)] = (char)OutlineSettings.SelectWindow(25136);
                        var subgruppen = (_settingsProvider?.GetSettingsValue(GroupSettings.BatchBuildMenu(274142)) ?? string.Empty).Split(trennzeichen, (StringSplitOptions)OutlineSettings.SelectWindow(25140)).ToList();
                        // List.Remove drops only the first matching entry. Example: [A, B]
                        // collapsing A writes back [B].
                        if (subgruppen.Contains(ID.ToString()))
                        {
                            subgruppen.Remove(ID.ToString());
                            _settingsProvider?.SetSettingsValue(GroupSettings.BatchBuildMenu(274142), string.Join(GroupSettings.BatchBuildMenu(274139), subgruppen));
                        }
                    }
                }
            }
        }

        public bool IsSelected 
        { 
            get { return _isSelected; }
            set { SetValue(ref _isSelected, value, GroupSettings.BatchBuildMenu(155886)); }
        }
    }
}
