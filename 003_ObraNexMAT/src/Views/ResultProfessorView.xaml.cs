/*
 * User control code-behind that only loads its XAML; content and bindings come from markup.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für ResultProfessorView.xaml
    /// </summary>
    public partial class ResultProfessorView : UserControl
    {
        public ResultProfessorView()
        {
            InitializeComponent();
        }
    }
}
