/*
 * Internal header menu control whose constructor only builds the visual tree declared in XAML.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.HeaderMenus
{
    internal partial class StartSeiteMenu : UserControl
    {
        public StartSeiteMenu()
        {
            this.InitializeComponent();
        }
    }
}
