/*
 * Code-behind for an internal group analysis user control with no logic beyond loading the content
 * defined in its XAML.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for GruppenanalyseFitnessTrainingskapazitaetView.xaml
    /// </summary>
    internal partial class GruppenanalyseFitnessTrainingskapazitaetView : UserControl
    {
        public GruppenanalyseFitnessTrainingskapazitaetView()
        {
            InitializeComponent();
        }
    }
}
