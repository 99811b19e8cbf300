using System;

using ObraNex.Data;
using ObraNex.Data.ORM;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// TrainingsKonfiguration - Hier werden die Randbedingungen aus denen ein früher "Training" generiert immer abgelegt.
    /// </summary>
	public class TrainingsKonfigurationTab
	{
		/// <summary>
		/// IDs start as Guid.Empty and are not generated here.
		/// </summary>
		Guid _personID = Guid.Empty;
		Guid _zielID = Guid.Empty;
		Guid _referenzPlanID = Guid.Empty;

		bool _autoPlan;

		/// <summary>
		/// The default 9 is set on the field and bypasses the setter's wrap; it lies inside 0..127
		/// anyway.
		/// </summary>
		int _trainingsTage = 9;
		int _maxBereich = 4;
		/// <summary>
		/// Both restriction flags and AutoPlan start false; UebungsVarianz and Motorik start at 0.
		/// </summary>
		bool _einschraenkungKnie;
		bool _einschraenkungRuecken;
		int _uebungsVarianz;
		int _motorik;

		/// <summary>
		/// TrainingsLevel defaults to 2 and MaxBereich to 4; neither setter checks a range.
		/// </summary>
		int _trainingsLevel = 2;
		double _werteinheiten = 5;
		/// <summary>
		/// The default shares 0.4 + 0.3 + 0.3, with AGT and Extra at 0, add up to 1.0; the setters
		/// do not keep that sum.
		/// </summary>
		double _kraftAnteil = 0.4;
		double _kAAnteil = 0.3;
		double _ausdauerAnteil = 0.3;
		double _aGTAnteil;
		double _extraAnteil;

		/// <summary>
		/// ExtraKatID stays Guid.Empty until a category is assigned; ExtraAnteil is not tied to it
		/// here.
		/// </summary>
		Guid _extraKatID = Guid.Empty;

		Guid _vorschauRefPlan = Guid.Empty;
		/// <summary>
		/// Unlike the fixed early defaults in the other tables, VorschauStartDate starts as
		/// DateTime.MinValue.
		/// </summary>
		DateTime _vorschauStartDate;

        /// <summary>
        /// Indiziertes Tabelle mit von den TrainingshandlerFunktionen berechneten Termintyp und Termindatum
        /// (Zentrale-Tabelle für alle SPS-Client-Bereiche, die direkt oder indirekt mit dem SPS-Training zu tun haben !!)
        /// </summary>
		public TrainingsKonfigurationTab()
		{
		}

		/// <summary>
		/// Eindeutige ID der Person
		/// </summary>
		public Guid PersonID
		{
            get { return _personID; }
			set { _personID = value; }
		}

		/// <summary>
		/// Zieldefinition des Sportlers.
		/// </summary>
		public Guid ZielID
		{
            get { return _zielID; }
			set { _zielID = value; }
		}
          
		/// <summary>
		/// Das Training ist im Automatikmodus angelegt (nur anwendbar bei Entwicklungsplänen)
		/// </summary>
		public bool AutoPlan
		{
			get { return _autoPlan; }
			set { _autoPlan = value; }
        }

		/// <summary>
		/// Entwicklungsplan
		/// </summary>
		public Guid ReferenzPlanID
		{
			get { return _referenzPlanID; }
			set { _referenzPlanID = value; }
		}

		/// <summary>
		/// Anzahl Trainingstage pro Woche
		/// </summary>
		public int TrainingsTage
		{
			get { return _trainingsTage; }
			set
			{
				// Bits 7..N unberücksichtigt, negative Zahlen in den positiven Zahlbereich umwandeln
				value %= 128;
				// The remainder keeps the sign, so negatives are shifted up; the result always
				// lies in 0..127 and equals the low seven bits, e.g. 130 becomes 2 and -1 becomes
				// 127.
				if (value < 0)
					value += 128;
				_trainingsTage = value;
			}
		}

		/// <summary>
		/// Maximaler Bereich
		/// </summary>
		public int MaxBereich
		{
			get { return _maxBereich; }
			set { _maxBereich = value; }
		}

		/// <summary>
		/// Einschränkung "bei Knieproblemen beachten"
		/// </summary>
		public bool EinschraenkungKnie
		{
			get { return _einschraenkungKnie; }
			set { _einschraenkungKnie = value; }
		}

		/// <summary>
		/// Einschränkung "sollte bei Rückenproblemen vorsichtig sein"
		/// </summary>
		public bool EinschraenkungRuecken
		{
			get { return _einschraenkungRuecken; }
			set { _einschraenkungRuecken = value; }
		}

		/// <summary>
		/// Übungsvarianz
		/// </summary>
		public int UebungsVarianz
		{
			get { return _uebungsVarianz; }
			set { _uebungsVarianz = value; }
		}

		/// <summary>
		/// Trainungslevel (zunächst: vrg. Bsp.)
		/// </summary>
		public int TrainingsLevel
		{
			get { return _trainingsLevel; }
			set { _trainingsLevel = value; }
		}

		/// <summary>
		/// Summe der Trainingswerteinheiten.
		/// </summary>
		public double Werteinheiten
		{
			get { return _werteinheiten; }
			set { _werteinheiten = value; }
		}

		/// <summary>
		/// Motorik
		/// </summary>
		public int Motorik
		{
			get { return _motorik; }
			set { _motorik = value; }
		}

		/// <summary>
		/// Anteil Kraft in Trainingswerteinheiten
		/// </summary>
		public double KraftAnteil
		{
			get { return _kraftAnteil; }
			set { _kraftAnteil = value; }
		}

		/// <summary>
		/// Anteil Leistung in Trainingswerteinheiten
		/// </summary>
		public double KAAnteil
		{
			get { return _kAAnteil; }
			set { _kAAnteil = value; }
		}

		/// <summary>
		/// Anteil Ausdauer in Trainingswerteinheiten
		/// </summary>
		public double AusdauerAnteil
		{
			get { return _ausdauerAnteil; }
			set { _ausdauerAnteil = value; }
		}

		/// <summary>
		/// Anteil Wettkampf in Trainigswerteinheiten
		/// </summary>
		public double AGTAnteil
		{
			get { return _aGTAnteil; }
			set { _aGTAnteil = value; }
		}

		/// <summary>
		/// Anteil Extra in Trainigswerteinheiten
		/// </summary>
		public double ExtraAnteil
		{
			get { return _extraAnteil; }
			set { _extraAnteil = value; }
		}

		/// <summary>
		/// Extra übungskategorie (für Fußballer, Golfer )
		/// </summary>
		public Guid ExtraKatID
		{
			get { return _extraKatID; }
			set { _extraKatID = value; }
		}

		/// <summary>
		/// Referenzplan eines vorhandenen oder neu anzulegenden Vorschauplans
		/// </summary>
		public Guid VorschauRefPlan
		{
			get { return _vorschauRefPlan; }
			set { _vorschauRefPlan = value; }
		}

        /// <summary>
        /// Startdatum des zu generierenden Entwicklungsplanes.
        /// </summary>
		public DateTime VorschauStartDate
		{
			get { return _vorschauStartDate; }
			set { _vorschauStartDate = value; }
		}

        /// <summary>
        /// Der Maximalpuls für die Trainingsempfehlung.
        /// </summary>
		public int Maximalpuls { get; set; }

        /// <summary>
        /// Erweiterungs-Array.
        /// </summary>
        public Byte[] Details { get; set; }
    } // public class TrainingsKonfigurationTab
}
