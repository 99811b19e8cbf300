/*
 * Internal training view whose code-behind only runs InitializeComponent, so its layout lives
 * entirely in the XAML markup.
 */
using System.Media;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaktionslogik für MonatsDetailKategorieverteilung.xaml
    /// </summary>
    internal partial class MonatsDetailKategorieverteilung : UserControl
    {
        public MonatsDetailKategorieverteilung()
        {
            this.InitializeComponent();
        }
    }
}
