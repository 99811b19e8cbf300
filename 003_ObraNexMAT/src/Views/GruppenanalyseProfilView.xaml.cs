/*
 * Code-behind for an internal user control that adds no behavior of its own beyond initializing
 * its XAML.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for GruppenanalyseProfilView.xaml
    /// </summary>
    internal partial class GruppenanalyseProfilView : UserControl
    {
        public GruppenanalyseProfilView()
        {
            InitializeComponent();
        }
    }
}
