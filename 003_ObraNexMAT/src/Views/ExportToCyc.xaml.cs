/*
 * Themed window with no logic beyond loading XAML and forwarding IClosable.Close to Close.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;

namespace ObraNex.MAT.Views
{
    public partial class ExportToCycView : ThemedWindow, IClosable
    {
        public ExportToCycView()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
