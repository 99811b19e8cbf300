/*
 * A view model that holds the selection lists for filtering templates (Motorik, Kategorie,
 * Belastungsbereich, Geraet, Ziel, Ausfuehrung and a list of result constants) and mirrors the
 * chosen entries into FilterStore. The usual order is to set TrtCommonModel and DefaultKategorie,
 * then call updateViewData. That method runs init to rebuild every list with a single "all" entry
 * and then fills the lists from the model's dictionaries. The selection setters write to
 * FilterStore only under the EnableUpdates gate. The Restore methods, resetKategorieToDefault and
 * updateBelastungsbereich set the backing fields directly, so they reselect entries without
 * writing back to FilterStore.
 */
using DevExpress.Mvvm;
using MAT;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObraNex.MAT.Controls
{
    public class VorlageFilterViewModel : ViewModelBase
    {
        #region Member
        //Vorlagen-Stammdaten
        private TrainingCommonDataModel _trtCommonModel = null;

        private IdStringContainer _selectedMotorik = null;
        private ObservableCollection<IdStringContainer> _motorikList = null;

        private IdStringContainer _selectedKategorie = null;
        private ObservableCollection<IdStringContainer> _kategorieList = null;
        /// <summary>
        /// Only read while updateViewData or resetKategorieToDefault runs, so it must be set before
        /// them to take effect.
        /// </summary>
        private Guid _defaultKategorie = Guid.Empty;

        private IdStringContainer _selectedBelastungsbereich = null;
        private ObservableCollection<IdStringContainer> _belastungsbereichList = null;

        private IdStringContainer _selectedGeraet = null;
        private ObservableCollection<IdStringContainer> _geraetList = null;

        private IdStringContainer _selectedZiel = null;

        private IdStringContainer _selectedAusfuehrung = null;
        /// <summary>
        /// Filled by init with four result constants in a fixed order.
        /// </summary>
        private List<int> _resultateList = null;
        /// <summary>
        /// Starts at the "all results" constant and is reset to it by init.
        /// </summary>
        private int _resultatIndex = Constants.AUSFUEHRUNG_RESULTATE_ALLE;
        private ObservableCollection<IdStringContainer> _ausfuehrungList = null;

        #endregion Member

        #region Properties

        /// <summary>
        /// Source for updateViewData and updateBelastungsbereich; while it is null both methods
        /// leave the lists holding only their "all" entries.
        /// </summary>
        public TrainingCommonDataModel TrtCommonModel
        {
            get { return _trtCommonModel; }
            set { SetValue(ref _trtCommonModel, value, () => TrtCommonModel); }
        }

        public IdStringContainer SelectedMotorik
        {
            get
            {
                return _selectedMotorik;            
            }
            // The setter ignores a new value only when EnableUpdates is false and a selection
            // already exists. The first assignment, made while the field is still null, is
            // accepted but not written to FilterStore, so the initial "all" entry from init does
            // not overwrite a stored filter.
            set
            {
                // we don't want to set the filter based on stored values to null.
                if (FilterStore.EnableUpdates || (_selectedMotorik == null))
                {
                    if (_selectedMotorik != null)
                    {
                        FilterStore.Motorik = value;
                    }

                    _selectedMotorik = value;

                    RaisePropertyChanged(() => SelectedMotorik);
                }
            }
        }

        /// <summary>
        /// Reselects the entry whose ID matches FilterStore.Motorik, bypassing the setter so
        /// neither the gate nor a write-back applies. FilterStore.Motorik must be non-null, and the
        /// selection becomes null if the ID is not in MotorikList.
        /// </summary>
        public void RestoreSelectedMotorik()
        {
            _selectedMotorik =  MotorikList.FirstOrDefault(x => x.ID == FilterStore.Motorik.ID);

            RaisePropertyChanged(() => SelectedMotorik);
        }

        public ObservableCollection<IdStringContainer> MotorikList
        {
            get { return _motorikList; }
            set { SetValue(ref _motorikList, value, () => MotorikList); }
        }

        public IdStringContainer SelectedKategorie
        {
            get
            {
                return _selectedKategorie;
            }
            set
            {
                // Unlike the other selections there is no first-assignment exception, so while
                // updates are disabled even the initial selection stays null. When enabled, every
                // value, including null, is written to FilterStore.
                if (FilterStore.EnableUpdates)
                {
                    _selectedKategorie = value;

                    FilterStore.Kategorie = value;
                    
                    RaisePropertyChanged(() => SelectedKategorie);
                }
            }
        }

        /// <summary>
        /// Works like RestoreSelectedMotorik against KategorieList and FilterStore.Kategorie, with
        /// the same non-null requirement.
        /// </summary>
        public void RestoreSelectedKategorie()
        {
            _selectedKategorie = KategorieList.FirstOrDefault(x => x.ID == FilterStore.Kategorie.ID);

            RaisePropertyChanged(() => SelectedKategorie);
        }

        public ObservableCollection<IdStringContainer> KategorieList
        {
            get { return _kategorieList; }
            set { SetValue(ref _kategorieList, value, () => KategorieList); }
        }

        /// <summary>
        /// Plain setter with no change notification, since it only steers which category
        /// updateViewData and resetKategorieToDefault select.
        /// </summary>
        public Guid DefaultKategorie
        {
            get { return _defaultKategorie; }
            set { _defaultKategorie = value; }
        }


        public IdStringContainer SelectedBelastungsbereich
        {
            get
            {
                return _selectedBelastungsbereich;
            }
            set
            {
                // we don't want to set the filter based on stored values to null.
                if (FilterStore.EnableUpdates || (_selectedBelastungsbereich == null))
                {
                    // This check also requires a non-null value, so clearing the selection never
                    // writes null to FilterStore.Belastungsbereich.
                    if ((_selectedBelastungsbereich != null) && (value != null))
                    {
                        FilterStore.Belastungsbereich = value;
                    }

                    _selectedBelastungsbereich = value;

                    RaisePropertyChanged(() => SelectedBelastungsbereich);
                }
            }
        }

        public ObservableCollection<IdStringContainer> BelastungsbereichList
        {
            get { return _belastungsbereichList; }
            set { SetValue(ref _belastungsbereichList, value, () => BelastungsbereichList); }
        }

        public IdStringContainer SelectedGeraet
        {
            get
            {
                return _selectedGeraet;
            }
            set
            {
                // we don't want to set the filter based on stored values to null.
                if (FilterStore.EnableUpdates || (_selectedGeraet == null))
                {
                    if (_selectedGeraet != null)
                    {
                        FilterStore.Geraet = value;
                    }

                    // SetValue raises the change notification only when the value differs, whereas
                    // SelectedMotorik always raises it.
                    SetValue(ref _selectedGeraet, value, () => SelectedGeraet);
                }
            }
        }

        /// <summary>
        /// Same lookup pattern as RestoreSelectedMotorik, using GeraetList and FilterStore.Geraet.
        /// </summary>
        public void RestoreSelectedGeraet()
        {
            _selectedGeraet = GeraetList.FirstOrDefault(x => x.ID == FilterStore.Geraet.ID);

            RaisePropertyChanged(() => SelectedGeraet);
        }

        public ObservableCollection<IdStringContainer> GeraetList
        {
            get { return _geraetList; }
            set { SetValue(ref _geraetList, value, () => GeraetList); }
        }

        /// <summary>
        /// Has no list and no FilterStore mirror; init only sets it to a fresh "all goals" entry.
        /// </summary>
        public IdStringContainer SelectedZiel
        {
            get
            {
                return _selectedZiel;
            }
            set
            {
                SetValue(ref _selectedZiel, value, () => SelectedZiel); 
            }
        }

        public IdStringContainer SelectedAusfuehrung
        {
            get
            {
                return _selectedAusfuehrung;
            }
            // Same gate as SelectedGeraet: the first assignment is taken without a FilterStore
            // write, and later ones are written only while updates are enabled.
            set
            {
                // we don't want to set the filter based on stored values to null.
                if (FilterStore.EnableUpdates || (_selectedAusfuehrung == null))
                {
                    if (_selectedAusfuehrung != null)
                    {
                        FilterStore.Ausfuehrung = value;
                    }

                    SetValue(ref _selectedAusfuehrung, value, () => SelectedAusfuehrung);
                }
            }
        }

        /// <summary>
        /// Same lookup pattern as RestoreSelectedMotorik, using AusfuehrungList and
        /// FilterStore.Ausfuehrung.
        /// </summary>
        public void RestoreSelectedAusfuehrung()
        {
            _selectedAusfuehrung = AusfuehrungList.FirstOrDefault(x => x.ID == FilterStore.Ausfuehrung.ID);

            RaisePropertyChanged(() => SelectedAusfuehrung);
        }

        public List<int> ResultateList
        {
            get { return _resultateList; }
            set { SetValue(ref _resultateList, value, () => ResultateList); }
        }

        public int ResultatIndex
        {
            get { return _resultatIndex; }
            set { SetValue(ref _resultatIndex, value, () => ResultatIndex); }
        }

        public ObservableCollection<IdStringContainer> AusfuehrungList
        {
            get { return _ausfuehrungList; }
            set { SetValue(ref _ausfuehrungList, value, () => AusfuehrungList); }
        }
        #endregion Properties

        #region Constructor
        public VorlageFilterViewModel() : base()
        {
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Each list is replaced by a new collection holding one "all" entry whose ID is
        /// Guid.Empty, and that entry is assigned through the public setter. The assignment is
        /// therefore subject to the EnableUpdates gate, and on a repeated call with updates
        /// disabled the old selection object is kept even though the list is new.
        /// </summary>
        public void init()
        {
            IdStringContainer container = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleMotoriken };
            MotorikList = new ObservableCollection<IdStringContainer>();
            _motorikList.Add(container);
            // Items are added through the field after the property assignment, so binding sees the
            // new collection first and then its CollectionChanged for the added entry.
            SelectedMotorik = container;

            container = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleKategorien };
            KategorieList = new ObservableCollection<IdStringContainer>();
            _kategorieList.Add(container);
            SelectedKategorie = container;

            container = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleBelastungsbereiche };
            BelastungsbereichList = new ObservableCollection<IdStringContainer>();
            _belastungsbereichList.Add(container);
            SelectedBelastungsbereich = container;

            container = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleGeräte };
            GeraetList = new ObservableCollection<IdStringContainer>();
            _geraetList.Add(container);
            SelectedGeraet = container;

            // No list is built for Ziel, only the selection.
            container = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleZiele };
            SelectedZiel = container;

            container = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleAusführungen };
            AusfuehrungList = new ObservableCollection<IdStringContainer>();
            _ausfuehrungList.Add(container);
            SelectedAusfuehrung = container;

            ResultateList = new List<int>();
            _resultateList.Add(Constants.AUSFUEHRUNG_RESULTATE_ALLE);
            _resultateList.Add(Constants.AUSFUEHRUNG_RESULTATE_OHNE);
            _resultateList.Add(Constants.AUSFUEHRUNG_RESULTATE_KONTROLLE);
            _resultateList.Add(Constants.AUSFUEHRUNG_RESULTATE_TEST);

            // Reset here so every rebuild starts from the "all results" value, whatever was chosen
            // before.
            ResultatIndex = Constants.AUSFUEHRUNG_RESULTATE_ALLE;
        }

        /// <summary>
        /// Calling init first means repeated calls rebuild the lists instead of appending
        /// duplicates. Each list ends up as the "all" entry followed by the dictionary entries in
        /// enumeration order. BelastungsbereichList is not filled here, because
        /// updateBelastungsbereich builds it from the selected category.
        /// </summary>
        public void updateViewData()
        {
            init();

            #region Vorlage Filters
            // Without a model the lists keep only the "all" entries from init.
            if (_trtCommonModel == null)
            {
                return;
            }
            IdStringContainer container = null;

            // Motorik-Liste
            if (_trtCommonModel.MotorikDict != null)
            {
                if (_trtCommonModel.MotorikDict.Count > 0)
                {
                    foreach (var keyValuePair in _trtCommonModel.MotorikDict)
                    {
                        container = new IdStringContainer();
                        container.ID = keyValuePair.Key;
                        container.Name = keyValuePair.Value;
                        _motorikList.Add(container);
                    }
                    RaisePropertyChanged(() => MotorikList);
                }
            }

            // Kategorie-Liste
            if (_trtCommonModel.KategorieContainerDict != null)
            {
                if (_trtCommonModel.KategorieContainerDict.Count > 0)
                {
                    foreach (var keyValuePair in _trtCommonModel.KategorieContainerDict)
                    {
                        // Entries with a null container or a null Kategorie are skipped, so
                        // KategorieList can be shorter than the dictionary.
                        if (keyValuePair.Value != null)
                        {
                            if (keyValuePair.Value.Kategorie != null)
                            {
                                container = new IdStringContainer();
                                container.ID = keyValuePair.Key;
                                container.Name = keyValuePair.Value.Kategorie.Name;
                                _kategorieList.Add(container);
                                
                                // Selecting through the setter means the default becomes the
                                // selection, and reaches FilterStore, only while EnableUpdates is
                                // true. For example, with DefaultKategorie equal to the key of the
                                // second dictionary entry, that entry replaces the "all" selection
                                // from init.
                                if( container.ID == _defaultKategorie)
                                {
                                    SelectedKategorie = container;
                                }
                            }
                        }
                    }
                    RaisePropertyChanged(() => KategorieList);
                }
            }

            // Geraet-Liste
            if (_trtCommonModel.GeraetDict != null)
            {
                if (_trtCommonModel.GeraetDict.Count > 0)
                {
                    foreach (var keyValuePair in _trtCommonModel.GeraetDict)
                    {
                        container = new IdStringContainer();
                        container.ID = keyValuePair.Key;
                        container.Name = keyValuePair.Value;
                        _geraetList.Add(container);
                    }
                    RaisePropertyChanged(() => GeraetList);
                }
            }

            // Ausfuehrung-Liste
             if (_trtCommonModel.AusfuehrungDict != null)
            {
                if (_trtCommonModel.AusfuehrungDict.Count > 0)
                {
                    foreach (var keyValuePair in _trtCommonModel.AusfuehrungDict)
                    {
                        container = new IdStringContainer();
                        container.ID = keyValuePair.Key;
                        container.Name = keyValuePair.Value;
                        _ausfuehrungList.Add(container);
                    }
                }
            }
            // Raised even when the dictionary is null or empty, unlike the other lists, whose
            // notification sits inside the count check.
            RaisePropertyChanged(() => AusfuehrungList);
            #endregion Vorlage Filters
        }

        /// <summary>
        /// Sets the field directly, so the selection changes even while EnableUpdates is false and
        /// FilterStore is not written.
        /// </summary>
        public void resetKategorieToDefault()
        {
            if (_kategorieList != null)
            {
                if (_kategorieList.Count > 0)
                {
                    Boolean foundDefaultKategorie = false;

                    // The loop does not stop at a match, so if several entries share the default
                    // ID, the last one ends up selected.
                    foreach (IdStringContainer item in _kategorieList)
                    {
                        if (item != null)
                        {
                            if (item.ID == _defaultKategorie)
                            {
                                foundDefaultKategorie = true;
                                _selectedKategorie = item;
                                RaisePropertyChanged(() => SelectedKategorie);
                            }
                        }
                    }

                    // The fallback is the first list entry, which after init is the "all
                    // categories" entry.
                    if (!foundDefaultKategorie)
                    {
                        _selectedKategorie = _kategorieList.First();
                        RaisePropertyChanged(() => SelectedKategorie);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds BelastungsbereichList from the selected category, so it should run after
        /// SelectedKategorie changes. With no model, no selection or the "all" category selected,
        /// the list holds only the "all" entry.
        /// </summary>
        public void updateBelastungsbereich()
        {
            IdStringContainer emptyContainer = new IdStringContainer { ID = Guid.Empty, Name = Strings.VorlageFilter_AlleBelastungsbereiche };
            BelastungsbereichList = new ObservableCollection<IdStringContainer>();
            _belastungsbereichList.Add(emptyContainer);

            if (_trtCommonModel != null)
            {
                if (SelectedKategorie != null)
                {
                    if (SelectedKategorie.ID != Guid.Empty)
                    {
                        // A null container from getKategorieContainer leaves the list with just
                        // the "all" entry.
                        var catModel = _trtCommonModel.getKategorieContainer(SelectedKategorie.ID);
                        if (catModel != null)
                        {
                            if (catModel.BelastungsbereichList != null)
                            {
                                foreach (var item in catModel.BelastungsbereichList)
                                {
                                    // Null items in the category's list are skipped.
                                    if (item != null)
                                    {
                                        IdStringContainer container = new IdStringContainer();
                                        container.ID = item.ID;
                                        container.Name = item.Name;
                                        _belastungsbereichList.Add(container);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Restores the stored choice by ID without passing through the setter. If
            // FilterStore.Belastungsbereich is null, the null-conditional yields a null ID that
            // matches no entry, so emptyContainer is selected. The same happens when the stored ID
            // belongs to another category.
            _selectedBelastungsbereich = _belastungsbereichList.FirstOrDefault(x => x.ID == FilterStore.Belastungsbereich?.ID) ?? emptyContainer;
            
            RaisePropertyChanged(() => SelectedBelastungsbereich);
        }
        #endregion Methods
    }
}
