using ObraNex.MAT.ViewModels;
using ObraNex.MAT.Workspaces;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;
using ObraNex.MAT.Reports;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows.Threading;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for AthletenView.xaml
    /// </summary>
    internal partial class AthletenView
    { public AthletenView()
        { InitializeComponent(); }
    }
}
