using DevExpress.Xpf.Core;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for AthletRegistrationView.xaml
    /// </summary>
    public partial class AthletRegistrationView : ThemedWindow
    {
        public AthletRegistrationView()
        {
            // Loads the registration window's XAML and its bindings.
            InitializeComponent();
        }
    }
}
