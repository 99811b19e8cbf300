/*
 * Code-behind for the test view, which replaces the chart crosshair's group header text in one
 * specific case.
 */
using DevExpress.Xpf.Charts;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für TestMainView.xaml
    /// </summary>
    public partial class TestMainView
    {

        #region life cycle
        public TestMainView()
        {
            InitializeComponent();            
        }
        #endregion

        private void ChartControl_OnCustomDrawCrosshair(object sender, CustomDrawCrosshairEventArgs e)
        {
            // Guards First() below, which throws on an empty sequence.
            if (e.CrosshairGroupHeaderElements.Count() > 0)
            {
                // When exactly one crosshair element is shown, the header displays that point's
                // argument instead of its default text.
                if (e.CrosshairElements.Count() == 1)
                {
                    CrosshairGroupHeaderElement el = e.CrosshairGroupHeaderElements.First();
                    el.Text = el.SeriesPoints.First().Argument;
                }
            }
        }
    }
}
