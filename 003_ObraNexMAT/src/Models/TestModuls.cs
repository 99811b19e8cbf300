/*
 * Two test-suite modules implement ITestModule, one for isometric testing and one for reactive
 * jumps, and both answer the same calls. They report which required actions are still missing,
 * which status object to show after reset or weighing, which profile series to chart and which
 * target values to take from a reference action list. Both find actions by keeping valid entries
 * (Gueltig) of a given execution type and, where needed, a target or weight near a fixed number.
 * Only the isometric suite holds state: the measure model it reads Deviation from.
 */
using MAT;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.Models
{
	internal class IsometricTestSuite : ITestModule
	{
		/// <summary>
		/// Set once in the constructor and read only by GetGewichtDoneStatus.
		/// </summary>
		private readonly AthletMeasureModel _athletMeasureModel;

		public IsometricTestSuite(AthletMeasureModel athletMeasureModel)
		{
			_athletMeasureModel = athletMeasureModel;
		}

		#region public

		/// <summary>
		/// Adds a to-do entry for each of six variants (both legs, left and right, at 70 and 100)
		/// that has no valid action yet. A variant counts as done when its Ziel slot lies within 1
		/// of the level, so 69.4 matches 70 but 71 does not. If ta or its ActionList is null, Count
		/// yields a null int? and the comparison with 1 is false, so the list comes back empty
		/// rather than listing every variant.
		/// </summary>
		public (
			string ActionText,
			IReadOnlyList<string> ToDoText,
			IReadOnlyList<string> ToolTipText
		) GetTodo(MldTestActions ta)
		{
			var actions = ta?.ActionList;

			List<string> list = new List<string>();

			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.ignore
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 70) < 1)) < 1)
			{
				list.Add(Strings.General_Isometric_Beidbeinig70);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.ignore
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 100) < 1)) < 1)
			{
				list.Add(Strings.General_Isometric_Beidbeinig100);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.einbeinLinks
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 70) < 1)) < 1)
			{
				list.Add(Strings.General_Isometric_Links70);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.einbeinRechts
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 70) < 1)) < 1)
			{
				list.Add(Strings.General_Isometric_Rechts70);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.einbeinLinks
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 100) < 1)) < 1)
			{
				list.Add(Strings.General_Isometric_Links100);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.einbeinRechts
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 100) < 1)) < 1)
			{
				list.Add(Strings.General_Isometric_Rechts100);
			}

			// The same list serves as both to-do and tooltip text, and the action text stays
			// empty.
			return (string.Empty, list, list);
		}

		public object GetResetDoneStatus()
		{
			return null;
		}
		public object GetGewichtDoneStatus()
		{
			// Passes the measure model's current Deviation together with the fixed values 50 and
			// 200.
			return new GewichtBestimmt(_athletMeasureModel.Deviation, 50, 200);
		}

		public object PostProcessNewAction(TestDescriptionModel athletTestDescriptionModel)
		{
			return null;
		}
		#endregion public

		#region TestSuiteAPI

		public string Name => Strings.General_Isometric;

		public Guid TestSuiteID => CycDBConstants.Isometric;

		public int InitialParameterIndex => 3;

		/// <summary>
		/// Charts four of the six variants. A null profile gives a null action for every series,
		/// which is handed to FromActions unchanged.
		/// </summary>
		public IReadOnlyCollection<ProfilDataPoint> GetDataPoints(AthletProfileModel athletProfileModel, string name, ParameterViewModel currentParameter, string testDatum) =>
		    TestModuleDataPoints.FromActions(name, currentParameter, testDatum,
		        (Strings.General_Isometric_Beidbeinig70, athletProfileModel?.CurrentIsometricBeidbeinig70Action),
		        (Strings.General_Isometric_Beidbeinig100, athletProfileModel?.CurrentIsometricBeidbeinig100Action),
		        (Strings.General_Isometric_Links100, athletProfileModel?.CurrentIsometricEinbeinigLinks100Action),
		        (Strings.General_Isometric_Rechts100, athletProfileModel?.CurrentIsometricEinbeinigRechts100Action));

		/// <summary>
		/// Matches on Weight within 1 of 70 or 100, not on the Ziel slot used in GetTodo, and takes
		/// the first valid match for each variant. Each match contributes its value at the current
		/// parameter's ArrayDataIndex. Variants without a match are left out of the dictionary, and
		/// a null list yields an empty one.
		/// </summary>
		public IReadOnlyDictionary<string, double> GetZielValues(MldTestActions zielwertTestActions, ParameterViewModel currentParameter)
		{
			var dict = new Dictionary<string, double>();

			var beidbeinig70 = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig
			&& x.Ausfuehrung is MldAction.ExecutionTypeEnum.ignore
			&& (Math.Abs(x.Weight - 70) < 1));
			if (beidbeinig70 != null)
			{
				dict[Strings.General_Isometric_Beidbeinig70] = beidbeinig70.ArrayData[currentParameter.ArrayDataIndex];
			}

			var beidbeinig100 = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig
			&& x.Ausfuehrung is MldAction.ExecutionTypeEnum.ignore
			&& (Math.Abs(x.Weight - 100) < 1));
			if (beidbeinig100 != null)
			{
				dict[Strings.General_Isometric_Beidbeinig100] = beidbeinig100.ArrayData[currentParameter.ArrayDataIndex];
			}

			var links100 = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig
			&& x.Ausfuehrung is MldAction.ExecutionTypeEnum.einbeinLinks
			&& (Math.Abs(x.Weight - 100) < 1));
			if (links100 != null)
			{
				dict[Strings.General_Isometric_Links100] = links100.ArrayData[currentParameter.ArrayDataIndex];
			}

			var rechts100 = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig
			&& x.Ausfuehrung is MldAction.ExecutionTypeEnum.einbeinRechts
			&& (Math.Abs(x.Weight - 100) < 1));
			if (rechts100 != null)
			{
				dict[Strings.General_Isometric_Rechts100] = rechts100.ArrayData[currentParameter.ArrayDataIndex];
			}

			return dict;
		}

		#endregion TestSuiteAPI
	}

	/// <summary>
	/// Stateless reactive-jump suite whose reset and weighing status both return the same warning
	/// hint.
	/// </summary>
	class ReactiveJumpTestSuite : ITestModule
	{
		#region public

		public (
			string ActionText,
			IReadOnlyList<string> ToDoText,
			IReadOnlyList<string> ToolTipText
		 ) GetTodo(MldTestActions ta)
		{
			var actions = ta?.ActionList;

			List<string> list = new List<string>();

			// Each check counts valid reaktiv actions whose Ziel slot lies within 0.01 of 1; for
			// example, 1.005 matches and 1.02 does not. With no match the label is added, and a
			// null list leaves the result empty.
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.reaktiv
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 1) < 0.01)) < 1)
			{
				list.Add(Strings.General_ReactiveJump_20);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.reaktiv
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 1) < 0.01)) < 1)
			{
				list.Add(Strings.General_ReactiveJump_40);
			}
			if (actions?.Count(x => x.Ausfuehrung is MldAction.ExecutionTypeEnum.reaktiv
				&& x.Gueltig
				&& (Math.Abs(x.ArrayData[(int)RangeArrayTypeEnum.Ziel] - 1) < 0.01)) < 1)
			{
				list.Add(Strings.General_ReactiveJump_60);
			}
			return (string.Empty, list, list);
		}

		public object GetResetDoneStatus()
		{
			// Builds a new warning object on each call, carrying the reset hint text.
			return new Warnung(Strings.ReactiveJumpTestSuite_ResetHint);
		}
		public object GetGewichtDoneStatus()
		{
			return new Warnung(Strings.ReactiveJumpTestSuite_ResetHint);
		}

		public object PostProcessNewAction(TestDescriptionModel athletTestDescriptionModel)
		{
			return null;
		}

		#endregion public

		#region TestSuiteAPI

		public string Name => Strings.General_ReactiveJump;

		public Guid TestSuiteID => CycDBConstants.DropJump;

		public int InitialParameterIndex => 2;

		/// <summary>
		/// A single chart series, taken from the profile's current reaktiv action.
		/// </summary>
		public IReadOnlyCollection<ProfilDataPoint> GetDataPoints(AthletProfileModel athletProfileModel, string name, ParameterViewModel currentParameter, string testDatum) =>
		    TestModuleDataPoints.FromActions(name, currentParameter, testDatum,
		        (Strings.ReactiveJumpTestSuite_ProfilSeries, athletProfileModel?.CurrentReaktivAction));

		public IReadOnlyDictionary<string, double> GetZielValues(MldTestActions zielwertTestActions, ParameterViewModel currentParameter)
		{
			var dict = new Dictionary<string, double>();
			// Takes the first valid reaktiv action whatever its target or weight. Its value at the
			// current parameter index becomes the only entry, and the dictionary stays empty when
			// no such action exists.
			var action = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig
				&& x.Ausfuehrung is MldAction.ExecutionTypeEnum.reaktiv);
			if (action != null)
			{
				dict[Strings.ReactiveJumpTestSuite_ProfilSeries] = action.ArrayData[currentParameter.ArrayDataIndex];
			}
			return dict;
		}

		#endregion TestSuiteAPI
	}
}
