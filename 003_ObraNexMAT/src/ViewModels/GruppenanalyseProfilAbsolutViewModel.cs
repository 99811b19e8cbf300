/*
 * Builds the data points for an absolute group profile chart across several athletes. Reading
 * ChartData picks, for each athlete model, the first test dated within StartDate to EndDate. It
 * loads that test's matching actions onto the model, then asks CurrentTestSuite for points
 * labelled with the athlete's name and test date. Changing the dates or the parameter, or calling
 * Update, raises a change notification for ChartData so the chart reads it again.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using ObraNex.Data.ORM;
using ObraNex.MAT.Controls;
using ObraNex.MAT.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;


namespace ObraNex.MAT.ViewModels
{
	public class GruppenanalyseProfilAbsolutViewModel : BindableBase, IGruppenanalyseProfilPageViewModel {

		/// <summary>
		/// Models shared with the caller. Every read of ChartData overwrites their current test,
		/// actions and parameter index.
		/// </summary>
		private readonly IReadOnlyCollection<AthletProfileModel> _athletProfilModels;

		private DateTime _startDate;
		private DateTime _endDate;
		private ParameterViewModel _currentParameter;

		public GruppenanalyseProfilAbsolutViewModel(
			IReadOnlyCollection<AthletProfileModel> athletProfilModels
		) {
			_athletProfilModels = athletProfilModels;
		} 

		public IReadOnlyCollection<ProfilDataPoint> ChartData {
			// Recomputes on every read. The loop must finish before the points are built, because
			// GetDataPoints receives models whose current actions were just set here.
			// CurrentParameter has to be set before any athlete has test actions, and
			// CurrentTestSuite before any read with athletes.
			get {
				foreach(var profileModel in _athletProfilModels) {
					// Dates are compared without their time, so both ends are inclusive: a test at
					// 18:00 on EndDate still counts. The first match in list order wins, not the
					// newest. With no match, Guid.Empty becomes the current test ID.
					var currenttest = profileModel.AthletDataM.Tests.FirstOrDefault(xtest => (xtest.Datum.Date >= _startDate.Date) && (xtest.Datum.Date <= _endDate.Date));
					var currentTestID = currenttest?.TestExecutedID ?? Guid.Empty;
					profileModel.CurrentTestID = currentTestID;

					profileModel.initModel();

					var currentTestActions = profileModel.AthletDataM.getTestAction(currentTestID);
					if(currentTestActions != null) {
						// One template serves all five lookups. Only Ausfuehrung changes between
						// calls, so the test ID, validity and 100 percent load stay the same for
						// each.
						var temp = new MldAction() {
							Ausfuehrung = MldAction.ExecutionTypeEnum.elasto,
							Gueltig = true,
							LastinProzent = 100,
							TestExecutedID = currentTestID
						};

						profileModel.CurrentElastoAction = profileModel.AthletDataM.getMatchingAction(currentTestActions, temp, 20, true);

						temp.Ausfuehrung = MldAction.ExecutionTypeEnum.stato;
						profileModel.CurrentStatoAction = profileModel.AthletDataM.getMatchingAction(currentTestActions, temp, 20, true);

						temp.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
						profileModel.CurrentEinbeinigLinksAction = profileModel.AthletDataM.getMatchingAction(currentTestActions, temp, 20, true);

						temp.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
						profileModel.CurrentEinbeinigRechtsAction = profileModel.AthletDataM.getMatchingAction(currentTestActions, temp, 20, true);

						temp.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
						profileModel.CurrentReaktivAction = profileModel.AthletDataM.getMatchingAction(currentTestActions, temp, 20, true);

						// Among actions of execution type 0 whose angle lies within the tolerance
						// of 70, the largest angle wins: with 68 and 71 both inside the tolerance,
						// 71 is taken. A null ActionList yields null.
						profileModel.CurrentIsometricBeidbeinig70Action = currentTestActions.ActionList?.Where(xvalue => xvalue.Ausfuehrung == 0 && Math.Abs(xvalue.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - 70) < TestSettings.TestsAngleTolerance).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]).FirstOrDefault();
						profileModel.CurrentIsometricBeidbeinig100Action = currentTestActions.ActionList?.Where(xvalue => xvalue.Ausfuehrung == 0 && Math.Abs(xvalue.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - 100) < TestSettings.TestsAngleTolerance).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]).FirstOrDefault();
						// The one-legged isometric lookups match the left and right actions by
						// the same knee angle.
						profileModel.CurrentIsometricEinbeinigLinks100Action = currentTestActions.ActionList?.Where(xvalue => xvalue.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks && Math.Abs(xvalue.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - 100) < TestSettings.TestsAngleTolerance).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]).FirstOrDefault();
						profileModel.CurrentIsometricEinbeinigRechts100Action = currentTestActions.ActionList?.Where(xvalue => xvalue.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts && Math.Abs(xvalue.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] - 100) < TestSettings.TestsAngleTolerance).OrderByDescending(x => x.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]).FirstOrDefault();

						// The loaded elasto and stato actions come back through the out parameter,
						// which is what gets stored on the model.
						profileModel.AthletDataM.getLoadedActions(currentTestActions, MldAction.ExecutionTypeEnum.elasto, 0, out var actionLoad);
						profileModel.CurrentElastoLastAction = actionLoad;

						var temp2 = profileModel.AthletDataM.getLoadedActions(currentTestActions, MldAction.ExecutionTypeEnum.stato, 0, out actionLoad);
						profileModel.CurrentStatoLastAction = actionLoad;
						profileModel.ParameterIndex = _currentParameter.ArrayDataIndex;
						profileModel.updateMinMax();
					}
				}

				return _athletProfilModels.SelectMany(x => {
					var test = CurrentTestSuite;
					// Without loaded test actions the label shows the no-test text instead of a
					// formatted date.
					var testDatum = x.CurrentTestActions?.Test.Datum.ToString(Strings.GruppenanalyseProfilAbsolutViewModel_TestDatum_Format) ?? Strings.GruppenanalyseProfilAbsolutViewModel_TestDatum_KeinTest;
					var name = string.Format(Strings.GruppenanalyseProfilAbsolutViewModel_DataPoint_Name, GruppenanalyseViewModel.ShortenFirstName(x.AthletDataM.AthletPerson.FirstName), x.AthletDataM.AthletPerson.LastName, testDatum);
					return test.GetDataPoints(x, name, _currentParameter, testDatum);
				}).ToArray();
			}
		}
		


		public DateTime StartDate {
			get => _startDate;
			set {
				// SetValue returns true only when the value changes, so assigning the same date
				// again causes no recomputation.
				if(SetValue(ref _startDate, value))
					RaisePropertyChanged(nameof(ChartData));
			}
		}

		public DateTime EndDate {
			get => _endDate;
			set {
				if(SetValue(ref _endDate, value))
					RaisePropertyChanged(nameof(ChartData));
			}
		}

		public ParameterViewModel CurrentParameter {
			get => _currentParameter;
			set {
				// Unlike the date setters, this notifies ChartData even when the same parameter is
				// assigned again.
				var _ = SetValue(ref _currentParameter, value);
				RaisePropertyChanged(nameof(ChartData));
			}
		}

		public ITestModule CurrentTestSuite { get; set; }

		/// <summary>
		/// Forces the chart to re-read ChartData without changing any setting.
		/// </summary>
		public void Update() {
			RaisePropertyChanged(nameof(ChartData));
		}
	}
}
