/*
 * Prepares the injury-risk page of the fitness view. GetRiscResults copies the current test's risk
 * results from an AthletResultModel into a fresh RiscViewResults. When a result part is missing or
 * the general result is not ok, it keeps the default text and leaves ResultsOk false. Update
 * stores the snapshot through RiscResults, which notifies StatusText, and maps its ResultsOk flag
 * onto RiscState as Visible or Disabled. setCurrentTest sets the test id on AthletResultM before
 * that Update, while UpdatePoints separately adds three impulse and force series per calculated
 * test to a caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Verletzungsrisiko
    /// </summary>
    class ResultRiscViewModel : AspectViewModelBase, IFitnessPageViewModel
    {
        #region Properties
        /// <summary>
        /// Last computed risk snapshot; StatusText reads it directly and Update replaces it through
        /// the RiscResults setter.
        /// </summary>
        private RiscViewResults _riscResults;
        #endregion Properties

        #region RiscState
        /// <summary>
        /// Holds an AspectState value cast to int; it stays 0 until the first Update.
        /// </summary>
        private int _riscState = 0;
        #endregion

        // @formatter:off
        #region Constructor
        public ResultRiscViewModel() {
            // Always null here, so StatusText has an object to read before the first Update.
            if (_riscResults == null) {
                _riscResults = new RiscViewResults();
            }
        }
        #endregion Constructor
        // @formatter:on

        #region IContentPageViewModel Members

        public string Title => Strings.ResultRiscViewModel_Title;

        public string StatusText => _riscResults.RiscText;

        public override void initViewModel() {
            Update();
        }

        #endregion IContentPageViewModel Members

        #region IFitnessPageViewModel Members

        /// <summary>
        /// Adds points for every calculated test and returns zeros plus the chart subtitle, so the
        /// caller's list is the main output.
        /// </summary>
        public (int oldValuePoints, int newValuePoints, string ColorText) UpdatePoints(List<FitnessViewModel.MyDataPoint> points,
            IReadOnlyList<Color> colors) {
            // A separate model lets the loop switch test ids without changing the selected test on
            // AthletResultM.
            var tempAthResModel = new AthletResultModel() {
                Factory = MFactory, AthletDataM = this.AthletDataM, CurrentTestId = this.AthletResultM.CurrentTestId
            };

            // A null CalcActions list is treated as empty.
            foreach (var testaction in this.AthletResultM.AthletDataM.CalcActions ?? Enumerable.Empty<Data.ORM.MldTestActions>()) {
                tempAthResModel.CurrentTestId = testaction.Test.TestExecutedID;

                if (tempAthResModel.GeneralResult?.ResultsOk == true && tempAthResModel.RisikoResult != null) {
                    // Each series sums the elasto and stato values and divides by 10.0; for
                    // example, 120 and 80 plot as 20. colors needs at least three entries because
                    // indices 0 to 2 are used.
                    points.Add(new FitnessViewModel.MyDataPoint(Strings.ResultRiscViewModel_Diagramm_Series_Startimpuls,
                        testaction.Test.Datum,
                        (tempAthResModel.PerformanceResults.elastoKvi02 +
                         tempAthResModel.PerformanceResults.statoKvi02) / 10.0,
                        colors[0], null));
                    points.Add(new FitnessViewModel.MyDataPoint(Strings.ResultRiscViewModel_Diagramm_Series_Gesamtimpuls,
                        testaction.Test.Datum,
                        (tempAthResModel.PerformanceResults.elastoKviPos +
                         tempAthResModel.PerformanceResults.statoKviPos) / 10.0,
                        colors[1], null));
                    points.Add(new FitnessViewModel.MyDataPoint(Strings.ResultRiscViewModel_Diagramm_Series_Maximalkraft,
                        testaction.Test.Datum,
                        (tempAthResModel.PerformanceResults.elastoKvFmax +
                         tempAthResModel.PerformanceResults.statoKvFmax) / 10.0,
                        colors[2], null));
                }
            }
            return (0, 0, Strings.ResultRiscViewModel_Diagramm_Subtitle);
        }

        /// <summary>
        /// Erstellt Models, die aufwendig sind
        /// </summary>
        public override void createModels() {
        }

        /// <summary>
        /// entfernt die Models
        /// </summary>
        public override void removeModels() {
        }

        /// <summary>
        /// Setzt neue TestId und startet Update
        /// </summary>
        public override void setCurrentTest(Guid TestId) {
            // Set before Update because GetRiscResults reads its results from AthletResultM.
            AthletResultM.CurrentTestId = TestId;
            Update();
        }
        #endregion IFitnessPageViewModel Members

        #region Private methods

        /// <summary>
        /// Dosierung des Risiko
        /// </summary>
        public RiscViewResults RiscResults {
            get {
                // Lazily recreates an empty object if the field was cleared, so the getter never
                // returns null.
                if (_riscResults == null) {
                    _riscResults = new RiscViewResults();
                }

                return _riscResults;
            }
            set {
                // StatusText is raised only when the results object actually changed.
                if (SetValue(ref _riscResults, value)) {
                    RaisePropertyChanged(nameof(StatusText));
                }
            }
        }

        /// <summary>
        /// Status von Risc
        /// </summary>
        public int RiscState {
            get { return _riscState; }
            set { SetValue(ref _riscState, value); }
        }

        /// <summary>
        /// Erstellt Result Models und initialisiert Wert für Anzeigen
        /// </summary>
        public override void Update() {
            RiscResults = GetRiscResults(this.AthletResultM);
            
            // Reads the field just assigned by the setter: a snapshot without ok results disables
            // the page, and any other snapshot makes it visible.
            RiscState = !_riscResults.ResultsOk ? (int)AspectState.Disabled : (int)AspectState.Visible;
        }

        /// <summary>
        /// Berechnet bzw holt aktuelle Results und fill sie in Struktur für ViewModel
        /// </summary>
        /// <param name="athletResultModel"></param>
        /// <returns></returns>
        public static RiscViewResults GetRiscResults(AthletResultModel athletResultModel) {
            // Defaults come first so that each early return yields ResultsOk false and the default
            // risk text.
            RiscViewResults result = new RiscViewResults();

            result.RiscText = Strings.ResultRiscViewModel_RiscText_Default;
            result.ResultsOk = false;
            // Prüfung ob wir ein ResultModel haben, Wenn nicht raus und Wert Preisgeben
            if (athletResultModel == null ||
                athletResultModel.GeneralResult == null ||
                athletResultModel.DosisResult == null ||
                athletResultModel.KompassResult == null ||
                athletResultModel.PerformanceResults == null ||
                athletResultModel.RisikoResult == null)
                return result;
            // Besides all five result parts being present, the general result must be ok;
            // otherwise the defaults are returned, although only GeneralResult and RisikoResult
            // are read below.
            if (!athletResultModel.GeneralResult.ResultsOk)
                return result;

            #region History
            var history = new System.Collections.ObjectModel.ObservableCollection<double>();
            var toolTip = new System.Collections.ObjectModel.ObservableCollection<string>();
            // A null Verlauf leaves both lists empty rather than null.
            if (athletResultModel.RisikoResult.Verlauf != null) {
                foreach (double str in athletResultModel.RisikoResult.Verlauf) {
                    history.Add(str);
                }

                foreach (string str in athletResultModel.RisikoResult.VerlaufToolTip) {
                    toolTip.Add(str);
                }
            }

            result.Development = history;
            result.ToolTipText = toolTip;
            #endregion

            result.VerlaufLinksText = athletResultModel.GeneralResult.VerlaufLastDate;
            result.VerlaufRechtsText = athletResultModel.GeneralResult.VerlaufFirstDate;

            result.RiscLevel = athletResultModel.RisikoResult.Risiko;
            // The label shows only the magnitude: a Risiko of -3 is displayed as 3, while
            // RiscLevel keeps -3.
            result.RiscLevelText = string.Format(Strings.ResultRiscViewModel_Diagramm_Label,
                Math.Abs(athletResultModel.RisikoResult.Risiko));
            result.Belastung = 0;
            result.RiscText = athletResultModel.RisikoResult.ProfessorText;

            result.ChartMarker = athletResultModel.RisikoResult.ChartMark;

            result.VerlaufLabelYOben = Strings.ResultRiscViewModel_Diagramm_YLabelHigh;
            result.VerlaufLabelYUnten = Strings.ResultRiscViewModel_Diagramm_YLabelLow;
            // This state comes from RisikoStatus and is separate from the page's RiscState, which
            // Update derives from ResultsOk.
            result.RiscState = athletResultModel.RisikoResult.RisikoStatus;
            // ResultsOk becomes true only after every field has been set.
            result.ResultsOk = true;
            return result;
        }
        #endregion Private methods
    }
}
