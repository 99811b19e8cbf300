using DevExpress.Mvvm;
using System;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// viewmodel for the parameters of an exercise
    /// </summary>
    internal class NormaleÜbungParameterViewModel : BindableBase
    {
        private readonly Models.UEbungModel _übungModel;
        private readonly Models.TrainingEinheitModel _trainingseinheitModel;
        private readonly Models.Training.AthletTrainingMainModel _athletTrainingMainModel;
        /// <summary>
        /// creates a new VM for a certain exercise
        /// </summary>
        /// <param name="übungModel">MODEL for exercise</param>
        /// <param name="trainingseinheitModel">MODEL for training</param>
        /// <param name="athletTrainingMainModel">MODEL of the main training tab</param>
        /// <param name="isReadOnly">flag whether the values can be edited (we are in own past)</param>
        public NormaleÜbungParameterViewModel(Models.UEbungModel übungModel, Models.TrainingEinheitModel trainingseinheitModel, Models.Training.AthletTrainingMainModel athletTrainingMainModel, bool isReadOnly)
        {
            // The flag passed in says read-only, so writeability is its inverse.
            IsWriteable = isReadOnly == false;
            _übungModel = übungModel;
            _trainingseinheitModel = trainingseinheitModel;
            _athletTrainingMainModel = athletTrainingMainModel;
        }
        /// <summary>
        /// value editable?
        /// </summary>
        public bool IsWriteable { get; }

        /// <summary>
        /// name of the exercise param self
        /// </summary>
        public string FirstName => _übungModel.Kategorie.WertEinheit1Name;
        /// <summary>
        /// value of the exercise param
        /// </summary>
        public int FirstValue
        {
            get
            {
                // The stored value is cast to int for the editor; any fractional part is dropped.
                return (int)_übungModel.UEbung.WertEinheit1;
            }
            set
            {
                // Each setter follows the same order: change the field, save, mark the session as
                // not calculated, recalculate, then notify the main tab.
                _übungModel.UEbung.WertEinheit1 = value;
                // The save result is not used; the statistics update runs whether or not anything
                // was written.
                var dbChanged = _übungModel.saveToDB();
                // Clearing this flag before the update makes the session's statistics count as
                // stale.
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik(alwaysUpdate: false);
                // The main tab model may be null, in which case no one else is told about the
                // change.
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
            }
        }

        /// <summary>
        /// name of the exercise's param self
        /// </summary>
        public string SecondName => _übungModel.Kategorie.ZusatzEingabeNumName;
        /// <summary>
        /// value of the exercise param
        /// </summary>
        public int SecondValue
        {
            get
            {
                return (int)_übungModel.UEbung.ZusatzEingabeNum;
            }
            set
            {
                _übungModel.UEbung.ZusatzEingabeNum = value;
                var dbChanged = _übungModel.saveToDB();
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik(alwaysUpdate: false);
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
            }
        }

        /// <summary>
        /// name of the exercise's param self
        /// </summary>
        public string ThirdName => _übungModel.Kategorie.ZusatzEingabeTextName;
        /// <summary>
        /// value of the exercise param
        /// </summary>
        public string ThirdValue
        {
            get
            {
                return _übungModel.UEbung.ZusatzEingabeText;
            }
            set
            {
                _übungModel.UEbung.ZusatzEingabeText = value;
                var dbChanged = _übungModel.saveToDB();
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik(alwaysUpdate: false);
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
            }
        }

        /// <summary>
        /// pause between two sets value of the exercise param
        /// </summary>
        public TimeSpan PauseZwischenSerien
        {
            get
            {
                return TimeSpan.FromSeconds(_übungModel.UEbung.PauseZwischenZweiSerienInSekunden);
            }
            set
            {
                // Fractions of a second are truncated, e.g. 90.7 seconds is stored as 90.
                _übungModel.UEbung.PauseZwischenZweiSerienInSekunden = (int)value.TotalSeconds;
                var dbChanged = _übungModel.saveToDB();
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik(alwaysUpdate: false);
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
            }
        }
        /// <summary>
        /// pause after exercise value of the exercise param
        /// </summary>
        public TimeSpan PauseNachDerÜbung
        {
            get
            {
                return TimeSpan.FromSeconds(_übungModel.UEbung.PauseNachDerÜbungInSekunden);
            }
            set
            {
                // Stored in whole seconds like the pause between sets; sub-second parts are lost.
                _übungModel.UEbung.PauseNachDerÜbungInSekunden = (int)value.TotalSeconds;
                var dbChanged = _übungModel.saveToDB();
                _trainingseinheitModel.Berechnet = false;
                _trainingseinheitModel.updateStatistik(alwaysUpdate: false);
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);
            }
        }
    }
}
