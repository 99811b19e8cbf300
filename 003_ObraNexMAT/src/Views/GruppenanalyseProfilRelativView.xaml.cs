/*
 * Loads the XAML layout and blanks chart series-point labels beginning with "Mittelwert:" as the
 * chart draws them.
 */
using DevExpress.Xpf.Charts;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
  /// <summary>
  /// Interaction logic for GruppenanalyseProfilRelativView.xaml
  /// </summary>
  internal partial class GruppenanalyseProfilRelativView : UserControl
  {
    public GruppenanalyseProfilRelativView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Checks the first label; if it matches, blanks it and returns without looking at the second.
    /// Otherwise blanks the second label if that one matches. A null or empty label array changes
    /// nothing.
    /// </summary>
    private void ChartControl_OnCustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
    {
      if (e.LabelsTexts == null)
      {
        return;
      }

      if (e.LabelsTexts.Length > 0)
      {
        if (e.LabelsTexts[0].StartsWith("Mittelwert:"))
        {
          e.LabelsTexts[0] = string.Empty;
          return;
        }
      }
      
      if (e.LabelsTexts.Length > 1)
      {
        if (e.LabelsTexts[1].StartsWith("Mittelwert:"))
        {
          e.LabelsTexts[1] = string.Empty;
        }
      }
    }
  }
}
