/*
 * Internal themed window that loads its XAML and closes through Close when IClosable.Close is
 * called.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for SimpleProtocolView.xaml
    /// </summary>
    internal partial class SimpleProtocolView : ThemedWindow, IClosable 
    {
        public SimpleProtocolView()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
