/*
 * View model for one exercise tile in a WPF view, wrapping a UEbungModel together with its
 * template and current load range. A caller assigns UebModel and then calls updateAll, which runs
 * updateViewMode, updateModelToVM and updateRangeInfo in that order, because updateModelToVM reads
 * the _kategorieView value that updateViewMode sets. Values typed into WE1, WE2 and ZusNum reach
 * the entity through the IDataErrorInfo indexer, which copies them over and checks them against
 * the load range limits. The two commands step through the template's load range list, recompute
 * the dependent values, save the entity and raise OnDataChanged.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Media;

namespace ObraNex.MAT.Controls
{
    public class UebungControlViewModel : ViewModelBase, IDataErrorInfo
    {
        public static int cnt = 0; // Wird gebraucht wegen Umklappen auf andere Seite. Debug.
        public int _id = 0;
        
        public UebungControlViewModel()
        {
            // The instance takes the current value of the static counter and then increments it,
            // so the first instance created gets 0, the next 1, and so on.
            _id = cnt++;
            PreviousBelastungsbereichCommand = new DelegateCommand(PreviousBelastungsbereich);
            NextBelastungsbereichCommand = new DelegateCommand(NextBelastungsbereich);          
        }

        #region Setter/Getter

        private TrainingCommonDataModel _trtCommonModel;

        public TrainingCommonDataModel TrtCommonModel
        {
            get { return _trtCommonModel; }
            set { SetValue(ref _trtCommonModel, value); }
        }

        private UEbungModel _uebModel;
        /// <summary>
        /// Backend der Übung
        /// </summary>
        public UEbungModel UebModel
        {
            get {
                return _uebModel; }
            set
            {
                // Unhooking the old model first stops a replaced model from still pushing changes
                // into this view model.
                if (_uebModel != null)
                {
                    _uebModel.PropertyChanged -= UebModelOnPropertyChanged;
                }
                _uebModel = value;
                if (_uebModel != null)
                {
                    _uebModel.PropertyChanged += UebModelOnPropertyChanged;
                }
                
                RaisePropertyChanged(nameof(UebModel));
            }
        }


        public string Sequenznummer
        {
            get
            {
                // Empty when there is no model or no entity yet.
                if (_uebModel?.UEbung == null) return string.Empty;
                // SequenzNummer is shown one higher, so a stored 0 is formatted as 1.
                return string.Format(Strings.UebungControl_Sequenznummer, _uebModel.UEbung.SequenzNummer + 1);
            }
        }

        public String Beschreibung
        {
            get
            {
                // Falls back to the template's description while the entity has none of its own;
                // the setter writes only to the entity, so setting null brings the fallback back.
                return UebModel.UEbung.Beschreibung1 ?? UebModel.VorlageModel.Beschreibung1;
            }
            set
            {
                UebModel.UEbung.Beschreibung1 = value;
            }
        }

        public TimeSpan PauseZwischenSerien
        {
            // Pass-through to the model; changes made on the model side are not forwarded by
            // UebModelOnPropertyChanged, which handles only Beschreibung and Belastungsbereich.
            get { return UebModel.PauseZwischenZweiSerien; }
            set { UebModel.PauseZwischenZweiSerien = value; }
        }

        public TimeSpan PauseNachDerÜbung
        {
            get { return UebModel.PauseNachDerÜbung; }
            set { UebModel.PauseNachDerÜbung = value; }
        }

        private void UebModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Forwards the model's description change so the bound text refreshes.
            if (propertyChangedEventArgs.PropertyName == nameof(Beschreibung))
            {
                RaisePropertyChanged(nameof(Beschreibung));
            } else 
            if (propertyChangedEventArgs.PropertyName == nameof(UEbungModel.Belastungsbereich))
            {
                // Keeps the selected range in step with the model, which in turn refreshes
                // KompassWinkel through the SelectetBelastungsbereich setter.
                SelectetBelastungsbereich = (sender as UEbungModel)?.Belastungsbereich;
            }
        }

        /// <summary>
        /// Ist die Übung ausgewählt
        /// </summary>
        public bool IsSelected
        {
            get {
                // Reads false while no model is set, and the setter is ignored in that case.
                return _uebModel?.IsSelected ?? false;
            }
            set { if (_uebModel!=null)_uebModel.IsSelected = value; }
        }

        private int _kategorieView;
        public int KategorieView
        {
            get { return _kategorieView; }
            set { SetValue(ref _kategorieView, value); }
        }

        private int _headerView;
        public int HeaderView
        {
            get { return _headerView; }
            set { SetValue(ref _headerView, value); }
        }

        
        private Visibility _buttonVisibility;

        public Visibility ButtonVisibility
        {
            get
            {
                return _buttonVisibility;
            }
            set
            {
                SetValue(ref _buttonVisibility, value);
            }
        }

        private SolidColorBrush _borderColor = new SolidColorBrush(Colors.LightGray);
        public SolidColorBrush BorderColor
        {
            get { return _borderColor; }
            set { SetValue(ref _borderColor, value); }
        }

        private SolidColorBrush _backgroundColor = new SolidColorBrush(Colors.AliceBlue);
        public SolidColorBrush BackgroundColor
        {
            get { return _backgroundColor; }
            set { SetValue(ref _backgroundColor, value); }
        }

        private Visibility _comboVisible;
        /// <summary>
        /// Ob Combobox für Belastungsbreich sichtbar ist
        /// </summary>
        public Visibility ComboVisible
        {
            get { return _comboVisible; }
            set { SetValue(ref _comboVisible, value); }
        }

        private bool _zusatzEingabeEnable;
        public bool ZusatzEingabeEnable
        {
            get { return _zusatzEingabeEnable; }
            set { SetValue(ref _zusatzEingabeEnable, value); }
        }

        private Visibility _onlyTextVisibility;
        /// <summary>
        /// Wenn extra Text im normalen Text
        /// </summary>
        public Visibility OnlyTextVisibility
        {
            get { return _onlyTextVisibility; }
            set { SetValue(ref _onlyTextVisibility, value); }
        }

        private int _belastungsStufe = 0;
        public int BelastungsStufe
        {
            get
            {
                return _belastungsStufe;
            }
            set
            {
                SetValue(ref _belastungsStufe, value);
            }
        }

        private string _ausdauerWiderstandText = string.Empty;
        /// <summary>
        /// Wenn extra Text im normalen Text
        /// </summary>
        public string AusdauerWiderstandText
        {
            get { return _ausdauerWiderstandText; }
            set { SetValue(ref _ausdauerWiderstandText, value); }
        }

        private string _we1Name = string.Empty;
        public string We1Name
        {
            get { return _we1Name; }
            set
            {
                SetValue(ref _we1Name, value);
            }
        }

        private string _we2Name = string.Empty;
        public string We2Name
        {
            get { return _we2Name; }
            set
            {
                SetValue(ref _we2Name, value);
            }
        }

        private string _zusNumName = string.Empty;
        /// <summary>
        /// Name des zusatznums
        /// </summary>
        public string ZusNumName
        {
            get { return _zusNumName; }
            set { SetValue(ref _zusNumName, value); }
        }

        private double _wE1 = 0d;

        public double WE1
        {
            get { return _wE1; }
            set { SetValue(ref _wE1, value); }
        }

        private double _wE2 = 0d;

        public double WE2
        {
            get { return _wE2; }
            set { SetValue(ref _wE2, value); }
        }

        private double _zusNum = 0d;
        
        public double ZusNum
        {
            get { return _zusNum; }
            set { SetValue(ref _zusNum, value); }
        }

        private Belastungsbereich _selectetBelastungsbereich;

        public Belastungsbereich SelectetBelastungsbereich
        {
            get => _selectetBelastungsbereich;
            set
            {
                // SetValue returns true only when the value actually changed, so KompassWinkel,
                // which is computed from this field, is re-announced only then.
                if (SetValue<Belastungsbereich>(ref _selectetBelastungsbereich, value))
                {
                    RaisePropertyChanged(nameof(KompassWinkel));
                }
            }
        }

        public double KompassWinkel
        {
            get
            {
                // Maps BereichID to a fixed value: below 1 gives -90, 3 gives 0, then each ID up
                // to 7 adds 30 (ID 5 gives 60); IDs 1, 2 and anything above 7 reach the final 150.
                if (_selectetBelastungsbereich == null) return 0;
                if (_selectetBelastungsbereich.BereichID < 1) return -90;
                if (_selectetBelastungsbereich.BereichID == 3) return 0;
                if (_selectetBelastungsbereich.BereichID == 4) return 30;
                if (_selectetBelastungsbereich.BereichID == 5) return 60;
                if (_selectetBelastungsbereich.BereichID == 6) return 90;
                if (_selectetBelastungsbereich.BereichID == 7) return 120;
                return 150;

            }
        }
        

        #endregion
        #region Commands

        
        
        public DelegateCommand PreviousBelastungsbereichCommand { get; }
        public DelegateCommand NextBelastungsbereichCommand { get; }

        #endregion

        #region Funktionen

        public void init()
        {
            // Resets the visual state to its defaults with a load stage of 4; updateAll uses this
            // when no model is assigned.
            KategorieView = 2;
            BorderColor = new SolidColorBrush(Colors.LightGray);
            BackgroundColor = new SolidColorBrush(Colors.AliceBlue);
            BelastungsStufe = 4;

            if(_uebModel!=null)
                if (_uebModel.VorlageModel != null)
                {
                    Belastungsbereich selectetItem = _uebModel.Belastungsbereich;
                }
        }

        public void updateAll()
        {
            // Without a model only the defaults are restored, since the three update steps below
            // all read from the model.
            if (_uebModel == null)
            {
                init();
                return;
            }

            // Must run before updateModelToVM, which only takes the load-stage branch when this
            // step has set KategorieView to 4.
            updateViewMode();
            
            updateModelToVM();

            updateRangeInfo();
        }

        public void updateViewMode()
        {
            // Starts from 2 and only switches to 4 when the template has a category; VorlageModel
            // must not be null, as it is dereferenced here.
            KategorieView = 2;
            Kategorien kat = _uebModel.VorlageModel.Kategorie;
            
            if(kat != null)
            {
                // The background comes from the category's stored colour, and the border is a
                // saturation-adjusted version of that same colour, so both always match the
                // category.
                BackgroundColor = ViewModelTools.IntToColorBrush(kat.Farbe);
                var clearColor = this.BackgroundColor.Color;
                BorderColor = new SolidColorBrush(ViewModelTools.AdjustSaturation(clearColor, -0.75, 0.9));

                if (kat.Darstellung == 1)
                {
                    KategorieView = 4;
                    HeaderView = 3;
                    ComboVisible = Visibility.Hidden;
                    OnlyTextVisibility = Visibility.Hidden;
                    ZusatzEingabeEnable = true;
                }
                else
                {
                    KategorieView = 4;
                    HeaderView = 3;
                    ComboVisible = Visibility.Hidden;
                    OnlyTextVisibility = Visibility.Hidden;
                    ZusatzEingabeEnable = true;
                }
            }
        }

        public void updateModelToVM()
        {
            if (_uebModel == null) return;
            if (_uebModel.UEbung == null) return;

            
                // The stored value is cast to int, so a fractional WertEinheit2 is truncated to a
                // whole stage.
                BelastungsStufe = (int)_uebModel.UEbung.WertEinheit2;
                SelectetBelastungsbereich = _uebModel.Belastungsbereich;
                // _kategorieView is 4 only after updateViewMode found a category, so this branch
                // needs that call to have run first.
                if (_kategorieView == 4) // c_MA_Ausdauer
                {
                    ZusatzEingabeEnable = true;
                    if (_belastungsStufe < 4)
                    {
                        AusdauerWiderstandText = global::ObraNex.MAT.Strings.UebungControl_Belastung_KleinerAls4;
                    }

                    if (_belastungsStufe == 4 || _belastungsStufe == 5)
                    {
                        AusdauerWiderstandText = global::ObraNex.MAT.Strings.UebungControl_Belastung_4bis5;
                    }

                    if (_belastungsStufe == 6 || _belastungsStufe == 7)
                    {
                        AusdauerWiderstandText = global::ObraNex.MAT.Strings.UebungControl_Belastung_6bis7;
                    }

                    if (_belastungsStufe > 7)
                    {
                        AusdauerWiderstandText = global::ObraNex.MAT.Strings.UebungControl_Belastung_mehrAls7;
                    }

                    if (_uebModel.Belastungsbereich != null)
                    {

                        // Clamps the stage into the range limits and writes it back to the entity;
                        // for example, a stage of 9 with a maximum of 7 becomes 7.
                        if (_belastungsStufe < _uebModel.Belastungsbereich.WertEinheit2Min) _belastungsStufe = (int)_uebModel.Belastungsbereich.WertEinheit2Min;
                        if (_belastungsStufe > _uebModel.Belastungsbereich.WertEinheit2Max) _belastungsStufe = (int)_uebModel.Belastungsbereich.WertEinheit2Max;
                        _uebModel.UEbung.WertEinheit2 = (double)_belastungsStufe;

                        // The backing field was changed directly above, so the property change is
                        // raised to refresh the binding.
                        RaisePropertyChanged(nameof(BelastungsStufe));

                        // A range with equal minimum and maximum has no span to interpolate over,
                        // so the range's default is used instead of dividing by zero.
                        var stufenSpanne = _uebModel.Belastungsbereich.WertEinheit2Max- _uebModel.Belastungsbereich.WertEinheit2Min;
                        if (stufenSpanne == 0)
                        {
                            _uebModel.UEbung.ZusatzEingabeNum = _uebModel.Belastungsbereich.ZusatzEingabeNumDefault;
                        }
                        else
                        {
                            // Linear interpolation of the extra number across the stage range:
                            // with stages 3 to 7 and extra values 50 to 150 the slope is 25, and
                            // stage 5 gives 50 + (5 - 3) * 25 = 100.
                            var slope = (_uebModel.Belastungsbereich.ZusatzEingabeNumMax - _uebModel.Belastungsbereich.ZusatzEingabeNumMin) / stufenSpanne;

                            var offset = (_uebModel.UEbung.WertEinheit2 - _uebModel.Belastungsbereich.WertEinheit2Min) * slope;

                            _uebModel.UEbung.ZusatzEingabeNum = _uebModel.Belastungsbereich.ZusatzEingabeNumMin + offset;                            
                        }
                    }
                }
                else
                {
                    ZusatzEingabeEnable = true;
                }
           

            // Copied from the entity last, so WE2 and ZusNum show the clamped and interpolated
            // values computed above.
            WE1 = _uebModel.UEbung.WertEinheit1;
            WE2 = _uebModel.UEbung.WertEinheit2;
            ZusNum = _uebModel.UEbung.ZusatzEingabeNum;            
        }
        
        public void updateRangeInfo()
        {
            // Cleared first so that names from a previous model don't stay on screen when one of
            // the guards below returns early.
            We1Name = string.Empty;
            We2Name = string.Empty;
            ZusNumName = string.Empty;
        
            if (_uebModel == null) return;
            if (_uebModel.VorlageModel == null) return;
            if (_uebModel.VorlageModel.Kategorie == null) return;
            // Names are shown only when a load range is selected, although they are read from the
            // category.
            if (_uebModel.Belastungsbereich == null) return;

            var kat = _uebModel.VorlageModel.Kategorie;
            if (kat != null)
            {
                We1Name = kat.WertEinheit1Name;
                We2Name = kat.WertEinheit2Name;
                ZusNumName = kat.ZusatzEingabeNumName;
            }
            
        }

        #endregion


        #region Ereignisse

        public void ShowButtons()
        {
            // Visibility.Hidden in HideButtons keeps the layout space of the buttons, so showing
            // and hiding them doesn't shift the tile.
            ButtonVisibility = Visibility.Visible;
        }

        public void HideButtons()
        {
            ButtonVisibility = Visibility.Hidden;
        }
        
        #endregion
        #region Error Handling

        public string Error
        {
            // No object-level error is reported; all validation happens per property in the
            // indexer.
            get { return null; }
        }

        public string this[string name]
        {
            get
            {
                
                string error = null;
                // Without a model, entity or load range no error is reported, and nothing is
                // written back.
                if (_uebModel == null) return error;
                if (_uebModel.UEbung==null) return error;
                if (_uebModel.Belastungsbereich == null) return error;
                // Each query for WE1, WE2 or ZusNum first copies the field into the entity and
                // only then checks the range, so an out-of-range value is still stored while the
                // message is shown.
                if (name == nameof(WE1))
                {
                    _uebModel.UEbung.WertEinheit1 = _wE1;
                    if (_wE1 < _uebModel.Belastungsbereich.WertEinheit1Min || _wE1 > _uebModel.Belastungsbereich.WertEinheit1Max)
                    {
                        // For example, with limits 10 to 20 a WE1 of 25 yields the message
                        // formatted with 10 and 20; a value exactly on a limit passes.
                        error = String.Format(Strings.UebungControl_IllegalValue_Message, _uebModel.Belastungsbereich.WertEinheit1Min, _uebModel.Belastungsbereich.WertEinheit1Max);
                    }
                }
                if (name == nameof(WE2))
                {
                    _uebModel.UEbung.WertEinheit2 = _wE2;
                    if (_wE2 < _uebModel.Belastungsbereich.WertEinheit2Min || _wE2 > _uebModel.Belastungsbereich.WertEinheit2Max)
                    {
                        error = String.Format(Strings.UebungControl_IllegalValue_Message, _uebModel.Belastungsbereich.WertEinheit2Min, _uebModel.Belastungsbereich.WertEinheit2Max);
                    }
                }

                if (name == nameof(ZusNum))
                {
                    _uebModel.UEbung.ZusatzEingabeNum = _zusNum;
                    if (_zusNum < _uebModel.Belastungsbereich.ZusatzEingabeNumMin || _zusNum > _uebModel.Belastungsbereich.ZusatzEingabeNumMax)
                    {
                        error = String.Format(Strings.UebungControl_IllegalValue_Message, _uebModel.Belastungsbereich.ZusatzEingabeNumMin, _uebModel.Belastungsbereich.ZusatzEingabeNumMax);
                    }
                }

                // Property names other than WE1, WE2 and ZusNum always get null.
                return error;
                
            }
        }

        #endregion
        /// <summary>
        /// Raised after a range change has been saved by either command, so listeners can refresh.
        /// </summary>
        public event Action OnDataChanged;

        private void PreviousBelastungsbereich()
        {
            // FindIndex returns -1 when the current range is not in the list; -1 and 0 both fail
            // the check below, so nothing happens then.
            var index = _uebModel.VorlageModel.BelastungsbereichList.FindIndex(x => x.ID == _selectetBelastungsbereich.ID);
            if (index > 0)
            {
                SelectetBelastungsbereich = _uebModel.VorlageModel.BelastungsbereichList[index - 1];
                // The model gets the new range before recomputing, because updateModelToVM clamps
                // and interpolates against _uebModel.Belastungsbereich; if the model reports this
                // change, the handler sets the same value again and SetValue ignores it.
                _uebModel.Belastungsbereich = _selectetBelastungsbereich;
                updateModelToVM();
                updateRangeInfo();
                // Saved only after the recompute, so the stored stage and extra number already fit
                // the new range.
                _uebModel.saveToDB();
                OnDataChanged?.Invoke();
            }
        }

        private void NextBelastungsbereich()
        {
            // When the current range is not found, the index is -1 and the step moves to the first
            // entry of a non-empty list; on the last entry nothing happens.
            var index = _uebModel.VorlageModel.BelastungsbereichList.FindIndex(x => x.ID == _selectetBelastungsbereich.ID);
            if (index < (_uebModel.VorlageModel.BelastungsbereichList.Count - 1))
            {
                SelectetBelastungsbereich = _uebModel.VorlageModel.BelastungsbereichList[index + 1];
                // Same order as in PreviousBelastungsbereich: select, assign to the model,
                // recompute, refresh names, save, then notify.
                _uebModel.Belastungsbereich = _selectetBelastungsbereich;
                updateModelToVM();
                updateRangeInfo();
                _uebModel.saveToDB();
                OnDataChanged?.Invoke();
            }
        }
    }
}
