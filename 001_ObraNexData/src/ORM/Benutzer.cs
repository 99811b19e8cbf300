/*
 * Ausführung, Gerät, Motorik and Sportart each hold only a Guid and a name. Kategorien,
 * Belastungsbereich, Trainingsbereich, Trainingseinheit, UEbung and UEbersetzung carry more
 * fields, and they refer to each other only through ID values such as
 * Belastungsbereich.KategorieID, UEbung.BelastungsbereichID and UEbung.TrainingseinheitID. Every
 * string setter passes its value to ORMTools.limitString with a number for that field (16, 25, 50,
 * 100, 400 or 4000). A getter therefore returns what that call produced, not the raw text that was
 * assigned. Trainingseinheit and UEbung also have copy constructors that clone a template under a
 * fresh Guid, and three classes expose EStruktur enums of column ordinals.
 */
namespace ObraNex.Data.ORM {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The ID starts as Guid.Empty and the name as an empty string. Gerät, Motorik and Sportart
    /// below have exactly the same fields, defaults and limitString number.
    /// </summary>
    public class Ausführung {

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            // Stores the result of limitString(value, 16), so reading Name right after an
            // assignment can return something other than the assigned text.
            set { _name = ORMTools.limitString(value, 16); }
        }
    }

    public class Gerät {

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 16); }
        }
    }

    /// <summary>
    /// Holds a name (limitString with 25), four label strings (each with 16) for the two value
    /// units and the numeric and text extra inputs, the integer fields Farbe, Darstellung and
    /// TEDarstellung, and an optional image.
    /// </summary>
    public class Kategorien {

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// Starts at 1, not 0, so a fresh category already carries this type value before anything
        /// is assigned.
        /// </summary>
        private int _wertEinheitType = 1;
        private string _wertEinheit1Name = string.Empty;
        private string _wertEinheit2Name = string.Empty;
        private string _zusatzEingabeNumName = string.Empty;
        private string _zusatzEingabeTextName = string.Empty;
        private int _farbe = 0;
        /// <summary>
        /// Stays null until assigned. The setter stores the array reference as given, so later
        /// changes to that array show through the getter.
        /// </summary>
        private byte[] _bild = null;
        private int _darstellung = 0;
        private int _tEDarstellung = 0;
        private string _tEDarstellungName = string.Empty;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 25); }
        }

        public int WertEinheitType {
            get { return _wertEinheitType; }
            set { _wertEinheitType = value; }
        }

        public string WertEinheit1Name {
            get { return _wertEinheit1Name; }
            set { _wertEinheit1Name = ORMTools.limitString(value, 16); }
        }

        public string WertEinheit2Name {
            get { return _wertEinheit2Name; }
            set { _wertEinheit2Name = ORMTools.limitString(value, 16); }
        }

        public string ZusatzEingabeNumName {
            get { return _zusatzEingabeNumName; }
            set { _zusatzEingabeNumName = ORMTools.limitString(value, 16); }
        }

        public string ZusatzEingabeTextName {
            get { return _zusatzEingabeTextName; }
            set { _zusatzEingabeTextName = ORMTools.limitString(value, 16); }
        }

        public int Farbe {
            get { return _farbe; }
            set { _farbe = value; }
        }

        public byte[] Bild {
            get { return _bild; }
            set { _bild = value; }
        }

        public int Darstellung {
            get { return _darstellung; }
            set { _darstellung = value; }
        }

        public int TEDarstellung {
            get { return _tEDarstellung; }
            set { _tEDarstellung = value; }
        }

        public string TEDarstellungName {
            get { return _tEDarstellungName; }
            set { _tEDarstellungName = ORMTools.limitString(value, 16); }
        }
    }

    public class Motorik {

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 16); }
        }
    }

    public class Sportart {

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 16); }
        }
    }

    /// <summary>
    /// A load range tied to a category through KategorieID, with a separate int BereichID. For each
    /// of the two value units and for the numeric extra input it keeps a minimum, a maximum and a
    /// default. The setters store any double without comparing these three values with each other.
    /// </summary>
    public class Belastungsbereich {

        private Guid _iD = Guid.Empty;
        /// <summary>
        /// No initializer, so a new range starts with KategorieID Guid.Empty and BereichID 0.
        /// </summary>
        private Guid _kategorieID;
        private int _bereichID;
        private string _name = string.Empty;
        private string _beschreibung = string.Empty;
        /// <summary>
        /// Defaults are divisor 1 and unit defaults 1, while the unit Min and Max fields start at
        /// 0. The extra input starts with the range 1 to 1000 and a default of 1.
        /// </summary>
        private double _wertEinheitDivisor = 1;
        private double _wertEinheit1Min;
        private double _wertEinheit1Max;
        private double _wertEinheit1Default = 1;
        private double _wertEinheit2Min;
        private double _wertEinheit2Max;
        private double _wertEinheit2Default = 1;
        private double _zusatzEingabeNumMin = 1;
        private double _zusatzEingabeNumMax = 1000;
        private double _zusatzEingabeNumDefault = 1;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 25); }
        }

        public string Beschreibung {
            get { return _beschreibung; }
            set { _beschreibung = ORMTools.limitString(value, 400); }
        }

        public Guid KategorieID {
            get { return _kategorieID; }
            set { _kategorieID = value; }
        }

        public int BereichID {
            get { return _bereichID; }
            set { _bereichID = value; }
        }

        public double WertEinheitDivisor {
            get { return _wertEinheitDivisor; }
            set { _wertEinheitDivisor = value; }
        }

        public double WertEinheit1Min {
            get { return _wertEinheit1Min; }
            set { _wertEinheit1Min = value; }
        }

        public double WertEinheit1Max {
            get { return _wertEinheit1Max; }
            set { _wertEinheit1Max = value; }
        }

        public double WertEinheit1Default {
            get { return _wertEinheit1Default; }
            set { _wertEinheit1Default = value; }
        }

        public double WertEinheit2Min {
            get { return _wertEinheit2Min; }
            set { _wertEinheit2Min = value; }
        }

        public double WertEinheit2Max {
            get { return _wertEinheit2Max; }
            set { _wertEinheit2Max = value; }
        }

        public double WertEinheit2Default {
            get { return _wertEinheit2Default; }
            set { _wertEinheit2Default = value; }
        }

        public double ZusatzEingabeNumMin {
            get { return _zusatzEingabeNumMin; }
            set { _zusatzEingabeNumMin = value; }
        }

        public double ZusatzEingabeNumMax {
            get { return _zusatzEingabeNumMax; }
            set { _zusatzEingabeNumMax = value; }
        }

        public double ZusatzEingabeNumDefault {
            get { return _zusatzEingabeNumDefault; }
            set { _zusatzEingabeNumDefault = value; }
        }
    }

    /// <summary>
    /// Unlike the other records, the ID is an int that starts at 0. The name starts as the resource
    /// text Strings.General_UnknownTrainingsbereichsname, and because a field initializer sets it,
    /// that first value does not go through limitString.
    /// </summary>
    public class Trainingsbereich {

        private int _iD = 0;
        private string _name = Strings.General_UnknownTrainingsbereichsname;
        private byte[] _bild;

        public int ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 16); }
        }

        public byte[] Bild {
            get { return _bild; }
            set { _bild = value; }
        }
    }

    /// <summary>
    /// A training unit with a name (limitString with 50), a description (400), a comment (4000),
    /// several flags, a default time, a base unit ID and a pool ID. The 18 EStruktur members list
    /// the 18 properties in declaration order, so a new column needs a matching property and enum
    /// member at the same position.
    /// </summary>
    public class Trainingseinheit {

        /// <summary>
        /// Column ordinals of training.Trainingseinheit as the readers use them.
        /// </summary>
        public enum EStruktur { ID, Name, Beschreibung, Aktiv, Vorlage, Berechnet, DefaultZeit, Effektivierung, Entwicklung, BasisEinheitID, Kurs, PoolID, Anfaenger, System, LetzteAenderung, Wettkampf, Kommentar, Erledigt }

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;
        private string _beschreibung = string.Empty;
        /// <summary>
        /// A new unit starts active and is not a template.
        /// </summary>
        private bool _aktiv = true;
        private bool _vorlage = false;
        private bool berechnet = false;
        /// <summary>
        /// This initializer sets the field directly, so the year check in the DefaultZeit setter
        /// does not run on this first value.
        /// </summary>
        private DateTime _defaultZeit = DateTime.Now;
        private bool _effektivierung = false;
        private bool _entwicklung = false;
        private Guid _basisEinheitID = Guid.Empty;
        private bool _kurs = false;
        private Guid _poolID = Guid.Empty;
        private bool _anfaenger = false;
        /// <summary>
        /// Starts null, while Name and Beschreibung start as empty strings.
        /// </summary>
        private string _kommentar = null;

        /// <summary>
        /// Leaves ID at Guid.Empty. Only the copy constructor generates a Guid.
        /// </summary>
        public Trainingseinheit() { }

        /// <summary>
        /// Creates a new instance of this with a new ID and the same properties as 'kopiervorlage'.
        /// </summary>
        public Trainingseinheit(Trainingseinheit kopiervorlage) {
            // A null template is allowed. Copying is then skipped, and the result is a default
            // instance that still gets a new ID. The values go through the property setters, so
            // limitString and the DefaultZeit year rule run again on them. System,
            // LetzteAenderung, Kommentar and Erledigt are not copied and keep their defaults.
            if (kopiervorlage != null) {
                Aktiv = kopiervorlage.Aktiv;
                BasisEinheitID = kopiervorlage.BasisEinheitID;
                Berechnet = kopiervorlage.Berechnet;
                Beschreibung = kopiervorlage.Beschreibung;
                DefaultZeit = kopiervorlage.DefaultZeit;
                Effektivierung = kopiervorlage.Effektivierung;
                Entwicklung = kopiervorlage.Entwicklung;
                Name = kopiervorlage.Name;
                Vorlage = kopiervorlage.Vorlage;
                this.Anfaenger = kopiervorlage.Anfaenger;
                this.PoolID = kopiervorlage.PoolID;
                this.Kurs = kopiervorlage.Kurs;
                this.Wettkampf = kopiervorlage.Wettkampf;
            }

            // Set after the copying, so the template's ID never carries over and the copy is a
            // separate record.
            ID = Guid.NewGuid();
        }

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 50); }
        }

        public string Beschreibung {
            get { return _beschreibung; }
            set { _beschreibung = ORMTools.limitString(value, 400); }
        }

        public bool Aktiv {
            get { return _aktiv; }
            set { _aktiv = value; }
        }

        public bool Vorlage {
            get { return _vorlage; }
            set { _vorlage = value; }
        }

        public bool Berechnet {
            get { return berechnet; }
            set { berechnet = value; }
        }

        public DateTime DefaultZeit {
            get { return _defaultZeit; }
            set {
                _defaultZeit = value;
                // Dates in or before year 1753 are replaced by today's date with the given hour
                // and minute and zero seconds. For example, 0001-01-01 08:30:45 becomes today at
                // 08:30:00. Later dates are stored exactly as given, seconds included.
                if (_defaultZeit.Year <= 1753) {
                    var n = DateTime.Now;
                    _defaultZeit = new DateTime(n.Year, n.Month, n.Day, value.Hour, value.Minute, 0);
                }
            }
        }

        public bool Effektivierung {
            get { return _effektivierung; }
            set { _effektivierung = value; }
        }

        public bool Entwicklung {
            get { return _entwicklung; }
            set { _entwicklung = value; }
        }

        public Guid BasisEinheitID {
            get { return _basisEinheitID; }
            set { _basisEinheitID = value; }
        }

        public bool Kurs {
            get { return _kurs; }
            set { _kurs = value; }
        }

        public Guid PoolID {
            get { return _poolID; }
            set { _poolID = value; }
        }

        public bool Anfaenger {
            get { return _anfaenger; }
            set { _anfaenger = value; }
        }

        /// <summary>
        /// Auto-properties with no length handling. LetzteAenderung is nullable and starts null,
        /// and the three bools start false.
        /// </summary>
        public bool System { get; set; }
        public DateTime? LetzteAenderung { get; set; }
        public bool Wettkampf { get; set; }

        public string Kommentar {
            get { return _kommentar; }
            set { _kommentar = ORMTools.limitString(value, 4000); }
        }

        public bool Erledigt { get; set; }
    }

    /// <summary>
    /// An exercise that points to a training unit through TrainingseinheitID, to a load range
    /// through BelastungsbereichID and to a template through VorlagenID. It also carries a sequence
    /// number, two unit values, a numeric and a text extra input, two int pause values and a
    /// comment.
    /// </summary>
    public class UEbung {

        /// <summary>
        /// Column ordinals of training.UEbung as the readers use them.
        /// </summary>
        public enum EStruktur { ID, VorlagenID, BelastungsbereichID, Name, Beschreibung1, Beschreibung2, WertEinheit1, WertEinheit2, ZusatzEingabeNum, ZusatzEingabeText, SequenzNummer, TrainingseinheitID, PauseZwischenZweiSerienInSekunden, PauseNachDerÜbungInSekunden, Kommentar, Erledigt }

        private Guid _iD = Guid.Empty;
        private Guid _vorlagenID = Guid.Empty;
        private Guid _belastungsbereichID = Guid.Empty;
        /// <summary>
        /// These string fields have no initializer, so they start null until assigned, unlike the
        /// empty-string defaults in Trainingseinheit.
        /// </summary>
        private string _name;
        private string _beschreibung1;
        private string _beschreibung2;
        /// <summary>
        /// Both unit values start at 1, and the numeric extra input starts at 0.
        /// </summary>
        private double _wertEinheit1 = 1;
        private double _wertEinheit2 = 1;
        private double _zusatzEingabeNum;
        private string _zusatzEingabeText;
        private string _kommentar;

        /// <summary>
        /// Leaves ID at Guid.Empty. Only the copy constructor generates a Guid.
        /// </summary>
        public UEbung() { }

        /// <summary>
        /// Creates a new instance of this with a new ID and the same properties as 'kopiervorlage'.
        /// </summary>
        public UEbung(UEbung kopiervorlage) {
            // A null template gives a default exercise that still gets a new ID. VorlagenID is
            // copied from the template's own VorlagenID; it is not set to the template's ID.
            // SequenzNummer, TrainingseinheitID, Kommentar and Erledigt are not copied, so the
            // clone has SequenzNummer 0 and TrainingseinheitID Guid.Empty until they are set.
            if (kopiervorlage != null) {
                BelastungsbereichID = kopiervorlage.BelastungsbereichID;
                Name = kopiervorlage.Name;
                Beschreibung1 = kopiervorlage.Beschreibung1;
                Beschreibung2 = kopiervorlage.Beschreibung2;
                VorlagenID = kopiervorlage.VorlagenID;
                WertEinheit1 = kopiervorlage.WertEinheit1;
                WertEinheit2 = kopiervorlage.WertEinheit2;
                ZusatzEingabeNum = kopiervorlage.ZusatzEingabeNum;
                ZusatzEingabeText = kopiervorlage.ZusatzEingabeText;
                PauseZwischenZweiSerienInSekunden = kopiervorlage.PauseZwischenZweiSerienInSekunden;
                PauseNachDerÜbungInSekunden = kopiervorlage.PauseNachDerÜbungInSekunden;
            }

            // Set after the copying, so the template's ID is never reused.
            ID = Guid.NewGuid();
        }

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public Guid VorlagenID {
            get { return _vorlagenID; }
            set { _vorlagenID = value; }
        }

        public Guid BelastungsbereichID {
            get { return _belastungsbereichID; }
            set { _belastungsbereichID = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 50); }
        }

        public string Beschreibung1 {
            get { return _beschreibung1; }
            set { _beschreibung1 = ORMTools.limitString(value, 400); }
        }

        public string Beschreibung2 {
            get { return _beschreibung2; }
            set { _beschreibung2 = ORMTools.limitString(value, 400); }
        }

        public double WertEinheit1 {
            get { return _wertEinheit1; }
            set { _wertEinheit1 = value; }
        }

        public double WertEinheit2 {
            get { return _wertEinheit2; }
            set { _wertEinheit2 = value; }
        }

        public double ZusatzEingabeNum {
            get { return _zusatzEingabeNum; }
            set { _zusatzEingabeNum = value; }
        }

        public string ZusatzEingabeText {
            get { return _zusatzEingabeText; }
            set { _zusatzEingabeText = ORMTools.limitString(value, 100); }
        }

        public int SequenzNummer { get; set; }
        public Guid TrainingseinheitID { get; set; }
        public int PauseZwischenZweiSerienInSekunden { get; set; }
        public int PauseNachDerÜbungInSekunden { get; set; }

        public string Kommentar {
            get { return _kommentar; }
            set { _kommentar = ORMTools.limitString(value, 4000); }
        }

        public bool Erledigt { get; set; }
    }

    /// <summary>
    /// Holds a Guid, a name and five Bereich texts. Each string goes through limitString with 16.
    /// </summary>
    public class UEbersetzung {

        /// <summary>
        /// Column ordinals of training.UEbersetzungen as the readers use them.
        /// </summary>
        public enum EStruktur { ID, Name, Bereich1, Bereich2, Bereich3, Bereich4, Bereich5 }

        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;
        private string _bereich1 = string.Empty;
        private string _bereich2 = string.Empty;
        private string _bereich3 = string.Empty;
        private string _bereich4 = string.Empty;
        private string _bereich5 = string.Empty;

        public Guid ID {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 16); }
        }

        public string Bereich1 {
            get { return _bereich1; }
            set { _bereich1 = ORMTools.limitString(value, 16); }
        }

        public string Bereich2 {
            get { return _bereich2; }
            set { _bereich2 = ORMTools.limitString(value, 16); }
        }

        public string Bereich3 {
            get { return _bereich3; }
            set { _bereich3 = ORMTools.limitString(value, 16); }
        }

        public string Bereich4 {
            get { return _bereich4; }
            set { _bereich4 = ORMTools.limitString(value, 16); }
        }

        public string Bereich5 {
            get { return _bereich5; }
            set { _bereich5 = ORMTools.limitString(value, 16); }
        }

        /// <summary>
        /// Returns seven entries in EStruktur order, so list index i matches EStruktur value i. The
        /// ID is written with Guid.ToString(), the 36-character hyphenated form.
        /// </summary>
        public List<string> toStringList() {
            return new List<string> { ID.ToString(), Name, Bereich1, Bereich2, Bereich3, Bereich4, Bereich5 };
        }
    }
}
