namespace ObraNex.MAT.Reports.Reports {
    
    
    public partial class TerminListeReport : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.DetailBand UEberschrift;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox3;
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo2;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport2;
        private DevExpress.XtraReports.UI.DetailBand Detail5;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.XRTable xrTable2;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRPanel xrPanel1von2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von2Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von2Zeile2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von2Zeile1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von2Ende;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von2Anfang;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2von2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von2Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von2Anfang;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von2Ende;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von2Zeile1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von2Zeile2;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport4;
        private DevExpress.XtraReports.UI.DetailBand Detail6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport5;
        private DevExpress.XtraReports.UI.DetailBand Detail7;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel14;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2von4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von4Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von4Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel1von4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von4Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von4Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel3von4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3von4Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3von4Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel4von4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4von4Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4von4Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel3von6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3von6Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3von6Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2von6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von6Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von6Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel1von6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von6Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von6Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel4von6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4von6Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4von6Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel5von6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5von6Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5von6Anfang;
        private DevExpress.XtraReports.UI.XRPanel xrPanel6von6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6von6Titel;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6von6Anfang;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von4Zeile1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von4Zeile1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3von4Zeile1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4von4Zeile1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2von4Ende;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1von4Ende;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3von4Ende;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4von4Ende;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        public TerminListeReport()
        {
            InitializeComponent();
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
