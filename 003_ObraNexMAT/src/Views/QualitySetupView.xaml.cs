/*
 * Themed window whose code-behind holds only a constructor that loads the XAML markup. The layout,
 * bindings and behavior are defined in that markup and in whatever data context is assigned to the
 * window.
 */
using ObraNex.MAT.ViewModels;
using ObraNex.MAT.Workspaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;
using System.Windows.Controls.Primitives;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Reports;
using DevExpress.XtraPrinting;
using System.Windows.Threading;
using ObraNex.Measure;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Management;
using LogicNP.CryptoLicensing;

namespace ObraNex.MAT.Views
{
    public partial class QualitySetupView : ThemedWindow
    {
        #region constructor
        public QualitySetupView()
        { InitializeComponent(); }
        #endregion constructor
    }
}
