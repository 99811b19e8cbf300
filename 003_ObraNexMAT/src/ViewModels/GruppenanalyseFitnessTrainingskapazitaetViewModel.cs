/*
 * Builds a ranked chart of each athlete's training capacity within a selectable date window. Each
 * read of ChartData first points every athlete model at the first test in its list that is dated
 * inside the window. It then turns each model into a colored data point and sorts the points from
 * highest to lowest value. Changing StartDate or EndDate, or calling Update, raises a change
 * notification for ChartData so that a bound chart reads it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    

    public class GruppenanalyseFitnessTrainingskapazitaetViewModel : BindableBase, IGruppenanalyseFitnessPageViewModel
    {
        #region Private Fields

        /// <summary>
        /// Athlete models shared with the caller; the ChartData getter writes CurrentTestId on
        /// them, so every read changes their selected test.
        /// </summary>
        private readonly IReadOnlyCollection<AthletResultModel> _athletResultModels;

        private DateTime _startDate;
        private DateTime _endDate;

        #endregion Private Fields

        #region Public Constructors

        public GruppenanalyseFitnessTrainingskapazitaetViewModel(IReadOnlyCollection<AthletResultModel> athletResultModels)
        {
            this._athletResultModels = athletResultModels;
        }

        #endregion Public Constructors

        #region Public Properties

        public IReadOnlyCollection<FitnessDataPoint> ChartData
        {
            get
            {
                foreach (var model in this._athletResultModels)
                {
                    // Compares dates only, so the window includes both end days whatever their
                    // time of day; with no test in range the id falls back to Guid.Empty.
                    var test = model.AthletDataM.Tests.FirstOrDefault(x => x.Datum.Date >= this._startDate.Date && x.Datum.Date <= this._endDate.Date);
                    model.CurrentTestId = test?.TestExecutedID ?? Guid.Empty;
                }

                return this._athletResultModels.Select(x =>
                {
                    // Missing results count as 0 and negative capacities are raised to 0, so the
                    // color fraction in GetColor never goes negative.
                    var value = Math.Max(0.0, x.PerformanceResults?.trainingskapazitaet ?? 0.0);
                    var dataPoint = new FitnessDataPoint(string.Format(Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_DataPoint_Name, GruppenanalyseViewModel.ShortenFirstName(x.AthletDataM.AthletPerson.FirstName), x.AthletDataM.AthletPerson.LastName, x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_KeinTest), value, x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_KeinTest, GetColor(value));
                    dataPoint.TestDatum = x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_Format) ?? Strings.GruppenanalyseFitnessTrainingskapazitaetViewModel_TestDatum_KeinTest;
                    return dataPoint;
                }).OrderByDescending(x => x.Value).ToArray();
            }
        }

        public DateTime StartDate
        {
            get { return this._startDate; }
            set
            {
                // SetValue reports whether the value changed, so setting an equal date raises no
                // chart refresh.
                if (SetValue(ref this._startDate, value))
                {
                    this.RaisePropertyChanged(nameof(ChartData));
                }
            }
        }

        public DateTime EndDate
        {
            get { return this._endDate; }
            set
            {
                if (SetValue(ref this._endDate, value))
                {
                    this.RaisePropertyChanged(nameof(ChartData));
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void Update()
        {
            this.RaisePropertyChanged(nameof(ChartData));
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Maps a capacity to a color in three bands: red to orange below 25, orange to yellow from
        /// 25 to 50, and yellow to green from 50 over a width of 50. For example, 10 gives 10/25 =
        /// 0.4 of the way from red to orange, and 75 gives (75-50)/50 = 0.5 of the way from yellow
        /// to green.
        /// </summary>
        private Color GetColor(double trainingskapazitaet)
        {
            if (trainingskapazitaet < 25)
            {
                return ColorExtensions.Mix(Colors.Red, Colors.Orange, trainingskapazitaet / 25);
            }

            if (trainingskapazitaet < 50)
            {
                return ColorExtensions.Mix(Colors.Orange, Colors.Yellow, (trainingskapazitaet - 25.0) / 25);
            }
            else
            {
                return ColorExtensions.Mix(Colors.Yellow, Colors.Green, (trainingskapazitaet - 50.0) / 50);
            }
        }

        #endregion Private Methods
    }
}
