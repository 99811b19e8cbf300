using System;

using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

using ObraNex.Data;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Metadaten: Personendaten
    /// </summary>
	public class Personendaten
	{


        public Personendaten()
        {
        }

        /// <summary>
        /// Vorname
        /// </summary>
        public string Vorname
        {
            get { return _Vorname; }
            // Names are cut to 50 characters; assigning null stores null and replaces the
            // String.Empty default.
            set { _Vorname = ORMTools.limitString(value, 50); }
        }
        String _Vorname = String.Empty;


        /// <summary>
        /// Nachname
        /// </summary>
        public string Nachname
        {
            get { return _Nachname; }
            set { _Nachname = ORMTools.limitString(value, 50); }
        }
        String _Nachname = String.Empty;


        /// <summary>
        /// UniqueID der Person
        /// </summary>
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        Guid _ID = Guid.Empty;
        
        /// <summary>
        /// Gruppen-Id.
        /// </summary>
        public Guid SubGroupID
        {
            get { return _subGroupID; }
            set { _subGroupID = value; }
        }
        private Guid _subGroupID = Guid.Empty;

		/// <summary>
		/// Geschlecht
		/// </summary>
		public int GenderID
		{
			get { return _genderID; }
			set { _genderID = value; }
		}
		int _genderID;

		/// <summary>
		/// Person Messbild
		/// </summary>
		public byte[] Bild
		{
			get { return _bild; }
			// The setter keeps the caller's array itself, not a copy, so later changes to that
			// array show here.
			set { _bild = value; }
		}
		byte[] _bild;

        /// <summary>
        /// GeburtsDatum
        /// </summary>
        public DateTime? GeburtsDatum
        {
            // Null when no birth date has been assigned.
            get { return _geburtsDatum; }
            set { _geburtsDatum = value; }
        }
        DateTime? _geburtsDatum;

        /// <summary>
        /// Anzeigetext (Formatiert)
        /// </summary>
        public string DisplayText
        {
            get
            {
                // The resource format gets Nachname as {0} and Vorname as {1}; a null name is
                // formatted as empty text.
                return String.Format(Data.Strings.Personendaten_DisplayText, Nachname, Vorname);
            }
        }

        /// <summary>
        /// Letzte Testdurchführung
        /// </summary>
        /// <remarks>
        /// Wird nicht aus der Datenbank gelesen.
        /// </remarks>
        public DateTime? LetzterTest { get; set; }

        /// <summary>
        /// Zeitpunkt zu dem die Person in die Gruppe eingetreten ist
        /// </summary>
        public DateTime? Gruppenbeitritt { get; set; }
    } // public class Personendaten

}
