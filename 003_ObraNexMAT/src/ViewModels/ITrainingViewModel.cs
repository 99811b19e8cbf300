/*
 * Contract for a training planner view model that holds observable Termine, adds phases and opens
 * week views for DateTimeRange intervals, and edits group Trainingseinheiten and phases. It also
 * uploads a plan between two dates asynchronously, is told when appointments change, and reports
 * IsGruppenplaner and Gruppenname.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ObraNex.MAT.ViewModels
{
    public interface ITrainingViewModel
    {
        void AddPhase(DateTimeRange interval);
        ObservableCollection<TerminViewModel> Termine { get; }
        DelegateCommand<TrainingEinheitModel> UebungChangedCommand { get; }
        bool IsGruppenplaner { get; }
        string Gruppenname { get; }

        void GruppenTeBearbeiten(TrainingEinheitModel trainingseinheit);

        void WochenansichtAnzeigen(DateTimeRange interval);
        void GruppenphaseBearbeiten(TerminViewModel termin);
        Task UploadTrainingsplanAsync(System.DateTime from, System.DateTime to);

        void OnAppointmentsUpdated();
    }
}
