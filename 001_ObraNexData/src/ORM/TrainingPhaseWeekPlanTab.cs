using System;

using ObraNex.Data.ORM;


namespace ObraNex.Data.ORM
{
    /// <summary>
    /// TrainingPhaseWeekPlan - Tabelle die im Kurzzeittraining funktionieren soll
    /// </summary>
    public class TrainingPhaseWeekPlanTab
    {
        Guid _iD = Guid.Empty;
        Guid _personID = Guid.Empty;
        Guid _phaseID = Guid.Empty;
        /// <summary>
        /// StartDate defaults to a fixed early date, not to the current day.
        /// </summary>
        DateTime _startDate = new DateTime(1900, 1, 1, 0, 0, 0);
        /// <summary>
        /// Dauer defaults to 7 and the setter accepts any int, including 0 or negative values.
        /// </summary>
        Int32 dauer = 7;
        string _wochenText = String.Empty;
        /// <summary>
        /// WeAnpassung defaults to 1, so as a factor it leaves values unchanged until it is set.
        /// </summary>
        Double _weAnpassung = 1;
        /// <summary>
        /// A new week plan starts with Entwicklung true, matching the default in
        /// SollTrainingsVorgabenTab.
        /// </summary>
        bool _entwicklung = true;

        /// <summary>
        /// Tabelle die im Kurzzeittraining funktionieren soll
        /// </summary>
        public TrainingPhaseWeekPlanTab()
        {
        }

        /// <summary>
        /// Eindeutige ID des Tabelleneintrages
        /// </summary>
        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// Der Kunde der trainiert wird?!
        /// </summary>
        public Guid PersonID
        {
            get { return _personID; }
            set { _personID = value; }
        }

        /// <summary>
        /// Wo will der Sportler hin?
        /// </summary>
        public Guid PhaseID
        {
            get { return _phaseID; }
            set { _phaseID = value; }
        }

        /// <summary>
        /// Mit welchem Datum beginnen wir?
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        /// <summary>
        /// Wie lange soll die Phase dauern?
        /// </summary>
        public Int32 Dauer
        {
            get { return dauer; }
            set { dauer = value; }
        }

        /// <summary>
        /// Text für den Terminmanager Woche X, Yte Woche, etc..
        /// </summary>
        public string WochenText
        {
            get { return _wochenText; }
            // Capped at 50 characters; null is stored as null.
            set { _wochenText = ORMTools.limitString(value, 50); }
        }

        /// <summary>
        /// Entwicklungtyp (0=Erhaltung, 1=Entwicklung)
        /// </summary>
        public Boolean Entwicklung
        {
            get { return _entwicklung; }
            set { _entwicklung = value; }
        }

        /// <summary>
        /// Anpassungsfaktor in Trainingswerteinheiten
        /// </summary>
        public Double WeAnpassung
        {
            get { return _weAnpassung; }
            set { _weAnpassung = value; }
        }
    } // TrainingPhaseWeekPlanTab
}
