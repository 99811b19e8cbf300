using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;
using System;
using System.Linq;


namespace ObraNex.MAT.Controls
{
    /// <summary>
    /// The View Model of the TrainingsEinheitFilter.
    /// </summary>
    public class TrainingsEinheitFilterViewModel : ViewModelBase
    {
            private TrainingCommonDataModel _trtCommonModel;
            private TEMCacheModel _tEMCache;
            private string _nameFilter;

            private IdStringContainer _selectedKategorie;
            private ObservableCollection<IdStringContainer> _kategorieList;

            private IdStringContainer _selectedZiel;
            private ObservableCollection<IdStringContainer> _zielList;

            private bool _nichtVerwendetSelected;
            private bool _verwendetSelected;
            private bool _verwendetBaseSelected;
            private bool _effektivierungSelected;
            private bool _entwicklungSelected;
            private string _nR_Trainingseinheiten;
            private string _nR_UEbungen;

            /// <summary>
            /// Parameterless constructor.
            /// </summary>
            public TrainingsEinheitFilterViewModel()
        {
            // Starts as an empty string rather than null, so the name filter always has a string
            // value before the view writes to it.
            _nameFilter = string.Empty;

            // Only these three flags are restored from the user settings; VerwendetSelected and
            // VerwendetBaseSelected always start false.
            _nichtVerwendetSelected = Properties.Settings.Default.TEF_NichtVerwendetFlag;
            _effektivierungSelected = Properties.Settings.Default.TEF_EffektivierungFlag;
            _entwicklungSelected = Properties.Settings.Default.TEF_EntwicklungFlag;

            // The number filters are kept as text, and an empty string is their starting value.
            _nR_Trainingseinheiten = string.Empty;
            _nR_UEbungen = string.Empty;
        }

        /// <summary>
        /// Gets or sets the training common dataset.
        /// </summary>
        /// <value>The trt common model.</value>
        public TrainingCommonDataModel TrtCommonModel
        {
            get { return _trtCommonModel; }
            set
            {
                // SetValue raises PropertyChanged only when the value actually changes; init must
                // still be called afterwards to build the lists from the new model.
                SetValue(ref _trtCommonModel, value, () => TrtCommonModel);
            }
        }

        /// <summary>
        /// Gets or sets the TEM Cache.
        /// </summary>
        /// <value>The TEM Cache.</value>
        public TEMCacheModel TEMCache
        {
            get
            {
                return _tEMCache;
            }
            set
            {
                // This setter raises no change notification, and init overwrites the value
                // whenever the common model has a factory.
                _tEMCache = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the filter.
        /// </summary>
        /// <value>The name of the filter.</value>
        public string NameFilter
        {
            get { return _nameFilter; }
            set
            {
                var res = SetValue(ref _nameFilter, value, () => NameFilter);
            }
        }

        /// <summary>
        /// Gets or sets the selected kategorie.
        /// </summary>
        /// <value>The selected kategorie.</value>
        public IdStringContainer SelectedKategorie
        {
            get { return _selectedKategorie; }
            // The view binds this to an entry from KategorieList; the "all" entry is the one whose
            // ID is Guid.Empty.
            set { SetValue(ref _selectedKategorie, value, () => SelectedKategorie); }
        }

        /// <summary>
        /// Gets or sets the kategorie list.
        /// </summary>
        /// <value>The kategorie list.</value>
        public ObservableCollection<IdStringContainer> KategorieList
        {
            get { return _kategorieList; }
            set
            {
                var res = SetValue(ref _kategorieList, value, () => KategorieList);
            }
        }

        /// <summary>
        /// Gets or sets the selected ziel.
        /// </summary>
        /// <value>The selected ziel.</value>
        public IdStringContainer SelectedZiel
        {
            get { return _selectedZiel; }
            set
            {
                // The view binds this to an entry from ZielList; the "all" entry is the one whose
                // ID is Guid.Empty.
                var res = SetValue(ref _selectedZiel, value, () => SelectedZiel);
            }
        }

        /// <summary>
        /// Gets or sets the ziel list.
        /// </summary>
        /// <value>The ziel list.</value>
        public ObservableCollection<IdStringContainer> ZielList
        {
            get { return _zielList; }
            set { SetValue(ref _zielList, value, () => ZielList); }
        }

        /// <summary>
        /// Gets or sets the flag for the training unit which are not used anymore.
        /// </summary>
        /// <value>The flag for the training unit which are not used anymore.</value>
        public bool NichtVerwendetSelected
        {
            get { return _nichtVerwendetSelected; }
            set
            {
                var res = SetValue(ref _nichtVerwendetSelected, value, () => NichtVerwendetSelected);
            }
        }


        /// <summary>
        /// Gets or sets the (Verwendet) flag for the training unit which were used in a DAY with training type Sport.
        /// </summary>
        /// <value>The flag for the training unit which were used in a DAY with training type Sport.</value>
        public bool VerwendetSelected
        {
            get { return _verwendetSelected; }
            set
            {
                var res = SetValue(ref _verwendetSelected, value, () => VerwendetSelected);
            }
        }

        /// <summary>
        /// Gets or sets the flag for the Basis training unit which were used in a DAY with training type Sport.
        /// </summary>
        /// <value>The flag for the Basis training unit which were used in a DAY with training type Sport.</value>
        public bool VerwendetBaseSelected
        {
            get { return _verwendetBaseSelected; }
            set
            {
                var res = SetValue(ref _verwendetBaseSelected, value, () => VerwendetBaseSelected);
            }
        }


        /// <summary>
        /// Gets or sets the Effektivierung flag for the training unit which were used in a DAY with training type Sport.
        /// </summary>
        /// <value>The flag for the training unit which were used in a DAY with training type Sport.</value>
        public bool EffektivierungSelected
        {
            get { return _effektivierungSelected; }
            set
            {
                var res = SetValue(ref _effektivierungSelected, value, () => EffektivierungSelected);
            }
        }

        /// <summary>
        /// Gets or sets the Entwicklung flag for the training unit which were used in a DAY with training type Sport.
        /// </summary>
        /// <value>The flag for the training unit which were used in a DAY with training type Sport.</value>
        public bool EntwicklungSelected
        {
            get { return _entwicklungSelected; }
            set
            {
                var res = SetValue(ref _entwicklungSelected, value, () => EntwicklungSelected);
            }
        }

        /// <summary>
        /// Gets or sets the Nr. for Trainingseinheiten.
        /// </summary>
        /// <value>The Nr. for Trainingseinheiten filter value.</value>
        public string NR_Trainingseinheiten
        {
            get { return _nR_Trainingseinheiten; }
            set
            {
                var res = SetValue(ref _nR_Trainingseinheiten, value, () => NR_Trainingseinheiten);
            }
        }

        /// <summary>
        /// Gets or sets the Nr. für Übungen filter value.
        /// </summary>
        /// <value>The Nr. für Übungen filter value.</value>
        public string NR_UEbungen
        {
            get { return _nR_UEbungen; }
            set
            {
                var res = SetValue(ref _nR_UEbungen, value, () => NR_UEbungen);
            }
        }



            /// <summary>
            /// Load the required data and initialise the collections.
            /// </summary>
            /// <value>No return value.</value>
            public void init()
        {
            // Without a common model nothing is built: the lists stay as they were (null on first
            // use), the selections are not reset to the "all" entries, and the cache is left
            // unchanged.
            if (_trtCommonModel == null) { return; }

            if (_trtCommonModel.Factory != null)
            {
                // The cache is taken from the factory only when one exists; otherwise the
                // previously assigned TEMCache value is kept.
                _tEMCache = _trtCommonModel.Factory.TrTEMCache;
            }

            // The "all categories" entry carries Guid.Empty as its ID and is always the first
            // item, so it is the default selection after every call.
            IdStringContainer newIDS = new IdStringContainer() { ID = Guid.Empty, Name = Strings.TrainingsEinheitFilterViewModel_AlleKategorien };
            // A new collection replaces the old one on each call, so the view must rebind through
            // the KategorieList notification rather than observe item changes on the old instance.
            _kategorieList = new ObservableCollection<IdStringContainer>();
            _kategorieList.Add(newIDS);
            // The field is set directly, so no change is raised for SelectedKategorie; any earlier
            // selection is replaced by the "all" entry without the view being told.
            _selectedKategorie = newIDS;

            if (_trtCommonModel.KategorieContainerDict != null)
            {
                if (_trtCommonModel.KategorieContainerDict.Count > 0)
                {
                    foreach (var pair in _trtCommonModel.KategorieContainerDict)
                    {
                        // Pairs with a null container or a container without a Kategorie are
                        // skipped and never appear in the list.
                        if (pair.Value != null)
                        {
                            if (pair.Value.Kategorie != null)
                            {
                                // Entries follow the dictionary's enumeration order after the
                                // "all" entry, and each uses the dictionary key as its ID.
                                newIDS = new IdStringContainer();
                                newIDS.ID = pair.Key;
                                newIDS.Name = pair.Value.Kategorie.Name;
                                _kategorieList.Add(newIDS);
                            }
                        }
                    }
                }
            }
            // One notification is raised after the list is filled, so the view receives the
            // complete list and not each single Add.
            RaisePropertyChanged(() => KategorieList);

            // The "all goals" entry follows the same rule as the category one: Guid.Empty as ID,
            // first position and default selection.
            newIDS = new IdStringContainer() { ID = Guid.Empty, Name = Strings.TrainingsEinheitFilterViewModel_AlleZiele };
            _zielList = new ObservableCollection<IdStringContainer>();
            _zielList.Add(newIDS);
            // As with the category, the selection is reset without a SelectedZiel notification.
            _selectedZiel = newIDS;

            if (_trtCommonModel.ZielDefinitionDict != null)
            {
                if (_trtCommonModel.ZielDefinitionDict.Count > 0)
                {
                    foreach (var pair in _trtCommonModel.ZielDefinitionDict)
                    {
                        // Goal definitions that are null are left out of the list.
                        if (pair.Value != null)
                        {
                            newIDS = new IdStringContainer();
                            newIDS.ID = pair.Key;
                            newIDS.Name = pair.Value.Name;
                            _zielList.Add(newIDS);
                        }
                    }
                }
            }
            // Raised once after filling, for the same reason as KategorieList.
            RaisePropertyChanged(() => ZielList);
        }


        /// <summary>
        /// Reinitialise the view and all collections in case the data in the TrainingsEinheitsManager has changed.
        /// </summary>
        /// <value>No return value.</value>
        private void updateViewData()
        {
            // init runs first, rebuilding both lists from scratch and resetting both selections to
            // the "all" entries before the loops below run.
            init();

            // Checked again because init returns silently without a common model and reports
            // nothing to the caller.
            if (_trtCommonModel == null) { return; }
            IdStringContainer newIDS = null;

            // Category entries not yet in the list that init has just built are appended, using the
            // same null checks as init.
            if (_trtCommonModel.KategorieContainerDict != null)
            {
                if (_trtCommonModel.KategorieContainerDict.Count > 0)
                {
                    foreach (var pair in _trtCommonModel.KategorieContainerDict)
                    {
                        if (pair.Value != null && !_kategorieList.Any(k => k.ID == pair.Key))
                        {
                            if (pair.Value.Kategorie != null)
                            {
                                newIDS = new IdStringContainer();
                                newIDS.ID = pair.Key;
                                newIDS.Name = pair.Value.Kategorie.Name;
                                _kategorieList.Add(newIDS);
                            }
                        }
                    }
                }
            }

            // Goal entries not yet in the list that init has just built are appended, using the
            // same null check as init.
            if (_trtCommonModel.ZielDefinitionDict != null)
            {
                if (_trtCommonModel.ZielDefinitionDict.Count > 0)
                {
                    foreach (var pair in _trtCommonModel.ZielDefinitionDict)
                    {
                        if (pair.Value != null && !_zielList.Any(z => z.ID == pair.Key))
                        {
                            newIDS = new IdStringContainer();
                            newIDS.ID = pair.Key;
                            newIDS.Name = pair.Value.Name;
                            _zielList.Add(newIDS);
                        }
                    }
                }
            }

        }

    }
}
