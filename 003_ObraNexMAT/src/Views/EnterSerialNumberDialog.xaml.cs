/*
 * Dialog that loads its XAML; its explicit IClosable.Close simply calls the window's Close.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;

namespace ObraNex.MAT.Views
{
    public partial class EnterSerialNumberDialog : ThemedWindow, IClosable
    {
        public EnterSerialNumberDialog()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
