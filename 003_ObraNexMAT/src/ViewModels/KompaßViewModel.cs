/*
 * Turns one week's data into three point lists and two angles for a chart. Update fills per-band
 * Ist points from the exercises of the given training units, grouped by category color, plus
 * per-band Soll and Ist totals from the week's distributions. The point lists are reused and raise
 * no change notice, so both Update and the chart's load rebind the chart by hand. Either can come
 * first: an Update before load shows once the chart arrives.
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
    public partial class KompaßViewModel : DiagramWithHeaderViewModel
    {
        /// <summary>
        /// Fixed at construction; when set, the Soll angle is zeroed and no Soll points are built.
        /// </summary>
        private readonly bool _sollAusblenden;

        /// <summary>
        /// Several points can share one band label, one per category color found in that band.
        /// </summary>
        public List<BelastungsbereichDataPoint> IstPoints { get; } = new List<BelastungsbereichDataPoint>();
        public List<BelastungsbereichDataPoint> IstSummePoints { get; } = new List<BelastungsbereichDataPoint>();
        public List<BelastungsbereichDataPoint> SollPoints { get; } = new List<BelastungsbereichDataPoint>();

        public KompaßViewModel(bool sollAusblenden)
        {
            _sollAusblenden = sollAusblenden;

            // Binding at load shows data from any Update made before the chart existed.
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;

                UpdateViewHack();
            });
        }

        public void Update(WeekCompareDataContainer week, IReadOnlyCollection<(Termin termin, TrainingEinheitModel te)> trainingseinheiten)
        {
            // Week number uses Monday-start weeks where week one holds four days or more; the
            // range ends six days after WeekStart.
            DiagramHeader.Subtitle = string.Format(Strings.KompaßViewModel_Subtitle, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(week.WeekStart.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday), week.WeekStart, week.WeekStart + TimeSpan.FromDays(6));

            SollWinkel = _sollAusblenden ? 0 : week.SollWerte.Winkel;
            IstWinkel = week.IstWerte.Winkel;

            IstPoints.Clear();
            for (int bereichID = 1; bereichID <= 7; bereichID++)
            {
                // A null unit yields no exercises; null exercises and those without a category are
                // skipped, and categories sharing a color merge into one group.
                var groups = trainingseinheiten.SelectMany(x => x.te?.UebungsListe ?? Enumerable.Empty<UEbungModel>()).Where(x => x != null && x.Belastungsbereich.BereichID == bereichID && x.Kategorie != null).GroupBy(x => x.Kategorie.Farbe).ToArray();

                for (int i = 0; i < groups.Length; i++)
                {
                    var group = groups[i];

                    // Two exercises of one color in band 2 with Werteinheit 3 and 4 give a single
                    // point "2" worth 7.
                    double we = group.Sum(x => x.Werteinheit);

                    byte[] bytes = BitConverter.GetBytes(group.Key);
                    // The key's bytes in BitConverter order become alpha, red, green and blue in
                    // turn.
                    var color = Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);

                    // The label takes the first exercise's category name and the distinct trimmed
                    // band names of the group.
                    IstPoints.Add(new BelastungsbereichDataPoint
                    (
                        $"{bereichID}",
                        we,
                        color,
                        $"{group.First().Kategorie.Name.Trim()}, {string.Join(", ", group.Select(x => x.Belastungsbereich.Name.Trim()).Distinct())}"
                    ));
                }
            }

            SollPoints.Clear();
            IstSummePoints.Clear();
            for (int bereichID = 1; bereichID <= 7; bereichID++)
            {
                if (!_sollAusblenden)
                {
                    SollPoints.Add(new BelastungsbereichDataPoint
                    (
                        $"{bereichID}",
                        week.SollWerte.WiderstandsVerteilung.values[bereichID - 1],
                        Colors.DimGray,
                        Strings.General_Soll
                    ));
                }

                // Totals are added for every band even when Soll points are hidden.
                IstSummePoints.Add(new BelastungsbereichDataPoint
                (
                    $"{bereichID}",
                    week.IstWerte.WiderstandsVerteilung.values[bereichID - 1],
                    Colors.Transparent,
                    Strings.General_Ist
                ));
            }

            UpdateViewHack();
        }

        public double SollWinkel
        {
            get => _sollWinkel;
            set => SetValue(ref _sollWinkel, value);
        }
        private double _sollWinkel = 0;

        public double IstWinkel
        {
            get => _istWinkel;
            set => SetValue(ref _istWinkel, value);
        }
        private double _istWinkel = 0;

        public DelegateCommand<ChartControl> LoadedCommand { get; }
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
    }
}
