/*
 * Builds the chart data for a compass-style month detail view from weekly comparison containers
 * and the training units of that period. Update needs at least one week. It sets the header
 * subtitle and the average target and actual angles, then refills three point lists for load
 * ranges B1 to B6. The lists are plain Lists, so both Update and LoadedCommand end by rebinding
 * the stored ChartControl, and the chart shows the data whichever of the two runs last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System.Windows.Media;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;

namespace ObraNex.MAT.ViewModels
{
    class MonatsDetailKompaßViewModel : DiagramWithHeaderViewModel
    {
       
        /// <summary>
        /// When true, Update produces no target points and forces SollWinkel to 0.
        /// </summary>
        private readonly bool _sollAusblenden;
        public DelegateCommand<ChartControl> LoadedCommand { get; }

        public MonatsDetailKompaßViewModel(bool sollAusblenden)
        {
            _sollAusblenden = sollAusblenden;
   
            // Stores the chart passed in when the view loads and rebinds it at once, so data
            // filled by an earlier Update call becomes visible.
            LoadedCommand = new DelegateCommand<ChartControl>(delegate (ChartControl x)
            {
                _viewHack = x;
                UpdateViewHack();
            });

        }

        public void Update(DateTime start,
                                        IReadOnlyCollection<WeekCompareDataContainer> weeks,
                                        IReadOnlyCollection< ( ObraNex.Data.ORM.Termin Termin, TrainingEinheitModel Trainingseinheit ) >trainingseinheiten)
        {
            // Min, Max and the Average calls below throw on an empty weeks collection, so callers
            // must pass at least one week.
            var first = weeks.Min(x=>x.WeekStart);
            var last = weeks.Max(x => x.WeekStart);

            // The end date is the last week's start plus 6 days, which closes the seven-day span
            // of that week.
            DiagramHeader.Subtitle = string.Format(Strings.MonatsDetailKompaßViewModel_Subtitle, 
                                                                                                   first, 
                                                                                                   last + TimeSpan.FromDays(6));


            SollWinkel = _sollAusblenden ? 0d : weeks.Average(x => x.SollWerte.Winkel);
            IstWinkel = weeks.Average(x => x.IstWerte.Winkel);

            IstPoints.Clear();
           
            // One pass per load range 1 to 6; in each pass the exercises of all units are grouped
            // by category colour, and each group becomes one actual point.
            for (var bereichID = 1; bereichID <= 6; ++bereichID)
            {
                var elementeGroup =
                    trainingseinheiten
                        .SelectMany(x => x.Trainingseinheit?.UebungsListe ?? Enumerable.Empty<UEbungModel>())
                        .Where(x =>
                        {
                            if (x == null)
                                return false;
                            return x.Belastungsbereich.BereichID == bereichID;
                        })
                        .GroupBy(x => x.Kategorie.Farbe)
                        .ToArray();

                for (var i = 0; i < elementeGroup.Length; ++i)
                {
                    var element = elementeGroup[i];

                    // For example, two B2 exercises of one colour with Werteinheit 3 and 4 give a
                    // single point with the value 7.
                    var wert = element.Sum(x => x.Werteinheit);
                    // The key's bytes, in BitConverter's platform byte order, map in turn to
                    // alpha, red, green and blue.
                    var farbRaw = BitConverter.GetBytes(element.Key);
                    var farb = Color.FromArgb(farbRaw[0], farbRaw[1], farbRaw[2], farbRaw[3]);

                    IstPoints.Add(new BelastungsbereichDataPoint($"B{bereichID}", 
                                                                                    wert, 
                                                                                    farb, 
                                                                                    $"{element.First().Kategorie.Name.Trim()} - { string.Join(" - ", element.Select(x => x.Belastungsbereich.Name.Trim()).Distinct()) }"));
                }
            }

            SollPoints.Clear();
            IstSummePoints.Clear();
            // Target and summed actual values per range come from the weekly distributions, whose
            // values array is indexed by range ID minus one and so needs at least six entries.
            for (var bereichID = 1; bereichID <= 6; ++bereichID)
            {
                if (!_sollAusblenden)
                {
                SollPoints.Add(new BelastungsbereichDataPoint($"B{bereichID}",
                                                              weeks.Sum(x => x.SollWerte.WiderstandsVerteilung.values[bereichID - 1]),
                                                              Colors.DimGray,
                                                              Strings.General_Soll));
                }

                // The summed actual point gets a transparent colour, unlike the grey target
                // points.
                IstSummePoints.Add(new BelastungsbereichDataPoint($"B{bereichID}",
                                                              weeks.Sum(x => x.IstWerte.WiderstandsVerteilung.values[bereichID - 1]),
                                                              Colors.Transparent,
                                                              Strings.General_Ist));
            }

             UpdateViewHack();
        }

        private ChartControl _viewHack;

        /// <summary>
        /// Does nothing until LoadedCommand has supplied the chart. After that it rebinds the data
        /// and forces a new measure and layout pass, since changes to List contents raise no
        /// notifications.
        /// </summary>
        public void UpdateViewHack()
        {
            if (_viewHack == null)
                return;

            _viewHack.DataBind();
            _viewHack.InvalidateMeasure();
            _viewHack.UpdateLayout();
        }



        #region Eigenschaften
        public List<BelastungsbereichDataPoint> IstPoints { get; } = new List<BelastungsbereichDataPoint>();
        public List<BelastungsbereichDataPoint> IstSummePoints { get; } = new List<BelastungsbereichDataPoint>();
        public List<BelastungsbereichDataPoint> SollPoints { get; } = new List<BelastungsbereichDataPoint>();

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

        private string _header;
        #endregion
    }
}
