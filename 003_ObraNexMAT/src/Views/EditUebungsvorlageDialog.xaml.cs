/*
 * Themed dialog window that loads its XAML when constructed. Its explicit IClosable.Close calls
 * the window's Close, so code holding only the interface can dismiss the dialog.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for EditUebungsvorlageDialog.xaml
    /// </summary>
    internal partial class EditUebungsvorlageDialog : ThemedWindow, IClosable
    {
        public EditUebungsvorlageDialog()
        {
            InitializeComponent();
        }

        #region IClosable-Members
        void IClosable.Close()
        { this.Close(); }
        #endregion IClosable-Members
    }
}
