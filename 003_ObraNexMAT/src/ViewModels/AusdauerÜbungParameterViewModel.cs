/*
 * Exposes the endurance values of one exercise for binding. Minuten reads and writes the
 * exercise's WertEinheit1, and each write saves it and refreshes the training unit's statistics
 * and the optional main model. PulsBereich formats the exercise's load range as text. IsWriteable
 * is fixed at construction from the read-only flag.
 */
using System;
using System.Windows;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    internal class AusdauerÜbungParameterViewModel : BindableBase
    {
        private readonly Models.UEbungModel _übungModel;
        private readonly int _maximalpuls;
        private readonly Models.TrainingEinheitModel _trainingseinheitModel;
        private readonly Models.Training.AthletTrainingMainModel _athletTrainingMainModel;

        #region Constructors

        public AusdauerÜbungParameterViewModel(Models.UEbungModel übungModel, int maximalpuls, Models.TrainingEinheitModel trainingseinheitModel, Models.Training.AthletTrainingMainModel athletTrainingMainModel, bool isReadOnly)
        {
            IsWriteable = !isReadOnly;//Wenn ReadOnly, dann ist es nicht schreibbar
            _übungModel = übungModel;
            _maximalpuls = maximalpuls;
            _trainingseinheitModel = trainingseinheitModel;
            _athletTrainingMainModel = athletTrainingMainModel;
        }

        #endregion

        public bool IsWriteable { get; }

        public int Minuten
        {
            // The stored value is cast to int for the binding.
            get => (int)_übungModel.UEbung.WertEinheit1;
            set
            {
                // The steps run in this order: store, save, clear Berechnet, recompute the
                // statistics, then notify the main model; that last call is skipped when no main
                // model was passed.
                _übungModel.UEbung.WertEinheit1 = value;
                _übungModel.saveToDB();
                _trainingseinheitModel.Berechnet=false;
                _trainingseinheitModel.updateStatistik();
                _athletTrainingMainModel?.TrainingseinheitUpdated(_trainingseinheitModel);//Hier muss übergeben werden wegen der Statistik
            }
        }

        /// <summary>
        /// A maximum pulse of 0 keeps the range as the relative values. Otherwise both bounds are
        /// scaled, multiplying before dividing by 100, so 60 and 80 with a maximum of 200 give 120
        /// and 160.
        /// </summary>
        public string PulsBereich => _maximalpuls == 0 ?
            String.Format(Strings.AusdauerÜbungParameterViewModel_PulsBereich_Relativ, _übungModel.Belastungsbereich.ZusatzEingabeNumMin, _übungModel.Belastungsbereich.ZusatzEingabeNumMax)
            : String.Format(Strings.AusdauerÜbungParameterViewModel_PulsBereich_Absolut, _übungModel.Belastungsbereich.ZusatzEingabeNumMin * _maximalpuls/100, _übungModel.Belastungsbereich.ZusatzEingabeNumMax * _maximalpuls / 100);
    }
}
