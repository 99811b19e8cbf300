/*
 * Backs an import selection screen where the user narrows a fixed list of import persons by group
 * and subgroup, ticks individual persons and picks import options. Changing the group, the
 * subgroup or either "all" flag rebuilds Persons from the person models. Each rebuilt person view
 * model is wired to one handler, which refreshes the select-all state, the date range, the count
 * totals and the import command's CanExecute. The group and subgroup setters call each other, so
 * the order of statements inside them decides which value survives. The calendar and training
 * options likewise change each other through their setters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    internal class ImportSelectionPageViewModel : BindableBase
    {
        private readonly IReadOnlyList<ImportPerson> _personModels;
        private readonly DelegateCommand<IClosable> _importCommand;

        private string _selectedGroup;
        private string _selectedSubGroup;
        private bool _allGroups;
        private bool _allSubGroups;
        private bool _clearCalendar;
        private bool _importGroupSettings;
        private bool _importTraining;

        public ImportSelectionPageViewModel(
            IReadOnlyList<ImportPerson> personModels,
            ObservableCollection<ImportPersonViewModel> personViewModels,
            DelegateCommand<IClosable> importCommand)
        {
            // Backing fields are set directly so the ClearCalendar and ImportTraining setters,
            // which change each other, don't run here, and both options start true.
            _clearCalendar = true;
            _importGroupSettings = true;
            _importTraining = true;

            _personModels = personModels;
            _importCommand = importCommand;
            Persons = personViewModels;

            // AllGroups rebuilds Persons while _allSubGroups is still false, so that first list
            // holds only persons whose subgroup is null. AllSubGroups then rebuilds it with both
            // flags on, and AllPersons ticks every person in that final list.
            AllGroups = true;
            AllSubGroups = true;
            AllPersons = true;
        }

        /// <summary>
        /// Recomputed from the models on every read; Distinct keeps first-seen order.
        /// </summary>
        public IEnumerable<string> Groups => _personModels.Select(x => x.Group).Distinct();
        public string SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                // The flag is cleared before the value is stored because the AllGroups setter
                // resets SelectedGroup to null when the flag changes; storing first would let that
                // reset wipe the new group.
                if (value != null)
                    AllGroups = false;
                if (SetValue(ref _selectedGroup, value))
                    SelectedSubGroup = SubGroups.Count() == 1 ? SubGroups.Single() : null;
                RaisePropertyChanged(nameof(SubGroups));
            }
        }

        public IEnumerable<string> SubGroups => _personModels.Where(x => AllGroups || x.Group == _selectedGroup)
            .Select(x => x.SubGroup)
            .Distinct();
        public string SelectedSubGroup
        {
            get => _selectedSubGroup;
            set
            {
                // Same order as in SelectedGroup: clearing AllSubGroups resets SelectedSubGroup to
                // null before this value is stored.
                if (value != null)
                    AllSubGroups = false;
                SetValue(ref _selectedSubGroup, value);
                // Runs even when the value is unchanged, so every change to AllSubGroups also
                // rebuilds Persons through its null assignment.
                UpdatePersons();
            }
        }

        public ObservableCollection<ImportPersonViewModel> Persons { get; }

        public bool AllGroups
        {
            get => _allGroups;
            set
            {
                if (SetValue(ref _allGroups, value))
                    SelectedGroup = null;
                // Rebuilds even when the flag did not change.
                UpdatePersons();
            }
        }
        public bool AllSubGroups
        {
            get => _allSubGroups;
            set
            {
                if (SetValue(ref _allSubGroups, value))
                    SelectedSubGroup = null;
            }
        }
        public bool AllPersons
        {
            // False for an empty list, so select-all does not show as ticked when no persons
            // match.
            get => Persons.Any() && Persons.All(x => x.IsSelected);
            set
            {
                foreach (var item in Persons)
                    item.IsSelected = value;
            }
        }

        /// <summary>
        /// Only selected persons count. With none selected, or no dates among them, Min and Max
        /// give null and the text is empty; Tests and Trainings then sum to 0.
        /// </summary>
        public String FirstTestDate => Persons.Where(x=>x.IsSelected).Min(x => x.FirstTestDate)?.ToShortDateString()??"";
        public String LastTestDate => Persons.Where(x => x.IsSelected).Max(x => x.LastTestDate)?.ToShortDateString() ?? "";
        public int Tests => Persons.Where(x => x.IsSelected).Sum(x => x.Tests);
        public int Trainings => Persons.Where(x => x.IsSelected).Sum(x => x.Trainings);

        
        public bool ImportTraining
        {
            get => _importTraining;
            set
            {
                if (SetValue(ref _importTraining, value))
                {
                    // The cascade stops because ClearCalendar's setter sets ImportTraining back to
                    // false, which SetValue sees as unchanged.
                    if (!value)
                    {
                        //Clear calendar is not importent if we don't add any training
                        ClearCalendar = true;
                    }
                }
            }
        }

        public bool ClearCalendar
        {
            get => _clearCalendar;
            set
            {
                // Only a change to true forces ImportTraining off. Setting ImportTraining back to
                // true later does not clear this flag, so both can end up true together.
                if (SetValue(ref _clearCalendar, value)&&value)
                {
                    //You cant clear calendar but import training
                    //Since the new imported training may overwite old one!!
                    ImportTraining = false;
                }
            }
        }
        
        public bool ImportGroupSettings
        {
            get => _importGroupSettings;
            set => SetValue(ref _importGroupSettings, value);
        }

        private void UpdatePersons()
        {
            // Handlers are detached before Clear so the discarded view models stop triggering
            // refreshes.
            foreach (var item in Persons)
                item.PropertyChanged -= OnPersonPropertyChanged;
            Persons.Clear();
            foreach (var item in _personModels
                .Where(x=> _allGroups || x.Group == _selectedGroup)
                .Where(x=> _allSubGroups || x.SubGroup == _selectedSubGroup))
            {
                // Fresh view models are built from the models on each rebuild, so ticks made on
                // the previous list are dropped.
                var vm = new ImportPersonViewModel(item);
                vm.PropertyChanged += OnPersonPropertyChanged;
                Persons.Add(vm);
            }
            // Called by hand so the totals, AllPersons and the command refresh even when the new
            // list is empty; the handler reads neither argument.
            OnPersonPropertyChanged(null, null);
        }

        private void OnPersonPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on any person re-raises every aggregate, because each one
            // depends on the whole selection.
            _importCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(AllPersons));
            RaisePropertyChanged(nameof(FirstTestDate));
            RaisePropertyChanged(nameof(LastTestDate));
            RaisePropertyChanged(nameof(Tests));
            RaisePropertyChanged(nameof(Trainings));
        }
    }
}
