/*
 * Prepares the data for a monthly chart of value units. Update takes week comparison containers
 * and training appointments and does three things. It sums planned (Soll) and actual (Ist) totals
 * over the weeks that had training, and sets the axis maximum. It fills one list with per-week,
 * per-category actual points and another with per-week planned and actual totals. The chart
 * control arrives through LoadedCommand, and every Update ends by rebinding it.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    partial class MonatsDetailWerteinheitenViewModel : DiagramWithHeaderViewModel
    {
        /// <summary>
        /// Holds one point per week and exercise category, plus gray zero points for weeks without
        /// any; it is cleared and rebuilt on each Update.
        /// </summary>
        public List<MonatsDetailWerteinheitenDataPoint> IstPoints { get; } = new List<MonatsDetailWerteinheitenDataPoint>();
        public List<MonatsDetailWerteinheitenDataPoint> IstSummePoints { get; } = new List<MonatsDetailWerteinheitenDataPoint>();
        /// <summary>
        /// Stays empty when the planned values are hidden.
        /// </summary>
        public List<MonatsDetailWerteinheitenDataPoint> SollPoints { get; } = new List<MonatsDetailWerteinheitenDataPoint>();

        /// <summary>
        /// When true, Soll stays 0 and no planned points are added.
        /// </summary>
        private readonly bool _sollAusblenden;

        private double _soll;
        public double Soll
        {
            get { return _soll; }
            set { SetValue(ref _soll, value); }
        }

        private double _ist;
        public double Ist
        {
            get { return _ist; }
            set { SetValue(ref _ist, value); }
        }

        /// <summary>
        /// Upper end of the value axis; Update always sets it to a multiple of 100, at least 100.
        /// </summary>
        private double _maxWe;
        public double MaxWE
        {
            get { return _maxWe; }
            set { SetValue(ref _maxWe, value); }
        }

        /// <summary>
        /// Null until LoadedCommand supplies the chart control.
        /// </summary>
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

        public MonatsDetailWerteinheitenViewModel(bool sollAusblenden)
        {
            _sollAusblenden = sollAusblenden;

            // The chart is stored and rebound at once, so points filled by an Update that ran
            // before loading still appear.
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                UpdateViewHack();
            });
        }

        public void Update(DateTime start, IReadOnlyCollection<WeekCompareDataContainer> weeks,
            IReadOnlyCollection<(Termin, TrainingEinheitModel)> trainingseinheiten)
        {
            // The weeks collection must not be empty, because Min and Max throw on an empty
            // sequence.
            var startAsDate = weeks.Min(x => x.WeekStart);
            var endAsDate = weeks.Max(x => x.WeekStart);
            // The subtitle end is the last week start plus 6 days, so four week starts from 1 May
            // to 22 May show 1 May to 28 May.
            DiagramHeader.Subtitle = string.Format(Strings.MonatsDetailWerteinheitenViewModel_Subtitle, startAsDate,
                    endAsDate + TimeSpan.FromDays(6));

            // A week is dropped from the totals when no appointment starts between its start date
            // and six days later. The point lists further down still walk every week.
            var weekCleanupList = weeks.ToList();
            foreach (var week in weeks)
            {
                if (!trainingseinheiten.Any(x => x.Item1.Anfang.Date >= week.WeekStart.Date &&
                                                 x.Item1.Anfang.Date <= week.WeekStart.Date +
                                                 TimeSpan.FromDays(6)))
                {
                    weekCleanupList.Remove(week);
                }
            }

            Soll = _sollAusblenden ? 0 : weekCleanupList.Sum(x => x.SollWerte.WertEinheiten);
            Ist = weekCleanupList.Sum(x => x.IstWerte.WertEinheiten);
            // Totals above 100 round up to the next hundred: 250 gives 2 + 1 = 3, so 300. An exact
            // 300 gives 400. At 100.5 the cast truncates to 100, which gives 200.
            var max = Math.Max(_soll, _ist);
            if (max <= 100)
                MaxWE = 100;
            else
                MaxWE = ((int)max / 100 + 1) * 100;

            IstPoints.Clear();

            // Appointments are grouped by calendar week, counted with the first full week and
            // Monday as first day.
            var trainingseinheitengrp = trainingseinheiten.GroupBy(x =>
                CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(x.Item1.Anfang, CalendarWeekRule.FirstFullWeek,
                    DayOfWeek.Monday));

            foreach (var cnt in trainingseinheitengrp.ToArray())
            {
                // Each group's points are dated with the week start of its first appointment.
                var day = cnt.First();
                var days = ModelTools.getFirstDayOfWeek(day.Item1.Anfang);
                var dayAsDate = days.Date;

                // Exercises from every appointment of the week are collected, and a missing
                // training model contributes none. Exercises without a category are skipped, and
                // the value units are summed per category.
                foreach (var f in cnt.SelectMany(x => x.Item2?.UebungsListe ?? Enumerable.Empty<UEbungModel>())
                    .Where(x => x.Kategorie != null)
                    .GroupBy(x => x.Kategorie))
                {
                    // The first three bytes BitConverter returns for the category colour become
                    // red, green and blue, in that order.
                    var bytes = BitConverter.GetBytes(f.Key.Farbe);

                    IstPoints.Add(new MonatsDetailWerteinheitenDataPoint(dayAsDate, f.Sum(x => x.Werteinheit), f.Key.Name,
                        Color.FromRgb(bytes[0], bytes[1], bytes[2])));
                }
            }

            // Abfangen, wenn keine Training in einem Monatsblock
            for (var i = 0; i < weeks.Count; i++)
            {
                // Week dates run from the week of start in 7-day steps, so four weeks give offsets
                // of 0, 7, 14 and 21 days.
                var datum = ModelTools.getFirstDayOfWeek(start).Date + TimeSpan.FromDays(i * 7);
                if (!IstPoints.Any(x => x.Woche == datum))
                {
                    var datumLetzteWoche = datum - TimeSpan.FromDays(7);
                    // The zero point goes right after the last point of the previous week, which
                    // keeps the list in week order. If that week has no point, FindLastIndex
                    // returns -1 and the point goes to index 0.
                    IstPoints.Insert(IstPoints.FindLastIndex(x => x.Woche == datumLetzteWoche) + 1,
                        new MonatsDetailWerteinheitenDataPoint(
                            datum,
                            0,
                            Strings.MonatsDetailWerteinheitenViewModel_Nichts,
                            Colors.DimGray));
                }
            }

            SollPoints.Clear();
            IstSummePoints.Clear();

            foreach (var week in weeks)
            {
                var dateAsDate = ModelTools.getFirstDayOfWeek(week.WeekStart).Date;
                if (!_sollAusblenden)
                {
                    SollPoints.Add(new MonatsDetailWerteinheitenDataPoint(dateAsDate, week.SollWerte.WertEinheiten,
                        Strings.General_Soll,
                        Colors.DimGray));
                }

                // Drawn transparent; each week's actual total is plotted without a visible colour.
                IstSummePoints.Add(new MonatsDetailWerteinheitenDataPoint(dateAsDate, week.IstWerte.WertEinheiten,
                    Strings.General_Ist,
                    Colors.Transparent));
            }

            UpdateViewHack();
        }

        #region Header

        private string _header;

        public string Header
        {
            get { return _header; }
            set { SetValue(ref _header, value); }
        }

        public DelegateCommand<ChartControl> LoadedCommand { get; }

        #endregion
    }
}
