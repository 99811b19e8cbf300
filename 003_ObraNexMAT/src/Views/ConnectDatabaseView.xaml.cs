using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ConnectDatabaseView.xaml
    /// </summary>
    public partial class ConnectDatabaseView : UserControl
    {
        /// <summary>
        /// No code-behind logic; the view only loads its markup.
        /// </summary>
        public ConnectDatabaseView()
        {
            InitializeComponent();
        }
    }
}
