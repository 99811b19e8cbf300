namespace ObraNex.MAT.Models
{
    #region Using directives
    using System;
    using System.Windows.Media.Imaging;
    #endregion

    /// <summary>
    /// Klasse mit generellen Athletendaten.
    /// </summary>
    public class AthletPersonDataModel
    {
        #region Public fields

        /// <summary>
        /// ID des zugehörigen Athleten.
        /// </summary>
        public Guid AthleId = Guid.Empty;

        /// <summary>
        /// Die ID des zugehörigen Geschlechts.
        /// </summary>
        public int GenderID;

        /// <summary>
        /// Das letzte Testdatum.
        /// </summary>
        public DateTime? LastDate;

        /// <summary>
        /// Das Geburtsdatum.
        /// </summary>
        public DateTime? BirthDay;

        /// <summary>
        /// ID der zugehörigen Gruppe.
        /// </summary>
        public Guid GroupId = Guid.Empty;

        /// <summary>
        /// ID der zugehörigen Untergruppe.
        /// </summary>
        public Guid SubGroupId = Guid.Empty;

        /// <summary>
        /// Athletenvorname.
        /// </summary>
        public string FirstName = string.Empty;

        /// <summary>
        /// Athletennachname.
        /// </summary>
        public string LastName = string.Empty;

        /// <summary>
        /// Der Gruppenname.
        /// </summary>
        public string Group = string.Empty;

        /// <summary>
        /// Der Untergruppenname.
        /// </summary>
        public string SubGroup = string.Empty;

        /// <summary>
        /// Die Anzahl der aktuellen Tests.
        /// </summary>
        public int NrTests;

        /// <summary>
        /// Die Bildinformationen.
        /// </summary>
        /// <remarks>
        /// Gibt das Bild wieder, kann den Standardwert oder das vom Benutzer ausgewählte haben.
        /// </remarks>
        public BitmapImage Image;

        /// <summary>
        /// Das Geschlecht als Text.
        /// </summary>
        public string GenderText = Strings.AthletPersonDataModel_UnknownGender;

        /// <summary>
        /// Die Beschreibung des letzten Testdatums.
        /// </summary>
        public string LastTestDate = Strings.AthletPersonDataModel_NoLastTestDate;

        /// <summary>
        /// Der Text für die Anzahl der Tests.
        /// </summary>
        public string NrTestsText = Strings.AthletPersonDataModel_NoTestsTestCount;
        #endregion

        #region Constructor
        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        public AthletPersonDataModel()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gibt an, ob das defaultmäßige Bild in Nutzung ist.
        /// </summary>
        public bool IsDefaultImage
        {
            // This flag is stored on its own and is not derived from Image, so whoever assigns
            // Image must also set it; it starts as false.
            get;
            // Auto-properties, unlike the public fields of this class, can serve as WPF binding
            // sources, but without change notification, so a later assignment does not refresh a
            // bound view.
            set;
        }

        /// <summary>
        /// Der Gruppenbeitritt.
        /// </summary>
        public DateTime? Gruppenbeitritt
        {
            // Null stands for an unknown or missing join date; unlike the name fields, there is no
            // default display text, so consumers must handle null themselves.
            get;
            // Nothing here keeps this date consistent with GroupId or SubGroupId, so changing the
            // group does not reset or check it.
            set;
        }
        #endregion
    }
}
