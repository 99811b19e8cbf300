/*
 * Header menu code-behind that does nothing beyond loading its XAML-defined content on
 * construction.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.HeaderMenus
{
    public partial class GruppenanalyseMenu : UserControl
    {
        public GruppenanalyseMenu()
        {
            this.InitializeComponent();
        }
    }
}
