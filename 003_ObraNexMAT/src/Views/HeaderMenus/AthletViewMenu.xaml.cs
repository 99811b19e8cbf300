/*
 * Code-behind for a header menu whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.HeaderMenus
{
    public partial class AthletViewMenu : UserControl
    {
        public AthletViewMenu()
        {
            this.InitializeComponent();
        }
    }
}
