/*
 * Fills a two-series chart that compares actual (Ist) and planned (Soll) training-category shares
 * over a range of weeks, along with summary angle and unit totals. Update drives everything. It
 * sets the subtitle and totals, then builds IstPoints, then SollPoints, and then copies both into
 * the chart. SollPoints must be built after IstPoints because matching Soll entries are reordered
 * to follow the Ist order. The chart control arrives separately through LoadedCommand. Pushing the
 * points again there means the chart gets them whether it loads before or after the first Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid.Native;
using JetBrains.Annotations;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using Termin = ObraNex.Data.ORM.Termin;

namespace ObraNex.MAT.ViewModels
{
    public class MonatsdetailÜbersichtViewModel : KategorieverteilungBaseViewModel
    {
        readonly TrainingCommonDataModel _trainingCommonDataModel;
        readonly AthletTermineModel _athletTermineModel;
        /// <summary>
        /// When true, the Soll angle and total are forced to 0 and no Soll points are built.
        /// </summary>
        readonly bool _sollAusblenden;

        double _sollWinkel;
        double _istWinkel;
        double _soll;
        double _ist;
        double _maxWe;
        /// <summary>
        /// Chart control handed over by LoadedCommand. It stays null until the view raises that
        /// command, and UpdateViewHack does nothing while it is null.
        /// </summary>
        ChartControl _viewHack;

        public MonatsdetailÜbersichtViewModel([NotNull] TrainingCommonDataModel trainingCommonDataModel, [NotNull] AthletTermineModel athletTermineModel, bool sollAusblenden)
        {
            _trainingCommonDataModel = trainingCommonDataModel;
            _athletTermineModel = athletTermineModel;
            _sollAusblenden = sollAusblenden;
            // Keeps the chart and fills it at once, so data already computed by an earlier Update
            // shows up straight away.
            LoadedCommand = new DevExpress.Mvvm.DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                UpdateViewHack();
            });
        }

        public void Update([NotNull] IReadOnlyCollection<WeekCompareDataContainer> weeks, [NotNull] IReadOnlyCollection<(Termin termin, TrainingEinheitModel trainingseinheit)> trainingseinheiten)
        {
            // weeks must not be empty: Min and Max on an empty DateTime sequence throw
            // InvalidOperationException.
            var minWeekStart = weeks.Min(x => x.WeekStart);
            var maxWeekStart = weeks.Max(x => x.WeekStart);
            DiagramHeader.Subtitle = string.Format(Strings.MonatsdetailÜbersichtViewModel_Subtitle, minWeekStart, maxWeekStart + TimeSpan.FromDays(6));

            // Working copy that keeps only the weeks with at least one training unit planned from
            // WeekStart to WeekStart plus 6 days. Only the unit totals below use it, while the
            // angle averages use every week.
            var week = weeks.ToList();

            foreach (var w in weeks)
                if (!trainingseinheiten.Any(x => x.trainingseinheit.PlanedDateTime.Date >= w.WeekStart.Date && x.trainingseinheit.PlanedDateTime.Date <= w.WeekStart.Date + TimeSpan.FromDays(6)))
                    week.Remove(w);

            SollWinkel = _sollAusblenden ? 0 : weeks.Average(x => x.SollWerte.Winkel);
            IstWinkel = weeks.Average(x => x.IstWerte.Winkel);

            Soll = _sollAusblenden ? 0 : week.Sum(x => x.SollWerte.WertEinheiten);
            Ist = week.Sum(x => x.IstWerte.WertEinheiten);

            // Rounds the axis maximum up to the next multiple of ten above the larger total. For
            // example, 23.5 gives (23 / 10 + 1) * 10 = 30, and exactly 30 gives 40. Anything up to
            // 10 stays at 10.
            var maxValue = Math.Max(_soll, _ist);
            if (maxValue <= 10)
                MaxWE = 10;
            else
                MaxWE = ((int)maxValue / 10 + 1) * 10;

            // UpdateIst must run before UpdateSoll, which reads HasIstPoints and orders its points
            // after IstPoints.
            UpdateIst(weeks, minWeekStart, maxWeekStart);
            UpdateSoll(weeks, HasIstPoints);
            UpdateViewHack();
        }

        public double SollWinkel
        {
            get => _sollWinkel;
            set => SetValue(ref _sollWinkel, value);
        }

        public double IstWinkel
        {
            get => _istWinkel;
            set => SetValue(ref _istWinkel, value);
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
            set => SetValue(ref _maxWe, value);
        }

        /// <summary>
        /// Fixed value of 60 exposed to the view.
        /// </summary>
        public double Vorgabe => 60;

        public DevExpress.Mvvm.DelegateCommand<ChartControl> LoadedCommand { get; }

        private void UpdateIst(IReadOnlyCollection<WeekCompareDataContainer> weeks, DateTime minWeekStart, DateTime maxWeekStart)
        {
            IstPoints.Clear();
            // Sum of all Ist shares across every week. Each point becomes its share of this total
            // in percent, and when the total is 0 the list stays empty.
            var istTotal = weeks.Sum(x => x.IstWerte.KatVerteilung.Anteile.Values.Sum());
            if (istTotal > 0)
            {
                var trainingseinheiten = _athletTermineModel.getTrainingEinheitAggregatorFromTo(minWeekStart, maxWeekStart.getLastMomentOfWeek(), false);
                // Builds one combined short info per category ID by folding every exercise's short
                // info into the first through add. Exercises with no category, or an empty
                // category ID, are skipped.
                var shortInfos = trainingseinheiten.Einheiten.SelectMany(x => x.UebungsListe ?? Enumerable.Empty<UEbungModel>()).Where(x => x?.Kategorie != null && x.Kategorie.ID != Guid.Empty)
                    .GroupBy(x => x.Kategorie.ID)
                    .ToDictionary(x => x.Key, x => x.Skip(1).Aggregate(x.First().getShortInfo(true), (c, ü) => c.add(ü.getShortInfo(true))));
                foreach (var point in weeks.SelectMany(x => x.IstWerte.KatVerteilung.Anteile)
                    .Select(x =>
                    {
                        var ds = _trainingCommonDataModel.KategorieContainerDict[x.Key];
                        return new KategorieverteilungDataPoint(ds.Kategorie.Name,
                            shortInfos.TryGetValue(x.Key, out var shortInfo) ? " - " + shortInfo.getShortText(0) : string.Empty,
                            x.Value / istTotal * 100d,
                            ds.FarbeColor);
                    })
                    .GroupBy(x => x.Name)
                    .Select(x => new KategorieverteilungDataPoint(x.Key, x.First().Info, x.Sum(y => y.Anteil), x.First().Farbe))
                    .Where(x => x.Anteil > 1)
                    .OrderByDescending(x => x.Anteil)
                    .ThenBy(x => x.Name))
                    IstPoints.Add(point);
            }

            RaisePropertyChanged(nameof(IstPoints));
        }

        private void UpdateSoll(IReadOnlyCollection<WeekCompareDataContainer> weeks, bool hasIstPoints)
        {
            SollPoints.Clear();
            // Soll points are built only when some week has positive planned units and Soll is not
            // hidden. They use the same percent, merge and filter rules as Ist, but with
            // brightened colours and no info text.
            if (weeks.Any(x => x.SollWerte.WertEinheiten > 0))
            {
                if (!_sollAusblenden)
                {
                    var sollTotal = weeks.Sum(x => x.SollWerte.KatVerteilung.Anteile.Values.Sum());
                    foreach (var point in weeks.SelectMany(x => x.SollWerte.KatVerteilung.Anteile)
                        .Select(x =>
                        {
                            var ds = _trainingCommonDataModel.KategorieContainerDict[x.Key];
                            return new KategorieverteilungDataPoint(ds.Kategorie.Name, string.Empty, x.Value / sollTotal * 100, ViewModelTools.Brighten(ds.FarbeColor, 80));
                        })
                        .GroupBy(x => x.Name)
                        .Select(x => new KategorieverteilungDataPoint(x.Key, string.Empty, x.Sum(y => y.Anteil), x.First().Farbe))
                        .Where(x => x.Anteil > 1)
                        .OrderByDescending(x => x.Anteil)
                        .ThenBy(x => x.Name))
                        SollPoints.Add(point);
                }
            }

            if (hasIstPoints)
            {
                // Moves each Soll point whose name matches an Ist point to the front, in Ist
                // order, and leaves unmatched Soll points behind them. For example, Ist [A, B, C]
                // and Soll [C, D, A] becomes [A, C, D].
                var index = 0;
                foreach (var istPoint in IstPoints)
                {
                    var sollPoint = SollPoints.FirstOrDefault(x => x.Name == istPoint.Name);
                    if (sollPoint != null)
                    {
                        SollPoints.Remove(sollPoint);
                        SollPoints.Insert(index, sollPoint);
                        index += 1;
                    }
                }
            }

            RaisePropertyChanged(nameof(SollPoints));
        }

        void UpdateViewHack()
        {
            // Chart points may only be touched on the UI thread, so a call from another thread
            // re-runs this method synchronously through the dispatcher.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() => UpdateViewHack());
                return;
            }
            
            // Works only with a chart that has exactly two series. Series 0 gets the Ist points
            // and series 1 the Soll points, and both are cleared and rebuilt each time.
            if (_viewHack?.Diagram?.Series == null || _viewHack.Diagram.Series.Count != 2)
                return;

            foreach (var series in _viewHack.Diagram.Series)
                series.Points.Clear();

            _viewHack.Diagram.Series[0].Points.AddRange(IstPoints.Select(x => new SeriesPoint(x.Name, x.Anteil) { Brush = new SolidColorBrush(x.Farbe) }));
            _viewHack.Diagram.Series[1].Points.AddRange(SollPoints.Select(x => new SeriesPoint(x.Name, x.Anteil) { Brush = new SolidColorBrush(x.Farbe) }));
        }
    }
}
