/*
 * Builds one static FeedbackViewModel for design-time use, created without services, with
 * mini-game index 1 selected and one recording added and selected.
 */
using System.ComponentModel;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    [Localizable(false)]
    public static class FeedbackViewModelDesignTimeFactory
    {
        static FeedbackViewModelDesignTimeFactory()
        {
            ViewModel = new FeedbackViewModel(null, null, null)
            {
                SelectedMiniGameIndex = 1
            };

            var recording = new Recording(0, ViewModel, null, System.TimeSpan.Zero);
            // The recording is created with a zero time span and its timer is stopped at once,
            // before it is added to the list and selected.
            recording._timer.Stop();

            ViewModel.Recordings.Add(recording);
            ViewModel.SelectedRecording = recording;
        }

        public static FeedbackViewModel ViewModel { get; set; }
    }
}
