/*
 * Builds the Ist and Soll category distributions for a range of weeks as percentage points for a
 * two-series chart. Update is the entry point: it sets the subtitle, rebuilds IstPoints from the
 * weeks' actual category shares plus short exercise info, then rebuilds SollPoints and reorders
 * them against the finished Ist list, so the Ist step must run first. Both lists are then copied
 * directly into the chart control that LoadedCommand captured. Until that chart has loaded, only
 * the lists and property notifications change.
 */
namespace ObraNex.MAT.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    using DevExpress.Mvvm;
    using DevExpress.Xpf.Charts;

    using ObraNex.MAT.Models;
    using ObraNex.MAT.Models.Training;

    internal class MonatsDetailKategorieverteilungViewModel : KategorieverteilungBaseViewModel
    {
        private readonly TrainingCommonDataModel _trainingCommonDataModel;

        private readonly AthletTermineModel _athletTermineModel;

        /// <summary>
        /// When true, the Soll list stays empty whatever the week data holds.
        /// </summary>
        private readonly bool _sollAusblenden;

        /// <summary>
        /// Null until LoadedCommand runs; UpdateViewHack returns early while it is null.
        /// </summary>
        private ChartControl _viewHack;

        public MonatsDetailKategorieverteilungViewModel(
            TrainingCommonDataModel trainingCommonDataModel,
            AthletTermineModel athletTermineModel,
            bool sollAusblenden)
        {
            this._trainingCommonDataModel = trainingCommonDataModel;
            this._athletTermineModel = athletTermineModel;
            this._sollAusblenden = sollAusblenden;
            // The chart hands itself over on load, and points computed before then are pushed at
            // once so the chart does not start empty.
            this.LoadedCommand = new DelegateCommand<ChartControl>(
                x =>
                    {
                        this._viewHack = x;
                        this.UpdateViewHack();
                    });
        }

        public void Update(
            DateTime start,
            IReadOnlyCollection<WeekCompareDataContainer> weeks,
            IReadOnlyCollection<ValueTuple<Data.ORM.Termin, TrainingEinheitModel>> trainingseinheiten)
        {
            // weeks must not be empty, since Min and Max on a non-nullable DateTime throw on an
            // empty sequence.
            var minWeekStart = weeks.Min(x => x.WeekStart);
            var maxWeekStart = weeks.Max(x => x.WeekStart);
            // The end date is the last week start plus six days, so a last week starting on day D
            // shows D+6 as the range end.
            this.DiagramHeader.Subtitle = string.Format(
                Strings.MonatsDetailKategorieverteilungViewModel_Subtitle,
                minWeekStart,
                maxWeekStart + TimeSpan.FromDays(6));

            // UpdateSoll needs HasIstPoints from this step to decide whether to reorder, so the
            // order of these two calls matters.
            this.UpdateIst(weeks, minWeekStart, maxWeekStart);
            this.UpdateSoll(weeks, this.HasIstPoints);
            // Raised after both lists are final, including the Soll reordering, so the legend sees
            // the finished order.
            this.RaisePropertiesChanged(nameof(this.HasIstPoints), nameof(this.HasSollPoints), nameof(this.LegendItems));
            this.UpdateViewHack();
        }

        private void UpdateIst(IReadOnlyCollection<WeekCompareDataContainer> weeks, DateTime minWeekStart, DateTime maxWeekStart)
        {
            this.IstPoints.Clear();
            // Sums the raw category shares of every week; if that total is zero the Ist list stays
            // empty and no division takes place.
            var istTotal = weeks.Sum(x => x.IstWerte.KatVerteilung.Anteile.Values.Sum());
            if (istTotal > 0)
            {
                // Loads the athlete's training units from the first week start up to the value
                // getLastMomentOfWeek gives for the last week start.
                var trainingseinheiten = this._athletTermineModel.getTrainingEinheitAggregatorFromTo(minWeekStart, maxWeekStart.getLastMomentOfWeek());
                // Null exercise lists count as empty, and exercises without a category or with an
                // empty category ID are skipped; per category ID the first short info is folded
                // with the rest through add.
                var shortInfos = trainingseinheiten.Einheiten
                    .SelectMany(x => x.UebungsListe ?? Enumerable.Empty<UEbungModel>())
                    .Where(x => x != null && x.Kategorie is object && x.Kategorie.ID != Guid.Empty)
                    .GroupBy(x => x.Kategorie.ID)
                    .ToDictionary(x => x.Key, x => x.Skip(1)
                        .Aggregate(x.First().getShortInfo(false), (c, ü) => c.add(ü.getShortInfo(false))));

                // Shares become percentages of the overall total and are summed per category name,
                // e.g. week one {A:2, B:2} and week two {A:4} give a total of 8, A = 25 + 50 = 75
                // and B = 25.
                foreach (var item in weeks
                        .SelectMany(x => x.IstWerte.KatVerteilung.Anteile)
                        .Select(
                            x =>
                            {
                                var kategorieContainer = this._trainingCommonDataModel.KategorieContainerDict[x.Key];
                                var name = kategorieContainer.Kategorie.Name;
                                // Categories with no matching exercises get no info; otherwise the
                                // short text is appended after a leading space.
                                var shortText = shortInfos.TryGetValue(x.Key, out var shortInfo) ? " " + shortInfo.getShortText(0) : string.Empty;
                                var anteil = x.Value / istTotal * 100;
                                return new KategorieverteilungDataPoint(
                                    name: name,
                                    info: shortText,
                                    anteil: anteil,
                                    farbe: kategorieContainer.FarbeColor);
                            })
                        .GroupBy(x => x.Name)
                        .Select(
                            x =>
                            {
                                var info = x.First().Info; // Alle sind eh gleich, ist ja auch eh nur best effort hier …
                                var anteil = x.Sum(y => y.Anteil);
                                return new KategorieverteilungDataPoint(
                                    name: x.Key,
                                    info: info,
                                    anteil: anteil,
                                    farbe: x.First().Farbe);
                            })
                        .Where(x => x.Anteil > 0.01)
                        .OrderByDescending(x => x.Anteil)
                        .ThenBy(x => x.Name))
                {
                    this.IstPoints.Add(item);
                }
            }

            this.RaisePropertyChanged(nameof(this.HasIstPoints));
        }

        private void UpdateSoll(IReadOnlyCollection<WeekCompareDataContainer> weeks, bool hasIstPoints)
        {
            this.SollPoints.Clear();
            // Soll points are built only if at least one week has Soll units and hiding is off.
            if (weeks.Any(x => x.SollWerte.WertEinheiten > 0) && !this._sollAusblenden)
            {
                var sollTotal = weeks.Sum(x => x.SollWerte.KatVerteilung.Anteile.Values.Sum());
                foreach (var item in weeks
                        .SelectMany(x => x.SollWerte.KatVerteilung.Anteile)
                        .Select(
                            x =>
                            {
                                var kategorieContainer = this._trainingCommonDataModel.KategorieContainerDict[x.Key];
                                var name = kategorieContainer.Kategorie.Name;
                                // Same percentage scheme as Ist, but measured against the Soll
                                // total.
                                var anteil = x.Value / sollTotal * 100;
                                return new KategorieverteilungDataPoint(
                                    name: name,
                                    info: string.Empty,
                                    anteil: anteil,
                                    farbe: kategorieContainer.FarbeColor.Brighten(7)); // Gleiche Farben sind bei Überlagerung schwer unterscheidbar
                            })
                        .GroupBy(x => x.Name)
                        .Select(
                            x => new KategorieverteilungDataPoint(
                                name: x.Key,
                                info: string.Empty, // Info bringt bei Soll eh nix
                                anteil: x.Sum(y => y.Anteil),
                                farbe: x.First().Farbe))
                        .Where(x => x.Anteil > 0.01)
                        .OrderByDescending(x => x.Anteil)
                        .ThenBy(x => x.Name))
                {
                    this.SollPoints.Add(item);
                }
            }

            // Bei den Soll-Kategorien die überlappenden Ist-Kategorien aus der Mitte der Liste in die Spitze (also ans Ende der Liste) ziehen,
            // damit dort ähnliche Farben eng beieinander liegen.
            if (hasIstPoints)
            {
                // Matched Soll points go to indices 3, 5, 7 and so on, or to the end of a shorter
                // list. With Ist points A and B
                // both present in Soll, A lands at index 3 and B at index 5. This leaves every
                // second slot for the remaining Soll points.
                var butfirst = 1 + 1 + 1;
                // IstPoints are already sorted by share descending, so the largest shared category
                // gets the first target slot.
                foreach (var istPoint in this.IstPoints)
                {
                    var sollPoint = this.SollPoints.FirstOrDefault(x => x.Name == istPoint.Name);
                    if (sollPoint is object)
                    {
                        this.SollPoints.Remove(sollPoint);
                        // The index is measured on the list after the removal.
                        this.SollPoints.Insert(Math.Min(butfirst, this.SollPoints.Count), sollPoint);
                        butfirst += 1 + 1;
                    }
                }
            }

            // Raised even when the Soll list stayed empty, so bindings always see the current
            // state.
            this.RaisePropertyChanged(nameof(this.HasSollPoints));
        }

        public DelegateCommand<ChartControl> LoadedCommand { get; }

        /// <summary>
        /// Replaces both chart series wholesale with the current lists, using AddRange in a single
        /// call per series.
        /// </summary>
        private void UpdateViewHack()
        {
            void update()
            {
                this.UpdateViewHack();
            }

            // Irgendwie findet keine Änderung der Datenpunkte am ChartControl statt, wenn hier kein AddRange, sondern nur zeitlich direkt hintereinander
            // mehrere Add (auch wenn alles im DispatcherThread passiert). Daher diese Krucke.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke blocks the caller until the UI thread has rerun this method, where
                // CheckAccess passes and the real update happens.
                Application.Current.Dispatcher.Invoke(update);
                return;
            }

            // Expects exactly two series, index 0 for Ist and index 1 for Soll; any other layout
            // is left untouched.
            if (this._viewHack?.Diagram?.Series is null || this._viewHack.Diagram.Series.Count != 2)
            {
                return;
            }

            foreach (var series in this._viewHack.Diagram.Series)
            {
                // Clearing first ensures points from a previous range do not remain next to the
                // new ones.
                series.Points.Clear();
            }

            // Each point uses the category name as argument and the percentage as value, with its
            // own brush so every slice keeps its category color.
            this._viewHack.Diagram.Series[0].Points.AddRange(
                this.IstPoints.Select(
                    x => new SeriesPoint(
                        x.Name,
                        x.Anteil)
                    {
                        Brush = new SolidColorBrush(x.Farbe),
                    }));

            this._viewHack.Diagram.Series[1].Points.AddRange(
                this.SollPoints.Select(
                    x => new SeriesPoint(
                        x.Name,
                        x.Anteil)
                    {
                        Brush = new SolidColorBrush(x.Farbe),
                    }));
        }
    }
}
