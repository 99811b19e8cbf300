using System.Linq;
using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Printable isometric test report, alone or combined with the loaded jump test, bound to an
    /// IsoTestReportModel array: person data, maximal and relative force per position, side
    /// difference and deficit, the loaded jump pages Seite2 to Seite6 and the lists behind the
    /// development profile charts. The iso parts and the jump pages hide as the model says.
    /// </summary>
    public class IsoTestReport : XtraReport
    {
        private DetailBand Detail;
        private DetailReportBand DetailReportMaximalkraft;
        private DetailReportBand DetailReportExplosivkraft;

        public IsoTestReport()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var positionen = new[] { "Beidbeinig70", "Beidbeinig100", "EinbeinigLinks", "EinbeinigRechts" };
            Detail = ReportLayout.Detail("Detail", PageBreak.None,
                PersonTable(),
                Visible(Table("xrTableIso",
                    Rows(positionen.Select(x => x + "Kraft").Concat(positionen.Select(x => x + "Relativ")).ToArray(), "Test", "Vortest", "Differenz", "Zielwert"),
                    Row("WinkelLinks", "WinkelRechts"),
                    Rows(new[] { "Seitendifferenz", "Defizit" }, "Test", "Vortest")), "Not [HideIsoTestParts]"),
                Visible(Table("xrTableExplosiv", Row("ExplosivElastoAbfall", "ExplosivStatoAbfall")), "Not [HideLoadedJumpParts]"));
            DetailReportMaximalkraft = Visible(List("DetailReportMaximalkraft", "EntwicklungsprofilIsometrischeMaximalkraft", 0, "Type", "Date", "Value"), "Not [HideIsoTestParts]");
            DetailReportExplosivkraft = Visible(List("DetailReportExplosivkraft", "EntwicklungsprofilExplosivkraft", 1, "Type", "Date", "Value"), "Not [HideLoadedJumpParts]");
            Build(this, new Band[] { Detail, DetailReportMaximalkraft, DetailReportExplosivkraft }.Concat(new[] { "Seite2", "Seite4", "Seite5", "Seite6" }.Select(Seite)).ToArray());
        }

        /// <summary>One page per IsoReportLoadedJumpSeiteModel: elasto and stato results per load, and the list behind its chart.</summary>
        private static Band Seite(string seite, int index)
        {
            var lasten = new[] { "0", "20", "40", "60", "80", "100" };
            return Visible(List("DetailReport" + seite, null, 2 + index,
                ReportLayout.Detail("Detail" + seite, PageBreak.BeforeBand,
                    Table("xrTable" + seite,
                        Rows(lasten.Select(x => seite + ".Elasto" + x).ToArray(), "LeistungTest", "LeistungVortest", "LeistungDifferenz", "LeistungZielwert", "HoeheTest", "HoeheVortest", "HoeheDifferenz", "ExzentrischTest", "ExzentrischVortest"),
                        Rows(lasten.Select(x => seite + ".Stato" + x).ToArray(), "LeistungTest", "LeistungVortest", "LeistungDifferenz", "LeistungZielwert", "HoeheTest", "HoeheVortest", "HoeheDifferenz"))),
                List("DetailReport" + seite + "Last", seite + ".ExplosivkraftProLast", 0, "Row", "Label", "Value")), "Not [HideLoadedJumpParts]");
        }
    }
}
