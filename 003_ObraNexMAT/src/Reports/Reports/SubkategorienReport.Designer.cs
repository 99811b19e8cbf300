using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    public partial class SubkategorienReport
    {
        private DetailBand Detail;
        /// <summary>One row per category of Groups, its sub-areas nested below; coloured by RowBeforePrint.</summary>
        private DetailReportBand DetailReport;
        /// <summary>One row per category of Übungen, its exercise templates nested below; coloured by RowBeforePrint2.</summary>
        private DetailReportBand DetailReport2;
        private DetailReportBand DetailReportSumme;

        private void InitializeComponent()
        {
            Detail = ReportLayout.Detail("Detail", PageBreak.None, Label("Name"), Label("Datum"));
            DetailReport = Kategorien("DetailReport", "Groups", 0, RowBeforePrint);
            DetailReport2 = Kategorien("DetailReport2", "Übungen", 2, RowBeforePrint2);
            DetailReportSumme = List("DetailReportSumme", null, 1, ReportLayout.Detail("DetailSumme", PageBreak.None, Label("SummeÜbungen"), Label("SummeWerteinheit")));
            Build(this, Detail, DetailReport, DetailReportSumme, DetailReport2);
        }

        private static DetailReportBand Kategorien(string name, string dataMember, int level, System.Drawing.Printing.PrintEventHandler colour)
        {
            var kategorie = Label("Kategorie");
            var zeile = new[] { Label("Belastungsbereich"), Label("Übungen"), Label("Werteinheit"), Label("Spalte1Name"), Label("Spalte1Wert"), Label("Spalte2Name"), Label("Spalte2Wert") };
            kategorie.BeforePrint += colour;
            foreach (var label in zeile)
                label.BeforePrint += colour;
            return List(name, dataMember, level,
                ReportLayout.Detail(name + "Detail", PageBreak.None, kategorie),
                List(name + "Lines", dataMember + ".Lines", 0, ReportLayout.Detail(name + "LinesDetail", PageBreak.None, zeile)));
        }
    }
}
