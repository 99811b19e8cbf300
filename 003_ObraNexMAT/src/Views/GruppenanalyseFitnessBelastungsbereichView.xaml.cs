/*
 * Hosts a DevExpress chart in a user control, and while the chart draws series points it hides
 * point labels whose text starts with "TP".
 */
using System.Windows.Controls;
using DevExpress.Xpf.Charts;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for GruppenanalyseFitnessBelastungsbereichView.xaml
    /// </summary>
    internal partial class GruppenanalyseFitnessBelastungsbereichView : UserControl
    {
        public GruppenanalyseFitnessBelastungsbereichView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for each series point as it is drawn and edits the label texts in place, so an
        /// entry set to an empty string shows no label for that point.
        /// </summary>
        private void ChartControl_OnCustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            // Points without label texts arrive with null here, and returning early avoids
            // indexing a null array.
            if (e.LabelsTexts == null)
                return;

            // At most one label per point is cleared, the first when it starts with "TP",
            // otherwise the second.
            if (e.LabelsTexts.Length > 0 && e.LabelsTexts[0].StartsWith("TP"))
            {
                // Don't show label for training plans
                e.LabelsTexts[0] = string.Empty;
            }
            else if (e.LabelsTexts.Length > 2 && e.LabelsTexts[1].StartsWith("TP"))
            {
                // Don't show label for training plans
                e.LabelsTexts[1] = string.Empty;
            }
        }
    }
}
