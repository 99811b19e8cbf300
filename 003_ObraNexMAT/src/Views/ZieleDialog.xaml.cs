/*
 * Code-behind for an internal DevExpress themed dialog declared IClosable whose constructor only
 * initializes the content defined in XAML.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ZieleDialog.xaml
    /// </summary>
    internal partial class ZieleDialog : ThemedWindow, IClosable
    {
        public ZieleDialog()
        {
            InitializeComponent();
        }
        }
}
