/*
 * Wraps one exercise record (UEbung) and keeps it tied to its template model and its load range,
 * both looked up through CommonDataModel by the IDs stored in the record. A record comes in
 * through a constructor, the UEbung property or initFromDB; syncORMToModel then resolves the
 * template and range and sets DataLoaded only when both are found. Most setters write straight
 * into the record, so saveToDB sends it as it stands. The calculations read the record's two
 * values and its extra number, choose a formula by the category's type and keep them inside the
 * range's limits.
 */
using ObraNex.Data.ORM;
using System;
using System.ComponentModel;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Only the Belastungsbereich and IsSelected setters raise PropertyChanged; every other
    /// property changes without notifying bindings.
    /// </summary>
    public class UEbungModel: TrainingBaseDataModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The persisted record; nearly every property reads or writes it directly, and a null
        /// value is replaced by a fresh record in initUebung.
        /// </summary>
        private UEbung _uEbung;
        /// <summary>
        /// This and the other ID fields cache the last value a getter computed; VorlageID and
        /// GeraeteID keep their last value once the template model is gone.
        /// </summary>
        private Guid _vorlageID = Guid.Empty;
        private Guid _uebungID = Guid.Empty;
        private Guid _motorikID = Guid.Empty;
        private Guid _geraeteID = Guid.Empty;
        /// <summary>
        /// Resolved from CommonDataModel by the record's VorlagenID in syncORMToModel; most getters
        /// prefer its values over the local fields.
        /// </summary>
        private UEbungsVorlageModel _vorlageModel;
        /// <summary>
        /// Read directly by the range checks and the value-changing methods, while the
        /// Belastungsbereich getter looks it up again by ID on every read.
        /// </summary>
        private Belastungsbereich _belastungsbereich;
        private bool _einschraenkungKnie;
        private bool _einschraenkungRuecken;
        private Kategorien _kategorie;
        /// <summary>
        /// This field and the ones after it hold the result of the last getter call and are
        /// recalculated on each read, with one exception: _werteinheit also takes values from the
        /// Werteinheit setter and is what getShortInfo reports.
        /// </summary>
        private double _aggregation;
        private int _belastungsBereichID;
        private double[] _verteilung;
        private double _werteinheit;
        private bool _isSelected;
        private double _defaultDistance;

        public int UntererPuls { get; set; }
        public int ObererPuls { get; set; }

        public UEbungModel()
        {
            initUebung();
        }
        /// <summary>
        /// Copies the work data but gives the copy its own new ID, which is set before the null
        /// check, so even a null source yields a record with a fresh ID. Kommentar and Erledigt are
        /// not copied.
        /// </summary>
        public UEbungModel(UEbungModel kopiervorlage)
        {
            initUebung();
            _uEbung.ID = Guid.NewGuid();
            if (kopiervorlage == null) return;
            CommonDataModel = kopiervorlage.CommonDataModel;
            MFactory = kopiervorlage.MFactory;
            // Assigned through the field, not the VorlageModel setter, so updateUebungFromVorlage
            // does not run and the copied values are not clamped.
            _vorlageModel = kopiervorlage.VorlageModel;
            // Read through the source's getter, which looks the range up again from the source's
            // CommonDataModel by its stored ID.
            _belastungsbereich = kopiervorlage.Belastungsbereich;

            if (kopiervorlage.UEbung == null) return;
            _uEbung.BelastungsbereichID = kopiervorlage.UEbung.BelastungsbereichID;
            _uEbung.Beschreibung1 = kopiervorlage.UEbung.Beschreibung1;
            _uEbung.Beschreibung2 = kopiervorlage.UEbung.Beschreibung2;
            _uEbung.Name = kopiervorlage.UEbung.Name;
            _uEbung.VorlagenID = kopiervorlage.UEbung.VorlagenID;
            _uEbung.WertEinheit1 = kopiervorlage.UEbung.WertEinheit1;
            _uEbung.WertEinheit2 = kopiervorlage.UEbung.WertEinheit2;
            _uEbung.ZusatzEingabeNum = kopiervorlage.UEbung.ZusatzEingabeNum;
            _uEbung.ZusatzEingabeText = kopiervorlage.UEbung.ZusatzEingabeText;
            _uEbung.PauseZwischenZweiSerienInSekunden = kopiervorlage.UEbung.PauseZwischenZweiSerienInSekunden;
            _uEbung.PauseNachDerÜbungInSekunden = kopiervorlage.UEbung.PauseNachDerÜbungInSekunden;
        }
        public UEbungModel(ModelFactory mf, TrainingCommonDataModel cdm)
        {
            initUebung();
            MFactory = mf;
            CommonDataModel = cdm;
        }
        /// <summary>
        /// Order matters: MFactory and CommonDataModel must be in place first. Setting VorlageModel
        /// calls updateUebungFromVorlage, whose limit check does nothing here because no range is
        /// set yet, and copyVorlageToUebung then fills the record with the template's defaults.
        /// </summary>
        public UEbungModel(ModelFactory mf, TrainingCommonDataModel cdm, UEbungsVorlageModel uebVorlage)
        {
            initUebung();
            MFactory = mf;
            CommonDataModel = cdm;
            VorlageModel = uebVorlage;
            copyVorlageToUebung();
        }
        public UEbungModel(ModelFactory mf, TrainingCommonDataModel cdm, UEbung ueb)
        {
            initUebung();
            MFactory = mf;
            CommonDataModel = cdm;
            setNewUebung(ueb);
        }

        /// <summary>
        /// Returns true only if the record loads and both its template and its range resolve; a
        /// missing data provider leaves a fresh empty record and false.
        /// </summary>
        public override bool initFromDB(Guid id)
        {
            DataLoaded = false;
            setNewUebung(id);
            return DataLoaded;
        }
        /// <summary>
        /// Resets to an empty record with no template or range; the caches and local flags keep
        /// their old values.
        /// </summary>
        private void initUebung()
        {
            _uEbung = new UEbung();
            DataLoaded = false;
            _vorlageModel = null;
            _belastungsbereich = null;
        }

        #region Properties
        public UEbung UEbung
        {
            get { return _uEbung; }
            // Replacing the record also reloads the template and range that match its IDs.
            set { setNewUebung(value); }
        }
        public Guid VorlageID
        {
            // Falls back to the ID stored by copyVorlageToUebung or updateUebungFromVorlage when
            // no template model is present.
            get
            {
                if (_vorlageModel != null)
                    _vorlageID = _vorlageModel.VorlageID;
                return _vorlageID;
            }
        }
        public Guid UebungID
        {
            get
            {
                if (_uEbung != null)
                    _uebungID = _uEbung.ID;
                else
                    _uebungID = Guid.Empty;
                return _uebungID;
            }
        }
        public Guid MotorikID
        {
            get
            {
                if (_vorlageModel != null)
                {
                    _motorikID = _vorlageModel.MotorikID;
                    return _motorikID;
                }
                // Unlike VorlageID and GeraeteID, the cache is reset to Guid.Empty when there is
                // no template model.
                return _motorikID = Guid.Empty;
            }
        }
        public Guid GeraeteID
        {
            get
            {
                if (_vorlageModel != null)
                    _geraeteID = _vorlageModel.GeraeteID;
                return _geraeteID;
            }
        }
        /// <summary>
        /// Takes the name from the template, not from the record's own Name, and falls back to a
        /// resource string when there is no template.
        /// </summary>
        public string Name => VorlageModel?.Vorlage?.Name ?? Strings.UEbungModel_UnknownName;

        public UEbungsVorlageModel VorlageModel
        {
            get
            {
                return _vorlageModel;
            }
            // Also copies the template's ID and pause times into the record and clamps the current
            // values to the range.
            set
            {
                _vorlageModel = value;
                updateUebungFromVorlage();
            }
        }
        public Belastungsbereich Belastungsbereich
        {
            get
            {
                // Each read replaces the field with the lookup of the record's
                // BelastungsbereichID, so a range assigned only to the field lasts until the next
                // read.
                if (CommonDataModel != null)
                {
                    if (_uEbung != null)
                    {
                        _belastungsbereich = CommonDataModel.getBelastungsbereich(_uEbung.BelastungsbereichID);
                    }
                }
                return _belastungsbereich;
            }
            set
            {
                _belastungsbereich = value;
                // If the new range's category differs from the template's default range, it is
                // swapped for that default before its ID is written to the record.
                bool passend = checkBelastungsbereichWithVorlage(true);
                if (_belastungsbereich != null && _uEbung != null)
                {
                    _uEbung.BelastungsbereichID = _belastungsbereich.ID;
                }
                OnPropertyChanged();
            }
        }
        public bool EinschraenkungKnie
        {
            get
            {
                if (_vorlageModel != null)
                    _einschraenkungKnie = _vorlageModel.EinschraenkungKnie;
                return _einschraenkungKnie;
            }
            // Writes into the template model object, so everything reading that object sees the
            // change.
            set
            {
                _einschraenkungKnie = value;
                if (_vorlageModel != null)
                    _vorlageModel.EinschraenkungKnie = _einschraenkungKnie;
            }
        }
        public bool EinschraenkungRuecken
        {
            get
            {
                if (_vorlageModel != null)
                    _einschraenkungRuecken = _vorlageModel.EinschraenkungRuecken;
                return _einschraenkungRuecken;
            }
            set
            {
                _einschraenkungRuecken = value;
                if (_vorlageModel != null)
                    _vorlageModel.EinschraenkungRuecken = _einschraenkungRuecken;
            }
        }
        public TimeSpan PauseZwischenZweiSerien
        {
            get
            {
                // Stored as whole seconds; the setter truncates, so 90.7 seconds is saved as 90.
                return TimeSpan.FromSeconds(_uEbung.PauseZwischenZweiSerienInSekunden);
            }
            set
            {
                _uEbung.PauseZwischenZweiSerienInSekunden = (int)value.TotalSeconds;
            }
        }
        public TimeSpan PauseNachDerÜbung
        {
            get
            {
                return TimeSpan.FromSeconds(_uEbung.PauseNachDerÜbungInSekunden);
            }
            set
            {
                _uEbung.PauseNachDerÜbungInSekunden = (int)value.TotalSeconds;
            }
        }
        public string Kommentar
        {
            get { return _uEbung.Kommentar; }
            set { _uEbung.Kommentar = value; }
        }
        public bool Erledigt
        {
            get { return _uEbung.Erledigt; }
            set { _uEbung.Erledigt = value; }
        }

        public Kategorien Kategorie
        {
            get
            {
                if (_vorlageModel != null)
                    _kategorie = _vorlageModel.Kategorie;
                return _kategorie;
            }
            // Only matters when there is no template model, since the getter otherwise overwrites
            // the field with the template's category.
            internal set
            {
                _kategorie = value;
            }
        }
        public double Aggregation
        {
            get
            {
                _aggregation = calcAggregation();
                return _aggregation;
            }
        }
        public int BelastungsBereichID
        {
            get
            {
                // Checks the cached field but reads the refreshing property, so the ID comes from
                // the range the record currently points to.
                if (_belastungsbereich != null)
                    _belastungsBereichID = Belastungsbereich.BereichID;
                else
                    _belastungsBereichID = 0;
                return _belastungsBereichID;
            }
        }
        public double[] Verteilung
        {
            get
            {
                _verteilung = getVerteilung();
                return _verteilung;
            }
        }

        public double Werteinheit
        {
            get
            {
                _werteinheit = calcWertEinheit();
                return _werteinheit;
            }
            // The value is kept only until the next read recalculates it, but getShortInfo reads
            // the field without recalculating.
            set
            {
                _werteinheit = value;
            }
        }
        public string Beschreibung1
        {
            get
            {
                if (_uEbung != null)
                {
                    // An empty description is stored as null (see copyVorlageToUebung and
                    // updateUebungFromVorlage) so that the template's text shows through.
                    return _uEbung.Beschreibung1 ?? _vorlageModel?.Beschreibung1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Raises the event only on a real change, so setting the same value twice notifies
                // once.
                if(_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        public double DefaultDistance
        {
            get
            {
                // Always measured in value units, because true asks for the division by the
                // range's divisor.
                _defaultDistance = CalcDistanceToDefault(true);
                return _defaultDistance;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a record first if there is none, so the new ID always has a place to go.
        /// </summary>
        public void generateNewID()
        {
            if (_uEbung == null)
                _uEbung = new UEbung();
            _uEbung.ID = Guid.NewGuid();
        }
        public void setNewUebung(UEbung ueb)
        {
            _uEbung = ueb;
            syncORMToModel();
        }
        public void setNewUebung(Guid ID)
        {
            // Without a data provider the model is reset to an empty record instead of loading.
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                setNewUebung((UEbung)null);
                return;
            }
            UEbung ueb = DatabaseProvider.TrTDataProvider.getUEbung(ID);
            setNewUebung(ueb);
        }
        /// <summary>
        /// Returns false when any of the three values lies outside the range, and also when the
        /// record or the range is missing. With coerce set, out-of-range values are clamped to the
        /// nearest limit. The maximum is tested before the minimum, so if a range has min 10 and
        /// max 5, a value of 7 ends at 10.
        /// </summary>
        public bool checkUebungLimits(bool coerce)
        {
            bool passend = true;
            if (_uEbung == null || _belastungsbereich == null)
                return false;

            if (_uEbung.WertEinheit1 > _belastungsbereich.WertEinheit1Max)
            {
                passend = false;
                if (coerce)
                {
                    _uEbung.WertEinheit1 = _belastungsbereich.WertEinheit1Max;
                }
            }
            if (_uEbung.WertEinheit1 < _belastungsbereich.WertEinheit1Min)
            {
                passend = false;
                if (coerce)
                {
                    _uEbung.WertEinheit1 = _belastungsbereich.WertEinheit1Min;
                }
            }

            if (_uEbung.WertEinheit2 > _belastungsbereich.WertEinheit2Max)
            {
                passend = false;
                if (coerce)
                {
                    _uEbung.WertEinheit2 = _belastungsbereich.WertEinheit2Max;
                }
            }
            if (_uEbung.WertEinheit2 < _belastungsbereich.WertEinheit2Min)
            {
                passend = false;
                if (coerce)
                {
                    _uEbung.WertEinheit2 = _belastungsbereich.WertEinheit2Min;
                }
            }

            if (_uEbung.ZusatzEingabeNum > _belastungsbereich.ZusatzEingabeNumMax)
            {
                passend = false;
                if (coerce)
                {
                    _uEbung.ZusatzEingabeNum = _belastungsbereich.ZusatzEingabeNumMax;
                }
            }
            if (_uEbung.ZusatzEingabeNum < _belastungsbereich.ZusatzEingabeNumMin)
            {
                passend = false;
                if (coerce)
                {
                    _uEbung.ZusatzEingabeNum = _belastungsbereich.ZusatzEingabeNumMin;
                }
            }
            return passend;
        }
        /// <summary>
        /// Returns false when the current range belongs to a different category than the template's
        /// default range; with correct set, it switches to that default and stores its ID. Without
        /// a range, template or default range it reports true.
        /// </summary>
        public bool checkBelastungsbereichWithVorlage(bool correct)
        {
            bool passend = true;
            if (_belastungsbereich != null)
            {
                if (_vorlageModel != null && _vorlageModel.DefaultBelastungsBereich != null)
                {
                    if (_belastungsbereich.KategorieID != _vorlageModel.DefaultBelastungsBereich.KategorieID)
                    {
                        passend = false;
                        if (correct)
                        {
                            _belastungsbereich = _vorlageModel.DefaultBelastungsBereich;
                            _uEbung.BelastungsbereichID = _belastungsbereich.ID;
                        }
                    }
                }
            }
            return passend;
        }
        public override void syncORMToModel()
        {
            if (_uEbung == null)
            {
                initUebung();
                return;
            }

            // Cleared first so that values from the previous record do not remain when
            // CommonDataModel is null or a lookup fails.
            _vorlageModel = null;
            _belastungsbereich = null;
            _kategorie = null;

            if (CommonDataModel == null)
                return;
            _vorlageModel = CommonDataModel.getUebungsVorlageModel(_uEbung.VorlagenID);
            _belastungsbereich = CommonDataModel.getBelastungsbereich(_uEbung.BelastungsbereichID);
            if (_vorlageModel != null && _belastungsbereich != null)
            {
                // DataLoaded is only raised here; when a lookup fails it keeps its earlier value.
                DataLoaded = true;
                _einschraenkungKnie = _vorlageModel.EinschraenkungKnie;
                _einschraenkungRuecken = _vorlageModel.EinschraenkungRuecken;
                _kategorie = _vorlageModel.Kategorie;
                // Corrects a range whose category does not match the template; the local flags and
                // the category are then taken from the template model.
                bool passend = checkBelastungsbereichWithVorlage(true);
                _kategorie = _vorlageModel.Kategorie;
            }
        }

        /// <summary>The properties write through to the record, so there is nothing left to copy.</summary>
        public override void syncModelToORM()
        {
        }

        /// <summary>
        /// Fills the record from the template: name, template ID, default range ID and pause times,
        /// with the descriptions cleared to null so that the template's text is shown.
        /// </summary>
        public void copyVorlageToUebung()
        {
            if (_uEbung == null)
                _uEbung = new UEbung();

            if (_vorlageModel == null || _vorlageModel.Vorlage == null)
                return;

            _uEbung.Name = _vorlageModel.Vorlage.Name;
            _uEbung.VorlagenID = _vorlageModel.Vorlage.ID;
            _vorlageID = _vorlageModel.Vorlage.ID;
            _uEbung.BelastungsbereichID = _vorlageModel.Vorlage.DefaultBelastungsbereichID;
            _uEbung.Beschreibung1 = null;
            _uEbung.Beschreibung2 = null;
            _uEbung.ZusatzEingabeText = string.Empty;
            _uEbung.PauseZwischenZweiSerienInSekunden = _vorlageModel.Vorlage.PauseZwischenZweiSerienInSekunden;
            _uEbung.PauseNachDerÜbungInSekunden = _vorlageModel.Vorlage.PauseNachDerÜbungInSekunden;

            // Without a default range the record keeps its current three values and only the range
            // ID was changed.
            if (_vorlageModel.DefaultBelastungsBereich == null)
                return;
            _belastungsbereich = _vorlageModel.DefaultBelastungsBereich;
            // The values start at the range's defaults, which CalcDistanceToDefault later measures
            // against.
            _uEbung.WertEinheit1 = _vorlageModel.DefaultBelastungsBereich.WertEinheit1Default;
            _uEbung.WertEinheit2 = _vorlageModel.DefaultBelastungsBereich.WertEinheit2Default;
            _uEbung.ZusatzEingabeNum = _vorlageModel.DefaultBelastungsBereich.ZusatzEingabeNumDefault;
        }
        /// <summary>
        /// Unlike copyVorlageToUebung, this keeps the name, the range ID and the entered values; it
        /// only brings the template ID and pause times up to date and clamps the values to the
        /// current range.
        /// </summary>
        private void updateUebungFromVorlage()
        {
            if (_uEbung == null || _vorlageModel == null || _vorlageModel.Vorlage == null)
                return;

            _uEbung.VorlagenID = _vorlageModel.Vorlage.ID;
            _vorlageID = _vorlageModel.Vorlage.ID;
            // Empty strings become null so that the Beschreibung1 getter falls back to the
            // template's text.
            if (_uEbung.Beschreibung1 == string.Empty)
                _uEbung.Beschreibung1 = null;
            if (_uEbung.Beschreibung2 == string.Empty)
                _uEbung.Beschreibung2 = null;
            _uEbung.PauseZwischenZweiSerienInSekunden = _vorlageModel.Vorlage.PauseZwischenZweiSerienInSekunden;
            _uEbung.PauseNachDerÜbungInSekunden = _vorlageModel.Vorlage.PauseNachDerÜbungInSekunden;
            bool ok = checkUebungLimits(true);
        }
        public override bool saveToDB()
        {
            // A record with Guid.Empty is never saved; the copy constructor and generateNewID are
            // the ways shown here to give it an ID.
            if (_uEbung == null || _uEbung.ID == Guid.Empty)
                return false;
            // Tries to open the database once before giving up with false.
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                initDB();
                if (DatabaseProvider?.TrTDataProvider == null)
                    return false;
            }
            return DatabaseProvider.TrTDataProvider.updateUEbung(_uEbung);
        }
        /// <summary>
        /// Unlike saveToDB, this does not check the ID before passing it to deleteUEbung.
        /// </summary>
        public override bool deleteFromDB()
        {
            if (_uEbung == null)
                return false;
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                initDB();
                if (DatabaseProvider?.TrTDataProvider == null)
                    return false;
            }
            return DatabaseProvider.TrTDataProvider.deleteUEbung(_uEbung.ID);
        }
        /// <summary>
        /// Turns the record's values into value units through the category's type, divided by the
        /// range's divisor. A divisor of 0 counts as 1. For example, the weight-speed type with
        /// WertEinheit1 50, WertEinheit2 10 and divisor 100 gives 50 * 10 / 100 = 5. Types of 0 or
        /// less, and types that match no case, give 0.
        /// </summary>
        public double calcWertEinheit()
        {
            int weType = 0;
            double weDivisor = 0.0;
            // The property reads here also make the Belastungsbereich getter refresh the cached
            // range, which the code below does not read.
            if (_uEbung == null || Belastungsbereich == null || Kategorie == null)
                return 0.0;

            weType = Kategorie.WertEinheitType;
            weDivisor = Belastungsbereich.WertEinheitDivisor;
            if (weDivisor == 0)
                weDivisor = 1;

            if (weType <= 0)
                return 0.0;

            if (weType == Defines.WERTEINHEIT_TYPE_Weight_Frequency)
                return _uEbung.WertEinheit1 / weDivisor;
            if (weType == Defines.WERTEINHEIT_TYPE_Spped_Frequency)
                return _uEbung.WertEinheit2 / weDivisor;
            if (weType == Defines.WERTEINHEIT_TYPE_Weight_Spped_Frequency)
                return _uEbung.WertEinheit1 * _uEbung.WertEinheit2 / weDivisor;
            if (weType == Defines.WERTEINHEIT_TYPE_Weight_Number)
                return _uEbung.WertEinheit1 * _uEbung.ZusatzEingabeNum / weDivisor;
            if (weType == Defines.WERTEINHEIT_TYPE_Speed_Number)
                return _uEbung.WertEinheit2 * _uEbung.ZusatzEingabeNum / weDivisor;
            if (weType == Defines.WERTEINHEIT_TYPE_Number)
                return _uEbung.ZusatzEingabeNum / weDivisor;

            return 0.0;
        }

        /// <summary>
        /// Adds value to the one field the type adjusts, clamps it to the range and returns the
        /// change that was actually applied, in value units. For example, WertEinheit1 48 with a
        /// maximum of 50 and value 5 ends at 50 and returns 2 divided by the divisor.
        /// </summary>
        public double ChangeWE(double value)
        {
            int weType = 0;
            double weDivisor = 0.0;
            if (_uEbung == null || Belastungsbereich == null || Kategorie == null)
                return 0.0;

            weType = Kategorie.WertEinheitType;  // Art der WE
            weDivisor = Belastungsbereich.WertEinheitDivisor;
            if (weDivisor == 0)
                weDivisor = 1;

            double alter = 0.0;

            if (weType <= 0)
                return 0.0;

            // The weight types adjust WertEinheit1; the speed types adjust WertEinheit2, from
            // which their units are computed.
            if (weType == Defines.WERTEINHEIT_TYPE_Weight_Frequency ||
                weType == Defines.WERTEINHEIT_TYPE_Weight_Spped_Frequency ||
                weType == Defines.WERTEINHEIT_TYPE_Weight_Number)
            {
                // These null checks go through the Belastungsbereich getter, which also refreshes
                // the cached _belastungsbereich that the clamping reads.
                alter = _uEbung.WertEinheit1;
                _uEbung.WertEinheit1 += value;
                if (_uEbung.WertEinheit1 > _belastungsbereich.WertEinheit1Max)
                    _uEbung.WertEinheit1 = _belastungsbereich.WertEinheit1Max;
                if (_uEbung.WertEinheit1 < _belastungsbereich.WertEinheit1Min)
                    _uEbung.WertEinheit1 = _belastungsbereich.WertEinheit1Min;
                return (_uEbung.WertEinheit1 - alter) / weDivisor;
            }
            if (weType == Defines.WERTEINHEIT_TYPE_Spped_Frequency ||
                weType == Defines.WERTEINHEIT_TYPE_Speed_Number)
            {
                alter = _uEbung.WertEinheit2;
                _uEbung.WertEinheit2 += value;
                if (_uEbung.WertEinheit2 > _belastungsbereich.WertEinheit2Max)
                    _uEbung.WertEinheit2 = _belastungsbereich.WertEinheit2Max;
                if (_uEbung.WertEinheit2 < _belastungsbereich.WertEinheit2Min)
                    _uEbung.WertEinheit2 = _belastungsbereich.WertEinheit2Min;
                return (_uEbung.WertEinheit2 - alter) / weDivisor;
            }
            // Number types change the extra number instead of either value.
            if (weType == Defines.WERTEINHEIT_TYPE_Number)
            {
                alter = _uEbung.ZusatzEingabeNum;
                _uEbung.ZusatzEingabeNum += value;
                if (_uEbung.ZusatzEingabeNum > _belastungsbereich.ZusatzEingabeNumMax)
                    _uEbung.ZusatzEingabeNum = _belastungsbereich.ZusatzEingabeNumMax;
                if (_uEbung.ZusatzEingabeNum < _belastungsbereich.ZusatzEingabeNumMin)
                    _uEbung.ZusatzEingabeNum = _belastungsbereich.ZusatzEingabeNumMin;
                return (_uEbung.ZusatzEingabeNum - alter) / weDivisor;
            }
            return 0.0;
        }

        /// <summary>
        /// Returns how far the adjusted field is from the range's default, divided by the divisor
        /// when inWE is true. For example, WertEinheit2 12 against a default of 10 with divisor 2
        /// gives 1, or 2 when inWE is false.
        /// </summary>
        public double CalcDistanceToDefault(bool inWE)
        {
            int weType = 0;
            double weDivisor = 0.0;

            if (_uEbung == null || Belastungsbereich == null || Kategorie == null)
                return 0.0;

            weType = Kategorie.WertEinheitType;  // Art der WE
            weDivisor = Belastungsbereich.WertEinheitDivisor;
            if (weDivisor == 0)
                weDivisor = 1;

            double rueckgabe = 0.0;

            if (weType <= 0)
                return 0.0;

            if (weType == Defines.WERTEINHEIT_TYPE_Weight_Frequency ||
                weType == Defines.WERTEINHEIT_TYPE_Weight_Spped_Frequency ||
                weType == Defines.WERTEINHEIT_TYPE_Weight_Number)
            {
                rueckgabe = _uEbung.WertEinheit1 - _belastungsbereich.WertEinheit1Default;
            }
            if (weType == Defines.WERTEINHEIT_TYPE_Spped_Frequency ||
                weType == Defines.WERTEINHEIT_TYPE_Speed_Number)
            {
                rueckgabe = _uEbung.WertEinheit2 - _belastungsbereich.WertEinheit2Default;
            }
            if (weType == Defines.WERTEINHEIT_TYPE_Number)
            {
                rueckgabe = _uEbung.ZusatzEingabeNum - _belastungsbereich.ZusatzEingabeNumDefault;
            }
            // Types above WERTEINHEIT_TYPE_Number have no formula and give 0 either way.
            if (weType > Defines.WERTEINHEIT_TYPE_Number)
            {
                return 0.0;
            }
            if (inWE)
            {
                return rueckgabe / weDivisor;
            }
            return rueckgabe;
        }

        /// <summary>
        /// Unlike calcWertEinheit, this chooses its formula by the category's TEDarstellung and
        /// does not divide by the range's divisor. For example, WertEinheit1 3 and an extra number
        /// of 10 under the weight-number type give 30.
        /// </summary>
        public double calcAggregation()
        {
            double aggregation = 0.0;

            if (_uEbung == null || Kategorie == null)
                return 0.0;

            int tedarstellung = Kategorie.TEDarstellung;
            // This sets the default; the exact matches below overwrite it, so codes in this range
            // that match no case stay at 0.
            if (tedarstellung <= Defines.WERTEINHEIT_TYPE_Number)
                aggregation = 0.0;
            if (tedarstellung == Defines.WERTEINHEIT_TYPE_Weight_Frequency)
                aggregation = _uEbung.WertEinheit1;
            if (tedarstellung == Defines.WERTEINHEIT_TYPE_Spped_Frequency)
                aggregation = _uEbung.WertEinheit2;
            if (tedarstellung == Defines.WERTEINHEIT_TYPE_Weight_Spped_Frequency)
                aggregation = _uEbung.WertEinheit1 * _uEbung.WertEinheit2;
            if (tedarstellung == Defines.WERTEINHEIT_TYPE_Weight_Number)
                aggregation = _uEbung.WertEinheit1 * _uEbung.ZusatzEingabeNum;
            if (tedarstellung == Defines.WERTEINHEIT_TYPE_Speed_Number)
                aggregation = _uEbung.WertEinheit2 * _uEbung.ZusatzEingabeNum;
            if (tedarstellung == Defines.WERTEINHEIT_TYPE_Number)
                aggregation = _uEbung.ZusatzEingabeNum;
            if (tedarstellung > Defines.WERTEINHEIT_TYPE_Number)
                aggregation = 0.0;

            return aggregation;
        }

        /// <summary>
        /// Das einzutragende Array ist eines für die diskrete Verteilung der
        /// Einzelbelastungen im Verhältnis zu den Maximalbelastungen.
        /// </summary>
        /// <returns>Verteilung mit der Werteinheit an der Stelle des Belastungsbereichs.</returns>
        public double[] getVerteilung()
        {
            // The array always has WERTEINHEIT_DIVISIONS entries and stays all zeros when there is
            // no range or the index is below the lower limit.
            double[] ebArray = new double[Defines.WERTEINHEIT_DIVISIONS];
            if (Belastungsbereich == null)
                return ebArray;

            // The slot is the range's BereichID minus the first division, and a value above
            // WERTEINHEIT_BELASTUNG_HALTEN lands in that last slot.
            int abstand = Belastungsbereich.BereichID;
            abstand -= Defines.WERTEINHEIT_FIRST_BELASTUNG_DIVISION;
            if (abstand > Defines.WERTEINHEIT_BELASTUNG_HALTEN)
                abstand = Defines.WERTEINHEIT_BELASTUNG_HALTEN;
            if (abstand < Defines.WERTEINHEIT_BELASTUNG_ZIEHEN)
                return ebArray;

            // Only one slot gets a value: the exercise's value units at the slot of its range.
            ebArray[abstand] = calcWertEinheit();

            return ebArray;
        }
        /// <summary>
        /// Gathers the category's names and types and the record's values into one container and
        /// only asks it for its text and columns when both the record and a category exist;
        /// otherwise the default text stays.
        /// </summary>
        public UebungShortInfoContainer getShortInfo(bool suppressAggregation)
        {
            var x = new UebungShortInfoContainer();

            x.ShortText = Strings.UEbungModel_ShortText_Default;
            if (Kategorie != null)
            {
                x.KatID = Kategorie.ID;
                x.WeType = Kategorie.WertEinheitType;
                x.Darstellung = Kategorie.Darstellung;
                x.TEDarstellung = Kategorie.TEDarstellung;

                x.NameWE1 = Kategorie.WertEinheit1Name;
                x.NameWE2 = Kategorie.WertEinheit2Name;
                x.NameZusNr = Kategorie.ZusatzEingabeNumName;
                x.NameZusText = Kategorie.ZusatzEingabeTextName;
            }
            if (_uEbung != null)
            {
                x.Name = _uEbung.Name;
                x.We1 = _uEbung.WertEinheit1;
                x.We2 = _uEbung.WertEinheit2;
                x.ZusNr = _uEbung.ZusatzEingabeNum;
                x.ZusTxt = _uEbung.ZusatzEingabeText;
                // Reports the cached value from the last Werteinheit read or write, not a fresh
                // calculation.
                x.Werteinheiten = _werteinheit;

                // For the two-dimensional number display the extra number is shown as a product
                // with the first value: We1 3 and ZusNr 10 show 30. suppressAggregation keeps the
                // raw number.
                if ((x.TEDarstellung == Defines.DARSTELLUNG_TWOD_NUMBER) && !suppressAggregation)
                {
                    x.ZusNr = x.ZusNr * x.We1;
                }
            }

            // The cached range, which the last Belastungsbereich read or the last sync may have
            // set.
            x.UsedBelastungsbereich = _belastungsbereich;
            if (_uEbung == null || Kategorie == null)
                return x;

            x.ShortText = x.getShortText(0);

            x.Spalten = x.GetSpalten();

            return x;
        }
        /// <summary>
        /// Builds readable text from the record's values and the category's names, optionally with
        /// the template name in front.
        /// </summary>
        public string getDescriptionText(int maximalpuls, bool mitName)
        {
            var rueckgabe = mitName ? Name + Strings.Separator_space : string.Empty;

            if (Kategorie != null && _uEbung != null)
            {
                if (Kategorie.Darstellung == Defines.DARSTELLUNG_SETS)
                {
                    // When both the first value and the extra number are positive they are printed
                    // together as one product-style pair; otherwise each named value is printed on
                    // its own.
                    if (_uEbung.WertEinheit1 > 0 && _uEbung.ZusatzEingabeNum > 0)
                        rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ValueTimesValueAndName, _uEbung.WertEinheit1, _uEbung.ZusatzEingabeNum, Kategorie.ZusatzEingabeNumName);
                    else
                    {
                        if (!string.IsNullOrEmpty(Kategorie.WertEinheit1Name))
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ValueAndName, _uEbung.WertEinheit1, Kategorie.WertEinheit1Name);
                        if (!string.IsNullOrEmpty(Kategorie.WertEinheit2Name))
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ValueAndName, _uEbung.WertEinheit2, Kategorie.WertEinheit2Name);
                        if (!string.IsNullOrEmpty(Kategorie.ZusatzEingabeNumName))
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ValueAndName, _uEbung.ZusatzEingabeNum, Kategorie.ZusatzEingabeNumName);
                    }
                    if (!string.IsNullOrEmpty(Kategorie.ZusatzEingabeTextName))
                        if (!string.IsNullOrEmpty(_uEbung.ZusatzEingabeText))
                        {
                            // A comma goes in only if text already stands before it, after
                            // trailing whitespace is trimmed.
                            if (!string.IsNullOrEmpty(rueckgabe))
                                rueckgabe = rueckgabe.TrimEnd() + Strings.Separator_komma;
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ZusatzNameUndText, Kategorie.ZusatzEingabeTextName, _uEbung.ZusatzEingabeText);
                        }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Kategorie.WertEinheit1Name))
                        rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ValueAndName, _uEbung.WertEinheit1, Kategorie.WertEinheit1Name);
                    if (!string.IsNullOrEmpty(Kategorie.WertEinheit2Name))
                        rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ValueAndName, _uEbung.WertEinheit2, Kategorie.WertEinheit2Name);
                    if (!string.IsNullOrEmpty(Kategorie.ZusatzEingabeNumName))
                    {
                        // Prints the range's extra-number limits as a pulse range: with a maximum
                        // pulse of 200, limits of 0.6 and 0.8 give 120 and 160; with 0 the limits
                        // are printed unchanged.
                        if (maximalpuls != 0)
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_Puls_Absolut, (_belastungsbereich.ZusatzEingabeNumMin * maximalpuls / 1.0), (_belastungsbereich.ZusatzEingabeNumMax * maximalpuls / 1.0));
                        else
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_Puls_Relativ, _belastungsbereich.ZusatzEingabeNumMin, _belastungsbereich.ZusatzEingabeNumMax);
                    }
                    if (!string.IsNullOrEmpty(Kategorie.ZusatzEingabeTextName))
                    {
                        if (!string.IsNullOrEmpty(_uEbung.ZusatzEingabeText))
                        {
                            rueckgabe += string.Format(Strings.UEbungModel_getDescriptionText_ZusatzNameUndText, Kategorie.ZusatzEingabeTextName, _uEbung.ZusatzEingabeText);
                        }
                    }

                }
            }
            return rueckgabe;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Copies the handler to a local so that a handler removed between the null check and
            // the call cannot cause a null call; CallerMemberName fills in the calling property's
            // name.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null) return;
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
