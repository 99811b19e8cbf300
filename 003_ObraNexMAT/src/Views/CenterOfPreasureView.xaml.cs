using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for CenterOfPreasureView.xaml
    /// </summary>
    public partial class CenterOfPreasureView : System.Windows.Window
    {
        public CenterOfPreasureView()
        {
            // Loads the window's XAML and its bindings.
            InitializeComponent();
        }
    }
}
