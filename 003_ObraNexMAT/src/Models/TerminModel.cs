/*
 * Mirrors a Termin entity as an appointment model, loading, saving and deleting it through the
 * data provider inherited from TrainingBaseDataModel. Most properties read through to the entity
 * when one is attached and write to both their own field and the entity, so the fields act as a
 * fallback copy. TerminDaten, FixerAnfang and GanzTag exist only in the model, and TerminDatenID
 * reaches the entity's DatenID only through the sync methods. syncORMToModel fills the fields from
 * the entity and runs whenever an entity is assigned. saveToDB first runs syncModelToORM, so field
 * values overwrite the entity before updateTermin writes it.
 */
using System;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Models
{
    public class TerminModel : TrainingBaseDataModel
    {
        private Termin _termin;

        private Guid _id = Guid.Empty;
        private Guid _personID = Guid.Empty;
        private string _name = string.Empty;
        private string _beschreibung = string.Empty;
        private int _terminType;
        private object _terminDaten;
        private Guid _terminDatenID = Guid.Empty;
        private bool _fixerAnfang;
        private bool _ganzTag;
        private DateTime _anfang;
        private DateTime _ende;
        private TimeSpan _dauer;
        private TerminProperty _property;
        private Guid _vorlageID = Guid.Empty;
        private int _extra1;

        #region Enums

        public enum TerminTypen
        {
            nix,
            Trainingseinheit,
            Messung,
            Trainingsberatung,
            Termin
        }

        public enum TerminProperty
        {
            simple,
            temporary,
            group
        }

        #endregion

        // Termin.TerminType values (AthletTermineModel: 0 calendar entry, 2 training unit, 3 test,
        // 4 planned test from a suite template); phase entries carry the phase kind above 4.
        public const int IS_KALENDERTERMIN = 0;
        /// <summary>
        /// Takes its value from CalendarAthletenBezugOfGroupTermin, so it changes with that
        /// constant.
        /// </summary>
        public const int IS_PHASE = CalendarAthletenBezugOfGroupTermin.TerminEntwicklungsphase;
        public const int IS_TRAINING = 2;
        public const int IS_TEST = 3;
        public const int IS_PLANNED_TEST = 4;
        public const int IS_TRANSFER = 5;
        public const int IS_SONSTIGEPHASE = 6;
        public const int IS_PLATZHALTER = 7;

        // Names of the scheduler appointments' custom fields.
        public const string TrainingIDPropertyName = "TrainingID";
        public const string TestIDPropertyName = "TestID";
        public const string IsBestandteilTrainingPropertyName = "IsBestandteilTraining";

        /// <summary>
        /// Starts from a fresh Termin entity; no factory is set, so initDB has nothing to take a
        /// provider from until MFactory is assigned.
        /// </summary>
        public TerminModel()
        {
            _termin = new Termin();
            syncORMToModel();
        }

        /// <summary>
        /// MFactory is assigned first, which runs initDB; the given entity is then kept by
        /// reference, so edits through this model change the caller's Termin.
        /// </summary>
        public TerminModel(ModelFactory mf, Termin te)
        {
            MFactory = mf;
            _termin = te;
            syncORMToModel();
        }

        /// <summary>
        /// Copies the other model's entity through Termin's copy constructor, or starts a new
        /// entity with a fresh ID when tm is null; the factory is taken over last, so a null tm
        /// leaves MFactory null.
        /// </summary>
        public TerminModel(TerminModel tm)
        {
            if (tm != null)
            {
                _termin = new Termin(tm.Termin);
            }
            else
            {
                _termin = new Termin
                {
                    ID = Guid.NewGuid()
                };
            }
            syncORMToModel();
            MFactory = tm?.MFactory;
        }

        #region Base functions
        /// <summary>
        /// initDB refreshes DatabaseProvider from the factory before the check; both the data
        /// provider and CommonDataModel are required.
        /// </summary>
        public override bool initFromDB(Guid id)
        {
            initDB();
            if (DatabaseProvider?.TrTDataProvider == null || CommonDataModel == null)
            {
                DataLoaded = false;
                return false;
            }

            var dbTermin = DatabaseProvider.TrTDataProvider.getTermin(id);
            DataLoaded = dbTermin != null;
            // Assigned even when the lookup returned null: syncORMToModel then replaces it with a
            // new entity with a fresh ID, so a failed load leaves an empty model whose Id differs
            // from the requested one, with DataLoaded false.
            Termin = dbTermin;

            return DataLoaded;
        }
        #endregion

        #region Properties
        public Termin Termin
        {
            get => _termin;
            set
            {
                _termin = value;
                syncORMToModel();
            }
        }

        /// <summary>
        /// The entity value wins over the field: each getter copies the entity's value into the
        /// field before returning it, and the properties below follow the same pattern.
        /// </summary>
        public Guid Id
        {
            get
            {
                if (_termin != null)
                {
                    _id = _termin.ID;
                }
                return _id;
            }
            set
            {
                _id = value;
                if (_termin != null)
                {
                    _termin.ID = _id;
                }
            }
        }

        public Guid PersonID
        {
            get
            {
                if (_termin != null)
                {
                    _personID = _termin.PersonenID;
                }
                return _personID;
            }
            set
            {
                _personID = value;
                if (_termin != null)
                {
                    _termin.PersonenID = _personID;
                }
            }
        }

        public string Name
        {
            get
            {
                if (_termin != null)
                {
                    _name = _termin.Name;
                }
                return _name;
            }
            set
            {
                _name = value;
                if (_termin != null)
                {
                    _termin.Name = _name;
                }
            }
        }

        public string Beschreibung
        {
            get
            {
                if (_termin != null)
                {
                    _beschreibung = _termin.Beschreibung;
                }
                return _beschreibung;
            }
            set
            {
                _beschreibung = value;
                if (_termin != null)
                {
                    _termin.Beschreibung = _beschreibung;
                }
            }
        }

        public int TerminType
        {
            get
            {
                if (_termin != null)
                {
                    _terminType = _termin.TerminType;
                }
                return _terminType;
            }
            set
            {
                _terminType = value;
                if (_termin != null)
                {
                    _termin.TerminType = _terminType;
                }
            }
        }

        /// <summary>
        /// Never filled from or written to the entity; syncORMToModel resets it to null.
        /// </summary>
        public object TerminDaten
        {
            get => _terminDaten;
            set => _terminDaten = value;
        }

        /// <summary>
        /// Not read through to the entity: it is loaded from Termin.DatenID in syncORMToModel and
        /// written back only by syncModelToORM, so a value set here reaches storage through
        /// saveToDB.
        /// </summary>
        public Guid TerminDatenID
        {
            get => _terminDatenID;
            set => _terminDatenID = value;
        }

        /// <summary>
        /// When true, assignments to Anfang are ignored without notice; syncORMToModel resets it to
        /// false.
        /// </summary>
        public bool FixerAnfang
        {
            get => _fixerAnfang;
            set => _fixerAnfang = value;
        }

        public bool GanzTag
        {
            get => _ganzTag;
            set => _ganzTag = value;
        }

        public DateTime Anfang
        {
            get
            {
                // Without an entity the start reads as DateTime.MinValue, whatever value was last
                // assigned.
                if (_termin == null)
                {
                    _anfang = DateTime.MinValue;
                }
                else
                {
                    _anfang = _termin.Anfang;
                }
                return _anfang;
            }
            set
            {
                // A fixed start rejects the new value without an error, and the Dauer setter then
                // counts from the unchanged start.
                if (!_fixerAnfang)
                {
                    _anfang = value;
                    if (_termin != null)
                    {
                        _termin.Anfang = _anfang;
                    }
                }
            }
        }

        public DateTime Ende
        {
            get
            {
                if (_termin == null)
                {
                    _ende = DateTime.MinValue;
                }
                else
                {
                    _ende = _termin.Ende;
                }
                return _ende;
            }
            set
            {
                _ende = value;
                if (_termin != null)
                {
                    _termin.Ende = _ende;
                }
            }
        }

        public TimeSpan Dauer
        {
            get
            {
                // Derived from the current Ende and Anfang on every read, so the stored field is
                // only a cache; for example, 10:00 to 11:30 gives 1:30.
                _dauer = Ende - Anfang;
                return _dauer;
            }
            set
            {
                _dauer = value;
                // Only the end moves: with Anfang 10:00 and a Dauer of 1:30, Ende becomes 11:30.
                Ende = Anfang + _dauer;
            }
        }

        public TerminProperty Property
        {
            get
            {
                if (_termin == null)
                {
                    _property = TerminProperty.simple;
                }
                else
                {
                    // The stored integer is cast without a range check, so 0, 1 and 2 map to
                    // simple, temporary and group, and any other number passes through as an
                    // unnamed enum value.
                    _property = (TerminProperty)_termin.TerminProperty;
                }
                return _property;
            }
            set
            {
                _property = value;
                if (_termin != null)
                {
                    _termin.TerminProperty = (int)_property;
                }
            }
        }

        public Guid VorlageID
        {
            get
            {
                if (_termin != null)
                {
                    _vorlageID = _termin.VorlageTermin;
                }
                return _vorlageID;
            }
            set
            {
                _vorlageID = value;
                if (_termin != null)
                {
                    _termin.VorlageTermin = _vorlageID;
                }
            }
        }

        public int Extra1
        {
            get
            {
                if (_termin != null)
                {
                    _extra1 = _termin.Extra1;
                }
                return _extra1;
            }
            set
            {
                _extra1 = value;
                if (_termin != null)
                {
                    _termin.Extra1 = _extra1;
                }
            }
        }

        #endregion

        #region Functions

        public override bool saveToDB()
        {
            if (_termin == null || DatabaseProvider?.TrTDataProvider == null)
            {
                return false;
            }
            // Field values overwrite the entity here, so a change made directly on the Termin
            // object after its last sync is lost unless a getter has since copied it into the
            // field.
            syncModelToORM();
            return DatabaseProvider.TrTDataProvider.updateTermin(_termin);
        }

        public override bool deleteFromDB()
        {
            if (_termin == null || DatabaseProvider?.TrTDataProvider == null)
            {
                return false;
            }
            // Deletes by the entity's ID; the in-memory model and entity stay as they are.
            return DatabaseProvider.TrTDataProvider.deleteTermin(_termin.ID);
        }

        /// <summary>
        /// Gives the entity a new ID and keeps _id in step with it.
        /// </summary>
        public void generateNewID()
        {
            // Creates an entity if none exists; only the ID changes, so the other columns keep
            // their values and the next save writes them under the new ID.
            if (_termin == null)
            {
                _termin = new Termin();
            }

            _termin.ID = Guid.NewGuid();
            _id = _termin.ID;

        }

        /// <summary>
        /// Copies the mapped entity columns into the model fields.
        /// </summary>
        public override void syncORMToModel()
        {
            if (_termin == null)
            {
                // A null entity is replaced by a new one with a fresh ID, so after this call
                // _termin is never null.
                _termin = new Termin { ID = Guid.NewGuid() };
            }

            _id = _termin.ID;
            _personID = _termin.PersonenID;
            _beschreibung = _termin.Beschreibung;
            _name = _termin.Name;
            _terminType = _termin.TerminType;
            // These three have no entity column and are reset to defaults on every sync, which
            // also clears a fixed start.
            _terminDaten = null;
            _terminDatenID = _termin.DatenID;
            _fixerAnfang = false;
            _ganzTag = false;
            _anfang = _termin.Anfang;
            _ende = _termin.Ende;
            _extra1 = _termin.Extra1;
            _property = (TerminProperty)_termin.TerminProperty;
            _vorlageID = _termin.VorlageTermin;
        }

        /// <summary>
        /// Overwrites every mapped entity column with the model fields, including Beschreibung and
        /// PersonID.
        /// </summary>
        public override void syncModelToORM()
        {
            if (_termin == null)
            {
                _termin = new Termin();
            }
            _termin.Anfang = _anfang;
            _termin.Beschreibung = _beschreibung;
            _termin.DatenID = _terminDatenID;
            _termin.Ende = _ende;
            _termin.ID = _id;
            _termin.Name = _name;
            _termin.PersonenID = _personID;
            _termin.TerminType = _terminType;
            _termin.Extra1 = _extra1;
            _termin.TerminProperty = (int)_property;
            _termin.VorlageTermin = _vorlageID;
        }

        #endregion
    }
}
