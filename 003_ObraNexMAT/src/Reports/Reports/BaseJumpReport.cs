/*
 * Lays out the whole report through the ReportLayout helpers. It builds one detail band holding
 * the person table and two result tables, then three list sub-reports, and passes all four bands
 * to Build in that order.
 */
using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Printable base jump test report bound to a BaseJumpReportModel array: person data, the
    /// elasto, stato and one-legged results against the previous test and target, and the lists
    /// behind the development profile and force distribution charts.
    /// </summary>
    public class BaseJumpReport : XtraReport
    {
        private DetailBand Detail;
        private DetailReportBand DetailReportEntwicklungsprofil;
        private DetailReportBand DetailReportKraftverteilungElasto;
        private DetailReportBand DetailReportKraftverteilungStato;

        public BaseJumpReport()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Detail = ReportLayout.Detail("Detail", PageBreak.None,
                PersonTable(),
                Table("xrTableErgebnisse",
                    Rows(new[] { "ElastoLeistung", "ElastoHoehe", "StatoLeistung", "StatoHoehe", "RechtsLeistung", "RechtsHoehe", "LinksLeistung", "LinksHoehe" }, "Test", "Vortest", "Differenz", "Zielwert"),
                    Row("DefizitTest", "DefizitVortest", "DefizitZielwert")),
                Table("xrTableVergleich",
                    Rows(new[] { "ElastoWeg", "StatoWeg", "RechtsWeg", "LinksWeg", "DifferenzLeistung", "DifferenzHoehe", "Prestretch" }, "Test", "Vortest")));
            DetailReportEntwicklungsprofil = List("DetailReportEntwicklungsprofil", "Entwicklungsprofil", 0, "Type", "Date", "Value");
            DetailReportKraftverteilungElasto = List("DetailReportKraftverteilungElasto", "KraftverteilungElasto", 1, "Row", "Label", "Value");
            DetailReportKraftverteilungStato = List("DetailReportKraftverteilungStato", "KraftverteilungStato", 2, "Row", "Label", "Value");
            Build(this, Detail, DetailReportEntwicklungsprofil, DetailReportKraftverteilungElasto, DetailReportKraftverteilungStato);
        }
    }
}
