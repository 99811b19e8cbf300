/*
 * Builds the weekly category distribution chart. Update writes a subtitle with the week number and
 * date range, then turns the week's Ist and Soll category shares into percentage points. It then
 * puts matching Soll points in the same order as the Ist points and copies both lists into the two
 * series of a chart control. The chart is captured through LoadedCommand, so it gets its points
 * whether Update runs before or after the control loads.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using System.Collections.Generic;
using DevExpress.Xpf.Charts;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Immutable chart point holding a category name, an optional info suffix, a percentage share
    /// and a color.
    /// </summary>
    public class KategorieverteilungDataPoint
    {
        public KategorieverteilungDataPoint(string name, string info, double anteil, Color farbe)
        {
            Name = name;
            Info = info;
            Anteil = anteil;
            Farbe = farbe;
        }

        public string Name { get; }
        public string Info { get; }
        public double Anteil { get; }
        public Color Farbe { get; }
    }

    public class KategorieverteilungViewModel : KategorieverteilungBaseViewModel
    {
        readonly TrainingCommonDataModel _trainingCommonDataModel;
        readonly AthletTermineModel _athletTermineModel;

        readonly bool _sollAusblenden;

        ChartControl _viewHack;

        public KategorieverteilungViewModel(
            TrainingCommonDataModel trainingCommonDataModel,
            AthletTermineModel athletTermineModel,
            bool sollAusblenden)
        {
            _trainingCommonDataModel = trainingCommonDataModel;
            _athletTermineModel = athletTermineModel;

            _sollAusblenden = sollAusblenden;

            // Dirty workarounds below:
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                // Filling the chart at once lets data from an Update that ran before the chart
                // loaded still appear.
                _viewHack = x;
                UpdateViewHack();
            });
        }

        public void Update(WeekCompareDataContainer week)
        {
            // Week numbers use the FirstFourDayWeek rule with Monday as the first day, and the
            // range ends six days after WeekStart.
            DiagramHeader.Subtitle = string.Format(
                Strings.KategorieverteilungViewModel_Subtitle,
                System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                    week.WeekStart.Date, System.Globalization.CalendarWeekRule.FirstFourDayWeek,
                    System.DayOfWeek.Monday),
                week.WeekStart, week.WeekStart + System.TimeSpan.FromDays(6));
            // UpdateIst runs first because UpdateSoll orders its points against the freshly built
            // IstPoints.
            UpdateIst(week);
            UpdateSoll(week, HasIstPoints);
            RaisePropertiesChanged(nameof(DiagramHeader), nameof(LegendItems));
            UpdateViewHack();
        }

        void UpdateIst(WeekCompareDataContainer week)
        {
            IstPoints.Clear();

            var istTotal = week.IstWerte.KatVerteilung.Anteile.Values.Sum();
            // A zero total leaves IstPoints empty and avoids dividing by zero below.
            if (istTotal > 0.0)
            {
                var ekaZusammenfassung = _athletTermineModel.getTrainingEinheitAggregatorFromTo(week.WeekStart, week.WeekStart.getLastMomentOfWeek());
                // Skips null lists, null exercises and exercises without a category ID, then
                // merges each category's short infos into one with add.
                var shortInfos = ekaZusammenfassung.Einheiten.SelectMany(x => x.UebungsListe ?? Enumerable.Empty<UEbungModel>()).Where(x => x?.Kategorie != null && x.Kategorie.ID != System.Guid.Empty).GroupBy(x => x.Kategorie.ID).ToDictionary(x => x.Key, x =>
                {
                    var first = x.First().getShortInfo(false);
                    return x.Skip(1).Aggregate(first, (c, ü) => c.add(ü.getShortInfo(false)));
                });

                var verteilungung = week.IstWerte.KatVerteilung.Anteile.Select(x =>
                {
                    var kategorieContainer = _trainingCommonDataModel.KategorieContainerDict[x.Key];

                    return new KategorieverteilungDataPoint(
                        kategorieContainer.Kategorie.Name,
                        shortInfos.TryGetValue(x.Key, out var shortInfo) ? "  •  " + shortInfo.getShortText(0) : string.Empty,
                        (x.Value / istTotal) * 100.0,
                        kategorieContainer.FarbeColor);
                });

                // Zero shares are dropped; the rest sort by descending share, and equal shares
                // sort by name.
                var s1 = verteilungung.Where(x => x.Anteil > 0.0);
                var s2 = s1.OrderByDescending(x => x.Anteil);
                var s3 = s2.ThenBy(x => x.Name);

                foreach (var item in s3)
                {
                    IstPoints.Add(item);
                }
            }

            RaisePropertyChanged(nameof(IstPoints));
        }

        void UpdateSoll(WeekCompareDataContainer week, bool hasIstPoints)
        {
            SollPoints.Clear();

            // No Soll points are built for a week without planned units, or when they are hidden,
            // but the reordering below still runs.
            if (week.SollWerte.WertEinheiten > 0)
            {
                if (!_sollAusblenden)
                {
                    var sollTotal = week.SollWerte.KatVerteilung.Anteile.Values.Sum();
                    var sollVerteilung = week.SollWerte.KatVerteilung.Anteile.Select(x =>
                    {
                        var kategorieContainer = _trainingCommonDataModel.KategorieContainerDict[x.Key];

                        return new KategorieverteilungDataPoint(
                            kategorieContainer.Kategorie.Name,
                            string.Empty,
                            (x.Value / sollTotal) * 100.0,
                            kategorieContainer.FarbeColor.Brighten(100));
                    });

                    var s1 = sollVerteilung.Where(x => x.Anteil > 0.0);
                    var s2 = s1.OrderByDescending(x => x.Anteil);
                    var s3 = s2.ThenBy(x => x.Name);

                    foreach (var item in s3)
                    {
                        SollPoints.Add(item);
                    }
                }
            }

            if (hasIstPoints)
            {
                // Insert soll points at specific position in collection (which will later create render order)
                var addPos = 0;
                // Soll points matching an Ist point by name move to the next front slot in Ist
                // order, and unmatched ones end up behind. For example, Ist [A, C] and Soll [B, C,
                // A] give [A, B, C] after A and [A, C, B] after C.
                foreach (var istPoint in IstPoints)
                {
                    // Find corresponding soll point
                    var sollPoint = SollPoints.FirstOrDefault(x => x.Name == istPoint.Name);

                    // Move soll to corresponding position
                    if (sollPoint != null)
                    {
                        SollPoints.Remove(sollPoint);
                        SollPoints.Insert(addPos, sollPoint);

                        addPos += 1;
                    }
                }
            }

            RaisePropertyChanged(nameof(SollPoints));
        }

        public DelegateCommand<ChartControl> LoadedCommand { get; }

        void UpdateViewHack()
        {
            // Off the UI thread the method reruns itself through a synchronous Dispatcher.Invoke,
            // since WPF controls must be changed on their own thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateViewHack();
                });
                return;
            }

            // Nothing happens until a chart with exactly two series is captured. Series 0 gets the
            // Ist points and series 1 the Soll points, each cleared and refilled with colored
            // points.
            if (_viewHack?.Diagram?.Series != null && _viewHack.Diagram.Series.Count == 2)
            {
                foreach (var series in _viewHack.Diagram.Series)
                    series.Points.Clear();

                _viewHack.Diagram.Series[0].Points.AddRange(IstPoints.Select(x => new SeriesPoint(x.Name, x.Anteil) { Brush = new SolidColorBrush(x.Farbe) }));
                _viewHack.Diagram.Series[1].Points.AddRange(SollPoints.Select(x => new SeriesPoint(x.Name, x.Anteil) { Brush = new SolidColorBrush(x.Farbe) }));
            }
        }
    }
}
