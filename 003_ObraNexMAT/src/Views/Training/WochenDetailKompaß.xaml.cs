/*
 * Internal training view; its only code is the constructor call that loads the controls declared
 * in XAML.
 */
using System.Media;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaktionslogik für WochenDetailKompaß.xaml
    /// </summary>
    internal partial class WochenDetailKompaß : UserControl
    {
        public WochenDetailKompaß()
        {
            this.InitializeComponent();
        }
    }
}
