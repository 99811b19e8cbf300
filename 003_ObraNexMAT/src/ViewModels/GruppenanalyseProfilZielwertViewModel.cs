/*
 * Builds a chart that shows each athlete's measured value for the selected parameter as a
 * percentage of a target value, which is stored under a separate target person for the subgroup.
 * Reading ChartData picks, for each athlete model, a test inside the date window, loads its
 * actions, selects the matching action for each execution type and refreshes min/max. It then asks
 * the current test module for data points and for the target values taken from the target person's
 * test. CurrentTestSuite loads those target actions when it changes. CurrentTestSuite must be set
 * before ChartData is read, and CurrentParameter must be set too whenever any athlete has test
 * actions in range.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    

    public class GruppenanalyseProfilZielwertViewModel : BindableBase, IGruppenanalyseProfilPageViewModel
    {
        #region Private Fields

        private readonly IReadOnlyCollection<AthletProfileModel> _athletProfilModels;
        private readonly IDBMATInterface _database;

        private DateTime _startDate;
        private DateTime _endDate;
        private ParameterViewModel _currentParameter;
        /// <summary>
        /// Target person id; stays Guid.Empty when the constructor received no athlete models,
        /// because no lookup is made then.
        /// </summary>
        private readonly Guid _zielwertPersonID;
        private ITestModule _currentTestSuite;
        private MldTestActions _zielwertTestActions;
        #endregion Private Fields

        #region Public Constructors

        public GruppenanalyseProfilZielwertViewModel(Guid subGroupId, IReadOnlyCollection<AthletProfileModel> athletProfilModels, IDBMATInterface database)
        {
            _athletProfilModels = athletProfilModels;
            _database = database;
            
            // The target person is looked up or created only for a non-empty group, so an empty
            // group makes no database call.
            if (athletProfilModels.Any())
            {
                
                _zielwertPersonID = database.GetOrCreateZielpersonID(subGroupId);
            }
        }
        #endregion Public Constructors

        #region Public Properties

        public IReadOnlyCollection<ProfilDataPoint> ChartData
        {
            get
            {
                foreach (var model in this._athletProfilModels)
                {
                    // Takes the first test in the model's list whose date, ignoring the time of
                    // day, lies inside the window with both ends included; uses Guid.Empty when
                    // none does.
                    var test = model.AthletDataM.Tests.FirstOrDefault(x => x.Datum.Date >= this._startDate.Date && x.Datum.Date <= this._endDate.Date)?.TestExecutedID ?? Guid.Empty;
                    model.CurrentTestID = test;
                    model.initModel();
                    var testActions = model.AthletDataM.getTestAction(test);

                    // Without actions for the chosen test, none of the action fields,
                    // ParameterIndex or min/max are set here.
                    if (testActions != null)
                    {
                        // One template action is reused for all lookups and only Ausfuehrung
                        // changes between them, so each getMatchingAction call must happen before
                        // the next reassignment.
                        var action = new MldAction()
                        {
                            Ausfuehrung = MldAction.ExecutionTypeEnum.elasto,
                            Gueltig = true,
                            LastinProzent = AthletProfileModel.GLOBAL_Constants.LOAD_60P,
                            TestExecutedID = test,
                        };

                        model.CurrentElastoAction = model.AthletDataM.getMatchingAction(testActions, action, AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_20, true);

                        action.Ausfuehrung = MldAction.ExecutionTypeEnum.stato;
                        model.CurrentStatoAction = model.AthletDataM.getMatchingAction(testActions, action, AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_20, true);

                        action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
                        model.CurrentEinbeinigLinksAction = model.AthletDataM.getMatchingAction(testActions, action, AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_20, true);

                        action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
                        model.CurrentEinbeinigRechtsAction = model.AthletDataM.getMatchingAction(testActions, action, AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_20, true);

                        action.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
                        model.CurrentReaktivAction = model.AthletDataM.getMatchingAction(testActions, action, AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_20, true);

                        // These pick the isometric or one-legged action whose knee angle lies
                        // within DEVIATION of the target angle, taking the largest such angle when
                        // several match.
                        model.CurrentIsometricBeidbeinig70Action = testActions.ActionList?.Where(x => (x.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_70) < AthletProfileModel.GLOBAL_Constants.DEVIATION)).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel])?.FirstOrDefault();
                        model.CurrentIsometricBeidbeinig100Action = testActions.ActionList?.Where(x => (x.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_100) < AthletProfileModel.GLOBAL_Constants.DEVIATION)).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel])?.FirstOrDefault();
                        model.CurrentIsometricEinbeinigLinks100Action = testActions.ActionList?.Where(x => (x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks && Math.Abs(x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_100) < AthletProfileModel.GLOBAL_Constants.DEVIATION)).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel])?.FirstOrDefault();
                        model.CurrentIsometricEinbeinigRechts100Action = testActions.ActionList?.Where(x => (x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts && Math.Abs(x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_100) < AthletProfileModel.GLOBAL_Constants.DEVIATION)).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel])?.FirstOrDefault();

                        // getLoadedActions hands back the last loaded action through the out
                        // parameter; the same variable is reused for the elasto and stato lookups.
                        MldAction lastAction;
                        model.AthletDataM.getLoadedActions(testActions, MldAction.ExecutionTypeEnum.elasto, AthletProfileModel.GLOBAL_Constants.LOAD_60N, out lastAction);
                        model.CurrentElastoLastAction = lastAction;

                        model.AthletDataM.getLoadedActions(testActions, MldAction.ExecutionTypeEnum.stato, AthletProfileModel.GLOBAL_Constants.TARGET_FORCE_20, out lastAction);
                        model.CurrentStatoLastAction = lastAction;

                        // Needs CurrentParameter to be set, because it is dereferenced here
                        // whenever the model has test actions.
                        model.ParameterIndex = this._currentParameter.ArrayDataIndex;
                        model.updateMinMax();
                    }                    
                }

                // Produces one set of data points per athlete, labelled with the shortened first
                // name, the last name and either the test date or the no-test text.
                var result = this._athletProfilModels.SelectMany(x => this._currentTestSuite.GetDataPoints(x, string.Format(Strings.GruppenanalyseProfilZielwertViewModel_DataPoint_Name, GruppenanalyseViewModel.ShortenFirstName(x.AthletDataM.AthletPerson.FirstName), x.AthletDataM.AthletPerson.LastName, x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseProfilZielwertViewModel_TestDatum_Format) ?? Strings.GruppenanalyseProfilZielwertViewModel_TestDatum_KeinTest), this._currentParameter, x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseProfilZielwertViewModel_TestDatum_Format) ?? Strings.GruppenanalyseProfilZielwertViewModel_TestDatum_KeinTest)).ToArray();
                // Target values keyed by series, read from the target person's actions loaded in
                // CurrentTestSuite; those actions are null when FirstOrDefault found no action
                // list.
                var zielValues = _currentTestSuite.GetZielValues(this._zielwertTestActions, this._currentParameter);

                return result.SelectMany(x => {
                  double value;
                  // A missing or zero target yields 0 instead of a division by zero; otherwise the
                  // value becomes a percentage of the target, so 30 against a target of 40 gives
                  // 75.
                  if (!zielValues.TryGetValue(x.Serie, out value) || value == 0)
                  {
                    value = 0;
                  }
                  else
                  {
                    value = x.Value/value*100;
                  }

                  // Points at 0 percent are dropped, which removes both those with missing targets
                  // and those whose measured value is exactly 0.
                  if (value != 0)
                  {
                    // Value is capped at 150 and Value2 is floored at 50, while RealValue keeps
                    // the raw percentage: 180 gives Value 150 and Value2 180, and 30 gives Value
                    // 30 and Value2 50.
                    var value2 = value <= 150 ? value : 150;
                    var value3 = value >= 50 ? value : 50;

                    return new ProfilDataPoint[]
                    {
                new ProfilDataPoint(x.Name, x.Serie, value2, x.Last, x.Unit)
                {
                  Value2 = value3,
                  RealValue =value,
                  TestDatum = x.TestDatum
                }
                    };
                  }

                  return Enumerable.Empty<ProfilDataPoint>();
                }).ToArray();
            }
        }

        public DateTime StartDate
        {
            get { return this._startDate; }
            set
            {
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

        public ParameterViewModel CurrentParameter
        {
            get => this._currentParameter;
            set
            {
                // ChartData is notified even when the parameter is unchanged, unlike in the date
                // setters.
                this.SetValue(ref this._currentParameter, value);
                this.RaisePropertyChanged(nameof(ChartData));
            }
        }

        public ITestModule CurrentTestSuite
        {
            get => this._currentTestSuite;
            set
            {
                // Target actions are reloaded only on a real change, and this setter raises no
                // ChartData notification, so the chart refreshes only through Update or another
                // setter.
                if (this.SetValue(ref this._currentTestSuite, value))
                {
                  // Queries all tests of the target person for the new suite; the first action
                  // list found becomes the source of the target values.
                  var testListe = this._database.getMldTests(_zielwertPersonID, value.TestSuiteID, Guid.Empty, false, null, null);
                  this._zielwertTestActions = this._database.getTestListActions(testListe).FirstOrDefault();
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
    }

    /// <summary>
    /// Chart point for one series of one athlete; the constructor fixes the display value, while
    /// ChartData fills Value2, RealValue and TestDatum afterwards.
    /// </summary>
    public class ProfilDataPoint
    {
        public ProfilDataPoint(string name, string serie, double value, string last, string unit)
        {
            Name = name;
            Serie = serie;
            Value = value;
            Last = last;
            Unit = unit;
        }

        public string Name { get; }
        public string Serie { get; }
        public double Value { get; }
        public double Value2 { get; set; }
        public string Last { get; }
        public string Unit { get; }
        public double RealValue { get; set; }

        public string TestDatum { get; set; }

    }
}
