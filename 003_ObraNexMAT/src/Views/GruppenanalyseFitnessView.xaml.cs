/*
 * Code-behind for an internal user control whose only work is loading its XAML-defined content in
 * the constructor.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for GruppenanalyseFitnessView.xaml
    /// </summary>
    internal partial class GruppenanalyseFitnessView : UserControl
    {
        public GruppenanalyseFitnessView()
        {
            InitializeComponent();
        }
    }
}
