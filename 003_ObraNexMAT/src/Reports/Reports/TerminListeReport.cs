/*
 * Nests lists under WeekList: day rows, whose slot panels share two cells and each show by its own
 * flag, then sessions, printed only when ShowDetails holds.
 */
using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Printable appointment list with details, bound to a TrainingReportModel array: per week the
    /// day overview (up to six appointment slots a day, laid out in two, four or six columns as the
    /// day's ShowTermin flags say), then each training session with its exercises.
    /// </summary>
    public partial class TerminListeReport
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(components) { Name = "objectDataSource1", Constructor = new DevExpress.DataAccess.ObjectBinding.ObjectConstructorInfo(), DataSource = typeof(System.Collections.Generic.List<ReportModels.TrainingReportModel>) };
            objectDataSource2 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(components) { Name = "objectDataSource2", Constructor = new DevExpress.DataAccess.ObjectBinding.ObjectConstructorInfo(), DataSource = typeof(ReportModels.TrainingReportModel) };

            xrPictureBox3 = Picture("HeaderLogo");
            TopMargin = new TopMarginBand { Name = "TopMargin" };
            TopMargin.Controls.Add(xrPictureBox3);
            xrLabel2 = Label("LicenseStatus");
            xrPictureBox4 = Picture("FooterLogo");
            pageInfo2 = new XRPageInfo { Name = "pageInfo2" };
            BottomMargin = new BottomMarginBand { Name = "BottomMargin" };
            BottomMargin.Controls.AddRange(new XRControl[] { xrLabel2, xrPictureBox4, pageInfo2 });
            UEberschrift = new DetailBand { Name = "UEberschrift", Expanded = false };

            // Week header
            xrLabel4 = Label("Name");
            xrLabel31 = Label("Datum");
            Detail2 = Detail("Detail2", PageBreak.BeforeBand, xrLabel4, xrLabel31);

            // Day overview: day name and description, then the appointment slots
            xrLabel1 = Label("DayName");
            xrLabel10 = Label("DayDesription");
            (xrLabel1von2Titel, xrLabel1von2Anfang, xrLabel1von2Ende, xrLabel1von2Zeile1, xrLabel1von2Zeile2) = (Label("Termin1Header"), Label("Termin1Anfang"), Label("Termin1Ende"), Label("Termin1Zeile1"), Label("Termin1Zeile2"));
            (xrLabel2von2Titel, xrLabel2von2Anfang, xrLabel2von2Ende, xrLabel2von2Zeile1, xrLabel2von2Zeile2) = (Label("Termin2Header"), Label("Termin2Anfang"), Label("Termin2Ende"), Label("Termin2Zeile1"), Label("Termin2Zeile2"));
            (xrLabel1von4Titel, xrLabel1von4Anfang, xrLabel1von4Ende, xrLabel1von4Zeile1) = (Label("Termin1Header"), Label("Termin1Anfang"), Label("Termin1Ende"), Label("Termin1Zeile1"));
            (xrLabel2von4Titel, xrLabel2von4Anfang, xrLabel2von4Ende, xrLabel2von4Zeile1) = (Label("Termin2Header"), Label("Termin2Anfang"), Label("Termin2Ende"), Label("Termin2Zeile1"));
            (xrLabel3von4Titel, xrLabel3von4Anfang, xrLabel3von4Ende, xrLabel3von4Zeile1) = (Label("Termin3Header"), Label("Termin3Anfang"), Label("Termin3Ende"), Label("Termin3Zeile1"));
            (xrLabel4von4Titel, xrLabel4von4Anfang, xrLabel4von4Ende, xrLabel4von4Zeile1) = (Label("Termin4Header"), Label("Termin4Anfang"), Label("Termin4Ende"), Label("Termin4Zeile1"));
            (xrLabel1von6Titel, xrLabel1von6Anfang) = (Label("Termin1Header"), Label("Termin1Anfang"));
            (xrLabel2von6Titel, xrLabel2von6Anfang) = (Label("Termin2Header"), Label("Termin2Anfang"));
            (xrLabel3von6Titel, xrLabel3von6Anfang) = (Label("Termin3Header"), Label("Termin3Anfang"));
            (xrLabel4von6Titel, xrLabel4von6Anfang) = (Label("Termin4Header"), Label("Termin4Anfang"));
            (xrLabel5von6Titel, xrLabel5von6Anfang) = (Label("Termin5Header"), Label("Termin5Anfang"));
            (xrLabel6von6Titel, xrLabel6von6Anfang) = (Label("Termin6Header"), Label("Termin6Anfang"));
            xrPanel1von2 = Visible(Panel(xrLabel1von2Titel, xrLabel1von2Anfang, xrLabel1von2Ende, xrLabel1von2Zeile1, xrLabel1von2Zeile2), "[ShowTermin1von2]");
            xrPanel2von2 = Visible(Panel(xrLabel2von2Titel, xrLabel2von2Anfang, xrLabel2von2Ende, xrLabel2von2Zeile1, xrLabel2von2Zeile2), "[ShowTermin2von2]");
            xrPanel1von4 = Visible(Panel(xrLabel1von4Titel, xrLabel1von4Anfang, xrLabel1von4Ende, xrLabel1von4Zeile1), "[ShowTermin1von4]");
            xrPanel2von4 = Visible(Panel(xrLabel2von4Titel, xrLabel2von4Anfang, xrLabel2von4Ende, xrLabel2von4Zeile1), "[ShowTermin2von4]");
            xrPanel3von4 = Visible(Panel(xrLabel3von4Titel, xrLabel3von4Anfang, xrLabel3von4Ende, xrLabel3von4Zeile1), "[ShowTermin3von4]");
            xrPanel4von4 = Visible(Panel(xrLabel4von4Titel, xrLabel4von4Anfang, xrLabel4von4Ende, xrLabel4von4Zeile1), "[ShowTermin4von4]");
            xrPanel1von6 = Visible(Panel(xrLabel1von6Titel, xrLabel1von6Anfang), "[ShowTermin1von6]");
            xrPanel2von6 = Visible(Panel(xrLabel2von6Titel, xrLabel2von6Anfang), "[ShowTermin2von6]");
            xrPanel3von6 = Visible(Panel(xrLabel3von6Titel, xrLabel3von6Anfang), "[ShowTermin3von6]");
            xrPanel4von6 = Visible(Panel(xrLabel4von6Titel, xrLabel4von6Anfang), "[ShowTermin4von6]");
            xrPanel5von6 = Visible(Panel(xrLabel5von6Titel, xrLabel5von6Anfang), "[ShowTermin5von6]");
            xrPanel6von6 = Visible(Panel(xrLabel6von6Titel, xrLabel6von6Anfang), "[ShowTermin6von6]");
            xrTableCell4 = new XRTableCell { Name = "xrTableCell4" };
            xrTableCell4.Controls.AddRange(new XRControl[] { xrLabel1, xrLabel10 });
            xrTableCell5 = new XRTableCell { Name = "xrTableCell5" };
            xrTableCell5.Controls.AddRange(new XRControl[] { xrPanel1von2, xrPanel3von6, xrPanel2von6, xrPanel1von6, xrPanel2von4, xrPanel1von4 });
            xrTableCell6 = new XRTableCell { Name = "xrTableCell6" };
            xrTableCell6.Controls.AddRange(new XRControl[] { xrPanel6von6, xrPanel5von6, xrPanel4von6, xrPanel2von2, xrPanel4von4, xrPanel3von4 });
            xrTableRow2 = new XRTableRow { Name = "xrTableRow2" };
            xrTableRow2.Cells.AddRange(new[] { xrTableCell4, xrTableCell5, xrTableCell6 });
            xrTable2 = new XRTable { Name = "xrTable2" };
            xrTable2.Rows.Add(xrTableRow2);
            xrLine3 = new XRLine { Name = "xrLine3", LineWidth = 2 };
            Detail5 = Detail("Detail5", PageBreak.None, xrLine3, xrTable2);
            DetailReport2 = List("DetailReport2", "WeekList.DayList", 0, Detail5);

            // Training sessions of the week, each with its exercises
            xrLabel7 = Label("TeName");
            xrLabel9 = Label("TeDescription");
            (xrLabel11, xrLabel16, xrLabel17, xrLabel18) = (Label("Name"), Label("Datum"), Label("Time"), Label("Werteinheiten"));
            xrPanel2 = Panel(xrLabel11, xrLabel16, xrLabel17, xrLabel18);
            Detail6 = Detail("Detail6", PageBreak.None, xrLabel7, xrLabel9, xrPanel2);
            xrPictureBox2 = Picture("Picture1");
            (xrLabel3, xrLabel13, xrLabel14, xrLabel23, xrLabel6) = (Label("Name"), Label("Details"), Label("Description1"), Label("ExtraText"), Label("Pausen"));
            xrLine1 = new XRLine { Name = "xrLine1" };
            Detail7 = Detail("Detail7", PageBreak.None, xrPictureBox2, xrLabel3, xrLabel13, xrLine1, xrLabel14, xrLabel23, xrLabel6);
            DetailReport5 = List("DetailReport5", "WeekList.TrainingEinheitList.UebungsList", 0, Detail7);
            DetailReport4 = Visible(List("DetailReport4", "WeekList.TrainingEinheitList", 1, Detail6, DetailReport5), "[ShowDetails]");

            DetailReport1 = List("DetailReport1", "WeekList", 0, Detail2, DetailReport2, DetailReport4);

            Bands.AddRange(new Band[] { TopMargin, BottomMargin, UEberschrift, DetailReport1 });
            ComponentStorage.AddRange(new System.ComponentModel.IComponent[] { objectDataSource1, objectDataSource2 });
            DataSource = objectDataSource2;
            Version = "21.1";
        }
    }
}
