/*
 * Turns an AthletResultModel into the compass view's data for the fitness page. Update, called
 * from initViewModel and setCurrentTest, replaces CompassResults through the static
 * GetCompassResults, and the setter raises a StatusText notice along with it. UpdatePoints
 * separately walks every calculated test action and appends one chart point per distribution share
 * to a list the caller supplies.
 */
namespace ObraNex.MAT.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using ObraNex.Data.ORM;
    using ObraNex.MAT.Models;

    using DevExpress.Mvvm.POCO;
    using DevExpress.Mvvm;

    internal class ResultCompassViewModel : AspectViewModelBase, IFitnessPageViewModel
    {
        private CompassViewResults _compassResults;

        /// <summary>
        /// The field is always null here, so an empty result is created and StatusText can be read
        /// before Update runs.
        /// </summary>
        public ResultCompassViewModel()
        {
            if (_compassResults == null)
            {
                _compassResults = new CompassViewResults();
            }
        }

        #region IFitnessPageViewModel

        public string Title => Strings.ResultCompassViewModel_Title;

        /// <summary>
        /// Read straight from the field; it changes only when CompassResults is replaced, and that
        /// setter raises this notice.
        /// </summary>
        public string StatusText => _compassResults.CompassText;

        public override void initViewModel()
        {
            Update();
        }

        /// <summary>
        /// Uses its own AthletResultModel, so moving CurrentTestId through the history leaves the
        /// selected test of AthletResultM alone; a null CalcActions yields no points.
        /// </summary>
        public (int oldValuePoints, int newValuePoints, string ColorText) UpdatePoints(List<FitnessViewModel.MyDataPoint> points, IReadOnlyList<Color> colors)
        {
            var athletResultModel = new AthletResultModel { Factory = MFactory, AthletDataM = AthletDataM, CurrentTestId = AthletResultM.CurrentTestId };

            foreach (var testActions in AthletResultM.AthletDataM.CalcActions ?? Enumerable.Empty<MldTestActions>())
            {
                athletResultModel.CurrentTestId = testActions.Test.TestExecutedID;

                if (athletResultModel.GeneralResult != null && athletResultModel.GeneralResult.ResultsOk)
                {
                    var da = athletResultModel.KompassResult?.DistributionResults;

                    if (da != null)
                    {
                        // colors needs at least as many entries as there are shares; a share of
                        // 0.25 at index 0 becomes a point of 25 labelled N1 in colors[0].
                        points.AddRange(da.Select((t, i) => new FitnessViewModel.MyDataPoint($"N{i + 1}", testActions.Test.Datum, t * 100, colors[i], null)));
                    }
                }
            }

            return (6, 4, Strings.ResultCompassViewModel_Diagramm_Subtitle);
        }

        public override void createModels()
        {
        }

        public override void removeModels()
        {
        }

        /// <summary>
        /// Changes the selected test on the shared result model and rebuilds the compass data at
        /// once.
        /// </summary>
        public override void setCurrentTest(Guid TestId)
        {
            AthletResultM.CurrentTestId = TestId;
            Update();
        }

        public CompassViewResults CompassResults
        {
            get
            {
                if (_compassResults == null)
                {
                    _compassResults = new CompassViewResults();
                }
                return _compassResults;
            }
            set
            {
                // StatusText is announced again only when SetValue reports a different object.
                if (SetValue(ref _compassResults, value, nameof(CompassResults)))
                {
                    RaisePropertyChanged(nameof(StatusText));
                }
            }
        }

        public override void Update()
        {
            CompassResults = GetCompassResults(AthletResultM);
        }

        /// <summary>
        /// Returns the default text with ResultsOk false unless all six parts of the model exist
        /// and the general result is OK; otherwise it fills the result and sets ResultsOk true at
        /// the end.
        /// </summary>
        public static CompassViewResults GetCompassResults(AthletResultModel athletResultModel)
        {
            // init with default text
            CompassViewResults compassRes = new CompassViewResults { CompassText = Strings.ResultCompassViewModel_CompassText_Default, ResultsOk = false };

            if (athletResultModel == null || athletResultModel.GeneralResult == null || athletResultModel.DosisResult == null || athletResultModel.KompassResult == null || athletResultModel.PerformanceResults == null || athletResultModel.RisikoResult == null)
            {
                return compassRes;
            }
            if (!athletResultModel.GeneralResult.ResultsOk)
            {
                return compassRes;
            }
            if (athletResultModel.KompassResult.DistributionResults != null)
            {
                // Endurance is the share left after the last two distribution slots; with 0.10 and
                // 0.15 it is (1 - 0.25) * 100 = 75. Too few slots or trainingskapazitaet of 0 give the
                // middle value 50.
                if (athletResultModel.KompassResult.DistributionResults.Length >= 8 && athletResultModel.PerformanceResults.trainingskapazitaet > 0)
                {
                    compassRes.Ausdauer = ((1.0 - (athletResultModel.KompassResult.DistributionResults[6] + athletResultModel.KompassResult.DistributionResults[7])) * 100.0);
                }
                else
                {
                    compassRes.Ausdauer = 50;
                }

                // Exactly one flag is set: a TrainingTarget above 0 selects Effektivierung, and 0
                // or below selects Entwicklung. Both flags keep their defaults when
                // DistributionResults is null.
                if (athletResultModel.TrainingTarget > 0)
                {
                    compassRes.EffektivierungChecked = true;
                    compassRes.EntwicklungChecked = false;
                }
                else
                {
                    compassRes.EffektivierungChecked = false;
                    compassRes.EntwicklungChecked = true;
                }
            }
            if (athletResultModel.DosisResult != null)
            {
                // Maps the sign of BelastungsEmpfehlung to three fixed levels, positive to 100,
                // zero to 66 and negative to 0; for example, -3 gives 0.
                if (athletResultModel.DosisResult.BelastungsEmpfehlung > 0)
                {
                    compassRes.Belastung = 100;
                }
                if (athletResultModel.DosisResult.BelastungsEmpfehlung == 0)
                {
                    compassRes.Belastung = 66;
                }
                if (athletResultModel.DosisResult.BelastungsEmpfehlung < 0)
                {
                    compassRes.Belastung = 0;
                }
            }

            compassRes.Distribution = null;
            // Replaces the default text, so after Update StatusText shows the model's text.
            compassRes.CompassText = athletResultModel.KompassResult.ProfessorText;
            compassRes.ChartMarker = athletResultModel.KompassResult.ChartMark;

            ObservableCollection<double> Development = new ObservableCollection<double>();
            ObservableCollection<string> ToolTipText = new ObservableCollection<string>();

            // The tooltips are copied only when Verlauf exists, so both collections are either
            // filled or empty together.
            if (athletResultModel.KompassResult.Verlauf != null)
            {
                foreach (double i in athletResultModel.KompassResult.Verlauf)
                {
                    Development.Add(i);
                }
                foreach (string ii in athletResultModel.KompassResult.VerlaufToolTip)
                {
                    ToolTipText.Add(ii);
                }
            }

            compassRes.Development = Development;
            compassRes.ToolTipText = ToolTipText;
            compassRes.VerlaufLinksText = athletResultModel.GeneralResult.VerlaufLastDate;
            compassRes.VerlaufRechtsText = athletResultModel.GeneralResult.VerlaufFirstDate;
            compassRes.VerlaufLabelYOben = Strings.ResultCompassViewModel_Diagramm_YLabelHigh;
            compassRes.VerlaufLabelYUnten = Strings.ResultCompassViewModel_Diagramm_YLabelLow;

            Development = new ObservableCollection<double>();
            ToolTipText = new ObservableCollection<string>();
            if (athletResultModel.RisikoResult.Verlauf != null)
            {
                foreach (double i in athletResultModel.RisikoResult.Verlauf)
                {
                    Development.Add(i);
                }
                foreach (var ii in athletResultModel.RisikoResult.VerlaufToolTip)
                {
                    ToolTipText.Add(ii);
                }
            }

            // Set only after every field above is filled, so a true value means a complete result.
            compassRes.ResultsOk = true;
            return compassRes;
        }
        #endregion
    }
}
