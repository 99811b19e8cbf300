/*
 * UserControl that only runs InitializeComponent on construction; its content and bindings are
 * declared entirely in the XAML.
 */
using ObraNex.MAT.ViewModels;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for WochenDetailÜbersicht.xaml
    /// </summary>
    internal partial class WochenDetailÜbersicht : UserControl
    {
        public WochenDetailÜbersicht()
        {
            InitializeComponent();
        }
    }
}
