/*
 * Feeds a weekly bar chart of value units. Update takes one week's target and actual totals plus
 * the training sessions scheduled in that week. It sets the subtitle, target, actual, allowance
 * and axis maximum, then rebuilds Points with one entry per exercise category per day. The chart
 * control arrives through LoadedCommand and is rebound after each Update, because Points is a
 * plain list. When built with sollAusblenden true, target and allowance stay at zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ChartControl = DevExpress.Xpf.Charts.ChartControl;

namespace ObraNex.MAT.ViewModels
{
    public partial class WerteinheitenViewModel : DiagramWithHeaderViewModel
    {
        /// <summary>
        /// When true, Update forces Soll and Vorgabe to zero so that only actual values show.
        /// </summary>
        private readonly bool _sollAusblenden;
        private double _soll = 0;
        private double _ist = 0;
        private double _maxWe = 0;
        private ChartControl _viewHack;

        /// <summary>
        /// The point lists raise no change notice, so the loaded chart is rebound by hand; does
        /// nothing until the chart has loaded.
        /// </summary>
        private void UpdateViewHack()
        {
            if (_viewHack == null)
                return;

            _viewHack.DataBind();
            _viewHack.InvalidateMeasure();
            _viewHack.UpdateLayout();
        }
        private string _header;
        private double _vorgabe = 0;
        public List<WerteinheitenDataPoint> Points { get; } = new List<WerteinheitenDataPoint>();

        public WerteinheitenViewModel(bool sollAusblenden)
        {
            _sollAusblenden = sollAusblenden;
            // Keeps the chart for later rebinding and rebinds it at once, so points filled by an
            // Update that ran before loading still appear.
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                UpdateViewHack();
            });
        }

        public void Update(WeekCompareDataContainer week,
            IReadOnlyCollection<(ObraNex.Data.ORM.Termin termin, TrainingEinheitModel trainingseinheit)> trainingseinheiten)
        {
            // The week number uses first-four-day weeks starting on Monday, and the date range
            // runs from WeekStart to six days later.
            DiagramHeader.Subtitle = string.Format(Strings.WerteinheitenViewModel_Subtitle, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(week.WeekStart.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday), week.WeekStart, week.WeekStart + TimeSpan.FromDays(6));
            Soll = _sollAusblenden ? 0 : week.SollWerte.WertEinheiten;
            Ist = week.IstWerte.WertEinheiten;
            // The test allowance counts only when a weekly target exists: target 500 and test 50
            // give 550, while target 0 gives 0 whatever the test value.
            Vorgabe = _sollAusblenden
                ? 0
                : week.SollWerte.WochenVorgabe + (week.SollWerte.WochenVorgabe > 0 ? week.SollWerte.TestVorgabe : 0);

            // Reads the fields set just above, so Soll and Ist must be assigned first. The axis
            // snaps to 400, 800, 1200 or 1800: a maximum of 900 gives 1200, and any maximum above
            // 1200 gives 1800, even past it.
            var max = Math.Max(_soll, _ist);
            if (max > 1200)
                MaxWE = 1800;
            else if (max > 800)
                MaxWE = 1200;
            else if (max > 400)
                MaxWE = 800;
            else
                MaxWE = 400;

            Points.Clear();
            for (var i = 0; i < 7; i++)
            {
                var datumHeute = week.WeekStart.Date + TimeSpan.FromDays(i);
                // Sessions without a training unit add no exercises instead of failing.
                var uebungen = trainingseinheiten.Where(x => x.termin.Anfang.Date == datumHeute)
                    .SelectMany(x => x.trainingseinheit?.UebungsListe ?? Enumerable.Empty<UEbungModel>()).ToArray();

                var somethingDone = false;
                // Exercises without a category are dropped, and the rest are summed per category,
                // giving one point per category for this day.
                foreach (var uebung in uebungen.Where(x => x.Kategorie != null).GroupBy(x => x.Kategorie))
                {
                    var kategorie = uebung.Key;
                    // The first three bytes from BitConverter become red, green and blue, so on a
                    // little-endian machine the lowest byte of Farbe is red.
                    var color = BitConverter.GetBytes(kategorie.Farbe);
                    Points.Add(new WerteinheitenDataPoint(i, uebung.Sum(x => x.Werteinheit), kategorie.Name,
                        Color.FromRgb(color[0], color[1], color[2])));
                    somethingDone = true;
                }

                // A gray zero-value placeholder keeps every day index from 0 to 6 in the chart,
                // including days whose exercises all lack a category.
                if (!somethingDone)
                {
                    Points.Add(new WerteinheitenDataPoint(i, 0, Strings.WerteinheitenViewModel_Nichts,
                        Colors.DimGray));
                }
            }

            // Needed because Points was changed in place and raises no change notice.
            UpdateViewHack();
        }

        public double Soll
        {
            get => _soll;
            set => SetValue(ref _soll, value);
        }

        public double Ist
        {
            get => _ist;
            set => SetValue(ref _ist, value);
        }

        public double MaxWE
        {
            get => _maxWe;
            set
            {
                var changed = SetValue(ref _maxWe, value);
            }
        }

        public double Vorgabe
        {
            get => _vorgabe;
            set => SetValue(ref _vorgabe, value);
        }

        public DelegateCommand<ChartControl> LoadedCommand { get; }
    }
}
