using System;

using ObraNex.Data;
using ObraNex.Data.ORM;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Terminplanung
    /// </summary>
	public class Termin
	{
		/// <summary>
		/// Column ordinals of training.Termin as the readers use them.
		/// </summary>
		public enum EStructure { ID, PersonenID, Name, Beschreibung, TerminType, DatenID, Anfang, Ende, TerminProperty, VorlageTermin, Extra1 }

		Guid _iD = Guid.Empty;
		Guid _personenID = Guid.Empty;
		String _name = String.Empty;
		String _beschreibung = String.Empty;

		int _terminType;

        /// <summary>
        /// Diese Variable kann in Abhängigkeit vom Termintyp folgendes beinhalten:
        /// - TestsuiteID, bei Terminen vom Typ Planung Trainingszyklus, Referenz-Test, Vergleichs-Test. In diesem Fall kann die
        ///   nachfolgende Anfang-Variable das Soll_Datum (TE) zu dem der Test durchgeführt werden soll enthalten.
        /// - The_CustomData_Domain_ID, wenn irgend welche anderen Objekt-Daten an dem Termin hängen
        /// - -1, an einigen Termintypen hängt u.U. kein Objekt  - reine Datums-Angaben.
        /// - ansonsten: Guid.Empty
        /// </summary>
		Guid _datenID = Guid.Empty;

		/// <summary>
		/// The default end is one hour after the default start, so an unset appointment still has a
		/// positive length.
		/// </summary>
		DateTime _anfang = new DateTime(1900, 1, 1, 0, 0, 0);
		DateTime _ende = new DateTime(1900, 1, 1, 1, 0, 0);

		int _terminProperty;

		Guid _vorlageTermin = Guid.Empty;
		int _extra1;

        /// <summary>
        /// Default Termin
        /// </summary>
        public Termin()
        {
        }

        /// <summary>
        /// Kopier Konstruktor. Das Objekt ist ein "Klon" des Originals. Einzig die newID wird
        /// mit einer neuen GUID belegt.
        /// </summary>
        /// <param name="kopiervorlage">Der wie zu klonende Termin</param>
        public Termin(Termin kopiervorlage)
        {
            // A null template gives a default appointment; otherwise eight values are copied,
            // while TerminProperty and VorlageTermin keep their field defaults.
            if (kopiervorlage != null)
            {
                Anfang = kopiervorlage.Anfang;
                Beschreibung = kopiervorlage.Beschreibung;
                DatenID = kopiervorlage.DatenID;
                Ende = kopiervorlage.Ende;
                // Name and Beschreibung pass through the setters again; the template already holds
                // capped text, so nothing more is cut.
                Name = kopiervorlage.Name;
                PersonenID = kopiervorlage.PersonenID;
                TerminType = kopiervorlage.TerminType;
                Extra1 = kopiervorlage.Extra1;
            }
            // Assigned last and in every case, so the copy never shares the template's ID, even
            // when the template is null.
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// Eindeutige ID des Termins
        /// </summary>
        public Guid ID
		{
			get { return _iD; }
			set { _iD = value; }
		}

		/// <summary>
		/// Zugeordnete Person
		/// </summary>
		public Guid PersonenID
		{
            get { return _personenID; }
			set { _personenID = value; }
		}

		/// <summary>
		/// Bezeichnung des Termins
		/// </summary>
		public string Name
		{
			get { return _name; }
			// Capped at 50 characters; null is stored as null.
			set { _name = ORMTools.limitString(value, 50); }
		}

		/// <summary>
		/// Beschreibung des Termins
		/// </summary>
		public string Beschreibung
		{
			get { return _beschreibung; }
			// Capped at 400 characters; null is kept.
			set { _beschreibung = ORMTools.limitString(value, 400); }
		}

		/// <summary>
		/// Der Termintyp
		/// </summary>
		public int TerminType
		{
			get { return _terminType; }
			set { _terminType = value; }
		}

		/// <summary>
        /// Siehe Kommentar Klasse
		/// </summary>
		public Guid DatenID
		{
			get { return _datenID; }
			set { _datenID = value; }
		}

		/// <summary>
		/// Startdatum des Termins
		/// </summary>
		public DateTime Anfang
		{
			get { return _anfang; }
			set { _anfang = value; }
		}

		/// <summary>
		/// Enddatum des Termins
		/// </summary>
		public DateTime Ende
		{
			get { return _ende; }
			set { _ende = value; }
		}

		/// <summary>
		/// Property:
		///  0: default
		///  >0: User-defined, z.B. Training mit Modul Groupname
		///  <0: Application-internal, z.B. Test
		/// </summary>
		public int TerminProperty
		{
			get { return _terminProperty; }
			set { _terminProperty = value; }
		}

        /// <summary>
        /// Verweist auf den Termin vom virtuellen Vorlage-Kalender
        /// </summary>
		public Guid VorlageTermin
		{
			get { return _vorlageTermin; }
			set { _vorlageTermin = value; }
		}

		/// <summary>
		/// Zuzatzinformation
		/// </summary>
		public int Extra1
		{
			get { return _extra1; }
			set { _extra1 = value; }
		}

	} // public class Termin

	/// <summary>
	/// Values of training.Termin.TerminTypeID.
	/// </summary>
	public enum TerminType
	{
		Training = 2
	}
}
