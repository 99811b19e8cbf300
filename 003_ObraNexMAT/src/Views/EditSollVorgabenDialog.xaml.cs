/*
 * Code-behind for a dialog user control; its content and bindings come entirely from its XAML
 * markup.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für EditSollVorgabenDialog.xaml
    /// </summary>
    internal partial class EditSollVorgabenDialog : UserControl
    {
        public EditSollVorgabenDialog()
        {
            InitializeComponent();
        }
    }
}
