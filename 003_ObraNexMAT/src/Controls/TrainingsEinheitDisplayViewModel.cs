/*
 * Presents one training unit (a TrainingEinheitModel) as a card: header texts, frame colour, icon
 * and button visibilities, and a row list wrapping each exercise, plus commands that edit those
 * exercises. Assigning TEModel subscribes to its list-change event, and updateAll then derives the
 * button flags from Mode, rebuilds UebungList and recomputes the header statistics. Each editing
 * command changes the in-memory models, usually sets Berechnet, saves through saveToDB unless
 * SupressUpdateToDB is true, then refreshes and notifies the owning
 * TrainingsEinheitDisplayControl. Drag and drop reorders rows inside the list, and the new order
 * is copied back into the model and saved. CopyUebung and UebungDataChanged call DisplaControl
 * without a null check, so it must be assigned before those commands run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using GongSolutions.Wpf.DragDrop;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Kalender;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Controls
{
    public class TrainingsEinheitDisplayViewModel : ViewModelBase
    {
        #region member und constructor

        /// <summary>
        /// Shared training data, only stored and exposed with change notification; nothing here
        /// reads it.
        /// </summary>
        private TrainingCommonDataModel _trtCommonModel;
        /// <summary>
        /// Source of every displayed value; the TEModel setter moves the list-change subscription
        /// when this is replaced.
        /// </summary>
        private TrainingEinheitModel _teModel;
        /// <summary>
        /// Owning control, told about changes through OnDataChanged, OnSelectedUebungChanged and
        /// OnUebungSelectedEvent.
        /// </summary>
        private TrainingsEinheitDisplayControl _displaControl;
        /// <summary>
        /// Chooses which buttons updateMode shows; values 0 to 4 are handled, and any other value
        /// leaves all six mode flags collapsed.
        /// </summary>
        private int _mode = 0;
        /// <summary>
        /// When true, edits stay in memory and every saveToDB call in this class is skipped.
        /// </summary>
        private Boolean _supressUpdateToDB = false;
        /// <summary>
        /// Replaced by updateHeadLineStatistik with the main category colour, gray for mixed units,
        /// or the competition colour.
        /// </summary>
        private SolidColorBrush _frameColor = new SolidColorBrush(System.Windows.Media.Colors.Blue);
        private bool _expanded;
        private String _name;
        private String _übungen;
        private String _kategorie;
        private String _wertEinheitenString = String.Empty;
        private double _compassAngle = 0;

        /// <summary>
        /// Visibility.Visible is the enum's default value, so the fields below without an
        /// initialiser start visible until updateMode collapses them.
        /// </summary>
        private Visibility _delVisibiltity;
        private Visibility _addVisibility;
        private Visibility _expandVisibiltiy;
        private Visibility _addUebungVisibility = Visibility.Hidden;
        private Visibility _auswahlVisibility;
        private Visibility _bearbeitenVisibility = Visibility.Hidden;
        private Visibility _dateInfoVisibility = Visibility.Hidden;
        private Visibility _ausdauerVisibility = Visibility.Hidden;
        private Visibility _vorlageIconVisibility = Visibility.Hidden;
        private Visibility _systemVorlageIconVisibility = Visibility.Hidden;
        private Visibility _calculatedVisibility = Visibility.Hidden;
        private Visibility _handVisbility = Visibility.Hidden;
        private double _ausdauerZeit;

        /// <summary>
        /// Rebuilt from scratch by updateUebungsList, so per-row state such as IsSelected and
        /// ShowPopUp is lost on every full refresh.
        /// </summary>
        private ObservableCollection<UebungModelRow> _uebungList;

        private UebungModelRow _selectedUebung;
        private double _maxFlowWidth = 0;

        private TerminEintragTraining _terminEintrag;

        /// <summary>
        /// Setting it only raises CalcOrHandIconVisibility so bindings on that name re-read their
        /// value.
        /// </summary>
        private bool _isSystemEditor;

        public TrainingsEinheitDisplayViewModel()
            : base()
        {
        }

        /// <summary>
        /// Needed by DeleteUEbung to reset TrTEMCache when an exercise is removed from a template
        /// unit.
        /// </summary>
        public ModelFactory Factory { get; set; }

        #endregion

        #region drag and drop

        /// <summary>
        /// Each read creates a new handler bound to this view model; the handler keeps no state of
        /// its own.
        /// </summary>
        public IDropTarget DropHandler
        {
            get { return new MyDropHandler(this); }
        }


        /// <summary>
        /// Allows only reordering within one list and writes the resulting order back to the model.
        /// </summary>
        private class MyDropHandler : DefaultDropHandler
        {
            private readonly TrainingsEinheitDisplayViewModel _trainingsEinheitDisplayViewModel;

            public MyDropHandler(TrainingsEinheitDisplayViewModel trainingsEinheitDisplayViewModel)
            {
                _trainingsEinheitDisplayViewModel = trainingsEinheitDisplayViewModel;
            }

            public override void DragOver(IDropInfo dropInfo)
            {
                // Reference comparison of collections: items dragged from any other list get no
                // drop effect and cannot land here.
                if (dropInfo.DragInfo.SourceCollection != dropInfo.TargetCollection)
                {
                    dropInfo.Effects = DragDropEffects.None;
                }
                else
                {
                    base.DragOver(dropInfo);
                }
            }

            public override void Drop(IDropInfo dropInfo)
            {
                try
                {
                    // The base handler moves the item inside UebungList; only afterwards is the
                    // new order copied into the model and saved.
                    base.Drop(dropInfo);
                    _trainingsEinheitDisplayViewModel.UebungPositionChanged();
                }
                catch
                {
                    return;
                }
            }
        }

        #endregion



        #region properties

        public TrainingCommonDataModel TrtCommonModel
        {
            get { return _trtCommonModel; }
            set { SetValue(ref _trtCommonModel, value); }
        }

        /// <summary>
        /// Does not refresh the display by itself; callers run updateAll afterwards to rebuild rows
        /// and header.
        /// </summary>
        public TrainingEinheitModel TEModel
        {
            get { return _teModel; }
            set
            {
                // Detaching from the old model first keeps list changes of a previously shown unit
                // from rebuilding this card's rows.
                if (_teModel != null)
                {
                    _teModel.UebungsListeChanged -= OnTEModelUebungsListeChanged;
                }

                _teModel = value;

                if (_teModel != null)
                {
                    _teModel.UebungsListeChanged += OnTEModelUebungsListeChanged;
                }

                // Raised even when the same instance is assigned again.
                RaisePropertyChanged("TEModel");
            }
        }

        private void OnTEModelUebungsListeChanged(object sender, EventArgs e)
        {
            // Rebuilds only the rows; header texts stay as they are until updateHeadLineStatistik
            // runs.
            updateUebungsList();
        }

        /// <summary>
        /// Plain property without change notification.
        /// </summary>
        public TrainingsEinheitDisplayControl DisplaControl
        {
            get { return _displaControl; }
            set { _displaControl = value; }
        }

        /// <summary>
        /// Changing the mode does not refresh the buttons; updateMode or updateAll must be called
        /// afterwards.
        /// </summary>
        public int Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public Boolean SupressUpdateToDB
        {
            get { return _supressUpdateToDB; }
            set { _supressUpdateToDB = value; }
        }

        public SolidColorBrush FrameColor
        {
            get { return _frameColor; }
            set { var ret = SetValue(ref _frameColor, value); }
        }

        /// <summary>
        /// Notification is raised even when the value does not change.
        /// </summary>
        public Boolean Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                RaisePropertyChanged("Expanded");

                // Expanding shows the add-exercise button; collapsing hides it and clears every
                // row's selection, which requires _uebungList to be built already.
                if (_expanded)
                {
                    AddUebungVisibility = Visibility.Visible;
                }
                else
                {
                    AddUebungVisibility = Visibility.Hidden;
                    foreach (var ur in _uebungList)
                    {
                        ur.IsSelected = false;
                    }
                }
            }
        }

        public String Name
        {
            get {return _name; }
            set { var ret = SetValue(ref _name, value);}
        }

        public String Übungen
        {
            get {return _übungen; }
            set { var ret = SetValue(ref _übungen, value); }
        }

        public String Kategorie
        {
            get { return _kategorie; }
            set { bool ret = SetValue(ref _kategorie, value); }

        }
        public String WertEinheitenString
        {
            get { return _wertEinheitenString; }
            set { var ret = SetValue(ref _wertEinheitenString, value); }
        }
        

        public double CompassAngle
        {
            get { return _compassAngle; }
            set { SetValue(ref _compassAngle, value); }
        }

        public Visibility DelVisibiltity
        {
            get { return _delVisibiltity; }
            set { var ret = SetValue(ref _delVisibiltity, value); }
        }

        public Visibility AddVisibility
        {
            get { return _addVisibility; }
            set { SetValue(ref _addVisibility, value); }
        }

        public Visibility ExpandVisibiltiy
        {
            get { return _expandVisibiltiy; }
            set { SetValue(ref _expandVisibiltiy, value); }
        }

        public Visibility AddUebungVisibility
        {
            get { return _addUebungVisibility; }
            set { var ret = SetValue(ref _addUebungVisibility, value); }
        }

        public Visibility AuswahlVisibility
        {
            get { return _auswahlVisibility; }
            set { SetValue(ref _auswahlVisibility, value); }
        }

        public Visibility BearbeitenVisibility
        {
            get { return _bearbeitenVisibility; }
            set { var ret = SetValue(ref _bearbeitenVisibility, value); }
        }

        public Visibility DateInfoVisibility
        {
            get { return _dateInfoVisibility; }
            set { var ret = SetValue(ref _dateInfoVisibility, value); }
        }

        public Visibility AusdauerVisibility
        {
            get { return _ausdauerVisibility; }
            set { var ret = SetValue(ref _ausdauerVisibility, value); }
        }

        public Visibility VorlageIconVisibility
        {
            get { return _vorlageIconVisibility; }
            set { SetValue(ref _vorlageIconVisibility, value); }
        }

        public Visibility SystemVorlageIconVisibility
        {
            get { return _systemVorlageIconVisibility; }
            set { var ret = SetValue(ref _systemVorlageIconVisibility, value); }
        }

        /// <summary>
        /// CalcOrHandIconVisibility is raised only when SetValue reports an actual change.
        /// </summary>
        public Visibility CalculatedVisibility
        {
            get { return _calculatedVisibility; }
            set
            {
                var ret = SetValue(ref _calculatedVisibility, value);
                if (ret)
                {
                    RaisePropertyChanged("CalcOrHandIconVisibility");
                }
            }
        }

        /// <summary>
        /// Same rule as CalculatedVisibility: the combined icon name is raised only on a real
        /// change.
        /// </summary>
        public Visibility HandVisbility
        {
            get { return _handVisbility; }
            set
            {
                var ret = SetValue(ref _handVisbility, value);
                if (ret)
                {
                    RaisePropertyChanged("CalcOrHandIconVisibility");
                }
            }
        }

        public double AusdauerZeit
        {
            get { return _ausdauerZeit; }
            set { var ret = SetValue(ref _ausdauerZeit, value);}
        }

        public ObservableCollection<UebungModelRow> UebungList
        {
            get { return _uebungList; }
            set { SetValue(ref _uebungList, value); }
        }

        public UebungModelRow SelectedUebung
        {
            get { return _selectedUebung; }
            set { var ret = SetValue(ref _selectedUebung, value); }
        }

        public double MaxFlowWidth
        {
            get { return _maxFlowWidth; }
            set { var ret = SetValue(ref _maxFlowWidth, value); }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the previous calendar entry to the new one;
        /// no notification is raised for this property itself.
        /// </summary>
        public TerminEintragTraining TerminEintrag
        {
            get { return _terminEintrag; }
            set
            {
                if (_terminEintrag != null)
                {
                    _terminEintrag.PropertyChanged -= TerminEintragOnPropertyChanged;
                }

                _terminEintrag = value;

                if (_terminEintrag != null)
                {
                    _terminEintrag.PropertyChanged += TerminEintragOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Forwards the entry's selection change as this view model's IsSelected, together with the
        /// dependent icon property.
        /// </summary>
        private void TerminEintragOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsSelected")
            {
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("CalcOrHandIconVisibility");
            }
        }

        /// <summary>
        /// Delegates to the calendar entry and reads false when there is none; a set without an
        /// entry is dropped but still raises CalcOrHandIconVisibility.
        /// </summary>
        public bool IsSelected
        {
            get { return _terminEintrag?.IsSelected ?? false; }
            set
            {
                if (_terminEintrag != null)
                {
                    _terminEintrag.IsSelected = value;
                }
                RaisePropertyChanged("CalcOrHandIconVisibility");
            }
        }

        public bool IsSystemEditor
        {
            get { return _isSystemEditor; }
            set
            {
                _isSystemEditor = value;
                RaisePropertyChanged("CalcOrHandIconVisibility");
            }
        }

        public AthletTrainingMainModel AthletTrainingMainModel { get; set; }

        #endregion
        #region second constructor

        /// <summary>
        /// Resets header texts and the compass and re-enables saving; the model, rows, mode and
        /// visibilities are left untouched.
        /// </summary>
        public void init()
        {
            Name = String.Empty;
            Übungen = String.Empty;
            Kategorie = String.Empty;
            WertEinheitenString = String.Empty;
            CompassAngle = 0;

            SupressUpdateToDB = false;
        }



        #endregion

        #region updates

        /// <summary>
        /// The order matters: the header update ends by calling the control's OnDataChanged, which
        /// then sees the rows rebuilt just before.
        /// </summary>
        public void updateAll()
        {
            updateMode();
            updateUebungsList();
            updateHeadLineStatistik();
        }

        /// <summary>
        /// All six flags are collapsed first, so each case turns on only what it needs; with no
        /// model everything stays collapsed. Example: Mode 1 gives Expand and Add visible and
        /// Delete collapsed.
        /// </summary>
        public void updateMode()
        {
            AuswahlVisibility = Visibility.Collapsed;
            BearbeitenVisibility = Visibility.Collapsed;
            DateInfoVisibility = Visibility.Collapsed;
            AddVisibility = Visibility.Collapsed;
            DelVisibiltity = Visibility.Collapsed;
            ExpandVisibiltiy = Visibility.Collapsed;

            if (_teModel == null)
            {
                return;
            }

            switch (_mode)
            {
                case 0:
                    ExpandVisibiltiy = Visibility.Visible;
                    break;
                case 1:
                    ExpandVisibiltiy = Visibility.Visible;
                    AddVisibility = Visibility.Visible;
                    break;
                // Modes 2 and 3 produce identical visibilities.
                case 2:
                    DelVisibiltity = Visibility.Visible;
                    ExpandVisibiltiy = Visibility.Visible;
                    break;
                case 3:
                    DelVisibiltity = Visibility.Visible;
                    ExpandVisibiltiy = Visibility.Visible;
                    break;
                // AddUebungVisibility is not reset at the top, so after mode 4 it stays visible
                // until Expanded is set to false.
                case 4:
                    AddVisibility = Visibility.Visible;
                    AddUebungVisibility = Visibility.Visible;
                    DelVisibiltity = Visibility.Visible;
                    ExpandVisibiltiy = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Replaces the backing field directly and raises UebungList once, only when both the model
        /// and its list exist.
        /// </summary>
        public void updateUebungsList()
        {
            _uebungList = new ObservableCollection<UebungModelRow>();

            if (_teModel != null)
            {
                if (_teModel.UebungsListe != null)
                {
                    UebungModelRow umr = null;
                    foreach (UEbungModel ur in _teModel.UebungsListe)
                    {
                        // Null entries get no row, so the row count can be smaller than
                        // UebungsListe.Count, which is the count the header shows.
                        if (ur != null)
                        {
                            umr = new UebungModelRow();
                            umr.UebungModel = ur;
                            umr.ShowPopUp = false;
                            umr.IsSelected = false;
                            _uebungList.Add(umr);
                        }
                    }

                    RaisePropertyChanged("UebungList");
                }
            }
        }

        /// <summary>
        /// Recomputes every header value from the model. With no model, texts reset to defaults and
        /// the compass to 0. Otherwise the statistics are refreshed and icons, name, category,
        /// colour and endurance time are derived. The control is notified in both cases.
        /// </summary>
        public void updateHeadLineStatistik()
        {
            if (_teModel == null)
            {
                Name = String.Empty;
                Übungen = String.Empty;
                Kategorie = String.Empty;
                WertEinheitenString = Strings.TrainingsEinheitDisplayViewModel_DefaultWE;
                CompassAngle = 0;
            }
            else
            {
                // Statistics are refreshed first so calcWertEinheit and the aggregation values
                // read below are current.
                _teModel.updateStatistik(true);

                var we = _teModel.calcWertEinheit();
                WertEinheitenString = String.Format(Strings.TrainingsEinheitDisplayViewModel_WE, we);

                double ausd = 0;

                // Without a TrainingsEinheit, icons, name, category and colour keep their previous
                // values; only the value units, deviation and compass are updated.
                if (_teModel.TrainingsEinheit != null)
                {
                    // Icon priority: a template shows the system or user template icon plus the
                    // hand icon; otherwise a calculated unit shows the calculated icon; otherwise
                    // only the hand icon.
                    if (_teModel.Vorlage == true)
                    {
                        if (_teModel.TrainingsEinheit.System == true)
                        {
                            VorlageIconVisibility = Visibility.Hidden;
                            SystemVorlageIconVisibility = Visibility.Visible;
                        }
                        else
                        {
                            VorlageIconVisibility = Visibility.Visible;
                            SystemVorlageIconVisibility = Visibility.Hidden;
                        }

                        CalculatedVisibility = Visibility.Hidden;
                        HandVisbility = Visibility.Visible;
                    }
                    else if (_teModel.TrainingsEinheit.Berechnet == true)
                    {
                        VorlageIconVisibility = Visibility.Hidden;
                        SystemVorlageIconVisibility = Visibility.Hidden;
                        CalculatedVisibility = Visibility.Visible;
                        HandVisbility = Visibility.Hidden;
                    }
                    else
                    {
                        VorlageIconVisibility = Visibility.Hidden;
                        SystemVorlageIconVisibility = Visibility.Hidden;
                        CalculatedVisibility = Visibility.Hidden;
                        HandVisbility = Visibility.Visible;
                    }

                    Name = _teModel.TrainingsEinheit.Name;
                    if (_teModel.Kurs == true)
                    {
                        Name = Name + Strings.TrainingsEinheitDisplayViewModel_Kurs;
                    }
                    
                    if (_teModel.UebungsListe != null)
                    {
                        Übungen = String.Format(Strings.TrainingsEinheitDisplayViewModel_Übungen, _teModel.UebungsListe.Count);
                    }

                    // The error text is appended once and then cleared on the model, so it appears
                    // only in the header built by this call.
                    if (!String.IsNullOrEmpty(_teModel.ErrorInfo))
                    {
                        Übungen = Übungen + _teModel.ErrorInfo;
                        _teModel.ErrorInfo = String.Empty;
                    }

                    // With a main category, the frame takes that category's colour, and only
                    // exercises whose category ID equals it are summed. Example: two matching
                    // exercises with Aggregation 30 and 45 give ausd 75.
                    if (_teModel.HauptKategorie != null)
                    {
                        if (_teModel.Wettkampf == true)
                        {
                            Kategorie = Strings.TrainingsEinheitDisplayViewModel_Kategorie_Wettkampf;
                        }
                        else
                        {
                            Kategorie = _teModel.HauptKategorie.Name;
                        }

                        FrameColor = ViewModelTools.IntToColorBrush(_teModel.HauptKategorie.Farbe);

                        // The display mode is stored as an int and compared against the endurance
                        // enum value.
                        if (_teModel.HauptKategorie.Darstellung == (int) TETypeDarstellung.AUSDAUER_ID)
                        {
                            AusdauerVisibility = Visibility.Visible;
                        }
                        else
                        {
                            AusdauerVisibility = Visibility.Hidden;
                        }

                        if (_teModel.UebungsListe != null)
                        {
                            foreach (var ur in _teModel.UebungsListe)
                            {
                                if (ur != null)
                                {
                                    {
                                        if (ur.Kategorie != null)
                                        {
                                            if (ur.Kategorie.ID == _teModel.HauptKategorie.ID)
                                            {
                                                ausd = ausd + ur.Aggregation;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The summed amount and the category's display name are appended only when
                        // positive; zero or negative sums add nothing.
                        if (ausd > 0)
                        {
                            Übungen = Übungen + String.Format(Strings.TrainingsEinheitDisplayViewModel_Kategorie, ausd,
                                _teModel.HauptKategorie.TEDarstellungName);

                        }

                        // AusdauerZeit is overwritten only for endurance units; for other units it
                        // keeps its previous value.
                        if (_teModel.HauptKategorie.Darstellung == (int) TETypeDarstellung.AUSDAUER_ID)
                        {
                            AusdauerZeit = ausd;
                        }
                    }
                    else
                    {
                        // Units without a main category count as mixed: the label shows
                        // NrKategorien, the frame is gray and the endurance controls are hidden.
                        Name = _teModel.TrainingsEinheit.Name;
                        if (_teModel.Wettkampf == true)
                        {
                            Kategorie = Strings.TrainingsEinheitDisplayViewModel_Kategorie_Wettkampf;
                        }
                        else
                        {
                            Kategorie = String.Format(Strings.TrainingsEinheitDisplayViewModel_Mischkategorie, _teModel.NrKategorien); ;
                        }

                        FrameColor = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                        AusdauerVisibility = Visibility.Hidden;
                    }

                    // Checked last so the competition colour overrides any category or gray frame
                    // set above.
                    if (_teModel.Wettkampf == true)
                    {
                        FrameColor = new SolidColorBrush(CycDBConstants.WettkampfColor);
                    }
                }

                // The absolute value is used only for the test; the message shows the signed
                // deviation times 100, so -0.12 is shown as -12.
                var diffPer = Math.Abs(_teModel.BaseDifference);
                if (diffPer > 0)
                {
                    Übungen = Übungen + String.Format(Strings.TrainingsEinheitDisplayViewModel_Vorlagenabweichung, _teModel.BaseDifference*100);
                }

                CompassAngle = _teModel.KompassMittelwert;
            }

            // Runs even without a model so the control redraws the reset header.
            if (_displaControl != null)
            {
                _displaControl.OnDataChanged();
            }
        }

        #endregion

        #region general routines

        /// <summary>
        /// Makes the model's list match the row order: clears it and re-adds each row's model,
        /// skipping null rows. Used after a drag-and-drop reorder. The model's UebungsListe must
        /// not be null.
        /// </summary>
        public void copyUebungListToModel()
        {
            if (_teModel == null)
            {
                return;
            }

            if (_uebungList == null)
            {
                return;
            }

            _teModel.UebungsListe.Clear();

            foreach (var umr in _uebungList)
            {
                if (umr != null)
                {
                    _teModel.UebungsListe.Add(umr.UebungModel);
                }
            }
        }

            #endregion


            #region buildin command

        /// <summary>
        /// Duplicates the exercise the model finds for the row's exercise ID. It builds a new
        /// UEbungModel from that exercise, saves the copy, adds it to the unit, marks the unit
        /// calculated and saves the unit. It then rebuilds everything and notifies the control. Any
        /// missing link in the chain from row to exercise, or no model, ends the command without
        /// changes.
        /// </summary>
        [Command]
        public void CopyUebung(UebungModelRow ur)
        {
            if (ur == null)
            {
                return;
            }

            if (ur.UebungModel == null)
            {
                return;
            }

            if (ur.UebungModel.UEbung == null)
            {
                return;
            }

            if (_teModel == null)
            {
                return;
            }

            var id = ur.UebungModel.UEbung.ID;

            var uem = _teModel.findUebungInList(id);
            
            if (uem == null)
            {
                return;
            }

            var uen = new UEbungModel(uem);
            if (uen == null)
            {
                return;
            }

            // The copy is saved before it is added to the unit and before the unit itself is
            // saved.
            if (_supressUpdateToDB == false)
            {
                uen.saveToDB();
            }

            _teModel.addUEbung(uen, 1);

            _teModel.Berechnet = true;
            if (_supressUpdateToDB == false)
            {
                var ret = _teModel.saveToDB(true);
            }


            // Full refresh, because the row list must include the new copy before the control is
            // told about the selection.
            updateAll();
            _displaControl.OnSelectedUebungChanged();
        }

        /// <summary>
        /// Saves an edited exercise, marks the unit as calculated, saves the unit and refreshes
        /// only the header, so the row objects stay as they are. The edited row then becomes the
        /// control's selection. TEModel and DisplaControl are used without null checks.
        /// </summary>
        [Command]
        public void UebungDataChanged(UebungModelRow ur)
        {
            if (ur != null)
            {
                if (ur.UebungModel != null)
                {
                    if (_supressUpdateToDB == false)
                    {
                        ur.UebungModel.saveToDB();
                    }

                    _teModel.Berechnet = true;

                    if (_supressUpdateToDB == false)
                    {
                        var ret = _teModel.saveToDB(true);
                    }

                    updateHeadLineStatistik();
                    _displaControl.SelectedUebung = ur;
                    _displaControl.OnSelectedUebungChanged();

                }
            }
        }

        /// <summary>
        /// Replaces the row at its index with a new row carrying ShowPopUp true. Replacing an
        /// ObservableCollection item raises a Replace change, so the item view is rebuilt.
        /// IsSelected is not copied to the new row. A row not found in the list ends the command;
        /// with an empty or null list, only the passed row's flag is set.
        /// </summary>
        [Command]
        public void UebungShowPupUp(UebungModelRow ur)
        {
            if (ur != null)
            {
                if (UebungList != null && UebungList.Count > 0)
                {
                    var idx = UebungList.IndexOf(ur);
                    if (idx < 0)
                    {
                        return;
                    }

                    var newur = new UebungModelRow();
                    newur.KategorieColor = ur.KategorieColor;
                    newur.ShowPopUp = true;
                    newur.UebungModel = ur.UebungModel;

                    UebungList[idx] = newur;

                }
                ur.ShowPopUp = true;
            }
        }

        /// <summary>
        /// Mirror of UebungShowPupUp that closes the popup. It additionally requires the row to
        /// have an exercise model with a non-null UEbung, otherwise nothing changes.
        /// </summary>
        [Command]
        public void UebungHidePupUp(UebungModelRow ur)
        {
            if (ur != null)
            {
                if (ur.UebungModel != null)
                {
                    if (ur.UebungModel.UEbung != null)
                    {
                        if (UebungList != null)
                        {
                            if (UebungList.Count > 0)
                            {
                                var idx = UebungList.IndexOf(ur);
                                if (idx < 0)
                                {
                                    return;
                                }

                                var newur = new UebungModelRow();
                                newur.KategorieColor = ur.KategorieColor;
                                newur.ShowPopUp = false;
                                newur.UebungModel = ur.UebungModel;

                                UebungList[idx] = newur;
                            }
                        }

                        ur.ShowPopUp = false;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the matching exercise from the unit. Unlike the other edits, this marks the unit
        /// as not calculated before recomputing statistics and saving. A template unit also resets
        /// the factory cache, which requires Factory to be set, and the main training model is
        /// informed. The view is refreshed even when no exercise matched.
        /// </summary>
        [Command]
        public void DeleteUEbung(UebungModelRow ur)
        {
            if (ur == null)
            {
                return;
            }

            if (ur.UebungModel == null)
            {
                return;
            }

            if (ur.UebungModel.UEbung == null)
            {
                return;
            }

            if (_teModel == null)
            {
                return;
            }

            var id = ur.UebungModel.UEbung.ID;

            var uem = _teModel.findUebungInList(id);

            if (uem != null)
            {
                var ret = _teModel.removeUebungFromList(uem);
                _teModel.Berechnet = false;
                // Statistics are recomputed before saving so the stored unit reflects the
                // shortened list.
                _teModel.updateStatistik(false);
                if (_supressUpdateToDB == false)
                {
                    ret = _teModel.saveToDB(true);
                }

                if (_teModel.Vorlage)
                {
                    Factory.TrTEMCache.initCache();
                }

                AthletTrainingMainModel?.TrainingseinheitUpdated(_teModel);
            }

            updateAll();
        }

        /// <summary>
        /// Called after a successful drop: writes the new row order into the model, marks the unit
        /// calculated and saves it. The display is not refreshed because the rows already show the
        /// new order.
        /// </summary>
        private void UebungPositionChanged()
        {
            if (_teModel == null)
            {
                return;
            }

            copyUebungListToModel();

            _teModel.Berechnet = true;
            if (_supressUpdateToDB == false)
            {
                var ret = _teModel.saveToDB(true);
            }
        }

        /// <summary>
        /// Spreads the entered endurance time over the endurance exercises. The time is clamped to
        /// 0..4000 first, even when no model exists. Only exercises whose category ID equals
        /// Strategie.AusdauerID count, and each also needs a non-null category and UEbung. With no
        /// such exercise, nothing changes beyond the clamp.
        /// </summary>
        [Command]
        public void UEbungZeitChanged()
        {
            if (AusdauerZeit < 0)
            {
                AusdauerZeit = 0;
            }
            if (AusdauerZeit > 4000)
            {
                AusdauerZeit = 4000;
            }

            if (_teModel == null)
            {
                return;
            }

            var aus = new List<UEbungModel>();

            if(_teModel.UebungsListe == null || _teModel.UebungsListe.Count < 1)
                return;

            double sumAusdauer = 0;

            foreach (var umr in _teModel.UebungsListe)
            {
                if (umr != null)
                {
                    if (umr.Kategorie != null)
                    {
                        if (umr.UEbung != null)
                        {
                            // Guid.Parse runs for every exercise and throws a FormatException if
                            // AusdauerID is not a valid GUID string.
                            if (umr.Kategorie.ID == Guid.Parse(Strategie.AusdauerID))
                            {
                                aus.Add(umr);
                                sumAusdauer = sumAusdauer + umr.Aggregation;
                            }
                        }
                    }
                }
            }

            if (aus.Count < 1)
            {
                return;
            }

            // A zero sum gives an even split: 90 over three exercises sets each WertEinheit1 to
            // 30.
            if (sumAusdauer <= 0)
            {
                var nAus = AusdauerZeit / aus.Count;
                foreach (var uem in aus)
                {
                    uem.UEbung.WertEinheit1 = nAus;
                }
            }
            else
            {
                // Otherwise each WertEinheit1 is scaled by target over current sum: target 90 and
                // Aggregation values 20 and 40 give factor 1.5.
                var factor = AusdauerZeit / sumAusdauer;

                foreach (var uem in aus)
                {
                    uem.UEbung.WertEinheit1 = uem.UEbung.WertEinheit1 * factor;
                }
            }

            // Saved and fully refreshed so the header and AusdauerZeit are recomputed from the new
            // values.
            _teModel.Berechnet = true;
            if (_supressUpdateToDB == false)
            {
                _teModel.saveToDB(true);
            }

            updateAll();
        }

        /// <summary>
        /// Single selection by reference: only the passed row is marked selected. SelectedUebung is
        /// cleared first, so it ends null when that row is not in the list. The result is pushed to
        /// the control when one is set.
        /// </summary>
        [Command]
        public void SelectUebung(UebungModelRow selectedRow)
        {
            if (selectedRow == null)
            {
                return;
            }

            if (_uebungList == null)
            {
                return;
            }

            SelectedUebung = null;
            foreach (var ur in _uebungList)
            {
                if (ur != null)
                {
                    if (ur == selectedRow)
                    {
                        ur.IsSelected = true;
                        SelectedUebung = ur;
                    }
                    else
                    {
                        ur.IsSelected = false;
                    }
                }
            }

            if (_displaControl != null)
            {
                _displaControl.SelectedUebung = SelectedUebung;
                _displaControl.OnSelectedUebungChanged();
            }
        }

        /// <summary>
        /// Hands the row's exercise model to the control and raises its selection event; incomplete
        /// rows, a missing model or a missing control end the command silently.
        /// </summary>
        [Command]
        public void GetInfo(UebungModelRow ur)
        {
            if (ur == null)
            {
                return;
            }

            if (ur.UebungModel == null)
            {
                return;
            }

            if (ur.UebungModel.UEbung == null)
            {
                return;
            }

            if (_teModel == null)
            {
                return;
            }

            if (_displaControl != null)
            {
                _displaControl.InfoUebung = ur.UebungModel;
                _displaControl.OnUebungSelectedEvent();
            }

        }

        #endregion
    }
}
