/*
 * Holds one exercise template record in memory: its IDs, length-limited texts, restriction flags,
 * a clamped minimum training level, timing values and a picture. String setters pass every value
 * through ORMTools.limitString with a per-field limit, so the limit applies on assignment, not on
 * read. The picture is fetched lazily on first access to Bild1 from the IDBTrTInterface given to
 * the constructor, keyed by the current ID. The copy constructor copies through the public setters
 * and then issues a fresh ID.
 */
using ObraNex.Data.DBInterface;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ObraNex.Data.ORM
{
    public class UEbungsVorlage : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once Bild1 has been read from the database or assigned, so a null picture is not
        /// fetched again.
        /// </summary>
        private bool _bild1Loaded;
        private byte[] _bild1;
        /// <summary>
        /// Null after the parameterless or copy constructor; Bild1 then returns null without a
        /// query unless a picture is assigned.
        /// </summary>
        private readonly IDBTrTInterface _database;
        private Guid _iD = Guid.Empty;
        private Guid _defaultBelastungsbereichID = Guid.Empty;
        private string _name = string.Empty;
        private Guid _uebersetzungID = Guid.Empty;
        private Guid _motorikID = Guid.Empty;
        private Guid _ausfuehrungID = Guid.Empty;
        private Guid _geraetID = Guid.Empty;
        private string _kuerzel = string.Empty;
        private string _ort = string.Empty;
        private string _beschreibung1 = string.Empty;
        private string _beschreibung2 = string.Empty;
        private string _metaData;
        private bool _spezifisch;
        private bool _einschraenkungKnie;
        private bool _einschraenkungRuecken;
        private int _minTrainingsLevel;

        public UEbungsVorlage()
        {
        }

        public UEbungsVorlage(IDBTrTInterface database)
        {
            _database = database;
        }

        /// <summary>
        /// Reading cp.Bild1 may trigger cp's own database load; the copy receives the bytes through
        /// the setter and never queries a database for them. ID, LetzteAenderung and System are not
        /// copied, and a null cp yields an empty template that has only a new ID.
        /// </summary>
        public UEbungsVorlage(UEbungsVorlage cp)
        {
            if (cp != null)
            {
                AusfuehrungID = cp.AusfuehrungID;
                Beschreibung1 = cp.Beschreibung1;
                Beschreibung2 = cp.Beschreibung2;
                Bild1 = cp.Bild1;
                DefaultBelastungsbereichID = cp.DefaultBelastungsbereichID;
                EinschraenkungKnie = cp.EinschraenkungKnie;
                EinschraenkungRuecken = cp.EinschraenkungRuecken;
                GeraetID = cp.GeraetID;
                Kuerzel = cp.Kuerzel;
                MinTrainingsLevel = cp.MinTrainingsLevel;
                MotorikID = cp.MotorikID;
                Name = cp.Name;
                Ort = cp.Ort;
                Spezifisch = cp.Spezifisch;
                UebersetzungID = cp.UebersetzungID;
                MetaData = cp.MetaData;
                DauerEinerWiederholungInSekunden = cp.DauerEinerWiederholungInSekunden;
                PauseZwischenZweiSerienInSekunden = cp.PauseZwischenZweiSerienInSekunden;
                PauseNachDerÜbungInSekunden = cp.PauseNachDerÜbungInSekunden;
            }

            // A new ID keeps the copy distinct from the source record.
            _iD = Guid.NewGuid();
        }

        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public Guid DefaultBelastungsbereichID
        {
            get { return _defaultBelastungsbereichID; }
            set { _defaultBelastungsbereichID = value; }
        }

        public string Name
        {
            get { return _name; }
            // The limit is 50 here; Kuerzel uses 16, Ort 50, both descriptions 400 and MetaData
            // 1000.
            set { _name = ORMTools.limitString(value, 50); }
        }

        public Guid UebersetzungID
        {
            get { return _uebersetzungID; }
            set { _uebersetzungID = value; }
        }

        public Guid MotorikID
        {
            get { return _motorikID; }
            set { _motorikID = value; }
        }

        public Guid AusfuehrungID
        {
            get { return _ausfuehrungID; }
            set { _ausfuehrungID = value; }
        }

        public Guid GeraetID
        {
            get { return _geraetID; }
            set { _geraetID = value; }
        }

        public string Kuerzel
        {
            get { return _kuerzel; }
            set { _kuerzel = ORMTools.limitString(value, 16); }
        }

        public string Ort
        {
            get { return _ort; }
            set { _ort = ORMTools.limitString(value, 50); }
        }

        public string Beschreibung1
        {
            get { return _beschreibung1; }
            set { _beschreibung1 = ORMTools.limitString(value, 400); }
        }

        public string Beschreibung2
        {
            get { return _beschreibung2; }
            set { _beschreibung2 = ORMTools.limitString(value, 400); }
        }

        public byte[] Bild1
        {
            get
            {
                // Der Wert wird beim ersten Zugriff aus der Datenbank nachgeladen, sofern er nicht bereits gesetzt wurde.
                if (!_bild1Loaded)
                {
                    // The lookup uses _iD at the first read, so changing ID afterwards does not
                    // reload the picture. Without a database the result is null and still counts
                    // as loaded.
                    _bild1 = _database?.GetUebungBild1(_iD);
                    _bild1Loaded = true;
                }

                return _bild1;
            }
            set
            {
                _bild1 = value;
                // Marking the picture as loaded stops a later read from replacing the assigned
                // bytes with the database copy.
                _bild1Loaded = true;
                // Bild1 is the only property here that raises PropertyChanged.
                OnPropertyChanged();
            }
        }

        public string MetaData
        {
            get { return _metaData; }
            set { _metaData = ORMTools.limitString(value, 1000); }
        }

        public bool Spezifisch
        {
            get { return _spezifisch; }
            set { _spezifisch = value; }
        }

        public bool EinschraenkungKnie
        {
            get { return _einschraenkungKnie; }
            set { _einschraenkungKnie = value; }
        }

        public bool EinschraenkungRuecken
        {
            get { return _einschraenkungRuecken; }
            set { _einschraenkungRuecken = value; }
        }

        public int MinTrainingsLevel
        {
            get { return _minTrainingsLevel; }
            // Clamped to 0..3: for example, 5 is stored as 3 and -2 as 0.
            set
            {
                _minTrainingsLevel = value;
                if (_minTrainingsLevel < 0)
                {
                    _minTrainingsLevel = 0;
                }

                if (_minTrainingsLevel > 3)
                {
                    _minTrainingsLevel = 3;
                }
            }
        }

        /// <summary>
        /// _metaData starts null, so IsVideo is false until the MetaData setter stores a non-null
        /// result.
        /// </summary>
        public bool IsVideo => _metaData != null;

        public DateTime? LetzteAenderung { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the Bild1 setter reports
        /// "Bild1".
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool System { get; set; }

        public int DauerEinerWiederholungInSekunden { get; set; }
        public int PauseZwischenZweiSerienInSekunden { get; set; }
        public int PauseNachDerÜbungInSekunden { get; set; }
    }
}
