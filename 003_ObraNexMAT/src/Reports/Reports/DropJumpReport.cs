using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Printable drop jump (reactive jump) test report bound to a DropJumpReportModel array: person
    /// data, index, height and contact time per drop height against the previous test, the
    /// targets, and the lists behind the index and development profile charts.
    /// </summary>
    public class DropJumpReport : XtraReport
    {
        private DetailBand Detail;
        private DetailReportBand DetailReportIndex1;
        private DetailReportBand DetailReportIndex2;
        private DetailReportBand DetailReportEntwicklungsprofil;

        public DropJumpReport()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Detail = ReportLayout.Detail("Detail", PageBreak.None,
                PersonTable(),
                Table("xrTableErgebnisse",
                    Rows(new[] { "Index1Test", "Index1Vortest", "HoeheTest", "HoeheVortest", "ZeitTest", "ZeitVortest", "Index2Test", "Index2Vortest" }, "20", "40", "60", "Max"),
                    Rows(new[] { "Index1Differenz", "Index2Differenz" }, "20", "40", "60"),
                    Row("Index1Ziel", "HoeheZiel", "ZeitZiel", "Index2Ziel")));
            DetailReportIndex1 = List("DetailReportIndex1", "Index1Diagramm", 0, "Row", "Label", "Value");
            DetailReportIndex2 = List("DetailReportIndex2", "Index2Diagramm", 1, "Row", "Label", "Value");
            DetailReportEntwicklungsprofil = List("DetailReportEntwicklungsprofil", "Entwicklungsprofil", 2, "Type", "Date", "Value");
            Build(this, Detail, DetailReportIndex1, DetailReportIndex2, DetailReportEntwicklungsprofil);
        }
    }
}
