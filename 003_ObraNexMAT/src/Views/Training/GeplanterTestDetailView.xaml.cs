/*
 * UserControl whose constructor only loads its XAML markup; no logic lives in this code-behind.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for GeplanterTestDetailView.xaml
    /// </summary>
    internal partial class GeplanterTestDetailView : UserControl
    {
        public GeplanterTestDetailView()
        {
            InitializeComponent();
        }
    }
}
