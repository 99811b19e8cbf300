/*
 * Builds relative profile chart points for a group of athletes over a date interval. Reading
 * ChartData loads each athlete's first test in the interval into its shared AthletProfileModel,
 * picks that test's actions by execution type and by load, sets the chosen parameter and min/max,
 * and then asks the current test suite for raw data points. Each raw value is divided by the
 * average of all non-zero values of its series, and the result is split at 100 percent into two
 * chart values. StartDate, EndDate, CurrentParameter and Update only raise a change notice for
 * ChartData, so all of this work runs again on the next read.
 */
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    public class GruppenanalyseProfilRelativViewModel : BindableBase, IGruppenanalyseProfilPageViewModel
    {
        /// <summary>
        /// The same model instances are passed to the other profile pages, so the Current* values
        /// written here are also seen by those pages.
        /// </summary>
        readonly IReadOnlyCollection<AthletProfileModel> _athletProfilModels;

        DateTime _startDate;
        DateTime _endDate;
        ParameterViewModel _currentParameter;

        public GruppenanalyseProfilRelativViewModel(IReadOnlyCollection<AthletProfileModel> athletProfilModels)
        {
            _athletProfilModels = athletProfilModels;
        }

        /// <summary>
        /// Recomputed on every read and writes into the athlete models as a side effect, so
        /// CurrentParameter and CurrentTestSuite must be set before the first read.
        /// </summary>
        public IReadOnlyCollection<ProfilDataPoint> ChartData
        {
            get
            {
                // Athletes with no test in the interval get Guid.Empty as their test; the action
                // block below runs only if getTestAction returns an action for that id.
                foreach (var x in _athletProfilModels)
                {
                    // Setze den ersten Test, welcher im Intervall liegt; setze als kein Test, falls keiner im Interval liegt
                    Guid testId = x.AthletDataM.Tests.FirstOrDefault(test => test.Datum.Date >= _startDate.Date && test.Datum.Date <= _endDate.Date)?.TestExecutedID ?? Guid.Empty;
                    x.CurrentTestID = testId;
                    x.initModel();

                    var testAction = x.AthletDataM.getTestAction(testId);

                    if (testAction != null)
                    {
                        // One template object is reused for all five lookups; only Ausfuehrung
                        // changes between the calls.
                        MldAction actionMatch = new MldAction()
                        {
                            Ausfuehrung = MldAction.ExecutionTypeEnum.elasto,
                            Gueltig = true,
                            LastinProzent = 0,
                            TestExecutedID = testId,
                        };

                        x.CurrentElastoAction = x.AthletDataM.getMatchingAction(testAction, actionMatch, 20, false);

                        actionMatch.Ausfuehrung = MldAction.ExecutionTypeEnum.stato;
                        x.CurrentStatoAction = x.AthletDataM.getMatchingAction(testAction, actionMatch, 20, false);

                        actionMatch.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
                        x.CurrentEinbeinigLinksAction = x.AthletDataM.getMatchingAction(testAction, actionMatch, 20, false);

                        actionMatch.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
                        x.CurrentEinbeinigRechtsAction = x.AthletDataM.getMatchingAction(testAction, actionMatch, 20, false);

                        actionMatch.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
                        x.CurrentReaktivAction = x.AthletDataM.getMatchingAction(testAction, actionMatch, 20, false);

                        // Takes actions whose value at the Konzentrische_20_Nendoarayindex
                        // position is within 5 of 70, so strictly between 65 and 75, and keeps the
                        // one with the largest FmaxBeide. The enum value minus one is used as the
                        // array position throughout.
                        x.CurrentIsometricBeidbeinig70Action =
                            testAction.ActionList?.Where(action => action.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(action.ArrayData[(int)MladuaServer.TestValues.Konzentrische_20_Nendoarayindex - 1] - 70) < 5)
                                                 .OrderByDescending(action => action.ArrayData[(int)MladuaServer.TestValues.FmaxBeide - 1])
                                                 .FirstOrDefault();
                        // Same rule centred on 100, so values strictly between 95 and 105 qualify.
                        x.CurrentIsometricBeidbeinig100Action =
                            testAction.ActionList?.Where(action => action.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(action.ArrayData[(int)MladuaServer.TestValues.Konzentrische_20_Nendoarayindex - 1] - 100) < 5)
                                                 .OrderByDescending(action => action.ArrayData[(int)MladuaServer.TestValues.FmaxBeide - 1])
                                                 .FirstOrDefault();
                        // One-legged variants filter on their own execution type and rank by the
                        // force of that side.
                        x.CurrentIsometricEinbeinigLinks100Action =
                            testAction.ActionList?.Where(action => action.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks && Math.Abs(action.ArrayData[(int)MladuaServer.TestValues.Konzentrische_20_Nendoarayindex - 1] - 100) < 5)
                                                 .OrderByDescending(action => action.ArrayData[(int)MladuaServer.TestValues.Fmax_Links - 1])
                                                 .FirstOrDefault();
                        x.CurrentIsometricEinbeinigRechts100Action =
                            testAction.ActionList?.Where(action => action.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts && Math.Abs(action.ArrayData[(int)MladuaServer.TestValues.Konzentrische_20_Nendoarayindex - 1] - 100) < 5)
                                                 .OrderByDescending(action => action.ArrayData[(int)MladuaServer.TestValues.Fmax_Rechts - 1])
                                                 .FirstOrDefault();

                        x.AthletDataM.getLoadedActions(testAction, MldAction.ExecutionTypeEnum.elasto, 20, out MldAction elastoLastAction);
                        x.CurrentElastoLastAction = elastoLastAction;
                        x.AthletDataM.getLoadedActions(testAction, MldAction.ExecutionTypeEnum.stato, 20, out MldAction statoLastAction);
                        x.CurrentStatoLastAction = statoLastAction;

                        // Must be set before updateMinMax so the range is computed for the
                        // selected parameter.
                        x.ParameterIndex = _currentParameter.ArrayDataIndex;

                        x.updateMinMax();
                    }
                }

                // Each athlete can add several points; the label holds the shortened first name,
                // the last name and either the test date or the no-test text.
                var chartDataTemp = _athletProfilModels.SelectMany(x => CurrentTestSuite.GetDataPoints(x, string.Format(Strings.GruppenanalyseProfilRelativViewModel_DataPoint_Name, GruppenanalyseViewModel.ShortenFirstName(x.AthletDataM.AthletPerson.FirstName), x.AthletDataM.AthletPerson.LastName, x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseProfilRelativViewModel_TestDatum_Format) ?? Strings.GruppenanalyseProfilRelativViewModel_TestDatum_KeinTest), _currentParameter, x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseProfilRelativViewModel_TestDatum_Format) ?? Strings.GruppenanalyseProfilRelativViewModel_TestDatum_KeinTest)).ToArray();

                // Zeros are left out of the average, so an athlete without data does not pull the
                // series mean down. A series with only zero values gets no entry.
                var averageValues = chartDataTemp.Where(x => x.Value != 0)
                                          .GroupBy(x => x.Serie)
                                          .ToDictionary(x => x.Key, x => x.Average(y => y.Value));

                return chartDataTemp.SelectMany(x =>
                {
                    // Example: series values 50, 100 and 150 average to 100 and give relative
                    // values 50, 100 and 150.
                    double relativeValue =
                        averageValues.TryGetValue(x.Serie, out double averageValue) ? (x.Value / averageValue) * 100 : 0;

                    // A zero relative value comes from a zero raw value or a series without an
                    // average, and such points are dropped from the result.
                    return relativeValue != 0
                        ? new[]
                        {
                            new ProfilDataPoint(x.Name, x.Serie, relativeValue <= 100 ? relativeValue : 100, x.Last, x.Unit)
                                {
                                    // Value holds the part up to 100 and Value2 the part from 100
                                    // upward, while RealValue keeps the unclipped number. For 150
                                    // this gives Value 100 and Value2 150; for 50 it gives Value
                                    // 50 and Value2 100.
                                    Value2 = relativeValue >= 100 ? relativeValue : 100, RealValue = relativeValue, TestDatum = x.TestDatum
                                }
                        }
                        : Enumerable.Empty<ProfilDataPoint>();
                }).ToArray();
            }
        }

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                // A notice is raised only on a real change, unlike CurrentParameter, which always
                // raises one.
                if (SetValue(ref _startDate, value))
                    RaisePropertyChanged(nameof(ChartData));
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                if (SetValue(ref _endDate, value))
                    RaisePropertyChanged(nameof(ChartData));
            }
        }

        public ParameterViewModel CurrentParameter
        {
            get => _currentParameter;
            set
            {
                SetValue(ref _currentParameter, value);
                RaisePropertyChanged(nameof(ChartData));
            }
        }

        public ITestModule CurrentTestSuite { get; set; }

        public void Update()
        {
            RaisePropertyChanged(nameof(ChartData));
        }
    }
}
