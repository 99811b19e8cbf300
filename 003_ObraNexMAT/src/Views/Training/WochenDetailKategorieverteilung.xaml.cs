/*
 * Internal training view with no logic of its own; the constructor merely builds the element tree
 * declared in XAML.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaktionslogik für WochenDetailKategorieverteilung.xaml
    /// </summary>
    internal partial class WochenDetailKategorieverteilung : UserControl
    {
        public WochenDetailKategorieverteilung()
        {
            this.InitializeComponent();
        }
    }
}
