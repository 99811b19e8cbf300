/*
 * User control code-behind that only loads its XAML; content and bindings come from markup.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für ResultRiscView.xaml
    /// </summary>
    public partial class ResultRiscView : UserControl
    {
        public ResultRiscView()
        {
            InitializeComponent();
        }
    }
}
