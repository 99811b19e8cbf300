/*
 * Wraps a TrainingEinheitModel for list binding. It adds an IsSelected flag that raises change
 * notifications, plus the Aufgeklappt and CanAdd values that are fixed at construction.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    internal class SelectableTrainingEinheitViewModel : BindableBase
    {
        private bool _isSelected;

        public SelectableTrainingEinheitViewModel(TrainingEinheitModel trainingseinheitModel, bool aufgeklappt, bool canAdd)
        {
            this.TrainingseinheitModel = trainingseinheitModel;
            this.Aufgeklappt = aufgeklappt;
            this.CanAdd = canAdd;
        }

        public TrainingEinheitModel TrainingseinheitModel { get; }

        public bool IsSelected { get { return _isSelected; } set { var raise = this.SetValue(ref _isSelected, value); } }

        /// <summary>
        /// IsNoVorlageOrSystem and IsVorlageAndNotSystem are always opposite. The second is true
        /// only for a Vorlage unit whose TrainingsEinheit is not System.
        /// </summary>
        public bool IsNoVorlageOrSystem { get { return this.TrainingseinheitModel.Vorlage == false || this.TrainingseinheitModel.TrainingsEinheit.System; } }

        public bool IsVorlageAndNotSystem { get { return this.TrainingseinheitModel.Vorlage && this.TrainingseinheitModel.TrainingsEinheit.System == false; } }

        public bool Aufgeklappt { get; }

        public bool CanAdd { get; }
    }
}
