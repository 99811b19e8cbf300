/*
 * Feeds a weekly detail chart that compares actual (Ist) and target (Soll) category shares. Update
 * fills header, angle and unit values, then rebuilds IstPoints, then SollPoints, then copies both
 * into the chart control captured by LoadedCommand. The ordering matters because SollPoints is
 * re-sorted to follow the order of IstPoints. When the flag passed to the constructor is set, Soll
 * values are zeroed and no Soll points are built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Charts;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public class WochendetailÜbersichtViewModel : KategorieverteilungBaseViewModel
    {
        private readonly TrainingCommonDataModel _trainingCommonDataModel;
        private readonly AthletTermineModel _athletTermineModel;
        private readonly bool _sollAusblenden;
        public WochendetailÜbersichtViewModel(TrainingCommonDataModel trainingCommonDataModel
            , AthletTermineModel athletTermineModel
            , bool sollAusblenden)
        {
            _trainingCommonDataModel = trainingCommonDataModel;
            _athletTermineModel = athletTermineModel;
            _sollAusblenden = sollAusblenden;
            // Keeps the chart from the view's Loaded event and fills it at once, since Update may
            // already have run before the chart existed.
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                UpdateViewHack();
            });
        }
        private ChartControl _viewHack;

        public void Update(MAT.Models.Training.WeekCompareDataContainer week)
        {
            // Week numbers use the FirstFourDayWeek rule with Monday as first day, and the range
            // shown covers the start date plus six days.
            DiagramHeader.Subtitle = string.Format(Strings.WochendetailÜbersichtViewModel_Subtitle, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(week.WeekStart.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday), week.WeekStart, week.WeekStart + TimeSpan.FromDays(6));
            SollWinkel = _sollAusblenden ? 0d : week.SollWerte.Winkel;
            IstWinkel = week.IstWerte.Winkel;
            Soll = _sollAusblenden ? 0d : week.SollWerte.WertEinheiten;
            Ist = week.IstWerte.WertEinheiten;
            // The test target counts only when a weekly target exists: WochenVorgabe 0 with
            // TestVorgabe 5 gives 0, while 10 and 5 give 15.
            Vorgabe = (week.SollWerte.WochenVorgabe + (week.SollWerte.WochenVorgabe > 0 ? week.SollWerte.TestVorgabe : 0));
            // Reads the backing fields just set through Soll and Ist.
            var maxValue = Math.Max(_soll, _ist);

            // Chooses a fixed axis maximum from the larger of Soll and Ist. For example, 600 falls
            // in the 500 to 800 bucket and gives 800, and 120 exactly stays at 120.
            if (maxValue > 800)
                MaxWE = 1000;
            else if (maxValue > 500)
                MaxWE = 800;
            else if (maxValue > 120)
                MaxWE = 500;
            else
                MaxWE = 120;

            UpdateIst(week);
            // Must follow UpdateIst, because the Soll ordering depends on the freshly built
            // IstPoints.
            UpdateSoll(week, HasIstPoints);
            UpdateViewHack();
        }

        private double _sollWinkel;
        public double SollWinkel
        {
            get => _sollWinkel;
            set => SetValue(ref _sollWinkel, value);
        }

        private double _istWinkel;
        public double IstWinkel
        {
            get => _istWinkel;
            set => SetValue(ref _istWinkel, value);
        }

        private double _soll;
        public double Soll
        {
            get => _soll;
            set => SetValue(ref _soll, value);
        }

        private double _ist;
        public double Ist
        {
            get => _ist;
            set => SetValue(ref _ist, value);
        }

        private double _maxWe;
        public double MaxWE
        {
            get => _maxWe;
            set => SetValue(ref _maxWe, value);
        }

        private double _vorgabe;
        public double Vorgabe
        {
            get => _vorgabe;
            set => SetValue(ref _vorgabe, value);
        }


        public DelegateCommand<ChartControl> LoadedCommand { get; }

        private void UpdateIst(MAT.Models.Training.WeekCompareDataContainer week)
        {
            IstPoints.Clear();
            // If the category shares sum to zero or less, IstPoints stays empty and no percentages
            // are computed, which avoids dividing by zero.
            var istTotal = week.IstWerte.KatVerteilung.Anteile.Values.Sum();
            if (istTotal > 0)
            {
                var trainings = _athletTermineModel.getTrainingEinheitAggregatorFromTo(week.WeekStart, ModelTools.getLastMomentOfWeek(week.WeekStart), false);

                // Merges the exercises of each category into one short-info entry. The first
                // exercise is called with true and each later one is added with false. Exercises
                // with no category or an empty category ID are dropped.
                var shortInfos = trainings.Einheiten.SelectMany(x => x?.UebungsListe ?? Enumerable.Empty<UEbungModel>())
                             .Where(x => x != null && x.Kategorie != null && x.Kategorie.ID != Guid.Empty)
                             .GroupBy(x => x.Kategorie.ID)
                             .ToDictionary(x => x.Key, x => x.Skip(1).Aggregate(x.First().getShortInfo(true), (c, ü) => c.@add(ü.getShortInfo(false))));

                var newPoints = week.IstWerte
                .KatVerteilung
                .Anteile
                .Select(x =>
                {
                    var kat = _trainingCommonDataModel.KategorieContainerDict[x.Key];
                    // Each share becomes a percentage of the total: values 30 and 10 give 75 and
                    // 25.
                    return new KategorieverteilungDataPoint(kat.Kategorie.Name, shortInfos.TryGetValue(x.Key, out var sit) ? Environment.NewLine + sit.getShortText(0) : String.Empty, (x.Value / istTotal) * 100d, kat.FarbeColor);
                })
                .Where(x => x.Anteil > 0)
                .OrderByDescending(x => x.Anteil)
                .ThenBy(x => x.Name);
                foreach (var point in newPoints)
                    IstPoints.Add(point);
            }

            RaisePropertyChanged("IstPoints");
        }

        private void UpdateSoll(MAT.Models.Training.WeekCompareDataContainer week, bool hasIstPoints)
        {
            SollPoints.Clear();
            if (week.SollWerte.WertEinheiten > 0 && !_sollAusblenden)
            {
                double sollTotal = week.SollWerte.KatVerteilung.Anteile.Values.Sum();
                foreach (var point in week.SollWerte.KatVerteilung.Anteile.Select(x =>
              {
                  var kat = _trainingCommonDataModel.KategorieContainerDict[x.Key];
                  // Soll slices get no short text and use a colour brightened by 30, so they can
                  // be told apart from Ist.
                  return new KategorieverteilungDataPoint(kat.Kategorie.Name, String.Empty, (x.Value / sollTotal) * 100d, ViewModelTools.Brighten(kat.FarbeColor, 30));
              })
                .Where(x => x.Anteil > 0)
                .OrderByDescending(x => x.Anteil)
                .ThenBy(x => x.Name))
                    SollPoints.Add(point);
            }

            // Moves Soll points that share a name with an Ist point to the front, in Ist order.
            // With Ist A, B and Soll B, C, A, the result is A, B, C.
            if (hasIstPoints)
            {
                var pointToAdd = 0;
                foreach (var istPoint in IstPoints)
                {
                    var point = SollPoints.FirstOrDefault(x => x.Name == istPoint.Name);
                    if (point != null)
                    {
                        SollPoints.Remove(point);
                        SollPoints.Insert(pointToAdd, point);
                        pointToAdd++;
                    }
                }
            }
            RaisePropertyChanged("SollPoints");
        }

        private void UpdateViewHack()
        {
            // Chart points must be changed on the UI thread, so calls from other threads are
            // re-run there synchronously.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() => UpdateViewHack());
                return;
            }
            // Exits without error until a chart with exactly two series is attached. Series 0
            // receives Ist and series 1 receives Soll.
            if (_viewHack?.Diagram?.Series == null || _viewHack.Diagram.Series.Count != 2)
                return;
            foreach (var serie in _viewHack.Diagram.Series)
                serie.Points.Clear();

            _viewHack.Diagram.Series[0].Points.AddRange(IstPoints.Select(x => new SeriesPoint(x.Name, x.Anteil) { Brush = new System.Windows.Media.SolidColorBrush(x.Farbe) }));
            _viewHack.Diagram.Series[1].Points.AddRange(SollPoints.Select(x => new SeriesPoint(x.Name, x.Anteil) { Brush = new System.Windows.Media.SolidColorBrush(x.Farbe) }));
        }
    }
}
