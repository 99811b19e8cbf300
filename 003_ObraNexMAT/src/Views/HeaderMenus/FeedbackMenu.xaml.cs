/*
 * Code-behind for a header menu; construction just loads its XAML markup.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views.HeaderMenus
{
    public partial class FeedbackMenu : UserControl
    {
        public FeedbackMenu()
        {
            this.InitializeComponent();
        }
    }
}
