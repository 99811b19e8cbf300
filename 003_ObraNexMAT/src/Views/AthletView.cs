/*
 * Code-behind for the athlete user control; it only loads its XAML and has no logic.
 */
using DevExpress.Xpf.Bars;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for AthletView.xaml
    /// </summary>
    public partial class AthletView : UserControl
    {
        public AthletView()
        {
            InitializeComponent();
        }
    }
}
