/*
 * Builds all bands through ReportLayout: one detail band with the header and training tables, then
 * three list bands, all handed to Build, which places the logo and page margins before them.
 */
using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Printable loaded jump test report bound to a LoadedJumpReportModel array (after
    /// updateReportData): header, one result row per load, the training capacity and
    /// recommendation, and the development profile behind the charts.
    /// </summary>
    public class LoadedJumpReport : XtraReport
    {
        private DetailBand Detail;
        private DetailReportBand DetailReportJumpResults;
        private DetailReportBand DetailReportEntwicklungsprofil;
        private DetailReportBand DetailReportDiagrammdaten;

        public LoadedJumpReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list levels 0, 1 and 2 set the order in which the three lists print after the detail
        /// band.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = ReportLayout.Detail("Detail", PageBreak.None,
                Table("xrTableHeader",
                    Row("Header.Title"),
                    Row("Header.PersonName", "Header.TestDate", "Header.Weight", "Header.Comment"),
                    Row("Header.PreTest", "Header.PreTestWeight", "Header.PreTestComment")),
                Table("xrTableTraining",
                    Row("TrainingskapazitaetHeader"),
                    Row("TrainingskapazitaetText"),
                    Row("Trainingsempfehlung")));
            DetailReportJumpResults = List("DetailReportJumpResults", "JumpResultList", 0,
                "ElastoStato", "LoadPercent", "P_1_3Athlet", "P1_3_Referece", "P1_3_ZielWert", "PPosAthlet", "PPosReference", "PPosZielWert", "SmaxAthlet", "SmaxReference", "SmaxZielWert");
            DetailReportEntwicklungsprofil = List("DetailReportEntwicklungsprofil", "EntwicklungProfilList", 1, "TestDate", "Elasto100", "ElastoLoad", "Stato100", "StatoLoad");
            DetailReportDiagrammdaten = List("DetailReportDiagrammdaten", "Diagrammdaten", 2, "Type", "Date", "Value");
            Build(this, Detail, DetailReportJumpResults, DetailReportEntwicklungsprofil, DetailReportDiagrammdaten);
        }
    }
}
