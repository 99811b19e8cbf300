/*
 * Code-behind for a DevExpress themed dialog declared IClosable; its only code is the constructor,
 * which loads the markup, so any further behavior lives in XAML or bindings.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for EnterConnectionStringDialog.xaml
    /// </summary>
    public partial class EnterConnectionStringDialog : ThemedWindow, IClosable
    {
        public EnterConnectionStringDialog()
        {
            InitializeComponent();
        }
    }
}
