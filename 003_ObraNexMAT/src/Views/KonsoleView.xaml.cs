/*
 * Console window whose close requests are cancelled in its Closing handler. It is hidden instead,
 * so the same instance and its contents remain and can be shown again.
 */
using MessageBox = System.Windows.MessageBox;
using System.Windows.Controls;

using System.ComponentModel;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for KonsoleView.xaml
    /// </summary>
    public partial class KonsoleView : System.Windows.Window
    {
        public KonsoleView()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;                            // cancel the close request
            Hide();
        }
    }
}
