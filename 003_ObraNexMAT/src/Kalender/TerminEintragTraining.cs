/*
 * Calendar entry that wraps a TrainingEinheitModel for one athlete; the same model also serves as
 * the base Data payload.
 */
using System;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.Kalender {
    public class TerminEintragTraining : TerminEintrag
    {
        #region Member
        private bool _startExpanded;
        #endregion

        public TerminEintragTraining(TrainingEinheitModel trainingseinheitModel, Guid athletID)
        {
            TrainingEinheit = trainingseinheitModel;
            AthletID = athletID;
            Data = trainingseinheitModel;
        }

        /// <summary>
        /// The base parameterless constructor runs first, and a null te leaves TrainingEinheit
        /// null.
        /// </summary>
        public TerminEintragTraining(TerminEintragTraining te)
        {
            if (te == null)
                return;
            copy(te);
            // The copy gets its own model with Berechnet set to false, and that model is saved to
            // the database at once, so cloning has a persistent side effect.
            TrainingEinheit = new TrainingEinheitModel(te.TrainingEinheit);
            TrainingEinheit.Berechnet = false;
            TrainingEinheit.saveToDB();
            Data = TrainingEinheit;
        }

        public TerminEintragTraining Clone() => new TerminEintragTraining(this);

        public TrainingEinheitModel TrainingEinheit { get; }
        public Guid AthletID { get; }

        public bool StartExpanded
        {
            get => _startExpanded;
            set => _startExpanded = value;
        }
    }
}
