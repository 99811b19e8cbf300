/*
 * Themed window that only loads its XAML, plus a ComboBoxEdit subclass. When an item in that combo
 * box's popup is clicked, the popup closes in Normal mode, so the clicked value is accepted at
 * once without any further confirmation.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using ObraNex.MAT.ViewModels;
using System.Drawing.Imaging;
using System.Windows.Interop;
using DevExpress.Xpf.Editors.Flyout;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using System.Windows;
using ObraNex.MAT.Workspaces;
using ObraNex.Data.DBInterface;
using DevExpress.Xpf.Scheduling;
using ObraNex.MAT.Reports;
using DevExpress.Xpf.Core.Serialization;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for TrainingSetupView.xaml
    /// </summary>
    public partial class TrainingSetupView
        : ThemedWindow
    {
        #region constructor
        public TrainingSetupView()
        {
            InitializeComponent();
        }
        #endregion constructor
    }

    internal class AutoAcceptComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// PopupCloseMode.Normal commits the popup's selection, whereas Cancel would discard it.
        /// </summary>
        protected override void ClosePopupOnClick()
        { base.ClosePopup(PopupCloseMode.Normal); }
    }
}
