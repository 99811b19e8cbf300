/*
 * Wraps one UEbungsVorlage record for editing. The Vorlage setter subscribes to the record, clears
 * cached lookups and lets syncORMToModel resolve its stored IDs (Ausführung, Gerät, Motorik,
 * Übersetzung, default Belastungsbereich and its Kategorie) through the shared CommonDataModel.
 * Most getters read through to the record, so the private fields are fallbacks when no record or
 * common model exists. Saving and deleting use CommonDataModel when set, otherwise the TrT data
 * provider. The alternative-exercise search narrows the common Vorlage dictionary by category,
 * then matching attributes, then Belastungsbereich distance. StreamString reads and writes
 * length-prefixed UTF-8 strings.
 */
namespace ObraNex.MAT.Models
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using DevExpress.XtraExport;
    using DevExpress.XtraPrinting.Export;
    using MediaToolkit;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using QRCoder;
    using Serilog;
    using ObraNex.Data.ORM;
    using ObraNex.MAT.Models.Training;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Linq;

    public class UEbungsVorlageModel : TrainingBaseDataModel, INotifyPropertyChanged
    {
        /// <summary>
        /// _vorlageID and _gerateID copy IDs of the record; their getters refresh them from
        /// _vorlage whenever it exists, so the stored copies only show through when there is no
        /// record.
        /// </summary>
        private Guid _vorlageID = Guid.Empty;
        private Guid _gerateID = Guid.Empty;
        private string _ort = string.Empty;
        private string _beschreibung1 = string.Empty;
        /// <summary>
        /// Every constructor leaves _vorlage set, replacing a missing record with a new empty
        /// UEbungsVorlage.
        /// </summary>
        private UEbungsVorlage _vorlage;
        private bool _displayBig;
        private Belastungsbereich _defaultBelastungsBereich;
        private KategorieContainer _kategorieContainer;
        private Kategorien _kategorie;
        private List<Belastungsbereich> _belastungsbereichList;

        private UEbersetzung _uebersetzung;
        private string _motorik;
        private string _ausfuehrung;
        private string _gerät;
        private byte[] _bildImage1;
        private bool _einschraenkungKnie;
        private bool _einschraenkungRuecken;
        /// <summary>
        /// Holds only the last result of calcDependendUebungen; the property recomputes it on every
        /// read.
        /// </summary>
        private int _nrDependetUEbungen;

        ///<summary>Erzeugt eine Instanz mit einer neuen Vorlage.</summary>
        public UEbungsVorlageModel()
        {
            _vorlageID = Guid.Empty;
            _gerateID = Guid.Empty;
            _ort = string.Empty;
            _beschreibung1 = string.Empty;
            // A new, empty record; DataLoaded is set true first, but syncORMToModel turns it back
            // to false unless CommonDataModel is already set.
            _vorlage = new UEbungsVorlage();
            DataLoaded = true;
            syncORMToModel();
        }

        /// <summary>Erzeugt eine Instanz mit den Daten der <paramref name="kopiervorlage"/>, soweit die Datenbasis
        /// vorhanden ist.
        /// 
        /// <para>Wenn <paramref name="kopiervorlage"/> <c>null</c> ist, wird eine neue Vorlage erzeugt.</para></summary>
        public UEbungsVorlageModel(UEbungsVorlageModel kopiervorlage)
        {
            _vorlageID = Guid.Empty;
            _gerateID = Guid.Empty;
            _ort = string.Empty;
            _beschreibung1 = string.Empty;
            if (kopiervorlage != null)
            {
                // CommonDataModel and MFactory are copied before Vorlage is assigned because the
                // sync inside the Vorlage setter needs the common model to resolve lookups; the
                // DataLoaded value copied here is then overwritten by that setter.
                this.CommonDataModel = kopiervorlage.CommonDataModel;
                this.MFactory = kopiervorlage.MFactory;
                DataLoaded = kopiervorlage.DataLoaded;
                // A new record is built from the source's record, so the two models do not hold
                // the same record object.
                Vorlage = new UEbungsVorlage(kopiervorlage.Vorlage);
                DisplayBig = kopiervorlage.DisplayBig;
            }
            else
            {
                _vorlage = new UEbungsVorlage();
                DataLoaded = false;
                syncORMToModel();
            }
        }

        /// <summary>Erstellt ein Model mit einer existierenden Vorlage, welche
        /// aus einen Common-Model oder direkt aus der Datenbank kommt.</summary>
        public UEbungsVorlageModel(ModelFactory mf, TrainingCommonDataModel cdm, UEbungsVorlage vorlage)
        {
            // Factory and common model are set first so the Vorlage setter can resolve lookups; a
            // null vorlage yields a new empty record with DataLoaded false.
            MFactory = mf;
            CommonDataModel = cdm;
            Vorlage = vorlage;
        }

        public override bool initFromDB(Guid id)
        {
            initDB();
            // Without a TrT data provider or a common model the call fails with DataLoaded false;
            // otherwise the record comes from CommonDataModel.getUebungsVorlage and the Vorlage
            // setter decides DataLoaded, so an id that resolves to null returns false.
            if (DatabaseProvider?.TrTDataProvider == null || CommonDataModel == null)
            {
                DataLoaded = false;
                return false;
            }
            UEbungsVorlage vorlage = CommonDataModel.getUebungsVorlage(id);
            Vorlage = vorlage;
            return DataLoaded;
        }

        public void resetModel()
        {
            // Clears the cached lookups and the ID copy, then syncORMToModel refills them from the
            // current record; Ort, Beschreibung and the Einschränkung fields are not cleared, but
            // their getters re-read the record anyway.
            DataLoaded = false;
            _ausfuehrung = null;
            _gerät = null;
            _motorik = null;
            _defaultBelastungsBereich = null;
            _kategorieContainer = null;
            _uebersetzung = null;
            _bildImage1 = null;
            _vorlageID = Guid.Empty;
            syncORMToModel();
        }

        public UEbungsVorlage Vorlage
        {
            get
            {
                return _vorlage;
            }
            set
            {
                // The weak-event subscription moves from the old record to the new one; the empty
                // property name subscribes to every property of the record, and the weak handler
                // does not keep this model alive through the record.
                if (_vorlage != null)
                {
                    PropertyChangedEventManager.RemoveHandler(_vorlage, OnVorlagePropertyChanged, string.Empty);
                }

                if (value != null)
                {
                    _vorlage = value;
                    PropertyChangedEventManager.AddHandler(_vorlage, OnVorlagePropertyChanged, string.Empty);
                    DataLoaded = true;
                }
                else
                {
                    _vorlage = new UEbungsVorlage();
                }
                // resetModel sets DataLoaded false and syncs, then the lookups are resolved a
                // second time. DataLoaded ends true only when value is non-null and
                // CommonDataModel is set; a null value gives an empty record with DataLoaded
                // false.
                resetModel();
                syncORMToModel();
                if (value == null)
                {
                    DataLoaded = false;
                }
            }
        }

        private void OnVorlagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Only Bild1 changes are forwarded, renamed to BildImage1; changes of other record
            // fields raise no notification on this model.
            if (e.PropertyName == nameof(UEbungsVorlage.Bild1))
            {
                OnPropertyChanged(nameof(BildImage1));
            }
        }


        public Guid VorlageID
        {
            get
            {
                if (_vorlage != null)
                {
                    _vorlageID = _vorlage.ID;
                }
                return _vorlageID;
            }
            set
            {
                // Writing both the field and the record keeps them equal, so syncModelToORM later
                // writes the same ID back.
                _vorlageID = value;
                if (_vorlage != null)
                {
                    _vorlage.ID = _vorlageID;
                }
            }
        }

        public bool DisplayBig
        {
            get
            {
                return _displayBig;
            }
            set
            {
                _displayBig = value;
            }
        }

        /// <summary>
        /// Liefert den schon im Common-Model abgelegt
        /// <see cref="Belastungsbereich"/> in
        /// Abhängigkeit der in der <see cref="Vorlage"/> abgelegten ID
        /// <see cref="UEbungsVorlage.DefaultBelastungsbereichID"/>.
        /// </summary>
        public Belastungsbereich DefaultBelastungsBereich
        {
            get
            {
                // The lookup runs on every read, so the cached field is overwritten each time;
                // without a common model the getter returns null even right after a set.
                if ((CommonDataModel != null) && (_vorlage != null))
                {
                    _defaultBelastungsBereich = CommonDataModel.getBelastungsbereich(_vorlage.DefaultBelastungsbereichID);
                }
                else
                {
                    _defaultBelastungsBereich = null;
                }
                return _defaultBelastungsBereich;
            }
            set
            {
                // Setting recomputes the Kategorie container and Belastungsbereich list from the
                // new value's KategorieID, then stores its ID in the record and announces a
                // Vorlage change.
                _defaultBelastungsBereich = value;

                // abhängige ehmaligen Werte aktualisieren.
                updateDefaultBelastungsbereich();
                // Dann Vorlagen zuweisen.
                if (_vorlage != null)
                {
                    _vorlage.DefaultBelastungsbereichID = _defaultBelastungsBereich.ID;
                    OnPropertyChanged(nameof(Vorlage));
                }

            }
        }

        public KategorieContainer KategorieContainer
        {
            get
            {
                return _kategorieContainer;
            }
            internal set
            {
                _kategorieContainer = value;
            }
        }

        public Kategorien Kategorie
        {
            get
            {
                // Derived from the container on every read; this getter also refreshes _kategorie,
                // which KategorieID relies on.
                _kategorie = null;
                if (_kategorieContainer != null)
                {
                    _kategorie = _kategorieContainer.Kategorie;
                }
                return _kategorie;
            }
        }

        public Guid KategorieID
        {
            get
            {
                // The Kategorie getter has just refreshed _kategorie, so its ID is current here.
                if (Kategorie != null)
                {
                    return _kategorie.ID;
                }
                return Guid.Empty;
            }
            set
            {
                // Without a common model the assignment is ignored. An unknown ID keeps the
                // current category and re-syncs from the record; the container already in use
                // returns early without notifications.
                if (CommonDataModel == null)
                {
                    return;
                }
                KategorieContainer newKat = CommonDataModel.getKategorieContainer(value);
                if (newKat != null)
                {
                    if (_kategorieContainer == newKat)
                    {
                        return;
                    }
                    _kategorieContainer = newKat;
                    OnPropertyChanged(nameof(KategorieContainer));
                    if (_kategorieContainer.BelastungsbereichList != null)
                    {
                        // A newly chosen category takes the first Belastungsbereich of its list as
                        // default; through the DefaultBelastungsBereich setter its ID is written
                        // into the record and the container is recomputed from that
                        // Belastungsbereich's KategorieID.
                        DefaultBelastungsBereich = _kategorieContainer.BelastungsbereichList.First();
                        _belastungsbereichList = _kategorieContainer.BelastungsbereichList;
                        OnPropertyChanged(nameof(BelastungsbereichList));
                        _kategorie = _kategorieContainer.Kategorie;
                        OnPropertyChanged(nameof(Kategorie));
                    }
                }
                else
                {
                    // alte Kategorie bleibt bestehen.
                    syncORMToModel();
                }
            }
        }

        public List<Belastungsbereich> BelastungsbereichList
        {
            get
            {
                return _belastungsbereichList;
            }
        }

        /// <summary>
        /// Liefert die schon im Common-Model abgelegte
        /// <see cref="UEbersetzung"/> in
        /// Abhängigkeit der in der <see cref="Vorlage"/> abgelegten ID
        /// <see cref="UEbungsVorlage.UebersetzungID"/>.
        /// </summary>
        public UEbersetzung Uebersetzung
        {
            get
            {
                // Resolved from the record's UebersetzungID on each read; assigning null leaves
                // that ID unchanged, so with a common model the next read returns the previous
                // translation again.
                if ((CommonDataModel != null) && (_vorlage != null))
                {
                    _uebersetzung = CommonDataModel.getUEbersetzung(_vorlage.UebersetzungID);
                }
                return _uebersetzung;
            }
            // Anfügen der ID:
            set
            {
                _uebersetzung = value;
                if (_vorlage != null)
                {
                    if (_uebersetzung != null)
                    {
                        _vorlage.UebersetzungID = _uebersetzung.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Motorik, Ausfuehrung and Gerät are read-only texts resolved from the record's IDs on
        /// each read; without a common model the last resolved text remains.
        /// </summary>
        public string Motorik
        {
            get
            {
                if (CommonDataModel != null)
                {
                    if (_vorlage != null)
                    {
                        _motorik = CommonDataModel.getMotorik(_vorlage.MotorikID);
                    }
                }
                return _motorik;
            }
        }

        public Guid MotorikID
        {
            get
            {
                return _vorlage.MotorikID;
            }
            set
            {
                // The ID setters write into the record and raise a change for Vorlage, not for the
                // resolved text property.
                _vorlage.MotorikID = value;
                OnPropertyChanged(nameof(Vorlage));
            }
        }

        public Guid GeraeteID
        {
            get
            {
                if (_vorlage != null)
                {
                    _gerateID = _vorlage.GeraetID;
                }
                return _gerateID;
            }
        }

        public string Ausfuehrung
        {
            get
            {
                if (CommonDataModel != null)
                {
                    if (_vorlage != null)
                    {
                        _ausfuehrung = CommonDataModel.getAusfuehrung(_vorlage.AusfuehrungID);
                    }
                }
                return _ausfuehrung;
            }
        }

        public Guid AusführungID
        {
            get
            {
                return _vorlage.AusfuehrungID;
            }
            set
            {
                _vorlage.AusfuehrungID = value;
                OnPropertyChanged(nameof(Vorlage));
            }
        }

        public string Gerät
        {
            get
            {
                if ((CommonDataModel != null) && (_vorlage != null))
                {
                    _gerät = CommonDataModel.getGeraet(_vorlage.GeraetID);
                }
                return _gerät;
            }
        }

        public Guid GerätID
        {
            get
            {
                // With no record this returns Guid.Empty.
                return _vorlage?.GeraetID ?? Guid.Empty;
            }
            set
            {
                _vorlage.GeraetID = value;
                OnPropertyChanged(nameof(Vorlage));
            }
        }

        public string Ort
        {
            get
            {
                if (_vorlage != null)
                {
                    _ort = _vorlage.Ort;
                }
                return _ort;
            }
        }

        public bool QueryIfBild1IsVideo()
        {
            // True only when a record exists and reports IsVideo.
            return _vorlage?.IsVideo ?? false;
        }

        public byte[] BildImage1
        {
            get
            {
                if (_vorlage != null)
                {
                    _bildImage1 = _vorlage.Bild1;
                }
                return _bildImage1;
            }
            set
            {
                // The raw array stays in _bildImage1, but the record receives the output of
                // ModelTools.ImageByteArrayToLimitedByteArray, and the getter returns the record's
                // version whenever a record exists.
                _bildImage1 = value;
                if (_vorlage != null)
                {
                    _vorlage.Bild1 = ModelTools.ImageByteArrayToLimitedByteArray(value);
                }
                // Gibt es die Übungvorlage schon in der Datenbank...
                if (VorlageID != Guid.Empty)
                {
                    saveToDB(); // ... dann muss es bearbeitet werden.
                }
                // The save runs on every assignment before the notification; a record whose ID is
                // still empty is only changed in memory.
                OnPropertyChanged(nameof(BildImage1));
            }
        }

        public string MetaData
        {
            get
            {
                return _vorlage?.MetaData;
            }
            set
            {
                // Without a record the value is dropped; with a stored record each assignment
                // saves at once, which also stamps LetzteAenderung.
                if (_vorlage != null)
                {
                    _vorlage.MetaData = value;
                    // Gibt es die Übungvorlage schon in der Datenbank...
                    if (VorlageID != Guid.Empty)
                    {
                        saveToDB(); // ... dann muss es bearbeitet werden.
                    }
                }
            }
        }

        public string Beschreibung1
        {
            get
            {
                if (_vorlage != null)
                {
                    _beschreibung1 = _vorlage.Beschreibung1;
                }
                return _beschreibung1;
            }
        }

        public bool EinschraenkungKnie
        {
            get
            {
                // The record's value wins on read; the setter keeps field and record in step, so
                // the field only counts when there is no record.
                if (_vorlage != null)
                {
                    _einschraenkungKnie = _vorlage.EinschraenkungKnie;
                }
                return _einschraenkungKnie;
            }
            set
            {
                _einschraenkungKnie = value;
                if (_vorlage != null)
                {
                    _vorlage.EinschraenkungKnie = value;
                }
            }
        }

        public bool EinschraenkungRuecken
        {
            get
            {
                if (_vorlage != null)
                {
                    _einschraenkungRuecken = _vorlage.EinschraenkungRuecken;
                }
                return _einschraenkungRuecken;
            }
            set
            {
                _einschraenkungRuecken = value;
                if (_vorlage != null)
                {
                    _vorlage.EinschraenkungRuecken = _einschraenkungRuecken;
                }
            }
        }

        public int NrDependetUEbungen
        {
            get
            {
                // Each read runs a count query through the TrT data provider via
                // calcDependendUebungen.
                _nrDependetUEbungen = calcDependendUebungen();
                return _nrDependetUEbungen;
            }
            // Bliebt ReadOnly
        }

        public DateTime? LetzteAenderung
        {
            get
            {
                // saveToDB sets this to the local time of the last save.
                return _vorlage.LetzteAenderung;
            }
        }

        public TimeSpan Dauer
        {
            get
            {
                // Stored in whole seconds: 75 reads back as 1:15, and setting 90.7 seconds stores
                // 90 because the int cast drops the fraction.
                return new TimeSpan(0, 0, _vorlage.DauerEinerWiederholungInSekunden);
            }
            set
            {
                _vorlage.DauerEinerWiederholungInSekunden = (int)value.TotalSeconds;
            }
        }

        public TimeSpan PauseZwischenSerien
        {
            get
            {
                // Same whole-second conversion as Dauer, applied to the pause between two sets.
                return new TimeSpan(0, 0, _vorlage.PauseZwischenZweiSerienInSekunden);
            }
            set
            {
                _vorlage.PauseZwischenZweiSerienInSekunden = (int)value.TotalSeconds;
            }
        }

        public TimeSpan PauseNachDerÜbung
        {
            get
            {
                // Same whole-second conversion, for the pause after the exercise.
                return new TimeSpan(0, 0, _vorlage.PauseNachDerÜbungInSekunden);
            }
            set
            {
                _vorlage.PauseNachDerÜbungInSekunden = (int)value.TotalSeconds;
            }
        }

        private void updateDefaultBelastungsbereich()
        {
            // A default whose KategorieID has no container leaves a null container, an empty list
            // and a null Kategorie; a null default clears container, list and Kategorie. Called
            // from syncORMToModel and the DefaultBelastungsBereich setter.
            if (_defaultBelastungsBereich != null)
            {
                _kategorieContainer = CommonDataModel.getKategorieContainer(_defaultBelastungsBereich.KategorieID);
                if (_kategorieContainer != null)
                {
                    _belastungsbereichList = _kategorieContainer.BelastungsbereichList;
                    _kategorie = _kategorieContainer.Kategorie;
                }
                else
                {
                    // Default setzen
                    _belastungsbereichList = new List<Belastungsbereich>();
                    _kategorie = null;
                }
            }
            else
            {
                _kategorieContainer = null;
                _belastungsbereichList = null;
                _kategorie = null;
            }
        }
        public override void syncORMToModel()
        {
            // Without a common model or record only DataLoaded is cleared and cached values keep
            // what they held. Otherwise every ID is resolved again; the default Belastungsbereich
            // must be looked up before updateDefaultBelastungsbereich derives the category from
            // it.
            if ((CommonDataModel == null) || (_vorlage == null))
            {
                DataLoaded = false;
                return;
            }
            DataLoaded = true;
            _vorlageID = _vorlage.ID;

            _ausfuehrung = CommonDataModel.getAusfuehrung(_vorlage.AusfuehrungID);

            _gerät = CommonDataModel.getGeraet(_vorlage.GeraetID);

            _defaultBelastungsBereich = CommonDataModel.getBelastungsbereich(_vorlage.DefaultBelastungsbereichID);
            updateDefaultBelastungsbereich();

            _motorik = CommonDataModel.getMotorik(_vorlage.MotorikID);
            _uebersetzung = CommonDataModel.getUEbersetzung(_vorlage.UebersetzungID);
        }

        public override void syncModelToORM()
        {
            // Only the default Belastungsbereich ID and the record ID are written back, since the
            // other setters write straight into the record; without a common model the record is
            // created if missing but nothing is copied.
            if (_vorlage == null)
            {
                _vorlage = new UEbungsVorlage();
            }
            if (CommonDataModel == null)
            {
                return;
            }
            if (_defaultBelastungsBereich != null)
            {
                _vorlage.DefaultBelastungsbereichID = _defaultBelastungsBereich.ID;
            }
            _vorlage.ID = _vorlageID;
        }

        public override bool saveToDB()
        {
            if (_vorlage == null)
            {
                return false;
            }
            bool ok = false;
            // LetzteAenderung is stamped with local time before either path runs; without a common
            // model and without a TrT data provider nothing is saved.
            _vorlage.LetzteAenderung = DateTime.Now;

            if (CommonDataModel == null)
            {
                if (DatabaseProvider?.TrTDataProvider != null)
                {
                    ok = DatabaseProvider.TrTDataProvider.updateUEbungsVorlage(_vorlage, false);
                }
            }
            else
            {
                CommonDataModel.saveUEbungsVorlage(_vorlage, false);
            }
            return ok;
        }

        public override bool deleteFromDB()
        {
            if (_vorlage == null)
            {
                return false;
            }
            bool ok = false;
            // Routed like saveToDB: through the common model when present, otherwise by the
            // record's ID through the TrT data provider.
            if (CommonDataModel == null)
            {
                if (DatabaseProvider?.TrTDataProvider != null)
                {
                    ok = DatabaseProvider.TrTDataProvider.deleteUEbungsvorlage(_vorlage.ID);
                }
            }
            else
            {
                CommonDataModel.deleteUEbungsVorlage(_vorlage, false);
            }
            return ok;
        }

        public int calcDependendUebungen()
        {
            // Counts the Übungen that reference this Vorlage's ID; zero without a record or
            // provider.
            if (_vorlage == null)
            {
                return 0;
            }
            int n = 0;
            if (DatabaseProvider?.TrTDataProvider != null)
            {
                n = DatabaseProvider.TrTDataProvider.countUebungenUsingVorlage(_vorlage.ID);
            }
            return n;
        }

        /// <summary>Filtert alle Vorlagen, deren Default-Belastungsbereich zur
        /// <paramref name="kategorie"/> gehört.</summary>
        public List<UEbungsVorlage> getVorlagenByKategory(Guid kategorie)
        {
            List<UEbungsVorlage> vorlagen = new List<UEbungsVorlage>();
            // An empty list comes back when this model has no record or the common dictionaries
            // are missing or small: fewer than 10 Vorlagen or fewer than 3 Belastungsbereiche, so
            // a dictionary of 9 Vorlagen yields nothing.
            if ((_vorlage == null) || (CommonDataModel == null) || (CommonDataModel.UebungsVorlageDict == null)
                || (CommonDataModel.UebungsVorlageDict.Count < 10) || (CommonDataModel.BelastungsbereichDict == null)
                || (CommonDataModel.BelastungsbereichDict.Count < 3))
            {
                return vorlagen; // Keine Kommondaten.
            }

            foreach (KeyValuePair<Guid, UEbungsVorlage> kv in CommonDataModel.UebungsVorlageDict)
            {

                if (kv.Value != null)
                {
                    Belastungsbereich bbreich = null;
                    // Each Vorlage's category comes from its default Belastungsbereich; Vorlagen
                    // whose default ID is not in the dictionary are skipped, and the current
                    // Vorlage itself can appear in the result.
                    if (CommonDataModel.BelastungsbereichDict.ContainsKey(kv.Value.DefaultBelastungsbereichID))
                    {
                        bbreich = CommonDataModel.BelastungsbereichDict[kv.Value.DefaultBelastungsbereichID];
                        if (bbreich != null)
                        {
                            if (bbreich.KategorieID == kategorie)
                            {
                                vorlagen.Add(kv.Value);
                            }
                        }
                    }
                }
            }
            return vorlagen;
        }

        /// <summary>
        /// Filtert alle Vorlagen nach Motorik.
        /// </summary>
        /// <param name="motorikID">Spezielle Motorik.</param>
        /// <returns></returns>
        public List<UEbungsVorlage> findAlternativUebungByMotorik(Guid motorikID)
        {
            List<UEbungsVorlage> vll = new List<UEbungsVorlage>();
            // _kategorie is filled by syncORMToModel or a category change; until then the search
            // returns an empty list.
            if (_kategorie == null)
            {
                return vll; // Keine Kategorie.
            }
            foreach (UEbungsVorlage uev in getVorlagenByKategory(_kategorie.ID))
            {
                UEbungsVorlage vorlage = uev;
                if (vorlage != null)
                {
                    // Candidates must match the current record in Gerät, Ausführung and
                    // Spezifisch, have a MinTrainingsLevel not above the current one (2 passes for
                    // a record at 3, 4 does not), be a different Vorlage and have the requested
                    // Motorik.
                    if (vorlage.GeraetID == _vorlage.GeraetID)
                    {
                        if (vorlage.AusfuehrungID == _vorlage.AusfuehrungID)
                        {
                            if (vorlage.Spezifisch == _vorlage.Spezifisch)
                            {
                                if (vorlage.MinTrainingsLevel <= _vorlage.MinTrainingsLevel)
                                {
                                    if (vorlage.ID != _vorlage.ID)
                                    {
                                        if (vorlage.MotorikID == motorikID)
                                        {
                                            vll.Add(vorlage);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The attribute matches are then narrowed by Belastungsbereich distance.
            return filterByBelastungsbereich(vll);
        }

        public List<UEbungsVorlage> findAlternativUebungGeraet(Guid geraeteID)
        {
            List<UEbungsVorlage> vll = new List<UEbungsVorlage>();
            if (_kategorie == null)
            {
                return vll; // Keine Kategorie.
            }

            foreach (UEbungsVorlage uev in getVorlagenByKategory(_kategorie.ID))
            {
                UEbungsVorlage vorlage = uev;
                if (vorlage != null)
                {
                    // Mirrors the Motorik search with roles swapped: the Motorik must equal the
                    // current one and the Gerät is the free criterion.
                    if (vorlage.MotorikID == _vorlage.MotorikID)
                    {
                        if (vorlage.AusfuehrungID == _vorlage.AusfuehrungID)
                        {
                            if (vorlage.Spezifisch == _vorlage.Spezifisch)
                            {
                                if (vorlage.MinTrainingsLevel <= _vorlage.MinTrainingsLevel)
                                {
                                    if (vorlage.ID != _vorlage.ID)
                                    {
                                        // Guid.Empty accepts any Gerät; findAlternativUebung
                                        // relies on this.
                                        if (geraeteID == Guid.Empty)
                                        {
                                            vll.Add(vorlage);
                                        }
                                        else
                                        {
                                            if (vorlage.GeraetID == geraeteID)
                                            {
                                                vll.Add(vorlage);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return filterByBelastungsbereich(vll);
        }

        public List<UEbungsVorlage> filterByBelastungsbereich(List<UEbungsVorlage> vlList)
        {
            List<UEbungsVorlage> matches = new List<UEbungsVorlage>();
            // The cached _defaultBelastungsBereich is the reference, so nothing matches until
            // syncORMToModel or the setter has filled it; a null or empty input list also gives an
            // empty result.
            if ((_vorlage == null) || (vlList == null) || (vlList.Count < 1) || (CommonDataModel == null) || (CommonDataModel.BelastungsbereichDict == null) || (_defaultBelastungsBereich == null))
            {
                return matches; // Keine Daten vorhanden.
            }
            foreach (UEbungsVorlage ueVorlage in vlList)
            {
                UEbungsVorlage altUeVorlage = ueVorlage;
                if (altUeVorlage != null)
                {
                    if (FilterByBelastungsbereich(_defaultBelastungsBereich, altUeVorlage, CommonDataModel.BelastungsbereichDict))
                    {
                        matches.Add(altUeVorlage);
                    }
                }
            }
            return matches;
        }

        public static bool FilterByBelastungsbereich(Belastungsbereich referenz, UEbungsVorlage kandidat, IReadOnlyDictionary<Guid, Belastungsbereich> belastungsbereiche)
        {
            // egal, welche Kategorie: Selber Belastungsbereich immer OK.
            if (kandidat.DefaultBelastungsbereichID == referenz.ID)
            {
                return true;
            }

            // Category GUIDs come from the KatKraft and KatSchnelligkeit app settings, and a
            // missing or malformed setting makes the Guid constructor throw. For Kraft only a
            // reference with BereichID 2 can match a different Belastungsbereich: candidates at 1,
            // 2 or 3 pass, 4 fails; with reference 3 every candidate except the identical
            // Belastungsbereich fails.
            if (referenz.KategorieID == new Guid(ConfigurationManager.AppSettings["KatKraft"])) // Kraft
            {
                Belastungsbereich belastungsbereichKandidat;
                if (!belastungsbereiche.TryGetValue(kandidat.DefaultBelastungsbereichID, out belastungsbereichKandidat))
                {
                    return false;
                }

                if (referenz.BereichID < 1)
                {
                    return false;
                }

                // Referenz = Moderat, Maximal darf +-1 vom Kandidaten Abweichen
                if (referenz.BereichID == 2 && Math.Abs(belastungsbereichKandidat.BereichID - referenz.BereichID) <= 1) // Abweichung max +-1
                {
                    return true;
                }
                // wir kommen vom Mod und sehen gerade den Max.
                else if (belastungsbereichKandidat.BereichID == 2 && referenz.BereichID > 2)
                {
                    return false;
                }
            }
            else if (referenz.KategorieID == new Guid(ConfigurationManager.AppSettings["KatSchnelligkeit"])) // Schnellkraft
            {
                // For Schnelligkeit any reference level accepts candidates whose BereichID differs
                // by at most one, so reference 3 accepts 2, 3 and 4; a candidate missing from the
                // dictionary fails.
                Belastungsbereich belastungsbereichKandidat;
                if (belastungsbereiche.TryGetValue(kandidat.DefaultBelastungsbereichID, out belastungsbereichKandidat)
                    && Math.Abs(belastungsbereichKandidat.BereichID - referenz.BereichID) <= 1) // Abweichung max +-1
                {
                    return true;
                }
            }
            // References of any other category match only the identical Belastungsbereich checked
            // at the top.
            return false;
        }
        public List<UEbungsVorlage> findAlternativUebung()
        {
            return findAlternativUebungGeraet(Guid.Empty);
        }

        public VideoMetaData GetVideoMetaData()
        {
#pragma warning disable CS8603 // Mögliche Nullverweis-Rückgabe.
            // Null metadata gives null; otherwise the stored string is parsed as JSON into
            // VideoMetaData, and Json.NET throws on malformed text.
            return MetaData == null ? null : JsonConvert.DeserializeObject<VideoMetaData>(MetaData);
#pragma warning restore CS8603 // Mögliche Nullverweis-Rückgabe.
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                bool prev = _isSelected;
                _isSelected = value;
                // The notification fires only on an actual change, so assigning the same value
                // again raises nothing.
                if (prev != value)
                {
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }
    }

    /// <summary>
    /// Frames strings as a two-byte big-endian length followed by the UTF-8 bytes.
    /// </summary>
    internal class StreamString
    {
        private readonly System.IO.Stream _ioStream;

        public StreamString(System.IO.Stream ioStream)
        {
            this._ioStream = ioStream;
        }

        public string ReadString()
        {
            // High byte first: bytes 1 and 44 give 1*256+44 = 300 bytes to read.
            int length = _ioStream.ReadByte() * 256 + _ioStream.ReadByte();
            byte[] inBuffer = new byte[length];
            _ioStream.Read(inBuffer, 0, length);
            return System.Text.Encoding.UTF8.GetString(inBuffer);
        }

        public int WriteString(string outString)
        {
            byte[] outBuffer = System.Text.Encoding.UTF8.GetBytes(outString);
            System.Int32 len = outBuffer.Length;
            // The two-byte prefix cannot exceed 65535, so longer encodings are cut to that many
            // bytes; a 300-byte string is written as 1, 44 and then its bytes.
            if (len > System.UInt16.MaxValue)
            {
                len = (int)System.UInt16.MaxValue;
            }
            _ioStream.WriteByte((byte)(len / 256));
            _ioStream.WriteByte((byte)(len & 255));
            _ioStream.Write(outBuffer, 0, len);
            _ioStream.Flush();

            return outBuffer.Length + 2;
        }
    }
}
