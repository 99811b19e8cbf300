/*
 * Themed dialog window that loads its XAML in the constructor. Its Close for IClosable is
 * explicit, so it can be reached only through an IClosable reference, and it forwards to the
 * window's own Close.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using ObraNex.MAT.ViewModels;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for EditTrainingseinheitenvorlageDialog.xaml
    /// </summary>
    internal partial class EditTrainingseinheitenvorlageDialog
        : ThemedWindow, IClosable
    {
        public EditTrainingseinheitenvorlageDialog()
        {
            InitializeComponent();
        }

        #region IClosable-Members
        void IClosable.Close()
        { this.Close(); }
        #endregion IClosable-Members
    }


}
