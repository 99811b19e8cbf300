/*
 * Prepares the safe load-dosing page of the fitness view. GetDosisResults reads the current test's
 * parts of an AthletResultModel and copies them into a fresh DosisViewResults. When a part is
 * missing or the general result is not ok, it keeps default texts instead. Update stores that
 * snapshot through DosisResults, which notifies the bound Title and StatusText, and then derives
 * the two delta texts from it. setCurrentTest and initViewModel both lead into Update, so the test
 * id on AthletResultM must be set before Update reads it. UpdatePoints stands apart from this flow
 * and fills a caller's list with three scaled series per calculated test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Sichere Belastungsdosierung
    /// </summary>
    class ResultDosisViewModel : AspectViewModelBase, IFitnessPageViewModel
    {
        #region Properties
        /// <summary>
        /// Snapshot of the last computed dosing results; StatusText reads this field directly, and
        /// Update replaces it through the DosisResults setter.
        /// </summary>
        private DosisViewResults _dosisResults;
        /// <summary>
        /// Formatted difference between the last two development values, or the empty-value text
        /// when fewer than two values exist.
        /// </summary>
        private string _deltaTrainingskapazität;
        private string _deltaGewicht;
        #endregion Properties


        // @formatter:off
        #region Constructor

        public ResultDosisViewModel() {
            // The field is always null at this point, so each new instance starts with an empty
            // results object and StatusText can be read before the first Update.
            if (_dosisResults == null) {
                _dosisResults = new DosisViewResults();
            }
        }
        #endregion Constructor

        // @formatter:on
        #region IContentPageViewModel Members

        public string Title => Strings.ResultDosisViewModel_Title;
        /// <summary>
        /// Has no backing field of its own and follows the current snapshot, which is why the
        /// DosisResults setter raises a change for this property.
        /// </summary>
        public string StatusText => _dosisResults.DosisText;

        /// <summary>
        /// Anzeige von Delta Trainingskapazität
        /// </summary>
        public string DeltaTrainingskapazität { 
            get => _deltaTrainingskapazität;
            set => SetValue(ref _deltaTrainingskapazität, value);
        }

        /// <summary>
        /// Anzeige vom Delta Gewicht
        /// </summary>
        public string DeltaGewicht { 
            get => _deltaGewicht;
            set => SetValue(ref _deltaGewicht, value);
        }

        /// <summary>
        /// Computes the displayed values once when the page is initialised.
        /// </summary>
        public override void initViewModel() {
            Update();
        }

        #endregion IContentPageViewModel Members


        #region IFitnessPageViewModel Members

        /// <summary>
        /// The returned tuple is always (0, 0, empty string), so the points appended to the
        /// caller's list are the only output.
        /// </summary>
        public (int oldValuePoints, int newValuePoints, string ColorText) UpdatePoints(List<FitnessViewModel.MyDataPoint> points,
            IReadOnlyList<Color> colors) {
            // A separate model is used so that switching its test id inside the loop leaves the
            // page's selected test on AthletResultM unchanged.
            var tempAthResModel = new AthletResultModel()
                { Factory = MFactory, AthletDataM = this.AthletDataM, CurrentTestId = this.AthletResultM.CurrentTestId };

            // A null CalcActions list is treated as empty, so no points are added.
            foreach (var testaction in this.AthletResultM.AthletDataM.CalcActions ?? Enumerable.Empty<Data.ORM.MldTestActions>()) {
                tempAthResModel.CurrentTestId = testaction.Test.TestExecutedID;
                
                // Tests whose general result is not ok, or that have no performance results, are
                // skipped without adding any point.
                if (tempAthResModel.GeneralResult?.ResultsOk == true && tempAthResModel.PerformanceResults != null) {
                    // The series are shifted and scaled by 1.25. For example, a muskelstatus of 80
                    // plots as (80 - 40) * 1.25 = 50. colors needs at least four entries, because
                    // indices 1 to 3 are used.
                    points.Add(new FitnessViewModel.MyDataPoint(Strings.ResultDosisViewModel_Diagramm_Series_Muskelstatus,
                        testaction.Test.Datum,
                        (tempAthResModel.PerformanceResults.muskelstatus - 40) * 1.25,
                        colors[1], 
                        Strings.ResultDosisViewModel_Diagramm_Series_Muskelstatus_Description));
                    // Same shift-and-scale pattern with offset 50: a spannungsfaehigkeit of 70
                    // plots as (70 - 50) * 1.25 = 25.
                    points.Add(new FitnessViewModel.MyDataPoint(Strings.ResultDosisViewModel_Diagramm_Series_Spannungsfähigkeit,
                        testaction.Test.Datum,
                        (tempAthResModel.PerformanceResults.spannungsfaehigkeit - 50) * 1.25,
                        colors[2], 
                        Strings.ResultDosisViewModel_Diagramm_Series_Spannungsfähigkeit_Description));
                    // Offset 10 here: an aktivierungsfaehigkeit of 30 plots as (30 - 10) * 1.25 =
                    // 25.
                    points.Add(new FitnessViewModel.MyDataPoint(Strings.ResultDosisViewModel_Diagramm_Series_Aktivierungsfähigkeit,
                        testaction.Test.Datum,
                        (tempAthResModel.PerformanceResults.aktivierungsfaehigkeit - 10) * 1.25,
                        colors[3], 
                        Strings.ResultDosisViewModel_Diagramm_Series_Aktivierungsfähigkeit_Description));
                }
            }

            return (0, 0, string.Empty);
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
            // The id is set before Update because GetDosisResults reads its results from
            // AthletResultM.
            AthletResultM.CurrentTestId = TestId;
            Update();
        }
        #endregion IFitnessPageViewModel Members

        #region Private methods

        /// <summary>
        /// Dosierung der Belastung
        /// </summary>
        public DosisViewResults DosisResults {
            // Lazily recreates an empty results object if the field was ever cleared, so callers
            // never get null back.
            get {
                if (_dosisResults == null) {
                    _dosisResults = new DosisViewResults();
                }

                return _dosisResults;
            }
            set {
                // Title and StatusText are raised only when the results object actually changed.
                if (SetValue(ref _dosisResults, value)) {
                    RaisePropertyChanged(nameof(Title));
                    RaisePropertyChanged(nameof(StatusText));
                }
            }
        }

        /// <summary>
        /// Erstellt Result Models und initialisiert Wert für Anzeigen
        /// </summary>
        public override void Update() {
            // Assigning through the property rather than the field raises the Title and StatusText
            // notifications when a different snapshot arrives.
            DosisResults = GetDosisResults(this.AthletResultM);

            // At least two development points are needed for a difference. For example, a
            // development of 40, 55, 62 gives 62 - 55 = 7, which is inserted into the format text.
            if (DosisResults.Development.Count > 1) {
                DeltaTrainingskapazität = string.Format(Strings.ResultDosisViewModel_DeltaTrainingskapazität,
                    DosisResults.Development[DosisResults.Development.Count - 1] 
                    - DosisResults.Development[DosisResults.Development.Count - 2]);
                // The weight delta arrives preformatted from the dosing result and is shown only
                // when a development delta exists too.
                DeltaGewicht = DosisResults.DeltaWeight;
            }
            else {
                // With one or no development point, both labels show the empty-value text instead
                // of keeping a delta from an earlier test.
                DeltaTrainingskapazität = Strings.ResultDosisViewModel_EmptyValue;
                DeltaGewicht = Strings.ResultDosisViewModel_EmptyValue;
            }
        }
        /// <summary>
        /// Berechnet bzw holt aktuelle Results und fill sie in Struktur für ViewModel
        /// </summary>
        /// <param name="athletResultModel"></param>
        /// <returns></returns>
        public static DosisViewResults GetDosisResults(AthletResultModel athletResultModel) {

            // Defaults are filled in first so that every early return still yields a displayable
            // object with ResultsOk false and a reserve of 0.
            DosisViewResults result = new DosisViewResults();

            result.DosisText = Strings.ResultDosisViewModel_DosisText_Default;
            result.Belastungsreserve = 0;
            result.ResultsOk = false;
            
            // Preisset nur wenn man das Model gesichert bekommen hat
            if (athletResultModel == null ||
                athletResultModel.GeneralResult == null ||
                athletResultModel.DosisResult == null ||
                athletResultModel.KompassResult == null ||
                athletResultModel.PerformanceResults == null ||
                athletResultModel.RisikoResult == null) {
                return result;
            }

            // Even with all parts present, a general result that is not ok returns the defaults.
            if (!athletResultModel.GeneralResult.ResultsOk)
                return result;
            
            result.DosisText = athletResultModel.DosisResult.ProfessorText;
            result.Belastung = athletResultModel.DosisResult.BelastungsEmpfehlung;
            // Keeps the recommendation in a displayable range: values above 100 become 100 and
            // values below 3 end up as 4. For example, 150 gives 100, 2 gives 4 and 50 stays 50.
            if(athletResultModel.DosisResult.BelastungsEmpfehlung > 100) {
                result.Belastung = 100;
            }
            if(athletResultModel.DosisResult.BelastungsEmpfehlung == 0) {
                result.Belastung = 3;
            }
            if(athletResultModel.DosisResult.BelastungsEmpfehlung < 3) {
                result.Belastung = 4;
            }

            result.BelastungActiv = true;
            // Negative training capacity is clamped, so a trainingskapazitaet of -12 gives a
            // reserve of 0.
            result.Belastungsreserve = Math.Max(0, athletResultModel.PerformanceResults.trainingskapazitaet);
            result.ChartMarker = athletResultModel.DosisResult.ChartMark;
            result.DeltaWeight = athletResultModel.DosisResult.WeightText;

            // The development values and tooltips are copied into new observable collections, so
            // the view binds to lists owned by this snapshot.
            var history = new ObservableCollection<double>();
            var toolTip = new ObservableCollection<string>();

            //load Main values
            double lastValue = 0;
            if (result.BelastungActiv) {
                for (int i = 0; i < athletResultModel.DosisResult.Verlauf.Count; i++) {
                    lastValue = athletResultModel.DosisResult.Verlauf[i];
                    history.Add(lastValue);
                }
                foreach (string str in athletResultModel.DosisResult.VerlaufToolTip) {
                    toolTip.Add(str);
                }

                result.VerlaufLinksText = athletResultModel.GeneralResult.VerlaufLastDate;
                result.VerlaufRechtsText = athletResultModel.GeneralResult.VerlaufFirstDate;
                result.VerlaufLabelYOben = Strings.ResultDosisViewModel_Diagramm_YLabelHigh;
                result.VerlaufLabelYUnten = Strings.ResultDosisViewModel_Diagramm_YLabelLow;
            }

            result.Development = history;
            result.ToolTipText = toolTip;

            //load Reserve position, Starimpuls
            history = new ObservableCollection<double>();
            toolTip = new ObservableCollection<string>();
            if (athletResultModel.KompassResult.Verlauf != null) {
                foreach (double str in athletResultModel.KompassResult.Verlauf) {
                    history.Add(str);
                }

                foreach (string str in athletResultModel.KompassResult.VerlaufToolTip) {
                    toolTip.Add(str);
                }
            }

            //load Risk position, Gesamtimpuls
            history = new ObservableCollection<double>();
            toolTip = new ObservableCollection<string>();
            if (athletResultModel.RisikoResult.Verlauf != null) {
                foreach (double str in athletResultModel.RisikoResult.Verlauf) {
                    history.Add(str);
                }

                foreach (string str in athletResultModel.RisikoResult.VerlaufToolTip) {
                    toolTip.Add(str);
                }
            }

            // ResultsOk is set only here, after every field of the snapshot has been filled.
            result.ResultsOk = true;
            return result;
        }
        #endregion Private methods
    }
}
