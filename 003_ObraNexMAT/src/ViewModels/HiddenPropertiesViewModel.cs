/*
 * Backs a hidden administration window for the training-content database. It loads base data from
 * a shared common-data model into bindable collections and lets the user edit, save, delete and
 * duplicate categories, load areas, goals, sports, translations, exercise templates and training
 * units. It also offers maintenance commands: importing exercise text files, generating derived or
 * test templates, and raising a stored content version. MFactory must be set before initModel
 * runs, because initModel reads the global model and common data that the factory setter captures.
 * Most saves and deletes go through the common-data model or the entity's own model and are then
 * followed by rebuilding the affected list, while TEMainViewSelector switches the unit area
 * between its empty, edit and exercise-selection panes.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using ObraNex.Data.ORM;
using ObraNex.MAT.Controls;
using ObraNex.MAT.Core;
using ObraNex.MAT.Models;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows;
using ZoomAndPan;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Holds its own collections copied from the common-data model, so a list shows database
    /// changes only after its matching update method runs again.
    /// </summary>
    [System.ComponentModel.Localizable(false)]
    class HiddenPropertiesViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of the global model, the common data and the training-unit cache; only the
        /// MFactory setter assigns it.
        /// </summary>
        private ModelFactory _mFactory;
        private GlobalModel _globalModelData;
        /// <summary>
        /// Cache that duplicated units are added to; when it is null, the duplicate's model saves
        /// itself instead.
        /// </summary>
        private TEMCacheModel _temCache;
        private string _infoText = String.Empty;
        private HiddenPropertiesView _view;
        private TrainingCommonDataModel _trtCommonModel;
        private TrainingEinheitModel _currentTrainingsEinheit;
        private Dictionary<Guid, string> _motorik;
        private Dictionary<Guid, string> _geraet;
        private Dictionary<Guid, string> _ausfuehrung;
        private List<Trainingsbereich> _trainingsBereicheList;
        private Dictionary<Guid, UEbersetzung> _uEbersetzungDict;
        private ObservableCollection<UEbersetzung> _uEbersetzungsListe;
        private ObservableCollection<UEbungsVorlageModel> _uEbungsVorlageModelList;
        private ObservableCollection<KategorieContainer> _kategorienList;
        private ObservableCollection<Belastungsbereich> _belastungsbereichList;
        private ObservableCollection<ZielDefinition> _zielList;
        private ObservableCollection<KeyValuePair<Guid, string>> _zielSelectionList;
        /// <summary>
        /// Goal filter for the training-unit list. The Guid.Empty key means no filter, so every
        /// template unit is listed.
        /// </summary>
        private KeyValuePair<Guid, string> _selectetdTEZiel = new KeyValuePair<Guid, string>(Guid.Empty, Strings.AlleDatenSelectionString);
        private ObservableCollection<Sportart> _sportartList;
        private List<KeyValuePair<int, string>> _wETypeList;
        private List<KeyValuePair<int, string>> _teDarstellungList;
        private ObservableCollection<Trainingseinheit> _trainingsEinheitList;
        private ObservableCollection<TEZielItem> _currentZielKatalog;
        /// <summary>
        /// Starts as the user's administrator flag, but each rebuild of the goal catalog overwrites
        /// it: true for units without a pool link, false for pool copies.
        /// </summary>
        private bool _zielKatalogEnabled = App.GlobalModel.UserManagement.IsAdministrator;
        private Trainingseinheit _selectedTrainingsEinheit;
        private KategorieContainer _selectedKategorie;
        private Belastungsbereich _selectedBelastungsbereich;
        private UEbungsVorlageModel _selectedUEbungsVorlage;
        private ZielDefinition _selectedZielDefinition;
        private Sportart _selectedSportart;
        private UEbersetzung _selectedUEbersetzung;
        /// <summary>
        /// Set from the main category of the unit when switching to exercise selection, and to
        /// Guid.Empty when the unit has none.
        /// </summary>
        private Guid _defaultSelectedKategorie = Guid.Empty;
        private TEMainViewEnum _tEMainViewSelector;
        private string _tEStatistik = String.Empty;

        /// <summary>
        /// Folder of the entry assembly, or empty when it cannot be found; it is the base of the
        /// 'Neue UEbungen' video target used by non-single duplication.
        /// </summary>
        private readonly string _exePath;
        /// <summary>
        /// Re-entrancy guard read and written only by ZielChanged.
        /// </summary>
        private bool zielChanging;
        private string _bumpContentVersionCaption;

        /// <summary>
        /// Resolves the program folder and creates the content-version command.
        /// CanBumpContentVersion reads MFactory.GlobalModel, so the command can only be evaluated
        /// once MFactory has been set.
        /// </summary>
        public HiddenPropertiesViewModel()
        {
            var p = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location);
            _exePath = p == null ? string.Empty : p;
            BumpContentVersionCommand = new DelegateCommand(BumpContentVersion, CanBumpContentVersion);
        }

        /// <summary>
        /// Stores the factory, and also captures the global model and the training cache only when
        /// the factory and its global model both exist; with a null factory the previously captured
        /// values are kept.
        /// </summary>
        public ModelFactory MFactory
        {
            get
            {
                return this._mFactory;
            }
            set
            {
                this._mFactory = value;

                if (this._mFactory == null || this._mFactory.GlobalModel == null)
                {
                    return;
                }

                this._globalModelData = this._mFactory.GlobalModel;

                this._temCache = this._mFactory.TrTEMCache;
            }
        }

        /// <summary>
        /// Plain accessor with no change notification; the MFactory setter also writes the same
        /// field.
        /// </summary>
        public TEMCacheModel TEMCache
        {
            get
            {
                return this._temCache;
            }
            set
            {
                this._temCache = value;
            }
        }

        public string InfoText
        {
            get { return _infoText; }
            set { SetValue(ref _infoText, value); }
        }

        /// <summary>
        /// Window that Fertig closes; set from outside and not announced to bindings.
        /// </summary>
        public HiddenPropertiesView View
        {
            get
            {
                return this._view;
            }
            set
            {
                this._view = value;
            }
        }

        public TrainingCommonDataModel TrtCommonModel
        {
            get { return _trtCommonModel; }
            set { SetValue(ref _trtCommonModel, value); }
        }

        public TrainingEinheitModel CurrentTrainingsEinheit
        {
            get
            {
                return _currentTrainingsEinheit;
            }
            set
            {
                SetValue(ref _currentTrainingsEinheit, value);
            }
        }

        public Dictionary<Guid, string> Motorik
        {
            get { return _motorik; }
            set { SetValue(ref _motorik, value); }
        }

        /// <summary>
        /// Wraps each motor-skill pair in a change-all row. A new sequence of row objects is
        /// produced on each read, and the result is null while Motorik is null.
        /// </summary>
        public IEnumerable<MotorikChangeAllViewModel> MotorikValues
        {
            get
            {
                return _motorik?.Select(x => new MotorikChangeAllViewModel(x));
            }
        }

        public Dictionary<Guid, string> Geraet
        {
            get { return _geraet; }
            set { SetValue(ref _geraet, value); }
        }

        /// <summary>
        /// Same projection as MotorikValues, applied to the device dictionary.
        /// </summary>
        public IEnumerable<GerätChangeAllViewModel> GerätValues
        {
            get
            {
                return _geraet?.Select(x => new GerätChangeAllViewModel(x));
            }
        }

        public Dictionary<Guid, string> Ausfuehrung
        {
            get { return _ausfuehrung; }
            set { SetValue(ref _ausfuehrung, value); }
        }

        /// <summary>
        /// Same projection as MotorikValues, applied to the execution dictionary.
        /// </summary>
        public IEnumerable<AusführungChangeAllViewModel> AusführungValues
        {
            get
            {
                return _ausfuehrung?.Select(x => new AusführungChangeAllViewModel(x));
            }
        }

        public List<Trainingsbereich> TrainingsBereicheList
        {
            get { return _trainingsBereicheList; }
            set { SetValue(ref _trainingsBereicheList, value); }
        }

        public ObservableCollection<UEbersetzung> UEbersetzungsListe
        {
            get { return _uEbersetzungsListe; }

            set { SetValue(ref _uEbersetzungsListe, value); }
        }

        public ObservableCollection<UEbungsVorlageModel> UEbungsVorlageModelList
        {
            get { return _uEbungsVorlageModelList; }
            set { SetValue(ref _uEbungsVorlageModelList, value); }
        }

        public ObservableCollection<KategorieContainer> KategorienList
        {
            get
            {
                return _kategorienList;
            }
            set
            {
                SetValue(ref _kategorienList, value);
            }
        }

        /// <summary>
        /// One change-all row per category container, created anew on each read; null while the
        /// category list is null.
        /// </summary>
        public IEnumerable<KategorieChangeAllViewModel> KategorieValues
        {
            get
            {
                return _kategorienList?.Select(x =>
                {
                    return new KategorieChangeAllViewModel(x);
                });
            }
        }

        public ObservableCollection<Belastungsbereich> BelastungsbereichList
        {
            get
            {
                return _belastungsbereichList;
            }
            set
            {
                SetValue(ref _belastungsbereichList, value);
            }
        }

        /// <summary>
        /// Builds a map from category ID to category name from the category list and hands it to
        /// each load-area row, then orders the rows by their Kategorie value. Two containers with
        /// the same category ID make ToDictionary throw an ArgumentException.
        /// </summary>
        public IEnumerable<BelastungsbereichChangeAllViewModel> BelastungsbereichValues
        {
            get
            {
                var kategorien = _kategorienList.ToDictionary(x => x.Kategorie.ID, x => x.Kategorie.Name);
                return _belastungsbereichList?.Select(x =>
                {
                    return new BelastungsbereichChangeAllViewModel(x, kategorien);
                }).OrderBy(x => x.Kategorie);
            }
        }

        public ObservableCollection<ZielDefinition> ZielList
        {
            get
            {
                return this._zielList;
            }
            set
            {
                SetValue(ref _zielList, value);
            }
        }

        public ObservableCollection<KeyValuePair<Guid, string>> ZielSelectionList
        {
            get
            {
                return this._zielSelectionList;
            }
            set
            {
                SetValue(ref _zielSelectionList, value);
            }
        }

        /// <summary>
        /// Setting it only records the chosen goal; the unit list is filtered by it only when
        /// ZielChanged or another caller runs updateTrainingsEinheitenList.
        /// </summary>
        public KeyValuePair<Guid, string> SelectetdTEZiel
        {
            get { return _selectetdTEZiel; }
            set
            {
                SetValue(ref _selectetdTEZiel, value);
            }
        }

        public ObservableCollection<Sportart> SportartList
        {
            get
            {
                return _sportartList;
            }
            set
            {
                SetValue(ref _sportartList, value);
            }
        }

        public List<KeyValuePair<int, string>> WETypeList
        {
            get { return _wETypeList; }
            set { SetValue(ref _wETypeList, value); }
        }

        public List<KeyValuePair<int, string>> TeDarstellungList
        {
            get { return _teDarstellungList; }
            set { SetValue(ref _teDarstellungList, value); }
        }

        public ObservableCollection<Trainingseinheit> TrainingsEinheitList
        {
            get { return this._trainingsEinheitList; }
            set { SetValue(ref _trainingsEinheitList, value); }
        }

        /// <summary>
        /// The setter does not notify. updateCurrentTrainingsEinheitModel fills the field directly
        /// and raises the change itself.
        /// </summary>
        public ObservableCollection<TEZielItem> CurrentZielKatalog
        {
            get { return this._currentZielKatalog; }
            set { this._currentZielKatalog = value; }
        }

        public bool ZielKatalogEnabled
        {
            get { return _zielKatalogEnabled; }
            set { SetValue(ref _zielKatalogEnabled, value); }
        }

        /// <summary>
        /// A non-null value rebuilds the edit model and goal catalog and switches to the edit view
        /// before the selection change is announced. A null value only clears the field and leaves
        /// CurrentTrainingsEinheit as it was.
        /// </summary>
        public Trainingseinheit SelectedTrainingsEinheit
        {
            get
            {
                return this._selectedTrainingsEinheit;
            }
            set
            {
                this._selectedTrainingsEinheit = value;

                if (_selectedTrainingsEinheit != null)
                {
                    this.updateCurrentTrainingsEinheitModel(_selectedTrainingsEinheit);
                }

                RaisePropertyChanged(nameof(SelectedTrainingsEinheit));
            }
        }

        public KategorieContainer SelectedKategorie
        {
            get { return _selectedKategorie; }
            set { SetValue(ref _selectedKategorie, value); }
        }

        public Belastungsbereich SelectedBelastungsbereich
        {
            get { return _selectedBelastungsbereich; }
            set { SetValue(ref _selectedBelastungsbereich, value); }
        }

        public UEbungsVorlageModel SelectedUEbungsVorlage
        {
            get { return _selectedUEbungsVorlage; }
            set { SetValue(ref _selectedUEbungsVorlage, value); }
        }

        public ZielDefinition SelectedZielDefinition
        {
            get { return _selectedZielDefinition; }
            set { SetValue(ref _selectedZielDefinition, value); }
        }

        public Sportart SelectedSportart
        {
            get
            {
                return _selectedSportart;
            }
            set
            {
                SetValue(ref _selectedSportart, value);
            }
        }

        public UEbersetzung SelectedUEbersetzung
        {
            get
            {
                return _selectedUEbersetzung;
            }

            set
            {
                SetValue(ref _selectedUEbersetzung, value);
            }
        }

        public Guid DefaultSelectedKategorie
        {
            get { return this._defaultSelectedKategorie; }
            set { SetValue(ref _defaultSelectedKategorie, value); }
        }

        public TEMainViewEnum TEMainViewSelector
        {
            get
            {
                return _tEMainViewSelector;
            }
            set
            {
                SetValue(ref _tEMainViewSelector, value);
            }
        }

        public string TEStatistik
        {
            get { return _tEStatistik; }
            set { SetValue(ref _tEStatistik, value); }
        }

        /// <summary>
        /// Passes through to a static flag on the target-value dialog view model, so toggling it
        /// here changes that dialog for the whole process; no change is announced here.
        /// </summary>
        public bool CanChangePastSollvorgaben
        {
            get { return EditSollVorgabenDialogViewModel.CanChangePastSollvorgaben; }
            set { EditSollVorgabenDialogViewModel.CanChangePastSollvorgaben = value; }
        }

        /// <summary>
        /// Passes through to a static flag on the test view model, with the same process-wide
        /// effect and no notification.
        /// </summary>
        public bool CanCopyActionsFreely
        {
            get { return TestMainViewModel.CanCopyActionsFreely; }
            set { TestMainViewModel.CanCopyActionsFreely = value; }
        }

        #region Update GUI

        /// <summary>
        /// Loads everything the window shows. If the global model, the factory or the common data
        /// is missing, it returns early and leaves the lists as they were. Otherwise it reads base
        /// data, composes the info text, copies the dictionaries into bound properties and rebuilds
        /// every list in turn.
        /// </summary>
        public void initModel()
        {
            // Cleared through the field, so the UI sees the new text only when it is announced
            // after the info text is complete.
            this._infoText = String.Empty;

            if (this._globalModelData == null)
            {
                return;
            }

            if (this._mFactory == null)
            {
                return;
            }
            this._trtCommonModel = this.MFactory.TrTCommonData;
            if (this._trtCommonModel == null)
            {
                return;
            }

            // Must run before any dictionary below is read, because all of the lists are built
            // from the data it loads.
            this._trtCommonModel.readBaseData();

            RaisePropertyChanged(nameof(TrtCommonModel));

            // build infotext
            var hash = Tools.GetObraNexHash(this._globalModelData.HardwareInfo.WinSerialNumber);
            var hashString = Tools.BytesToString(hash);
            // The license key shown to the user is the Base64 form of the hash of the Windows
            // serial number.
            hashString = Convert.ToBase64String(hash);
            hashString = hashString.Replace("/", String.Empty); // / führt zu Problemen im Dateisystem
            // The text is assembled in the field and announced once afterwards, so bindings never
            // see a half-built text.
            _infoText = Strings.DatenbankDetails + ":\r\n";
            _infoText += string.Format(Strings.Lbl_slLizenzKey, this._globalModelData.MATDataProvider.Title, hashString);

            _infoText += string.Format(Strings.Lbl_slVersion);

            if (this._globalModelData.LicenseInfo != null)
            {
                this._infoText += this._globalModelData.LicenseInfo.Status;
            }

            _infoText += string.Format(Strings.Lbl_slDBStat, this._trtCommonModel.DBStatistik);

            RaisePropertyChanged(nameof(InfoText));

            // The dictionary pairs are copied into lists so that they can serve as item sources
            // for key/value pickers.
            this.WETypeList = this._trtCommonModel.WETypeDict.ToList();

            this.TeDarstellungList = this._trtCommonModel.TEDarstellungDict.ToList();

            this.TrainingsBereicheList = this._trtCommonModel.TrainingsBereicheDict;

            this.Geraet = this._trtCommonModel.GeraetDict;

            this.Motorik = this._trtCommonModel.MotorikDict;

            this.Ausfuehrung = this._trtCommonModel.AusfuehrungDict;

            // Kept only in the field; updateUEbersetzungsListe reads it to build the bound
            // translation list.
            this._uEbersetzungDict = this._trtCommonModel.UEbersetzungDict;

            this.updateUEbersetzungsListe();
            this.updateUEbungsVorlageModelList();
            this.updateKategorienList();
            // Keeps the load-area list filtered by the category that was selected before the
            // reload; with no selection, every load area is listed.
            if (_selectedKategorie == null || _selectedKategorie.Kategorie == null)
            {
                this.updateBelastungsbereichList(Guid.Empty);
            }
            else
            {
                this.updateBelastungsbereichList(_selectedKategorie.Kategorie.ID);
            }
            // This resets the goal filter to 'all' before the unit list is rebuilt on the next
            // lines, so after a reload the unit list is unfiltered.
            this.updateZielDefinitionList();
            this.updateSportartList();
            this.updateTrainingsEinheitenList();

            UpdateBumpContentVersionCaption();
        }

        /// <summary>
        /// Replaces the list with the non-null translations in dictionary order; with a null
        /// dictionary the list stays empty. The setter announces the new empty collection, and each
        /// item added after that raises the collection's own change event.
        /// </summary>
        private void updateUEbersetzungsListe()
        {
            this.UEbersetzungsListe = new ObservableCollection<UEbersetzung>();

            if (_uEbersetzungDict != null)
            {
                foreach (var vKP in this._uEbersetzungDict)
                {
                    if (vKP.Value != null)
                    {
                        this._uEbersetzungsListe.Add(vKP.Value);
                    }
                }

                RaisePropertyChanged(nameof(UEbersetzungsListe));
            }
        }

        /// <summary>
        /// Wraps each non-null template in a model linked to the factory and the common data. Any
        /// object that was selected before is not part of the new list.
        /// </summary>
        private void updateUEbungsVorlageModelList()
        {
            this.UEbungsVorlageModelList = new ObservableCollection<UEbungsVorlageModel>();

            if (this._trtCommonModel.UebungsVorlageDict != null)
            {
                UEbungsVorlageModel ubvm = null;
                foreach (var vKP in this._trtCommonModel.UebungsVorlageDict)
                {
                    if (vKP.Value != null)
                    {
                        ubvm = new UEbungsVorlageModel(this._mFactory, this._trtCommonModel, vKP.Value);
                        this._uEbungsVorlageModelList.Add(ubvm);
                    }
                }

                RaisePropertyChanged(nameof(UEbungsVorlageModelList));
            }
        }

        /// <summary>
        /// Skips containers without a Kategorie, because the sort reads Kategorie.Name, and orders
        /// the rest by name. The list is first set empty, so a null dictionary leaves an empty
        /// list.
        /// </summary>
        private void updateKategorienList()
        {
            this.KategorienList = new ObservableCollection<KategorieContainer>();

            if (this._trtCommonModel.KategorieContainerDict != null)
            {
                var temp = new ObservableCollection<KategorieContainer>();
                foreach (var vKP in this._trtCommonModel.KategorieContainerDict)
                {
                    if (vKP.Value != null && vKP.Value.Kategorie != null)
                    {
                        temp.Add(vKP.Value);
                    }
                }

                this.KategorienList = new ObservableCollection<KategorieContainer>(temp.OrderBy(o => o.Kategorie.Name));
            }
        }

        /// <summary>
        /// Guid.Empty lists every non-null load area from the common dictionary. Any other ID lists
        /// the load areas held by that category's container, or none when it holds no list.
        /// </summary>
        private void updateBelastungsbereichList(Guid MainKategorie)
        {
            this.BelastungsbereichList = new ObservableCollection<Belastungsbereich>();

            if (this._trtCommonModel == null)
            {
                return;
            }

            if (MainKategorie == Guid.Empty)
            {
                foreach (var vKP in this._trtCommonModel.BelastungsbereichDict)
                {
                    if (vKP.Value != null)
                    {
                        this._belastungsbereichList.Add(vKP.Value);
                    }
                }
            }
            else
            {
                // get KategorieObject
                var _kategorieContainer = this._trtCommonModel.getKategorieContainer(MainKategorie);
                if (_kategorieContainer.BelastungsbereichList != null)
                {
                    // The filtered branch replaces the field without going through the setter, so
                    // only the RaisePropertyChanged call at the end announces the new list.
                    this._belastungsbereichList = new ObservableCollection<Belastungsbereich>(_kategorieContainer.BelastungsbereichList);
                }
                else
                {
                    this._belastungsbereichList = new ObservableCollection<Belastungsbereich>();
                }
            }
            RaisePropertyChanged(nameof(BelastungsbereichList));
        }

        /// <summary>
        /// Rebuilds the goal list sorted by name, and the filter list, whose first entry is the
        /// 'all' pair with Guid.Empty followed by one pair per goal. Example: goals Kraft and
        /// Ausdauer give the filter entries all, Ausdauer, Kraft.
        /// </summary>
        private void updateZielDefinitionList()
        {
            this.ZielList = new ObservableCollection<ZielDefinition>();
            this.ZielSelectionList = new ObservableCollection<KeyValuePair<Guid, string>>();
            var _emptyKV = new KeyValuePair<Guid, string>(Guid.Empty, Strings.AlleDatenSelectionString);

            this.ZielSelectionList.Add(_emptyKV);
            // The filter is reset to 'all' on each rebuild, including after a goal is saved or
            // deleted, but the unit list itself is not rebuilt here.
            this.SelectetdTEZiel = _emptyKV;
            if (this._trtCommonModel.ZielDefinitionDict != null)
            {
                ObservableCollection<ZielDefinition> _tempList = new ObservableCollection<ZielDefinition>();
                foreach (var vKP in this._trtCommonModel.ZielDefinitionDict)
                {
                    if (vKP.Value != null)
                    {
                        _tempList.Add(vKP.Value);
                    }
                }
                this.ZielList = new ObservableCollection<ZielDefinition>(_tempList.OrderBy(o => o.Name));

                foreach (var var in this.ZielList)
                {
                    if (var != null)
                    {
                        var kv = new KeyValuePair<Guid, string>(var.ID, var.Name);
                        this.ZielSelectionList.Add(kv);
                    }
                }
            }


        }

        /// <summary>
        /// Rebuilds the sport list from the non-null dictionary values, sorted by name; with a null
        /// dictionary it stays empty.
        /// </summary>
        private void updateSportartList()
        {
            this.SportartList = new ObservableCollection<Sportart>();

            if (this._trtCommonModel.SportartDict != null)
            {
                ObservableCollection<Sportart> _tempList = new ObservableCollection<Sportart>();
                foreach (var vKP in this._trtCommonModel.SportartDict)
                {
                    if (vKP.Value != null)
                    {
                        _tempList.Add(vKP.Value);
                    }
                }

                this.SportartList = new ObservableCollection<Sportart>(_tempList.OrderBy(o => o.Name));
            }
        }

        /// <summary>
        /// Lists only template units (Vorlage true). With no goal filter they come from all
        /// templates; with a filter they come from the unit IDs linked to that goal. Units that
        /// carry a pool ID are counted for the statistics line. Example: 5 templates of which 2
        /// have a pool ID format Msg_slFinden_01 with 5 and 2.
        /// </summary>
        private void updateTrainingsEinheitenList()
        {
            // Set through the field, so the list is announced only when common data exists.
            _trainingsEinheitList = new ObservableCollection<Trainingseinheit>();
            if (_trtCommonModel != null)
            {
                var poolCount = 0;
                if (this._selectetdTEZiel.Key == Guid.Empty)
                {
                    var trainingseinheitVorlagen = this._trtCommonModel.getTrainingseinheitVorlagen();
                    if (trainingseinheitVorlagen != null)
                    {
                        foreach (var trainingseinheit in trainingseinheitVorlagen)
                        {
                            if (trainingseinheit != null)
                            {
                                if (trainingseinheit.Vorlage)
                                {
                                    _trainingsEinheitList.Add(trainingseinheit);
                                    if (trainingseinheit.PoolID != Guid.Empty)
                                    {
                                        poolCount += 1;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    var _trainingseinheitIDsList = this._trtCommonModel.getTrainingseinheitenForZiel(_selectetdTEZiel.Key);
                    if (_trainingseinheitIDsList != null)
                    {
                        if (_trainingseinheitIDsList.Count > 0)
                        {
                            // Removes repeated IDs, so a unit that is linked to the goal twice is
                            // listed and counted once.
                            _trainingseinheitIDsList = new List<Guid>(_trainingseinheitIDsList.Distinct());
                            Trainingseinheit trainingseinheit = null;
                            foreach (var id in _trainingseinheitIDsList)
                            {
                                trainingseinheit = this._trtCommonModel.getTrainingsEinheit(id);
                                if (trainingseinheit != null)
                                {
                                    if (trainingseinheit.Vorlage)
                                    {
                                        _trainingsEinheitList.Add(trainingseinheit);
                                        if (trainingseinheit.PoolID != Guid.Empty)
                                        {
                                            poolCount += 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                TEStatistik = string.Format(Strings.Msg_slFinden_01, _trainingsEinheitList.Count, poolCount);
                RaisePropertyChanged(nameof(TrainingsEinheitList));

                Tools.WaitForIdle();
            }
        }

        /// <summary>
        /// Builds a fresh edit model for te and a goal catalog with one item per entry in ZielList,
        /// ticked when the unit's goal list contains that goal. If ZielList or the common data is
        /// missing, the catalog stays empty. It finishes by switching to the edit view.
        /// </summary>
        private void updateCurrentTrainingsEinheitModel(Trainingseinheit te)
        {
            this._currentTrainingsEinheit = new TrainingEinheitModel(this.MFactory, this._trtCommonModel, te);
            this._currentZielKatalog = new ObservableCollection<TEZielItem>();
            Tools.WaitForIdle();

            TEZielItem _newTEZielItem = null;

            if (this._zielList != null)
            {
                if (this._currentTrainingsEinheit != null && this._trtCommonModel != null)
                {
                    if (this._trtCommonModel.ZielDefinitionDict != null)
                    {
                        List<Guid> _zieleList = null;
                        // A pool copy carries the ID of its source unit in PoolID (see
                        // DuplicateTrainingsEinheitForPool). Its goals are read from that source,
                        // written into the copy and saved, and the catalog is locked so that the
                        // goals cannot differ from the source.
                        if (te.PoolID == Guid.Empty)
                        {
                            _zieleList = this._currentTrainingsEinheit.ZieleList;
                            this.ZielKatalogEnabled = true;
                        }
                        else
                        {
                            this.ZielKatalogEnabled = false;
                            var _trainingsEinheit = this._trtCommonModel.getTrainingsEinheit(te.PoolID);
                            _zieleList = new TrainingEinheitModel(MFactory, TrtCommonModel, _trainingsEinheit).ZieleList;
                            this._currentTrainingsEinheit.ZieleList = _zieleList;
                            this._currentTrainingsEinheit.saveZielListToDB();
                        }

                        foreach (var zd in this._zielList)
                        {
                            if (this._currentTrainingsEinheit.TrainingsEinheit != null && zd != null)
                            {
                                _newTEZielItem = new TEZielItem();

                                // A null goal list leaves every item unticked.
                                _newTEZielItem.Selected = _zieleList != null && _zieleList.Contains(zd.ID);

                                _newTEZielItem.TeID = this._currentTrainingsEinheit.TrainingsEinheit.ID;
                                _newTEZielItem.ZielID = zd.ID;
                                _newTEZielItem.ZielName = zd.Name;
                                _currentZielKatalog.Add(_newTEZielItem);
                            }
                        }
                    }
                }
            }

            RaisePropertyChanged(nameof(CurrentZielKatalog));
            RaisePropertyChanged(nameof(CurrentTrainingsEinheit));

            TEMainViewSelector = TEMainViewEnum.TEEditView;
            Tools.WaitForIdle();
        }

        #region Main Database handling

        #region Database version operation
        public DelegateCommand BumpContentVersionCommand { get; }

        /// <summary>
        /// Reads the stored content version and writes it back incremented, or writes "1" when the
        /// value is missing or not an integer. Example: "7" becomes "8", and "abc" becomes "1".
        /// Providers that do not implement ISettingsProvider are left unchanged.
        /// </summary>
        private void BumpContentVersion()
        {
            if (MFactory.GlobalModel.TrTDataProvider is ObraNex.Data.DBInterface.ISettingsProvider sp)
            {
                int currentContentVersion;
                sp.SetSettingsValue(Data.DBInterface.CycDBConstants.ContentVersionKey,
                                    int.TryParse(sp.GetSettingsValue(Data.DBInterface.CycDBConstants.ContentVersionKey),
                                                 out currentContentVersion)
                                        ? (currentContentVersion + 1).ToString()
                                        :"1");
                // Refreshes the caption so that the new number is shown at once.
                UpdateBumpContentVersionCaption();
            }
        }
        /// <summary>
        /// Enabled only for databases whose path contains "Client_", and only for administrators.
        /// </summary>
        private bool CanBumpContentVersion() => MFactory.GlobalModel.TrTDataProvider.DBPath.Contains("Client_")
                                                &&
                                                App.GlobalModel.UserManagement.IsAdministrator;

        /// <summary>
        /// Picks one of three captions: not a client database, the stored version (or "nicht
        /// gesetzt." when the setting is null), or a provider without settings support. The path
        /// check comes first, so a non-client database never reads the setting.
        /// </summary>
        private void UpdateBumpContentVersionCaption()
        {
            if (!MFactory.GlobalModel.TrTDataProvider.DBPath.Contains("Client_"))
            {
                BumpContentVersionCaption = "Dies ist keine Datenbank eines Stützpunktes, daher gibt es keine Contentversion.";
                return;
            }
            if (MFactory.GlobalModel.TrTDataProvider is ObraNex.Data.DBInterface.ISettingsProvider sp)
            {
                BumpContentVersionCaption = "Die Contentversion auf dem Stützpunkt für SyncDatabase ist "
                                            + (sp.GetSettingsValue(Data.DBInterface.CycDBConstants.ContentVersionKey) ?? "nicht gesetzt.");
                return;
            }
            BumpContentVersionCaption = "Der Server stellt keine Contentversion bereit";
        }
        public string BumpContentVersionCaption
        {
            get => _bumpContentVersionCaption;
            set => SetProperty(ref _bumpContentVersionCaption, value);
        }
        #endregion

        /// <summary>
        /// Lets the user pick a folder and imports each .txt file directly inside it, without
        /// subfolders. Each file is handled on its own, so a failing file is only logged and the
        /// rest are still imported.
        /// </summary>
        [Command]
        public void ImportiereÜbungenCommand()
        {
            IFolderBrowserDialogService diag = new FolderBrowserDialogService()
            {
                ShowNewFolderButton = App.GlobalModel.UserManagement.IsAdministrator,
                StartPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };
            if (diag.ShowDialog() == false)
                return;
            foreach (var file in Directory.EnumerateFiles(diag.ResultPath, "*.txt", SearchOption.TopDirectoryOnly))
            {
                ImportFile(file);
            }
        }

        /// <summary>
        /// Parses one file into a template and stores it with the administrator flag. Any exception
        /// is logged with the file path, and the result of the update is not used.
        /// </summary>
        private void ImportFile(string file)
        {
            try
            {
                var vorlage = new Übungsinfo(file).ÜbungsvorlageErzeugen();
                var result = MFactory.GlobalModel.TrTDataProvider.updateUEbungsVorlage(vorlage, App.GlobalModel.UserManagement.IsAdministrator);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Cannot import from file: {FileError}", file);
            }
        }

        /// <summary>
        /// For each of the three load areas named in the inline comments, inside the category named
        /// there, takes every sixth matching template starting at index 0 and saves a system copy
        /// that points to the matching 'Belastung' load area. Example: 14 matches copy indices 0, 6
        /// and 12, giving 3 new templates. The order follows UEbungsVorlageModelList.
        /// </summary>
        [Command]
        public void KraftausdauerübungenErzeugenCommand()
        {
            // ArmeBelastung
            var übungen = UEbungsVorlageModelList.Where(x => x.KategorieID == new Guid("F559BF33-6034-477C-A437-972BCF3001AD") //Kraftausdauer
                                                               && x.DefaultBelastungsBereich.ID == new Guid("5C56C159-F4A1-44F4-9572-127379A67016")) //Arme
                                                 .ToArray();
            for (int i = 0; i < übungen.Length; i += 6)
            {
                var existing = übungen[i];
                var newVorlage = new UEbungsVorlage(existing.Vorlage)
                {
                    DefaultBelastungsbereichID = new Guid("02BCA8D9-E576-4E6C-872A-9EFCD72CC324"), //ArmeBelastung
                    System = true
                };
                var m = new UEbungsVorlageModel(this._mFactory, this._trtCommonModel, newVorlage);
                // Passes the source ID so that the source's video and translation lines are
                // duplicated for the new template.
                ÜbungsvorlageDuplizieren(m, existing.VorlageID, true);
            }
            // BeineBelastung
            übungen = UEbungsVorlageModelList.Where(x => x.KategorieID == new Guid("F559BF33-6034-477C-A437-972BCF3001AD") //Kraftausdauer
                                                               && x.DefaultBelastungsBereich.ID == new Guid("3D574015-4232-4932-B4C2-716AFA16DCFA")) //Beine
                                                 .ToArray();
            for (int i = 0; i < übungen.Length; i += 6)
            {
                var existing = übungen[i];
                var newVorlage = new UEbungsVorlage(existing.Vorlage)
                {
                    DefaultBelastungsbereichID = new Guid("CD0F5DEB-381A-4C71-A831-8B8CCB04DACF"), //BeineBelastung
                    System = true
                };
                var m = new UEbungsVorlageModel(this._mFactory, this._trtCommonModel, newVorlage);
                ÜbungsvorlageDuplizieren(m, existing.VorlageID, true);
            }
            // RumpfBelastung
            übungen = UEbungsVorlageModelList.Where(x => x.KategorieID == new Guid("F559BF33-6034-477C-A437-972BCF3001AD") //Kraftausdauer
                                                               && x.DefaultBelastungsBereich.ID == new Guid("530F95A3-D39F-4399-9EF3-9532C89E3ECA")) //Rumpf
                                                 .ToArray();
            for (int i = 0; i < übungen.Length; i += 6)
            {
                var existing = übungen[i];
                var newVorlage = new UEbungsVorlage(existing.Vorlage)
                {
                    DefaultBelastungsbereichID = new Guid("7DE38A73-05A9-451F-BCD4-90D35E187B15"), //RumpfBelastung
                    System = true
                };
                var m = new UEbungsVorlageModel(this._mFactory, this._trtCommonModel, newVorlage);
                ÜbungsvorlageDuplizieren(m, existing.VorlageID, true);
            }
            // The template list is rebuilt once, after all three passes.
            updateUEbungsVorlageModelList();
        }

        /// <summary>
        /// Stores 123 test templates. Each gets a new ID, a numbered name and description, and a
        /// 1000-byte image buffer, and picks its execution, load area and motor skill round-robin,
        /// as index modulo the key count. Example: with 4 execution keys, template 5 takes the key
        /// at index 1. An empty key set makes the modulo throw DivideByZeroException.
        /// </summary>
        [Command]
        public void CreateÜbungenCommand()
        {
            var ausführungen = MFactory.GlobalModel.TrTDataProvider.getAusführung().Keys.ToArray();
            var belastungen = MFactory.GlobalModel.TrTDataProvider.getBelastungsbereich().Keys.ToArray();
            var motoriken = MFactory.GlobalModel.TrTDataProvider.getMotorik().Keys.ToArray();
            for (int i = 0; i < 123; i++)
            {
                var vorlage = new UEbungsVorlage
                {
                    ID = Guid.NewGuid(),
                    AusfuehrungID = ausführungen[i % ausführungen.Length],
                    Name = $"TestMustermann{i}",
                    Beschreibung1 = $"Mach das mal ordentlich. Test {i}",
                    Bild1 = new byte[1000],
                    DefaultBelastungsbereichID = belastungen[i % belastungen.Length],
                    MotorikID = motoriken[i % motoriken.Length]
                };
                // Saved with false as the second argument, unlike the folder import; the bound
                // template list is not rebuilt here.
                var result = MFactory.GlobalModel.TrTDataProvider.updateUEbungsVorlage(vorlage, false);
            }
        }

        /// <summary>
        /// Closes the window only when a view has been assigned.
        /// </summary>
        [Command]
        public void Fertig()
        {
            if (_view != null)
            {
                _view.Close();
            }
        }

        /// <summary>
        /// Shows the system-template export dialog modally; its result is not used.
        /// </summary>
        [Command]
        public void Export()
        {
            var view = new ExportSystemVorlagenView();
            view.DataContext = new ExportSystemVorlagenViewModel(this._mFactory);
            var ok = view.ShowDialog();
        }

        /// <summary>
        /// Handles a new grid row. It returns on null arguments or missing common data; otherwise
        /// it saves a template model linked to the factory and the common data.
        /// </summary>
        [Command]
        public void InitNewUEbungsVorlage(InitNewRowEventArgs e)
        {
            if (e == null) // interner Fehler
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var hrh = e.RowHandle;

            var dataModel = new UEbungsVorlageModel();
            dataModel.MFactory = this._mFactory;
            dataModel.CommonDataModel = this._trtCommonModel;

            var tevm = new UEbungsVorlageModel();
            tevm.Vorlage = new UEbungsVorlage();
            tevm.Vorlage.ID = Guid.NewGuid();

            var result = dataModel.saveToDB();
        }

        /// <summary>
        /// Fills in a missing factory, common data, template or template ID on the edited row
        /// before saving, so that a row created by the grid without these links can still be
        /// stored. The result of the save is not used.
        /// </summary>
        [Command]
        public void RowUpdatedUEbungsVorlage(RowEventArgs e)
        {
            if (e == null) // interner Fehler
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var tevm = e.Row as UEbungsVorlageModel;
            if (tevm == null)
            {
                return;
            }
            if (tevm.CommonDataModel == null)
            {
                tevm.CommonDataModel = this._trtCommonModel;
            }
            if (tevm.MFactory == null)
            {
                tevm.MFactory = this._mFactory;
            }
            if (tevm.Vorlage == null)
            {
                tevm.Vorlage = new UEbungsVorlage();
                tevm.Vorlage.ID = Guid.NewGuid();
            }
            // Covers a template object that exists but was never given an ID.
            if (tevm.Vorlage.ID == Guid.Empty)
            {
                tevm.Vorlage.ID = Guid.NewGuid();
            }

            var result = tevm.saveToDB();
        }

        /// <summary>
        /// Copies the selected template with " Duplicate" appended to its name, stores it together
        /// with its video and translations, reloads the list and selects the new model.
        /// </summary>
        [Command]
        public void DuplicateUEbungsvorlage()
        {
            if (SelectedUEbungsVorlage == null)
            {
                return;

            }

            var v = new UEbungsVorlage(SelectedUEbungsVorlage.Vorlage);
            v.Name += " Duplicate";
            var duplizierteÜbungsVorlage = new UEbungsVorlageModel(_mFactory, _trtCommonModel, v);

            ÜbungsvorlageDuplizieren(duplizierteÜbungsVorlage, SelectedUEbungsVorlage.VorlageID, true);

            updateUEbungsVorlageModelList();
            SelectedUEbungsVorlage = duplizierteÜbungsVorlage;
        }

        /// <summary>
        /// Saves the duplicate first, so that the copied video and translation lines refer to a
        /// template that is already stored. Callers in this class each pass true for einzelne.
        /// </summary>
        private void ÜbungsvorlageDuplizieren(UEbungsVorlageModel dupVorlage, Guid sourceID, bool einzelne)
        {
            if (dupVorlage?.Vorlage == null)
            {
                return;
            }

            var result = dupVorlage.saveToDB();
            // Videos are stored as files named by the uppercase template ID. The target is the
            // shared video folder for single copies and the 'Neue UEbungen' folder under the
            // program folder otherwise. File.Copy fails, and the failure is logged, when the
            // source is missing or the target already exists.
            if (dupVorlage.QueryIfBild1IsVideo())
            {
                try
                {
                    var sourcefile = Path.Combine(App.GlobalModel.GetVideoPath(), sourceID.ToString().ToUpper());
                    var destination = einzelne ? Path.Combine(App.GlobalModel.GetVideoPath(), dupVorlage.VorlageID.ToString().ToUpper())
                                               : Path.Combine(_exePath, "Neue UEbungen", dupVorlage.VorlageID.ToString().ToUpper());
                    File.Copy(sourcefile, destination);
                }
                catch (Exception exc)
                {
                    Serilog.Log.Error(exc, "Cannot copy video from {0} to {1}", sourceID, dupVorlage.VorlageID);
                }
            }

            // Only system templates get translation lines copied; the column that receives the
            // suffix is 2 for single copies and 4 otherwise.
            if (dupVorlage.Vorlage.System)
            {
                CopyTranslations("UebersetzungUebungsvorlage", sourceID, dupVorlage.VorlageID, einzelne ? 2 : 4, Strings.DuplicatedTranslationSuffix);
            }
        }

        /// <summary>
        /// For each language code, opens "{name}_{code}.txt" next to the entry assembly and finds
        /// the first line that contains the source ID. It copies that line with every occurrence of
        /// the ID replaced, appends the suffix to the chosen tab-separated column, adds the line at
        /// the end and rewrites the file. Example: "src\tx\tSquat" with column 2 becomes
        /// "dst\tx\tSquat" plus the suffix.
        /// </summary>
        private static void CopyTranslations(string name, Guid sourceID, Guid destinationID, int nameColumnIndex, string suffix)
        {
            var sprachen = SpracheUmschaltenDialogViewModel.ALLE_SPRACHEN.Select(x => x.Code).ToArray();
            foreach (var sprache in sprachen)
            {
                try
                {
                    var file = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, $"{name}_{sprache}.txt");
                    if (File.Exists(file))
                    {
                        var lines = File.ReadAllLines(file).ToList();
                        // Guid.ToString() gives lowercase hex with hyphens and Contains compares
                        // case-sensitively, so a line that stores the ID in uppercase is not found
                        // and the file is left unchanged.
                        var foundLine = lines.FirstOrDefault(x => x.Contains(sourceID.ToString()));
                        if (foundLine != null)
                        {
                            var duplicatelLine = foundLine.Replace(sourceID.ToString(), destinationID.ToString());
                            if (nameColumnIndex >= 0)
                            {
                                // When a name column is given, the line with the replaced ID is
                                // split into its tab-separated columns and rebuilt.
                                var split = duplicatelLine.Split('\t');
                                // A column index past the end leaves the columns unchanged, but
                                // the copied line is still added.
                                if (split.Length > nameColumnIndex)
                                {
                                    split[nameColumnIndex] += suffix;
                                }
                                duplicatelLine = string.Join("\t", split);
                            }
                            lines.Add(duplicatelLine);
                            File.WriteAllLines(file, lines);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Errors are caught per language, so one unreadable file does not stop the
                    // other languages.
                    Serilog.Log.Error(exc, "Cannot duplicate translations for {0}: {1} to {2}", name, sourceID, sprache);
                }
            }
        }

        /// <summary>
        /// Prepares a unit the grid has just created: it clears every flag and the pool link,
        /// assigns an ID when missing, and builds its edit model. Nothing is saved here;
        /// SaveTrainingseinheit writes the unit.
        /// </summary>
        [Command]
        public void InitNewTrainingseinheit()
        {
            if (this.SelectedTrainingsEinheit == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            Trainingseinheit te = this.SelectedTrainingsEinheit;
            te.Aktiv = false;
            te.Berechnet = false;
            te.Effektivierung = false;
            // With Vorlage cleared, updateTrainingsEinheitenList, which lists templates only, does
            // not pick this unit up.
            te.Vorlage = false;
            te.Kurs = false;
            te.Anfaenger = false;
            te.PoolID = Guid.Empty;

            if (te.ID == System.Guid.Empty)
            {
                te.ID = Guid.NewGuid();
            }

            this.updateCurrentTrainingsEinheitModel(te);
        }

        [Command]
        public void CellChangedUEbungsVorlage(CellValueChangedEventArgs e)
        {
            if (e == null) // interner Fehler
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var ubm = e.Row as UEbungsVorlageModel;
            if (ubm == null)
            {
                return;
            }

            if (ubm.CommonDataModel == null)
            {
                ubm.CommonDataModel = this._trtCommonModel;
            }
            if (ubm.MFactory == null)
            {
                ubm.MFactory = this._mFactory;
            }
            if (ubm.Vorlage == null)
            {
                ubm.Vorlage = new UEbungsVorlage();
                ubm.Vorlage.ID = Guid.NewGuid();
            }
            if (ubm.Vorlage.ID == Guid.Empty)
            {
                ubm.Vorlage.ID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// With no selection it clears the edit model and empties the view. Otherwise it makes sure
        /// the unit has an ID, saves the ticked goals, saves the unit, reinitializes the cache and
        /// rebuilds the edit model from the saved state.
        /// </summary>
        [Command]
        public void SaveTrainingseinheit()
        {
            if (this.SelectedTrainingsEinheit == null)
            {
                this.CurrentTrainingsEinheit = null;
                this.TEMainViewSelector = TEMainViewEnum.empty;
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }
            var tE = this.SelectedTrainingsEinheit;

            if (tE.ID == Guid.Empty)
            {
                tE.ID = Guid.NewGuid();
            }

            // The edit model must belong to the selected unit, so that ticks from another unit's
            // catalog are not written onto this one.
            if (this._currentZielKatalog != null
                && this._currentTrainingsEinheit != null
                && this._currentTrainingsEinheit.TrainingsEinheit == tE)
            {
                var zellisteErgebnis = new List<Guid>();
                foreach (var vZIR in this._currentZielKatalog)
                {
                    if (vZIR != null)
                    {
                        if (vZIR.Selected)
                        {
                            zellisteErgebnis.Add(vZIR.ZielID);
                        }
                    }
                }

                this._currentTrainingsEinheit.ZieleList = zellisteErgebnis;
                var zielresult = this._currentTrainingsEinheit.saveZielListToDB();
            }

            var result = this._trtCommonModel.saveTrainingsEinheit(tE, false);

            if (_mFactory.TrTEMCache != null)
            {
                _mFactory.TrTEMCache.initCache();
            }

            this.updateCurrentTrainingsEinheitModel(tE);
        }

        /// <summary>
        /// Counts the exercises that depend on the template. When there are any, it asks for
        /// confirmation, with a singular or plural message; without dependents it deletes without
        /// asking. Deleting removes the video file named by the uppercase ID (a failure is only
        /// logged), deletes the database row, clears the selection and reloads the list.
        /// </summary>
        [Command]
        public void DeleteUEbungsvorlage()
        {
            if (SelectedUEbungsVorlage == null)
            {
                return;
            }

            var depCount = _selectedUEbungsVorlage.calcDependendUebungen();
            var löschen = true;
            if (depCount > 0)
            {
                string line;
                if (depCount == 1)
                {
                    line = string.Format(Strings.confirmDeletionSingular);
                }
                else
                {
                    line = string.Format(Strings.confirmDeletionNonSingular, depCount);
                }

                if (MessageBox.Show(line, Strings.confirmDeletionCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    löschen = false;
                }
            }

            if (löschen)
            {
                if (_selectedUEbungsVorlage.QueryIfBild1IsVideo())
                {
                    try
                    {
                        File.Delete(Path.Combine(App.GlobalModel.GetVideoPath(), _selectedUEbungsVorlage.VorlageID.ToString().ToUpper()));
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex,"Cannot delete Video: {0}", _selectedUEbungsVorlage.VorlageID);
                    }
                }
                _selectedUEbungsVorlage.deleteFromDB();

                SelectedUEbungsVorlage = null;

                this.updateUEbungsVorlageModelList();
            }
        }

        /// <summary>
        /// Deletes the unit and then clears the selection and the edit model. Setting the selection
        /// to null does not rebuild the edit model, so CurrentTrainingsEinheit is cleared
        /// explicitly before the list is refreshed and the view emptied.
        /// </summary>
        [Command]
        public void DeleteTrainingsEinheit()
        {
            if (this.SelectedTrainingsEinheit == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var result = this._trtCommonModel.deleteTrainingsEinheit(this.SelectedTrainingsEinheit, false);

            this.SelectedTrainingsEinheit = null;

            this.CurrentTrainingsEinheit = null;

            this.updateTrainingsEinheitenList();

            this.TEMainViewSelector = TEMainViewEnum.empty;
        }

        /// <summary>
        /// Clears the pool link and saves. The rebuilt edit model then uses the unit's own goal
        /// list and unlocks the goal catalog.
        /// </summary>
        [Command]
        public void MakeMainTrainingsEinheit()
        {
            if (this.SelectedTrainingsEinheit == null || this._trtCommonModel == null)
            {
                return;
            }

            this.SelectedTrainingsEinheit.PoolID = Guid.Empty;

            var result = this._trtCommonModel.saveTrainingsEinheit(this.SelectedTrainingsEinheit, false);

            this.updateTrainingsEinheitenList();

            this.updateCurrentTrainingsEinheitModel(this.SelectedTrainingsEinheit);
        }

        /// <summary>
        /// Copies only the unit record, appending DupSuffix to its name (or using DupSuffix alone
        /// when the name is null). It saves the copy, refreshes the list and selects the copy.
        /// </summary>
        [Command]
        public void DuplicateTrainingsEinheit()
        {
            if (this.SelectedTrainingsEinheit == null || _trtCommonModel == null)
            {
                return;
            }

            var nte = new Trainingseinheit(this.SelectedTrainingsEinheit);

            if (nte.Name != null)
            {
                nte.Name += Strings.DupSuffix;
            }
            else
            {
                nte.Name = Strings.DupSuffix;
            }
            var result = this._trtCommonModel.saveTrainingsEinheit(nte, false);

            this.updateTrainingsEinheitenList();

            this.SelectedTrainingsEinheit = nte;

            this.updateCurrentTrainingsEinheitModel(nte);
        }

        /// <summary>
        /// Copies the whole unit model, taken from a freshly loaded model of the selected unit, and
        /// marks the copy as a non-template without a base unit. The unit record is saved first;
        /// the model is then added to the cache, or saved by itself when there is no cache. Being a
        /// non-template, the copy does not appear in the rebuilt template list.
        /// </summary>
        [Command]
        public void DuplicateTrainingsEinheitWithUEbungen()
        {
            if (this.SelectedTrainingsEinheit == null || _trtCommonModel == null)
            {
                return;
            }
            var te = this.SelectedTrainingsEinheit;
            var nte = new TrainingEinheitModel(new TrainingEinheitModel(this._mFactory, this._trtCommonModel, te));
            if (nte == null || nte.TrainingsEinheit == null)
            {
                return;
            }

            if (nte.TrainingsEinheit.Name != null)
            {
                nte.TrainingsEinheit.Name += Strings.DupSuffix;
            }
            else
            {
                nte.TrainingsEinheit.Name = Strings.DupSuffix2;
            }

            nte.TrainingsEinheit.Vorlage = false;
            nte.TrainingsEinheit.BasisEinheitID = Guid.Empty;
            var result = this._trtCommonModel.saveTrainingsEinheit(nte.TrainingsEinheit, false);
            if (_temCache != null)
            {
                _temCache.addTrainingEinheit(nte, false);
            }
            else
            {
                var résult = nte.saveToDB();
            }

            this.updateTrainingsEinheitenList();

            this.SelectedTrainingsEinheit = nte.TrainingsEinheit;

            this.updateCurrentTrainingsEinheitModel(nte.TrainingsEinheit);
        }

        /// <summary>
        /// Same as DuplicateTrainingsEinheitWithUEbungen, but it uses the pool suffixes and sets
        /// PoolID to the source ID. On selection, updateCurrentTrainingsEinheitModel therefore
        /// takes the goals from the source and locks the goal catalog.
        /// </summary>
        [Command]
        public void DuplicateTrainingsEinheitForPool()
        {
            if (this.SelectedTrainingsEinheit == null || this._trtCommonModel == null)
            {
                return;
            }

            var te = this.SelectedTrainingsEinheit;
            var nte = new TrainingEinheitModel(new TrainingEinheitModel(this._mFactory, this._trtCommonModel, te));
            if (nte == null || nte.TrainingsEinheit == null)
            {
                return;
            }

            if (nte.TrainingsEinheit.Name != null)
            {
                nte.TrainingsEinheit.Name += Strings.DupSuffix3;
            }
            else
            {
                nte.TrainingsEinheit.Name = Strings.DupSuffix4;
            }

            nte.TrainingsEinheit.Vorlage = false;
            nte.TrainingsEinheit.BasisEinheitID = Guid.Empty;
            nte.TrainingsEinheit.PoolID = te.ID;
            var result = this._trtCommonModel.saveTrainingsEinheit(nte.TrainingsEinheit, false);
            if (_temCache != null)
            {
                _temCache.addTrainingEinheit(nte, false);
            }
            else
            {
                var résult = nte.saveToDB();
            }

            this.updateTrainingsEinheitenList();

            this.SelectedTrainingsEinheit = nte.TrainingsEinheit;

            this.updateCurrentTrainingsEinheitModel(nte.TrainingsEinheit);
        }

        /// <summary>
        /// Adds an exercise built from the given template to the current unit. It shows a message
        /// when no unit is selected or no template was passed, gives the exercise a new ID, and
        /// saves the unit's exercise list. Template units also reinitialize the cache, and the view
        /// returns to editing.
        /// </summary>
        [Command]
        public void AddUEbung(UEbungsVorlageModel uvm)
        {
            if (this._trtCommonModel == null)
            {
                return;
            }
            if (SelectedTrainingsEinheit == null)
            {
                var res = MessageBox.Show(Strings.Msg_slErstmalTeAssistent);
                return;
            }
            if (uvm == null)
            {
                MessageBox.Show(Strings.ErrorLookupDb);
                return;
            }

            if (this._currentTrainingsEinheit == null)
            {
                return;
            }

            var utm = new UEbungModel(this._mFactory, this._trtCommonModel, uvm);
            if (utm == null)
            {
                return;
            }

            utm.generateNewID();

            var _addResult = this._currentTrainingsEinheit.addUEbung(utm, false);
            var _saveResult = this._currentTrainingsEinheit.saveUebungsListToDB();

            if (_currentTrainingsEinheit.Vorlage)
            {
                this._mFactory.TrTEMCache.initCache();
            }

            this.TEMainViewSelector = TEMainViewEnum.TEEditView;
        }

        /// <summary>
        /// Looks up the row's exercise in the current unit by ID, saves a copy of it, and adds that
        /// copy to the unit's exercise list, which is then saved. It returns without changes when
        /// the row, its model or the current unit is missing.
        /// </summary>
        [Command]
        public void CopyUebungCommand(UebungModelRow ur)
        {
            if (ur == null || ur.UebungModel == null || ur.UebungModel.UEbung == null)
            {
                return;
            }
            if (this._currentTrainingsEinheit == null)
            {
                return;
            }

            var uebungsid = ur.UebungModel.UEbung.ID;

            var utm = this._currentTrainingsEinheit.findUebungInList(uebungsid);
            if (utm == null)
            {
                return;
            }

            var utmCopy = new UEbungModel(utm);
            if (utmCopy == null)
            {
                return;
            }

            var saveUte = utmCopy.saveToDB();

            var _addResult = this._currentTrainingsEinheit.addUEbung(utmCopy, false);
            var _saveResult = this._currentTrainingsEinheit.saveUebungsListToDB();
        }

        /// <summary>
        /// A null model empties the view. Otherwise it selects the unit, records its main category
        /// as the default filter and opens exercise selection.
        /// </summary>
        [Command]
        public void AddUebungToTE(TrainingEinheitModel tem)
        {
            if (tem == null)
            {
                this.TEMainViewSelector = TEMainViewEnum.empty;
                return;
            }

            this.SelectedTrainingsEinheit = tem.TrainingsEinheit;
            if (tem.HauptKategorie != null)
            {
                this.DefaultSelectedKategorie = tem.HauptKategorie.ID;
            }
            else
            {
                this.DefaultSelectedKategorie = Guid.Empty;
            }

            // This must come after the selection: the SelectedTrainingsEinheit setter switches to
            // the edit view, and setting the selector here overrides that.
            this.TEMainViewSelector = TEMainViewEnum.UEbungSelectionView;
        }

        /// <summary>
        /// Has no body, so invoking it changes nothing.
        /// </summary>
        [Command]
        public void TrainingsEinheitDataChanged(TrainingEinheitModel tem)
        {
        }

        /// <summary>
        /// Filter updates are turned off while the view is emptied, so that the view switch does
        /// not push filter changes, and turned on again afterwards.
        /// </summary>
        [Command]
        public void VorlageFilterDone()
        {
            FilterStore.EnableUpdates = false;
            this.TEMainViewSelector = TEMainViewEnum.empty;
            FilterStore.EnableUpdates = true;
        }
        #endregion Main Database handling

        #region Database handling
        // Kategorie
        [Command]
        public void InitNewKategorie()
        {
            if (this.SelectedKategorie == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }
            KategorieContainer kc = this.SelectedKategorie;

            if (kc.Kategorie == null)
            {
                kc.Kategorie = new Kategorien();
            }

            if (kc.Kategorie.ID == Guid.Empty)
            {
                kc.Kategorie.ID = Guid.NewGuid();
            }

            kc.BelastungsbereichList = new List<Belastungsbereich>();
        }

        /// <summary>
        /// Reloads the load-area list for the selected category, or for all categories when no
        /// category is selected.
        /// </summary>
        [Command]
        public void UpdateBelastungsbereich()
        {
            if (this._selectedKategorie != null)
            {
                if (this._selectedKategorie.Kategorie != null)
                {
                    this.updateBelastungsbereichList(this._selectedKategorie.Kategorie.ID);
                    return;
                }
            }

            this.updateBelastungsbereichList(Guid.Empty);
        }

        /// <summary>
        /// Ensures that the selected container has a category with an ID, then saves it; the
        /// category list is not rebuilt.
        /// </summary>
        [Command]
        public void SaveKategorie()
        {
            if (this.SelectedKategorie == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }
            KategorieContainer kc = this.SelectedKategorie;

            if (kc.Kategorie == null)
            {
                kc.Kategorie = new Kategorien();
            }

            if (kc.Kategorie.ID == Guid.Empty)
            {
                kc.Kategorie.ID = Guid.NewGuid();
            }

            var result = this._trtCommonModel.saveKategorie(kc, false);
        }

        // Belastungsbereich
        [Command]
        public void SaveBelastungsbereich()
        {
            if (this.SelectedBelastungsbereich == null || this.SelectedKategorie == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }
            if (this.SelectedKategorie == null || this.SelectedKategorie.Kategorie == null)
            {
                return;
            }

            Belastungsbereich bB = this.SelectedBelastungsbereich;
            if (bB.KategorieID == Guid.Empty)
            {
                bB.KategorieID = SelectedKategorie.Kategorie.ID;
            }

            if (bB.ID == Guid.Empty)
            {
                bB.ID = Guid.NewGuid();
            }

            var result = this._trtCommonModel.saveBelastungsbereich(bB, false);
        }

        // Ziel
        [Command]
        public void SaveZielDefinition()
        {
            if (this.SelectedZielDefinition == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var ziel = this.SelectedZielDefinition;

            if (ziel.ID == Guid.Empty)
            {
                ziel.ID = Guid.NewGuid();
            }

            ziel.Normalisieren();

            _ = this._trtCommonModel.saveZielDefinition(ziel, false);

            this.updateZielDefinitionList();
        }

        // Sportarten
        [Command]
        public void SaveSportart()
        {
            if (this.SelectedSportart == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var sportart = this.SelectedSportart;

            if (sportart.ID == Guid.Empty)
            {
                sportart.ID = Guid.NewGuid();
            }

            var result = this._trtCommonModel.saveSportart(sportart, false);
        }

        // Übersetzungen
        [Command]
        public void SaveUEbersetzung()
        {
            if (this.SelectedUEbersetzung == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var uebersetzung = this.SelectedUEbersetzung;

            if (uebersetzung.ID == Guid.Empty)
            {
                uebersetzung.ID = Guid.NewGuid();
            }

            var result = this._trtCommonModel.saveUEbersetzung(uebersetzung, false);
        }

        /// <summary>
        /// Deletes the category, clears the selection and rebuilds the category list; the load-area
        /// list is left as it was.
        /// </summary>
        [Command]
        public void DeleteKategorie()
        {
            if (this.SelectedKategorie == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var result = this._trtCommonModel.deleteKategorie(this.SelectedKategorie, false);

            this.SelectedKategorie = null;

            this.updateKategorienList();
        }

        /// <summary>
        /// The category ID is read before deleting, so the list can be reloaded for the same
        /// category afterwards; Guid.Empty reloads all load areas.
        /// </summary>
        [Command]
        public void DeleteBelastungsbereich()
        {
            if (this.SelectedBelastungsbereich == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var katId = this.SelectedBelastungsbereich.KategorieID;

            var result = this._trtCommonModel.deleteBelastungsbereich(this.SelectedBelastungsbereich, false);

            this.SelectedBelastungsbereich = null;

            this.updateBelastungsbereichList(katId);
        }

        /// <summary>
        /// Deleting a goal rebuilds the goal list, which also resets the goal filter to 'all'.
        /// </summary>
        [Command]
        public void DeleteZielDefinition()
        {
            if (this.SelectedZielDefinition == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var result = this._trtCommonModel.deleteZielDefinition(this.SelectedZielDefinition, false);

            this.SelectedZielDefinition = null;

            this.updateZielDefinitionList();
        }

        /// <summary>
        /// Deletes the sport, clears the selection and rebuilds the sport list.
        /// </summary>
        [Command]
        public void DeleteSportart()
        {
            if (this.SelectedSportart == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            _ = this._trtCommonModel.deleteSportart(this.SelectedSportart, false);

            this.SelectedSportart = null;

            this.updateSportartList();
        }

        /// <summary>
        /// Deletes the translation, clears the selection and rebuilds the list from the stored
        /// dictionary.
        /// </summary>
        [Command]
        public void DeleteUEbersetzung()
        {
            if (this.SelectedUEbersetzung == null)
            {
                return;
            }

            if (this._trtCommonModel == null)
            {
                return;
            }

            var result = this._trtCommonModel.deleteUEbersetzung(this.SelectedUEbersetzung, false);

            this.SelectedUEbersetzung = null;

            this.updateUEbersetzungsListe();
        }

        /// <summary>
        /// Rebuilds the unit list for the current goal filter. Calls that arrive while an earlier
        /// rebuild is still running are ignored, and the finally block resets the guard even when
        /// the rebuild throws.
        /// </summary>
        [Command]
        public void ZielChanged()
        {
            if (this.zielChanging)
            {
                return;
            }

            try
            {
                this.zielChanging = true;
                this.updateTrainingsEinheitenList();
            }
            finally
            {
                this.zielChanging = false;
            }
        }

        #endregion Database handling
        #endregion Update GUI

        #region Helper classes

        /// <summary>
        /// Plain holder for one goal checkbox of the selected unit, without change notification;
        /// SaveTrainingseinheit reads Selected and ZielID from it.
        /// </summary>
        public class TEZielItem
        {
            private bool _selected;
            private Guid _teID = Guid.Empty;
            private Guid _zielID = Guid.Empty;
            private string _zielName = string.Empty;

            public TEZielItem()
            {
            }

            public Guid TeID
            {
                get { return _teID; }
                set { _teID = value; }
            }

            public bool Selected
            {
                get { return _selected; }
                set { _selected = value; }
            }

            public Guid ZielID
            {
                get { return _zielID; }
                set { _zielID = value; }
            }

            public string ZielName
            {
                get { return _zielName; }
                set { _zielName = value; }
            }
        }
        #endregion Helper classes

        /// <summary>
        /// Values for TEMainViewSelector. empty is set after deletes, after the filter is done and
        /// when there is no selection; TEEditView is set whenever an edit model is built;
        /// UEbungSelectionView is set by AddUebungToTE.
        /// </summary>
        public enum TEMainViewEnum
        {
            empty,
            TEEditView,
            UEbungSelectionView
        }
    }
}
