/*
 * Defines a DevExpress report laid out entirely in InitializeComponent, with positions, sizes and
 * fonts loaded from the class's resources. The report binds to objectDataSource2 (a
 * TrainingReportModel). DetailReport1 walks the TrainingReportModels member and starts each row on
 * a new page; the nested DetailReport2 prints a three-cell table row per item. The second and
 * third cells hold overlapping panel sets whose visibility depends on CountDetailReports, so one
 * layout can show between one and six columns. The margins show a logo picked by Language, the
 * report timestamp and page info.
 */
using DevExpress.DataAccess.ObjectBinding;
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.Reports.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraReports.UI;
    using ObraNex.MAT.Reports.ReportModels;

    public class TerminListeReportOhneDetails : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Owns both object data sources, which are created with it, so disposing it releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private DetailBand UEberschrift;
        private XRPictureBox xrPictureBox3;
        private XRPageInfo pageInfo2;
        private XRPictureBox xrPictureBox4;
        private XRLabel xrLabel2;
        /// <summary>
        /// Level 0 under the report; holds Detail2 (page break before each row) and the nested
        /// DetailReport2.
        /// </summary>
        private DetailReportBand DetailReport1;
        private DetailBand Detail2;
        private XRLabel xrLabel31;
        /// <summary>
        /// Level 1 inside DetailReport1, with the same DataMember and data source; its Detail5
        /// carries the line and the table.
        /// </summary>
        private DetailReportBand DetailReport2;
        private DetailBand Detail5;
        private XRLine xrLine3;
        private XRTable xrTable2;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell4;
        private XRLabel xrLabel1;
        private XRLabel xrLabel10;
        private XRTableCell xrTableCell5;
        /// <summary>
        /// Each panel's Visible is bound to "[CountDetailReports] &gt;= n". For example, with a
        /// count of 3, the 1–3 panels of the von2, von4 and von6 sets show, and 4von4, 4von6, 5von6
        /// and 6von6 stay hidden.
        /// </summary>
        private XRPanel xrPanel1von2;
        private XRLabel xrLabel1von2Titel;
        private XRLabel xrLabel1von2Zeile2;
        private XRLabel xrLabel1von2Zeile1;
        private XRLabel xrLabel1von2Ende;
        private XRLabel xrLabel1von2Anfang;
        private XRTableCell xrTableCell6;
        private XRPanel xrPanel2von2;
        private XRLabel xrLabel2von2Titel;
        private XRLabel xrLabel2von2Anfang;
        private XRLabel xrLabel2von2Ende;
        private XRLabel xrLabel2von2Zeile1;
        private XRLabel xrLabel2von2Zeile2;
        /// <summary>
        /// Data source for the report itself and for both detail bands.
        /// </summary>
        private ObjectDataSource objectDataSource2;
        private XRLabel xrLabel4;
        private XRPanel xrPanel2von4;
        private XRLabel xrLabel2von4Titel;
        private XRLabel xrLabel2von4Anfang;
        private XRPanel xrPanel1von4;
        private XRLabel xrLabel1von4Titel;
        private XRLabel xrLabel1von4Anfang;
        private XRPanel xrPanel3von4;
        private XRLabel xrLabel3von4Titel;
        private XRLabel xrLabel3von4Anfang;
        private XRPanel xrPanel4von4;
        private XRLabel xrLabel4von4Titel;
        private XRLabel xrLabel4von4Anfang;
        private XRPanel xrPanel3von6;
        private XRLabel xrLabel3von6Titel;
        private XRLabel xrLabel3von6Anfang;
        private XRPanel xrPanel2von6;
        private XRLabel xrLabel2von6Titel;
        private XRLabel xrLabel2von6Anfang;
        private XRPanel xrPanel1von6;
        private XRLabel xrLabel1von6Titel;
        private XRLabel xrLabel1von6Anfang;
        private XRPanel xrPanel4von6;
        private XRLabel xrLabel4von6Titel;
        private XRLabel xrLabel4von6Anfang;
        private XRPanel xrPanel5von6;
        private XRLabel xrLabel5von6Titel;
        private XRLabel xrLabel5von6Anfang;
        private XRPanel xrPanel6von6;
        private XRLabel xrLabel6von6Titel;
        private XRLabel xrLabel6von6Anfang;
        private XRLabel xrLabel2von4Zeile1;
        private XRLabel xrLabel1von4Zeile1;
        private XRLabel xrLabel3von4Zeile1;
        private XRLabel xrLabel4von4Zeile1;
        private XRLabel xrLabel2von4Ende;
        private XRLabel xrLabel1von4Ende;
        private XRLabel xrLabel3von4Ende;
        private XRLabel xrLabel4von4Ende;

        /// <summary>
        /// No band or control exists until InitializeComponent has run.
        /// </summary>
        public TerminListeReportOhneDetails()

        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)

        {

            // Managed components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)

            {

                if (components != null)

                {

                    components.Dispose();

                }

            }

            // Runs in both cases so that the base report always releases its own resources.
            base.Dispose(disposing);

        }



        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()

        {

            this.components = new System.ComponentModel.Container();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TerminListeReportOhneDetails));

            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();

            this.xrPictureBox3 = new DevExpress.XtraReports.UI.XRPictureBox();

            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();

            this.xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();

            this.xrPictureBox4 = new DevExpress.XtraReports.UI.XRPictureBox();

            this.pageInfo2 = new DevExpress.XtraReports.UI.XRPageInfo();

            this.UEberschrift = new DevExpress.XtraReports.UI.DetailBand();

            this.objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);

            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel31 = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport2 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail5 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.xrTable2 = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel10 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrPanel1von2 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel1von2Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von2Zeile2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von2Zeile1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von2Ende = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von2Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel3von6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel3von6Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3von6Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel2von6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel2von6Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von6Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel1von6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel1von6Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von6Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel2von4 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel2von4Ende = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von4Zeile1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von4Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von4Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel1von4 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel1von4Ende = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von4Zeile1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von4Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1von4Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrPanel6von6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel6von6Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel6von6Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel5von6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel5von6Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel5von6Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel4von6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel4von6Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4von6Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel2von2 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel2von2Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von2Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von2Ende = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von2Zeile1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2von2Zeile2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel4von4 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel4von4Ende = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4von4Zeile1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4von4Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4von4Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel3von4 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel3von4Ende = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3von4Zeile1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3von4Titel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3von4Anfang = new DevExpress.XtraReports.UI.XRLabel();
            this.objectDataSource2 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTable2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBox3});
            resources.ApplyResources(this.TopMargin, "TopMargin");
            this.TopMargin.Name = "TopMargin";
            // 
            // xrPictureBox3
            // 
            this.xrPictureBox3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ImageUrl", "\'Reports/\' + [Language] + \'/Images/ObranexLogoDark.png\'")});
            this.xrPictureBox3.ImageAlignment = DevExpress.XtraPrinting.ImageAlignment.MiddleCenter;
            resources.ApplyResources(this.xrPictureBox3, "xrPictureBox3");
            this.xrPictureBox3.Name = "xrPictureBox3";
            this.xrPictureBox3.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel2,
            this.xrPictureBox4,
            this.pageInfo2});
            this.BottomMargin.Name = "BottomMargin";
            // 
            // xrLabel2
            // 
            this.xrLabel2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ReportTimestampDateTime]")});
            resources.ApplyResources(this.xrLabel2, "xrLabel2");
            this.xrLabel2.Multiline = true;
            this.xrLabel2.Name = "xrLabel2";
            this.xrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(8, 2, 2, 2, 96F);
            this.xrLabel2.StylePriority.UseFont = false;
            this.xrLabel2.StylePriority.UseForeColor = false;
            this.xrLabel2.StylePriority.UseTextAlignment = false;
            this.xrLabel2.TextTrimming = System.Drawing.StringTrimming.Word;
            // 
            // xrPictureBox4
            // 
            this.xrPictureBox4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "ImageUrl", "\'Reports/\' + [Language] + \'/Images/ObranexLogoDark.png\'")});
            this.xrPictureBox4.ImageAlignment = DevExpress.XtraPrinting.ImageAlignment.MiddleLeft;
            resources.ApplyResources(this.xrPictureBox4, "xrPictureBox4");
            this.xrPictureBox4.Name = "xrPictureBox4";
            this.xrPictureBox4.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // pageInfo2
            // 
            resources.ApplyResources(this.pageInfo2, "pageInfo2");
            this.pageInfo2.Name = "pageInfo2";
            this.pageInfo2.StylePriority.UseFont = false;
            this.pageInfo2.StylePriority.UseForeColor = false;
            // 
            // UEberschrift
            // 
            this.UEberschrift.Expanded = false;
            resources.ApplyResources(this.UEberschrift, "UEberschrift");
            this.UEberschrift.Name = "UEberschrift";
            // 
            // objectDataSource1
            // 
            this.objectDataSource1.Constructor = new DevExpress.DataAccess.ObjectBinding.ObjectConstructorInfo();
            this.objectDataSource1.DataSource = typeof(System.Collections.Generic.List<ObraNex.MAT.Reports.ReportModels.TrainingReportModel>);
            this.objectDataSource1.Name = "objectDataSource1";
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2,
            this.DetailReport2});
            this.DetailReport1.DataMember = "TrainingReportModels";
            this.DetailReport1.DataSource = this.objectDataSource2;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";

            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel4,
            this.xrLabel31});
            resources.ApplyResources(this.Detail2, "Detail2");
            this.Detail2.Name = "Detail2";
            this.Detail2.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBand;
            // 
            // xrLabel4
            // 
            this.xrLabel4.CanGrow = false;
            resources.ApplyResources(this.xrLabel4, "xrLabel4");
            this.xrLabel4.Name = "xrLabel4";
            this.xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(8, 2, 2, 2, 96F);
            this.xrLabel4.StylePriority.UseFont = false;
            this.xrLabel4.WordWrap = false;
            // 
            // xrLabel31
            // 
            resources.ApplyResources(this.xrLabel31, "xrLabel31");
            this.xrLabel31.Multiline = true;
            this.xrLabel31.Name = "xrLabel31";
            this.xrLabel31.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel31.StylePriority.UseFont = false;
            // 
            // DetailReport2
            // 
            this.DetailReport2.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail5});
            this.DetailReport2.DataMember = "TrainingReportModels";
            this.DetailReport2.DataSource = this.objectDataSource2;
            this.DetailReport2.Level = 1;
            this.DetailReport2.Name = "DetailReport2";
            // 
            // Detail5
            // 
            this.Detail5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine3,
            this.xrTable2});
            resources.ApplyResources(this.Detail5, "Detail5");
            this.Detail5.Name = "Detail5";
            // 
            // xrLine3
            // 
            resources.ApplyResources(this.xrLine3, "xrLine3");
            this.xrLine3.LineWidth = 2;
            this.xrLine3.Name = "xrLine3";
            this.xrLine3.StylePriority.UseBorderColor = false;
            this.xrLine3.StylePriority.UseForeColor = false;
            // 
            // xrTable2
            // 
            resources.ApplyResources(this.xrTable2, "xrTable2");
            this.xrTable2.Name = "xrTable2";
            this.xrTable2.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrTable2.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow2});
            // 
            // xrTableRow2
            // 
            this.xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell4,
            this.xrTableCell5,
            this.xrTableCell6});
            resources.ApplyResources(this.xrTableRow2, "xrTableRow2");
            this.xrTableRow2.Name = "xrTableRow2";
            // 
            // xrTableCell4
            // 
            this.xrTableCell4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel1,
            this.xrLabel10});
            this.xrTableCell4.Multiline = true;
            this.xrTableCell4.Name = "xrTableCell4";
            resources.ApplyResources(this.xrTableCell4, "xrTableCell4");
            // 
            // xrLabel1
            // 
            this.xrLabel1.CanGrow = false;
            this.xrLabel1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn1]")});
            resources.ApplyResources(this.xrLabel1, "xrLabel1");
            this.xrLabel1.Name = "xrLabel1";
            this.xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1.StylePriority.UseFont = false;
            this.xrLabel1.StylePriority.UseTextAlignment = false;
            this.xrLabel1.WordWrap = false;
            // 
            // xrLabel10
            // 
            this.xrLabel10.CanGrow = false;
            this.xrLabel10.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn1]")});
            resources.ApplyResources(this.xrLabel10, "xrLabel10");
            this.xrLabel10.Name = "xrLabel10";
            this.xrLabel10.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel10.StylePriority.UseFont = false;
            this.xrLabel10.StylePriority.UseTextAlignment = false;
            this.xrLabel10.WordWrap = false;
            // 
            // xrTableCell5
            // 
            this.xrTableCell5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanel1von2,
            this.xrPanel3von6,
            this.xrPanel2von6,
            this.xrPanel1von6,
            this.xrPanel2von4,
            this.xrPanel1von4});
            this.xrTableCell5.Multiline = true;
            this.xrTableCell5.Name = "xrTableCell5";
            resources.ApplyResources(this.xrTableCell5, "xrTableCell5");
            // 
            // xrPanel1von2
            // 
            resources.ApplyResources(this.xrPanel1von2, "xrPanel1von2");
            this.xrPanel1von2.CanGrow = false;
            this.xrPanel1von2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel1von2Titel,
            this.xrLabel1von2Zeile2,
            this.xrLabel1von2Zeile1,
            this.xrLabel1von2Ende,
            this.xrLabel1von2Anfang});
            this.xrPanel1von2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 2")});
            this.xrPanel1von2.Name = "xrPanel1von2";
            this.xrPanel1von2.StylePriority.UseBackColor = false;
            // 
            // xrLabel1von2Titel
            // 
            this.xrLabel1von2Titel.CanGrow = false;
            this.xrLabel1von2Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn2]")});
            resources.ApplyResources(this.xrLabel1von2Titel, "xrLabel1von2Titel");
            this.xrLabel1von2Titel.Name = "xrLabel1von2Titel";
            this.xrLabel1von2Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von2Titel.StylePriority.UseFont = false;
            this.xrLabel1von2Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel1von2Titel.WordWrap = false;
            // 
            // xrLabel1von2Zeile2
            // 
            this.xrLabel1von2Zeile2.CanGrow = false;
            this.xrLabel1von2Zeile2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Spielfeld]")});
            resources.ApplyResources(this.xrLabel1von2Zeile2, "xrLabel1von2Zeile2");
            this.xrLabel1von2Zeile2.Name = "xrLabel1von2Zeile2";
            this.xrLabel1von2Zeile2.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von2Zeile2.StylePriority.UseFont = false;
            this.xrLabel1von2Zeile2.StylePriority.UseTextAlignment = false;
            this.xrLabel1von2Zeile2.WordWrap = false;
            // 
            // xrLabel1von2Zeile1
            // 
            this.xrLabel1von2Zeile1.CanGrow = false;
            this.xrLabel1von2Zeile1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Zeile1]")});
            resources.ApplyResources(this.xrLabel1von2Zeile1, "xrLabel1von2Zeile1");
            this.xrLabel1von2Zeile1.Name = "xrLabel1von2Zeile1";
            this.xrLabel1von2Zeile1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von2Zeile1.StylePriority.UseFont = false;
            this.xrLabel1von2Zeile1.StylePriority.UseTextAlignment = false;
            this.xrLabel1von2Zeile1.WordWrap = false;
            // 
            // xrLabel1von2Ende
            // 
            this.xrLabel1von2Ende.CanGrow = false;
            this.xrLabel1von2Ende.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Ende]")});
            resources.ApplyResources(this.xrLabel1von2Ende, "xrLabel1von2Ende");
            this.xrLabel1von2Ende.Name = "xrLabel1von2Ende";
            this.xrLabel1von2Ende.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von2Ende.StylePriority.UseFont = false;
            this.xrLabel1von2Ende.StylePriority.UseTextAlignment = false;
            this.xrLabel1von2Ende.WordWrap = false;
            // 
            // xrLabel1von2Anfang
            // 
            this.xrLabel1von2Anfang.CanGrow = false;
            this.xrLabel1von2Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Anfang]")});
            resources.ApplyResources(this.xrLabel1von2Anfang, "xrLabel1von2Anfang");
            this.xrLabel1von2Anfang.Name = "xrLabel1von2Anfang";
            this.xrLabel1von2Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von2Anfang.StylePriority.UseFont = false;
            this.xrLabel1von2Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel1von2Anfang.WordWrap = false;
            // 
            // xrPanel3von6
            // 
            resources.ApplyResources(this.xrPanel3von6, "xrPanel3von6");
            this.xrPanel3von6.CanGrow = false;
            this.xrPanel3von6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel3von6Titel,
            this.xrLabel3von6Anfang});
            this.xrPanel3von6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 3")});
            this.xrPanel3von6.Name = "xrPanel3von6";
            this.xrPanel3von6.StylePriority.UseBackColor = false;
            // 
            // xrLabel3von6Titel
            // 
            this.xrLabel3von6Titel.CanGrow = false;
            this.xrLabel3von6Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn3]")});
            resources.ApplyResources(this.xrLabel3von6Titel, "xrLabel3von6Titel");
            this.xrLabel3von6Titel.Name = "xrLabel3von6Titel";
            this.xrLabel3von6Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel3von6Titel.StylePriority.UseFont = false;
            this.xrLabel3von6Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel3von6Titel.WordWrap = false;
            // 
            // xrLabel3von6Anfang
            // 
            this.xrLabel3von6Anfang.CanGrow = false;
            this.xrLabel3von6Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col3Anfang]")});
            resources.ApplyResources(this.xrLabel3von6Anfang, "xrLabel3von6Anfang");
            this.xrLabel3von6Anfang.Name = "xrLabel3von6Anfang";
            this.xrLabel3von6Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel3von6Anfang.StylePriority.UseFont = false;
            this.xrLabel3von6Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel3von6Anfang.WordWrap = false;
            // 
            // xrPanel2von6
            // 
            resources.ApplyResources(this.xrPanel2von6, "xrPanel2von6");
            this.xrPanel2von6.CanGrow = false;
            this.xrPanel2von6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel2von6Titel,
            this.xrLabel2von6Anfang});
            this.xrPanel2von6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 2")});
            this.xrPanel2von6.Name = "xrPanel2von6";
            this.xrPanel2von6.StylePriority.UseBackColor = false;
            // 
            // xrLabel2von6Titel
            // 
            this.xrLabel2von6Titel.CanGrow = false;
            this.xrLabel2von6Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn2]")});
            resources.ApplyResources(this.xrLabel2von6Titel, "xrLabel2von6Titel");
            this.xrLabel2von6Titel.Name = "xrLabel2von6Titel";
            this.xrLabel2von6Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von6Titel.StylePriority.UseFont = false;
            this.xrLabel2von6Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel2von6Titel.WordWrap = false;
            // 
            // xrLabel2von6Anfang
            // 
            this.xrLabel2von6Anfang.CanGrow = false;
            this.xrLabel2von6Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Anfang]")});
            resources.ApplyResources(this.xrLabel2von6Anfang, "xrLabel2von6Anfang");
            this.xrLabel2von6Anfang.Name = "xrLabel2von6Anfang";
            this.xrLabel2von6Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von6Anfang.StylePriority.UseFont = false;
            this.xrLabel2von6Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel2von6Anfang.WordWrap = false;
            // 
            // xrPanel1von6
            // 
            resources.ApplyResources(this.xrPanel1von6, "xrPanel1von6");
            this.xrPanel1von6.CanGrow = false;
            this.xrPanel1von6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel1von6Titel,
            this.xrLabel1von6Anfang});
            this.xrPanel1von6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 1")});
            this.xrPanel1von6.Name = "xrPanel1von6";
            this.xrPanel1von6.StylePriority.UseBackColor = false;
            // 
            // xrLabel1von6Titel
            // 
            this.xrLabel1von6Titel.CanGrow = false;
            this.xrLabel1von6Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn2]")});
            resources.ApplyResources(this.xrLabel1von6Titel, "xrLabel1von6Titel");
            this.xrLabel1von6Titel.Name = "xrLabel1von6Titel";
            this.xrLabel1von6Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von6Titel.StylePriority.UseFont = false;
            this.xrLabel1von6Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel1von6Titel.WordWrap = false;
            // 
            // xrLabel1von6Anfang
            // 
            this.xrLabel1von6Anfang.CanGrow = false;
            this.xrLabel1von6Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Anfang]")});
            resources.ApplyResources(this.xrLabel1von6Anfang, "xrLabel1von6Anfang");
            this.xrLabel1von6Anfang.Name = "xrLabel1von6Anfang";
            this.xrLabel1von6Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von6Anfang.StylePriority.UseFont = false;
            this.xrLabel1von6Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel1von6Anfang.WordWrap = false;
            // 
            // xrPanel2von4
            // 
            resources.ApplyResources(this.xrPanel2von4, "xrPanel2von4");
            this.xrPanel2von4.CanGrow = false;
            this.xrPanel2von4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel2von4Ende,
            this.xrLabel2von4Zeile1,
            this.xrLabel2von4Titel,
            this.xrLabel2von4Anfang});
            this.xrPanel2von4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 2")});
            this.xrPanel2von4.Name = "xrPanel2von4";
            this.xrPanel2von4.StylePriority.UseBackColor = false;
            // 
            // xrLabel2von4Ende
            // 
            this.xrLabel2von4Ende.CanGrow = false;
            this.xrLabel2von4Ende.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Ende]")});
            resources.ApplyResources(this.xrLabel2von4Ende, "xrLabel2von4Ende");
            this.xrLabel2von4Ende.Name = "xrLabel2von4Ende";
            this.xrLabel2von4Ende.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von4Ende.StylePriority.UseFont = false;
            this.xrLabel2von4Ende.StylePriority.UseTextAlignment = false;
            this.xrLabel2von4Ende.WordWrap = false;
            // 
            // xrLabel2von4Zeile1
            // 
            this.xrLabel2von4Zeile1.CanGrow = false;
            this.xrLabel2von4Zeile1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Zeile1]")});
            resources.ApplyResources(this.xrLabel2von4Zeile1, "xrLabel2von4Zeile1");
            this.xrLabel2von4Zeile1.Name = "xrLabel2von4Zeile1";
            this.xrLabel2von4Zeile1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von4Zeile1.StylePriority.UseFont = false;
            this.xrLabel2von4Zeile1.StylePriority.UseTextAlignment = false;
            this.xrLabel2von4Zeile1.WordWrap = false;
            // 
            // xrLabel2von4Titel
            // 
            this.xrLabel2von4Titel.CanGrow = false;
            this.xrLabel2von4Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn2]")});
            resources.ApplyResources(this.xrLabel2von4Titel, "xrLabel2von4Titel");
            this.xrLabel2von4Titel.Name = "xrLabel2von4Titel";
            this.xrLabel2von4Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von4Titel.StylePriority.UseFont = false;
            this.xrLabel2von4Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel2von4Titel.WordWrap = false;
            // 
            // xrLabel2von4Anfang
            // 
            this.xrLabel2von4Anfang.CanGrow = false;
            this.xrLabel2von4Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Anfang]")});
            resources.ApplyResources(this.xrLabel2von4Anfang, "xrLabel2von4Anfang");
            this.xrLabel2von4Anfang.Name = "xrLabel2von4Anfang";
            this.xrLabel2von4Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von4Anfang.StylePriority.UseFont = false;
            this.xrLabel2von4Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel2von4Anfang.WordWrap = false;
            // 
            // xrPanel1von4
            // 
            resources.ApplyResources(this.xrPanel1von4, "xrPanel1von4");
            this.xrPanel1von4.CanGrow = false;
            this.xrPanel1von4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel1von4Ende,
            this.xrLabel1von4Zeile1,
            this.xrLabel1von4Titel,
            this.xrLabel1von4Anfang});
            this.xrPanel1von4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 1")});
            this.xrPanel1von4.Name = "xrPanel1von4";
            this.xrPanel1von4.StylePriority.UseBackColor = false;
            // 
            // xrLabel1von4Ende
            // 
            this.xrLabel1von4Ende.CanGrow = false;
            this.xrLabel1von4Ende.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Ende]")});
            resources.ApplyResources(this.xrLabel1von4Ende, "xrLabel1von4Ende");
            this.xrLabel1von4Ende.Name = "xrLabel1von4Ende";
            this.xrLabel1von4Ende.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von4Ende.StylePriority.UseFont = false;
            this.xrLabel1von4Ende.StylePriority.UseTextAlignment = false;
            this.xrLabel1von4Ende.WordWrap = false;
            // 
            // xrLabel1von4Zeile1
            // 
            this.xrLabel1von4Zeile1.CanGrow = false;
            this.xrLabel1von4Zeile1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Zeile1]")});
            resources.ApplyResources(this.xrLabel1von4Zeile1, "xrLabel1von4Zeile1");
            this.xrLabel1von4Zeile1.Name = "xrLabel1von4Zeile1";
            this.xrLabel1von4Zeile1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von4Zeile1.StylePriority.UseFont = false;
            this.xrLabel1von4Zeile1.StylePriority.UseTextAlignment = false;
            this.xrLabel1von4Zeile1.WordWrap = false;
            // 
            // xrLabel1von4Titel
            // 
            this.xrLabel1von4Titel.CanGrow = false;
            this.xrLabel1von4Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn2]")});
            resources.ApplyResources(this.xrLabel1von4Titel, "xrLabel1von4Titel");
            this.xrLabel1von4Titel.Name = "xrLabel1von4Titel";
            this.xrLabel1von4Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von4Titel.StylePriority.UseFont = false;
            this.xrLabel1von4Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel1von4Titel.WordWrap = false;
            // 
            // xrLabel1von4Anfang
            // 
            this.xrLabel1von4Anfang.CanGrow = false;
            this.xrLabel1von4Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Anfang]")});
            resources.ApplyResources(this.xrLabel1von4Anfang, "xrLabel1von4Anfang");
            this.xrLabel1von4Anfang.Name = "xrLabel1von4Anfang";
            this.xrLabel1von4Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel1von4Anfang.StylePriority.UseFont = false;
            this.xrLabel1von4Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel1von4Anfang.WordWrap = false;
            // 
            // xrTableCell6
            // 
            this.xrTableCell6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanel6von6,
            this.xrPanel5von6,
            this.xrPanel4von6,
            this.xrPanel2von2,
            this.xrPanel4von4,
            this.xrPanel3von4});
            this.xrTableCell6.Multiline = true;
            this.xrTableCell6.Name = "xrTableCell6";
            resources.ApplyResources(this.xrTableCell6, "xrTableCell6");
            // 
            // xrPanel6von6
            // 
            resources.ApplyResources(this.xrPanel6von6, "xrPanel6von6");
            this.xrPanel6von6.CanGrow = false;
            this.xrPanel6von6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel6von6Titel,
            this.xrLabel6von6Anfang});
            this.xrPanel6von6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 6")});
            this.xrPanel6von6.Name = "xrPanel6von6";
            this.xrPanel6von6.StylePriority.UseBackColor = false;
            // 
            // xrLabel6von6Titel
            // 
            this.xrLabel6von6Titel.CanGrow = false;
            this.xrLabel6von6Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn5]")});
            resources.ApplyResources(this.xrLabel6von6Titel, "xrLabel6von6Titel");
            this.xrLabel6von6Titel.Name = "xrLabel6von6Titel";
            this.xrLabel6von6Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel6von6Titel.StylePriority.UseFont = false;
            this.xrLabel6von6Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel6von6Titel.WordWrap = false;
            // 
            // xrLabel6von6Anfang
            // 
            this.xrLabel6von6Anfang.CanGrow = false;
            this.xrLabel6von6Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col5Anfang]")});
            resources.ApplyResources(this.xrLabel6von6Anfang, "xrLabel6von6Anfang");
            this.xrLabel6von6Anfang.Name = "xrLabel6von6Anfang";
            this.xrLabel6von6Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel6von6Anfang.StylePriority.UseFont = false;
            this.xrLabel6von6Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel6von6Anfang.WordWrap = false;
            // 
            // xrPanel5von6
            // 
            resources.ApplyResources(this.xrPanel5von6, "xrPanel5von6");
            this.xrPanel5von6.CanGrow = false;
            this.xrPanel5von6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel5von6Titel,
            this.xrLabel5von6Anfang});
            this.xrPanel5von6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 5")});
            this.xrPanel5von6.Name = "xrPanel5von6";
            this.xrPanel5von6.StylePriority.UseBackColor = false;
            // 
            // xrLabel5von6Titel
            // 
            this.xrLabel5von6Titel.CanGrow = false;
            this.xrLabel5von6Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn5]")});
            resources.ApplyResources(this.xrLabel5von6Titel, "xrLabel5von6Titel");
            this.xrLabel5von6Titel.Name = "xrLabel5von6Titel";
            this.xrLabel5von6Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel5von6Titel.StylePriority.UseFont = false;
            this.xrLabel5von6Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel5von6Titel.WordWrap = false;
            // 
            // xrLabel5von6Anfang
            // 
            this.xrLabel5von6Anfang.CanGrow = false;
            this.xrLabel5von6Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col5Anfang]")});
            resources.ApplyResources(this.xrLabel5von6Anfang, "xrLabel5von6Anfang");
            this.xrLabel5von6Anfang.Name = "xrLabel5von6Anfang";
            this.xrLabel5von6Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel5von6Anfang.StylePriority.UseFont = false;
            this.xrLabel5von6Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel5von6Anfang.WordWrap = false;
            // 
            // xrPanel4von6
            // 
            resources.ApplyResources(this.xrPanel4von6, "xrPanel4von6");
            this.xrPanel4von6.CanGrow = false;
            this.xrPanel4von6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel4von6Titel,
            this.xrLabel4von6Anfang});
            this.xrPanel4von6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 4")});
            this.xrPanel4von6.Name = "xrPanel4von6";
            this.xrPanel4von6.StylePriority.UseBackColor = false;
            // 
            // xrLabel4von6Titel
            // 
            this.xrLabel4von6Titel.CanGrow = false;
            this.xrLabel4von6Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn5]")});
            resources.ApplyResources(this.xrLabel4von6Titel, "xrLabel4von6Titel");
            this.xrLabel4von6Titel.Name = "xrLabel4von6Titel";
            this.xrLabel4von6Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel4von6Titel.StylePriority.UseFont = false;
            this.xrLabel4von6Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel4von6Titel.WordWrap = false;
            // 
            // xrLabel4von6Anfang
            // 
            this.xrLabel4von6Anfang.CanGrow = false;
            this.xrLabel4von6Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col5Anfang]")});
            resources.ApplyResources(this.xrLabel4von6Anfang, "xrLabel4von6Anfang");
            this.xrLabel4von6Anfang.Name = "xrLabel4von6Anfang";
            this.xrLabel4von6Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel4von6Anfang.StylePriority.UseFont = false;
            this.xrLabel4von6Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel4von6Anfang.WordWrap = false;
            // 
            // xrPanel2von2
            // 
            resources.ApplyResources(this.xrPanel2von2, "xrPanel2von2");
            this.xrPanel2von2.CanGrow = false;
            this.xrPanel2von2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel2von2Titel,
            this.xrLabel2von2Anfang,
            this.xrLabel2von2Ende,
            this.xrLabel2von2Zeile1,
            this.xrLabel2von2Zeile2});
            this.xrPanel2von2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 2")});
            this.xrPanel2von2.Name = "xrPanel2von2";
            this.xrPanel2von2.StylePriority.UseBackColor = false;
            // 
            // xrLabel2von2Titel
            // 
            this.xrLabel2von2Titel.CanGrow = false;
            this.xrLabel2von2Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn2]")});
            resources.ApplyResources(this.xrLabel2von2Titel, "xrLabel2von2Titel");
            this.xrLabel2von2Titel.Name = "xrLabel2von2Titel";
            this.xrLabel2von2Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von2Titel.StylePriority.UseFont = false;
            this.xrLabel2von2Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel2von2Titel.WordWrap = false;
            // 
            // xrLabel2von2Anfang
            // 
            this.xrLabel2von2Anfang.CanGrow = false;
            this.xrLabel2von2Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Anfang]")});
            resources.ApplyResources(this.xrLabel2von2Anfang, "xrLabel2von2Anfang");
            this.xrLabel2von2Anfang.Name = "xrLabel2von2Anfang";
            this.xrLabel2von2Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von2Anfang.StylePriority.UseFont = false;
            this.xrLabel2von2Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel2von2Anfang.WordWrap = false;
            // 
            // xrLabel2von2Ende
            // 
            this.xrLabel2von2Ende.CanGrow = false;
            this.xrLabel2von2Ende.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Ende]")});
            resources.ApplyResources(this.xrLabel2von2Ende, "xrLabel2von2Ende");
            this.xrLabel2von2Ende.Name = "xrLabel2von2Ende";
            this.xrLabel2von2Ende.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von2Ende.StylePriority.UseFont = false;
            this.xrLabel2von2Ende.StylePriority.UseTextAlignment = false;
            this.xrLabel2von2Ende.WordWrap = false;
            // 
            // xrLabel2von2Zeile1
            // 
            this.xrLabel2von2Zeile1.CanGrow = false;
            this.xrLabel2von2Zeile1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Zeile1]")});
            resources.ApplyResources(this.xrLabel2von2Zeile1, "xrLabel2von2Zeile1");
            this.xrLabel2von2Zeile1.Name = "xrLabel2von2Zeile1";
            this.xrLabel2von2Zeile1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von2Zeile1.StylePriority.UseFont = false;
            this.xrLabel2von2Zeile1.StylePriority.UseTextAlignment = false;
            this.xrLabel2von2Zeile1.WordWrap = false;
            // 
            // xrLabel2von2Zeile2
            // 
            this.xrLabel2von2Zeile2.CanGrow = false;
            this.xrLabel2von2Zeile2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Spielfeld]")});
            resources.ApplyResources(this.xrLabel2von2Zeile2, "xrLabel2von2Zeile2");
            this.xrLabel2von2Zeile2.Name = "xrLabel2von2Zeile2";
            this.xrLabel2von2Zeile2.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel2von2Zeile2.StylePriority.UseFont = false;
            this.xrLabel2von2Zeile2.StylePriority.UseTextAlignment = false;
            this.xrLabel2von2Zeile2.WordWrap = false;
            // 
            // xrPanel4von4
            // 
            resources.ApplyResources(this.xrPanel4von4, "xrPanel4von4");
            this.xrPanel4von4.CanGrow = false;
            this.xrPanel4von4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel4von4Ende,
            this.xrLabel4von4Zeile1,
            this.xrLabel4von4Titel,
            this.xrLabel4von4Anfang});
            this.xrPanel4von4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 4")});
            this.xrPanel4von4.Name = "xrPanel4von4";
            this.xrPanel4von4.StylePriority.UseBackColor = false;
            // 
            // xrLabel4von4Ende
            // 
            this.xrLabel4von4Ende.CanGrow = false;
            this.xrLabel4von4Ende.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Ende]")});
            resources.ApplyResources(this.xrLabel4von4Ende, "xrLabel4von4Ende");
            this.xrLabel4von4Ende.Name = "xrLabel4von4Ende";
            this.xrLabel4von4Ende.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel4von4Ende.StylePriority.UseFont = false;
            this.xrLabel4von4Ende.StylePriority.UseTextAlignment = false;
            this.xrLabel4von4Ende.WordWrap = false;
            // 
            // xrLabel4von4Zeile1
            // 
            this.xrLabel4von4Zeile1.CanGrow = false;
            this.xrLabel4von4Zeile1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Zeile1]")});
            resources.ApplyResources(this.xrLabel4von4Zeile1, "xrLabel4von4Zeile1");
            this.xrLabel4von4Zeile1.Name = "xrLabel4von4Zeile1";
            this.xrLabel4von4Zeile1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel4von4Zeile1.StylePriority.UseFont = false;
            this.xrLabel4von4Zeile1.StylePriority.UseTextAlignment = false;
            this.xrLabel4von4Zeile1.WordWrap = false;
            // 
            // xrLabel4von4Titel
            // 
            this.xrLabel4von4Titel.CanGrow = false;
            this.xrLabel4von4Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn5]")});
            resources.ApplyResources(this.xrLabel4von4Titel, "xrLabel4von4Titel");
            this.xrLabel4von4Titel.Name = "xrLabel4von4Titel";
            this.xrLabel4von4Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel4von4Titel.StylePriority.UseFont = false;
            this.xrLabel4von4Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel4von4Titel.WordWrap = false;
            // 
            // xrLabel4von4Anfang
            // 
            this.xrLabel4von4Anfang.CanGrow = false;
            this.xrLabel4von4Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col5Anfang]")});
            resources.ApplyResources(this.xrLabel4von4Anfang, "xrLabel4von4Anfang");
            this.xrLabel4von4Anfang.Name = "xrLabel4von4Anfang";
            this.xrLabel4von4Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel4von4Anfang.StylePriority.UseFont = false;
            this.xrLabel4von4Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel4von4Anfang.WordWrap = false;
            // 
            // xrPanel3von4
            // 
            resources.ApplyResources(this.xrPanel3von4, "xrPanel3von4");
            this.xrPanel3von4.CanGrow = false;
            this.xrPanel3von4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel3von4Ende,
            this.xrLabel3von4Zeile1,
            this.xrLabel3von4Titel,
            this.xrLabel3von4Anfang});
            this.xrPanel3von4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[CountDetailReports] >= 3")});
            this.xrPanel3von4.Name = "xrPanel3von4";
            this.xrPanel3von4.StylePriority.UseBackColor = false;
            // 
            // xrLabel3von4Ende
            // 
            this.xrLabel3von4Ende.CanGrow = false;
            this.xrLabel3von4Ende.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Ende]")});
            resources.ApplyResources(this.xrLabel3von4Ende, "xrLabel3von4Ende");
            this.xrLabel3von4Ende.Name = "xrLabel3von4Ende";
            this.xrLabel3von4Ende.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel3von4Ende.StylePriority.UseFont = false;
            this.xrLabel3von4Ende.StylePriority.UseTextAlignment = false;
            this.xrLabel3von4Ende.WordWrap = false;
            // 
            // xrLabel3von4Zeile1
            // 
            this.xrLabel3von4Zeile1.CanGrow = false;
            this.xrLabel3von4Zeile1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col2Zeile1]")});
            resources.ApplyResources(this.xrLabel3von4Zeile1, "xrLabel3von4Zeile1");
            this.xrLabel3von4Zeile1.Name = "xrLabel3von4Zeile1";
            this.xrLabel3von4Zeile1.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel3von4Zeile1.StylePriority.UseFont = false;
            this.xrLabel3von4Zeile1.StylePriority.UseTextAlignment = false;
            this.xrLabel3von4Zeile1.WordWrap = false;
            // 
            // xrLabel3von4Titel
            // 
            this.xrLabel3von4Titel.CanGrow = false;
            this.xrLabel3von4Titel.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TitleColumn3]")});
            resources.ApplyResources(this.xrLabel3von4Titel, "xrLabel3von4Titel");
            this.xrLabel3von4Titel.Name = "xrLabel3von4Titel";
            this.xrLabel3von4Titel.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel3von4Titel.StylePriority.UseFont = false;
            this.xrLabel3von4Titel.StylePriority.UseTextAlignment = false;
            this.xrLabel3von4Titel.WordWrap = false;
            // 
            // xrLabel3von4Anfang
            // 
            this.xrLabel3von4Anfang.CanGrow = false;
            this.xrLabel3von4Anfang.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Col3Anfang]")});
            resources.ApplyResources(this.xrLabel3von4Anfang, "xrLabel3von4Anfang");
            this.xrLabel3von4Anfang.Name = "xrLabel3von4Anfang";
            this.xrLabel3von4Anfang.Padding = new DevExpress.XtraPrinting.PaddingInfo(12, 2, 2, 2, 96F);
            this.xrLabel3von4Anfang.StylePriority.UseFont = false;
            this.xrLabel3von4Anfang.StylePriority.UseTextAlignment = false;
            this.xrLabel3von4Anfang.WordWrap = false;
            // 
            // objectDataSource2
            // 
            this.objectDataSource2.Constructor = new DevExpress.DataAccess.ObjectBinding.ObjectConstructorInfo();
            this.objectDataSource2.DataSource = typeof(ObraNex.MAT.Reports.ReportModels.TrainingReportModel);
            this.objectDataSource2.Name = "objectDataSource2";
            // 
            // TerminListeReportOhneDetails
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TopMargin,
            this.BottomMargin,
            this.UEberschrift,
            this.DetailReport1});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource1,
            this.objectDataSource2});
            this.DataSource = this.objectDataSource2;
            resources.ApplyResources(this, "$this");
            this.Version = "21.1";

            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTable2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }



        #endregion

    }
}
