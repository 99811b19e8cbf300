/*
 * Code-behind for a dialog user control; its content and bindings come entirely from its XAML
 * markup.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für AddTrainingseinheitDialog.xaml
    /// </summary>
    internal partial class AddTrainingseinheitDialog : UserControl
    {
        public AddTrainingseinheitDialog()
        {
            InitializeComponent();
        }
    }
}
