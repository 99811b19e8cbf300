/*
 * Code-behind for an internal themed dialog declared IClosable; its only member is the
 * constructor, which builds the XAML-defined content.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using ObraNex.MAT.ViewModels;
using System.Windows;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ÜbungenDialog.xaml
    /// </summary>
    internal partial class ÜbungenDialog : ThemedWindow, IClosable
    {
        public ÜbungenDialog()
        {
            InitializeComponent();
        }
    }
}
