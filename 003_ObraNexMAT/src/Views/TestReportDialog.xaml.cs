/*
 * Dialog with no logic beyond loading XAML; its explicit IClosable.Close forwards to the window's
 * Close.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for TestReportDialog.xaml
    /// </summary>
    public partial class TestReportDialog : ThemedWindow, IClosable
    {
        public TestReportDialog()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
