/*
 * Code-behind for a view whose constructor just runs InitializeComponent; the view's content and
 * bindings are declared in its XAML.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using ObraNex.MAT.Workspaces;
using DevExpress.Xpf.Printing;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for VereinsView.xaml
    /// </summary>
    internal partial class VereinsView
    {
        public VereinsView()
        { InitializeComponent(); }
   }
}
