/*
 * Internal training view whose code-behind does nothing but load the XAML-declared controls at
 * construction.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaktionslogik für WochenDetailWerteinheiten.xaml
    /// </summary>
    internal partial class WochenDetailWerteinheiten : UserControl
    {
        public WochenDetailWerteinheiten()
        {
            this.InitializeComponent();
        }
    }
}
