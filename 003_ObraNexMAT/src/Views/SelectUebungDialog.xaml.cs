using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for SelectUebungDialog.xaml
    /// </summary>
    internal partial class SelectUebungDialog
    {
        /// <summary>
        /// Exercise selection dialog; all of its behaviour is declared in XAML.
        /// </summary>
        public SelectUebungDialog()
        {
            InitializeComponent();
        }
    }
}
