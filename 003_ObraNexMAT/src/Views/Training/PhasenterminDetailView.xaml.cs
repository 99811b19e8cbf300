using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for PhasenterminDetailView.xaml
    /// </summary>
    internal partial class PhasenterminDetailView
    {
        /// <summary>
        /// Detail view for a phase appointment, defined in XAML.
        /// </summary>
        public PhasenterminDetailView()
        {
            this.InitializeComponent();
        }
    }
}
