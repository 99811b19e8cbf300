using DevExpress.XtraReports.UI;
using System.Drawing;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Report about the subcategories, each row coloured like the entry it shows
    /// </summary>
    public partial class SubkategorienReport : XtraReport
    {
        public SubkategorienReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Colours the label from the row that is current in DetailReport, so attach this handler
        /// only to labels in that band. Labels in DetailReport2 need RowBeforePrint2. If the sender
        /// is not an XRLabel, or the row is not a SubkategorienReportLine, the back colour is left
        /// unchanged.
        /// </summary>
        private void RowBeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Make sure, we are really dealing with a Label
            if (sender is XRLabel rl)
            {
                // Find out which Row is being printed
                if (DetailReport.GetCurrentRow() is ReportModels.SubkategorienReportLine activityListEntry)
                {
                    // Set the BackgroundColor
                    rl.BackColor = activityListEntry.Color;
                }
            }
        }

        /// <summary>
        /// Sets the rowcolor of the row, so it suits the kinds of activity
        /// </summary>
        /// <param name="sender">The XRLabel containing the activity</param>
        /// <param name="e">Not needed, but necessary for the interface</param>
        private void RowBeforePrint2(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Make sure, we are really dealing with a Label
            if (sender is XRLabel rl)
            {
                // Find out which Row is being printed
                if (DetailReport2.GetCurrentRow() is ReportModels.SubkategorienReportLine activityListEntry)
                {
                    // Set the BackgroundColor
                    rl.BackColor = activityListEntry.Color;
                }
            }
        }
    }
}
