/*
 * Refits the zoom-and-pan content whenever the view loads or resizes, and on load hands the scroll
 * viewer to the view model.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für FeedbackView.xaml
    /// </summary>
    public partial class FeedbackView : UserControl
    {
        public FeedbackView()
        {
            InitializeComponent();
        }


        private void FrameworkElement_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            this._zoomAndPanControl.ScaleToFit();
        }

        private void FeedbackView_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The DataContext must be a FeedbackViewModel when Loaded fires, or the cast fails.
            this._zoomAndPanControl.ScaleToFit();
            ((ViewModels.FeedbackViewModel)(this.DataContext)).ScrollViewer = this._scrollViewer;
        }
    }
}
