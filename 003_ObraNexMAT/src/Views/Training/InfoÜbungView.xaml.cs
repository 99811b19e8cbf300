using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for InfoÜbungView.xaml
    /// </summary>
    internal partial class InfoÜbungView
    {
        /// <summary>
        /// Info view for an exercise, defined entirely in XAML.
        /// </summary>
        public InfoÜbungView()
        {
            this.InitializeComponent();
        }
    }
}
