/*
 * Dialog that only loads its XAML; its explicit IClosable.Close calls Close, so an IClosable
 * holder can shut it.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for LicenseDialog.xaml
    /// </summary>
    public partial class LicenseDialog : ThemedWindow, IClosable
    {
        public LicenseDialog()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
