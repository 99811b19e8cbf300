using System;

using ObraNex.Data;
using ObraNex.Data.ORM;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// TrainingPhasePlanTab - Trainingsphasenplan
    /// </summary>
    public class TrainingPhasePlanTab
    {
        /// <summary>
        /// A new entry has Guid.Empty IDs and an empty name.
        /// </summary>
        Guid _iD = Guid.Empty;
        Guid _personID = Guid.Empty;
        String _name = String.Empty;
        /// <summary>
        /// new int() is simply 0, so PhaseKind starts at 0.
        /// </summary>
        Int32 _phaseKind = new int();

        /// <summary>
        /// Tabelle mit den Trainingsplänen (entweder generiert oder vordefiniert)
        /// </summary>
        public TrainingPhasePlanTab()
        {
        }

        /// <summary>
        /// Eindeutige UniqueID dieses Tabelleneintrages
        /// </summary>
        public Guid ID
        {
            // ID and PersonID are not generated here; the caller must assign them.
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// Auf welchen "Kunden" ist der Trainingsphasenplan bezogen
        /// </summary>
        public Guid PersonID
        {
            get { return _personID; }
            set { _personID = value; }
        }

        /// <summary>
        /// Name Trainingsphase
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Capped at 50 characters; null is stored as null.
            set { _name = ORMTools.limitString(value, 50); }
        }

        /// <summary>
        /// Art der Phase
        /// </summary>
        public int PhaseKind
        {
            get { return _phaseKind; }
            set { _phaseKind = value; }
        }
    } // TrainingPhasePlanTab
}
