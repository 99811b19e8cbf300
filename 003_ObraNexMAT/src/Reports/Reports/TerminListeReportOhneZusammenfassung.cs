/*
 * Builds the exercise, session and week lists from the innermost out, because each outer band
 * takes the inner one as a child; Build then adds the margins and an empty collapsed header band.
 */
using DevExpress.XtraReports.UI;
using static ObraNex.MAT.Reports.Reports.ReportLayout;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Printable appointment list without the day overview, bound to a TrainingReportModel array:
    /// per week the header, then each training session with its exercises.
    /// </summary>
    public class TerminListeReportOhneZusammenfassung : XtraReport
    {
        private DetailReportBand DetailReport1;
        private DetailReportBand DetailReport4;
        private DetailReportBand DetailReport5;

        public TerminListeReportOhneZusammenfassung()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            DetailReport5 = List("DetailReport5", "WeekList.TrainingEinheitList.UebungsList", 0,
                Detail("Detail7", PageBreak.None, Picture("Picture1"), Label("Name"), Label("Details"), Label("Description1"), Label("ExtraText"), Label("Pausen")));
            DetailReport4 = List("DetailReport4", "WeekList.TrainingEinheitList", 0,
                Detail("Detail6", PageBreak.None, Label("TeName"), Label("TeDescription"), Panel(Label("Name"), Label("Datum"), Label("Time"), Label("Werteinheiten"))),
                DetailReport5);
            DetailReport1 = List("DetailReport1", "WeekList", 0,
                Detail("Detail2", PageBreak.BeforeBand, Label("Name"), Label("Datum")),
                DetailReport4);
            Build(this, new DetailBand { Name = "UEberschrift", Expanded = false }, DetailReport1);
        }
    }
}
