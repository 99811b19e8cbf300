/*
 * Code-behind for a view whose constructor only loads its XAML markup through InitializeComponent;
 * the content and bindings are declared in the markup.
 */
using ObraNex.MAT.ViewModels;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using ObraNex.Data.DBInterface;
using System.Windows;

namespace ObraNex.MAT.Views
{
        /// <summary>
    /// Interaction logic for CustomTerminView.xaml
    /// </summary>
    internal partial class CustomTerminView
    {
        public CustomTerminView()
        {
            InitializeComponent();
        }
    }
}
