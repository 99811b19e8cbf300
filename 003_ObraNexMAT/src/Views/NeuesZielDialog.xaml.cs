/*
 * Themed dialog window that implements IClosable, so code holding only that ViewModels interface
 * can close it.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows;
using ObraNex.MAT.ViewModels;


namespace ObraNex.MAT.Views
{
    /// <summary>
    /// NeuesZielDialog.xaml 
    /// </summary>
    internal partial class NeuesZielDialog : ThemedWindow, IClosable
    {
        public NeuesZielDialog()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            base.Close();
        }
    }
}
