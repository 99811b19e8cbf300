/*
 * Window whose constructor loads its XAML and which implements IClosable, so code that holds only
 * that interface can close the dialog.
 */
using System.Windows;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for DataTransferDialog.xaml
    /// </summary>
    public partial class DataTransferDialog : Window, IClosable
    {
        public DataTransferDialog()
        {
            InitializeComponent();
        }

        #region IClosable-Members
        /// <summary>
        /// Explicit implementation that forwards to the window's own Close.
        /// </summary>
        void IClosable.Close()
        { this.Close(); }
        #endregion IClosable-Members
    }
}
