/*
 * Builds the read-only figures of one loaded-jump report page from three sets of recorded jump
 * actions: the current test, an optional earlier test and an optional target set. All work happens
 * in the constructor. For each jump type (elasto and stato) and each load of 0, 20, 40, 60, 80 and
 * 100 percent, it averages the valid matching actions, formats the averages as strings, computes
 * percent changes against the earlier test and looks up a target value. Every display property
 * starts as the empty-value placeholder and is overwritten only when data exists. The averaged
 * power values also feed the ExplosivkraftProLast series, with elasto points first and stato
 * points after.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using LocId = System.UInt32;
using RepId = System.UInt32;
using PosId = System.UInt32;
using OrgId = System.UInt32;
using TemplateReportId = System.UInt32;
using DataReportId = System.UInt32;
using MatSettingId = System.UInt32;
using ObraNex.Data;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Reports.ReportModels
{
	public partial class IsoReportLoadedJumpSeiteModel
	{
		/// <summary>Load (in % of body weight) of the jumps without extra load.</summary>
		private const double LastEigenkoerpergewicht = 0;
		/// <summary>
		/// Half-width of the window in which LastinProzent counts as equal to a load level. The
		/// comparison is strict, so 19.95 matches the 20 level while 20.2 does not. Every IsElasto
		/// and IsStato predicate uses this constant, but the target-value lookups in the
		/// constructor write the same 0.1 as a literal, so changing it here leaves those lookups
		/// unchanged.
		/// </summary>
		private const double FloatCompareTolerance = 0.1;

		/// <summary>Positions in MldAction.ArrayData of a loaded jump's values.</summary>
		private static class DataReportColumnData
		{
			/// <summary>
			/// Read for the height average of every elasto and stato level, so each matching
			/// action's ArrayData needs at least three entries.
			/// </summary>
			public const int Hoehe = 2;
			/// <summary>
			/// Read only for elasto actions, so every valid elasto action's ArrayData must hold at
			/// least eight entries. Otherwise the average throws IndexOutOfRangeException.
			/// </summary>
			public const int ExzentrischAbsenkgeschwindigkeit = 7;
		}

		/// <summary>
		/// loadedJumpTestActions is dereferenced without a null check and must be non-null. The
		/// earlier-test and target sets may be null, in which case their columns keep the
		/// placeholder. spalte1Parameter is the ArrayData index averaged as the power value for
		/// every action. spalte1Nachkomma picks which of two format resources renders those power
		/// values, while heights and eccentric values always use fixed formats.
		/// </summary>
		public IsoReportLoadedJumpSeiteModel(MldTestActions loadedJumpTestActions, MldTestActions loadedJumpVortestActions, MldTestActions loadedJumpZielwertTestActions, int spalte1Parameter, bool spalte1Nachkomma)
		{
			// Every string property is preset to the placeholder first because the blocks below
			// assign only when matching actions or a usable value exist. A property without data
			// keeps this text on the page.
			Elasto0LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto0LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto0LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto0LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Elasto0HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto0HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto0HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto0ExzentrischTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto0ExzentrischVortest = Strings.IsoTestReportModel_EmptyValue;

			// Elasto levels carry nine strings each: power, height and eccentric value for test
			// and earlier test, plus power and height differences and a power target.
			Elasto20LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto20LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto20LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto20LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Elasto20HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto20HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto20HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto20ExzentrischTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto20ExzentrischVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto40LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto40LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto40LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto40LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Elasto40HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto40HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto40HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto40ExzentrischTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto40ExzentrischVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto60LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto60LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto60LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto60LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Elasto60HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto60HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto60HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto60ExzentrischTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto60ExzentrischVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto80LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto80LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto80LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto80LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Elasto80HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto80HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto80HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto80ExzentrischTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto80ExzentrischVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto100LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto100LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto100LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto100LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Elasto100HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto100HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Elasto100HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Elasto100ExzentrischTest = Strings.IsoTestReportModel_EmptyValue;
			Elasto100ExzentrischVortest = Strings.IsoTestReportModel_EmptyValue;

			// Stato levels have no eccentric columns, so only seven strings per level are preset
			// here.
			Stato0LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Stato0LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato0LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato0LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Stato0HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Stato0HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato0HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato20LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Stato20LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato20LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato20LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Stato20HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Stato20HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato20HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato40LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Stato40LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato40LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato40LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Stato40HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Stato40HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato40HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato60LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Stato60LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato60LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato60LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Stato60HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Stato60HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato60HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato80LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Stato80LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato80LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato80LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Stato80HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Stato80HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato80HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato100LeistungTest = Strings.IsoTestReportModel_EmptyValue;
			Stato100LeistungVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato100LeistungDifferenz = Strings.IsoTestReportModel_EmptyValue;
			Stato100LeistungZielwert = Strings.IsoTestReportModel_EmptyValue;
			Stato100HoeheTest = Strings.IsoTestReportModel_EmptyValue;
			Stato100HoeheVortest = Strings.IsoTestReportModel_EmptyValue;
			Stato100HoeheDifferenz = Strings.IsoTestReportModel_EmptyValue;

			// Collects one point per jump type and load level that has test data. It is published
			// as ExplosivkraftProLast at the end, with elasto points before stato points, each
			// group in ascending load order.
			var myData = new List<MyDataItem>();
			// Chosen once and used for every power value (test, earlier test and target) of both
			// jump types, so the whole power column of the page switches format together.
			var nachkommaFormat = spalte1Nachkomma ? Strings.IsoTestReportModel_Number_Format : Strings.IsoTestReportModel_IntNumber_Format;

			// ToArray materialises the filtered actions once. The array is enumerated up to four
			// times below (Any plus three averages), and a deferred Where would re-run the
			// predicate over the full list each time.
			var elasto0Actions = loadedJumpTestActions.ActionList.Where(x => IsElasto0(x)).ToArray();
			// Height and the earlier-test values stay local; only the test power average is kept
			// on the instance, in the internal field of the same name. A null here later means no
			// data, which makes the difference step skip that level.
			double? 
				elasto0HoeheTest = null,
				elasto0LeistungVortest = null,
				elasto0HoeheVortest = null;
			// Enumerable.Average throws InvalidOperationException on an empty sequence. This guard
			// avoids that and leaves the placeholders when no valid elasto jump at 0 percent was
			// recorded.
			if (elasto0Actions.Any())
			{
				// Arithmetic mean over all matching actions. For example, power values 2000 and
				// 2200 at the chosen index give 2100, which becomes the chart point's value and,
				// once formatted, the displayed test power.
				elasto0LeistungTest = elasto0Actions.Average(x => x.ArrayData[spalte1Parameter]);
				// The first argument is the load level, so it must agree with the level the filter
				// above selected.
				myData.Add(new MyDataItem(0, elasto0LeistungTest.Value, Strings.IsoTestReportModel_Elasto));
				Elasto0LeistungTest = elasto0LeistungTest.Value.ToString(nachkommaFormat);
				// Height is kept as a double? rather than only as a string because the difference
				// step below needs the raw number.
				elasto0HoeheTest = elasto0Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Elasto0HoeheTest = elasto0HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				// The eccentric value is only displayed and never compared with the earlier test,
				// so it is formatted straight away without a local.
				Elasto0ExzentrischTest = elasto0Actions.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
			}
			// Same steps for the 20 percent elasto level. Each level filters the full action list
			// again, so an action counts only toward the level whose load lies within the
			// tolerance.
			var elasto20Actions = loadedJumpTestActions.ActionList.Where(x => IsElasto20(x)).ToArray();
			double? elasto20HoeheTest = null, elasto20LeistungVortest = null, elasto20HoeheVortest = null;
			if (elasto20Actions.Any())
			{
				// Writes the internal field for this level; it stays null when the guard above
				// fails.
				elasto20LeistungTest = elasto20Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(20, elasto20LeistungTest.Value, Strings.IsoTestReportModel_Elasto));
				Elasto20LeistungTest = elasto20LeistungTest.Value.ToString(nachkommaFormat);
				elasto20HoeheTest = elasto20Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Elasto20HoeheTest = elasto20HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				Elasto20ExzentrischTest = elasto20Actions.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
			}
			// 40 percent elasto level, built exactly like the 0 and 20 percent levels.
			var elasto40Actions = loadedJumpTestActions.ActionList.Where(x => IsElasto40(x)).ToArray();
			double? elasto40HoeheTest = null, elasto40LeistungVortest = null, elasto40HoeheVortest = null;
			if (elasto40Actions.Any())
			{
				elasto40LeistungTest = elasto40Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(40, elasto40LeistungTest.Value, Strings.IsoTestReportModel_Elasto));
				Elasto40LeistungTest = elasto40LeistungTest.Value.ToString(nachkommaFormat);
				elasto40HoeheTest = elasto40Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Elasto40HoeheTest = elasto40HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				Elasto40ExzentrischTest = elasto40Actions.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
			}
			// 60 percent elasto level; its point is appended after the 40 percent point, keeping
			// the list in ascending load order.
			var elasto60Actions = loadedJumpTestActions.ActionList.Where(x => IsElasto60(x)).ToArray();
			double? elasto60HoeheTest = null, elasto60LeistungVortest = null, elasto60HoeheVortest = null;
			if (elasto60Actions.Any())
			{
				elasto60LeistungTest = elasto60Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(60, elasto60LeistungTest.Value, Strings.IsoTestReportModel_Elasto));
				Elasto60LeistungTest = elasto60LeistungTest.Value.ToString(nachkommaFormat);
				elasto60HoeheTest = elasto60Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Elasto60HoeheTest = elasto60HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				Elasto60ExzentrischTest = elasto60Actions.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
			}
			// 80 percent elasto level, with the same guard against an empty set before any average
			// is taken.
			var elasto80Actions = loadedJumpTestActions.ActionList.Where(x => IsElasto80(x)).ToArray();
			double? elasto80HoeheTest = null, elasto80LeistungVortest = null, elasto80HoeheVortest = null;
			if (elasto80Actions.Any())
			{
				elasto80LeistungTest = elasto80Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(80, elasto80LeistungTest.Value, Strings.IsoTestReportModel_Elasto));
				Elasto80LeistungTest = elasto80LeistungTest.Value.ToString(nachkommaFormat);
				elasto80HoeheTest = elasto80Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Elasto80HoeheTest = elasto80HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				Elasto80ExzentrischTest = elasto80Actions.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
			}
			// Last elasto level. Actions whose load falls outside all six windows, such as 50
			// percent, appear nowhere on this page.
			var elasto100Actions = loadedJumpTestActions.ActionList.Where(x => IsElasto100(x)).ToArray();
			double? elasto100HoeheTest = null, elasto100LeistungVortest = null, elasto100HoeheVortest = null;
			if (elasto100Actions.Any())
			{
				elasto100LeistungTest = elasto100Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(100, elasto100LeistungTest.Value, Strings.IsoTestReportModel_Elasto));
				Elasto100LeistungTest = elasto100LeistungTest.Value.ToString(nachkommaFormat);
				elasto100HoeheTest = elasto100Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Elasto100HoeheTest = elasto100HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				Elasto100ExzentrischTest = elasto100Actions.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
			}
			// Without an earlier test, all earlier-test columns keep the placeholder and the
			// matching locals stay null. That in turn suppresses every elasto difference below.
			if (loadedJumpVortestActions != null)
			{
				// The earlier test is filtered with the same predicates as the current test, so
				// both columns compare jumps of the same type, validity and load.
				var actions = loadedJumpVortestActions.ActionList.Where(x => IsElasto0(x));
				// actions and actionsArray are reassigned for each level; only the array is
				// enumerated, once for Any and three times for averages.
				var actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					// Only the power and height averages of the earlier test are kept as numbers,
					// because those are the two values that get a percent difference.
					elasto0LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Elasto0LeistungVortest = elasto0LeistungVortest.Value.ToString(nachkommaFormat);
					elasto0HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Elasto0HoeheVortest = elasto0HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
					Elasto0ExzentrischVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
				}

				// 20 percent earlier-test level. A level can have earlier data without current
				// data, in which case its earlier columns show numbers while its differences stay
				// as placeholders.
				actions = loadedJumpVortestActions.ActionList.Where(x => IsElasto20(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					elasto20LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Elasto20LeistungVortest = elasto20LeistungVortest.Value.ToString(nachkommaFormat);
					elasto20HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Elasto20HoeheVortest = elasto20HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
					Elasto20ExzentrischVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
				}

				// 40 percent earlier-test level, filled independently of whether the current test
				// had jumps at this load.
				actions = loadedJumpVortestActions.ActionList.Where(x => IsElasto40(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					elasto40LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Elasto40LeistungVortest = elasto40LeistungVortest.Value.ToString(nachkommaFormat);
					elasto40HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Elasto40HoeheVortest = elasto40HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
					Elasto40ExzentrischVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsElasto60(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					elasto60LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Elasto60LeistungVortest = elasto60LeistungVortest.Value.ToString(nachkommaFormat);
					elasto60HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Elasto60HoeheVortest = elasto60HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
					Elasto60ExzentrischVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
				}

				// 80 percent earlier-test level; like the others, it sets both the displayed
				// string and the local used for the difference.
				actions = loadedJumpVortestActions.ActionList.Where(x => IsElasto80(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					elasto80LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Elasto80LeistungVortest = elasto80LeistungVortest.Value.ToString(nachkommaFormat);
					elasto80HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Elasto80HoeheVortest = elasto80HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
					Elasto80ExzentrischVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsElasto100(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					elasto100LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Elasto100LeistungVortest = elasto100LeistungVortest.Value.ToString(nachkommaFormat);
					elasto100HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Elasto100HoeheVortest = elasto100HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
					Elasto100ExzentrischVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.ExzentrischAbsenkgeschwindigkeit]).ToString(Strings.IsoTestReportModel_IntNumber_Format);
				}
			}
			// Percent change from earlier test to current test, computed only when both averages
			// exist. A level with data in only one of the two tests keeps the placeholder.
			if (elasto0LeistungTest != null)
			{
				if (elasto0LeistungVortest != null)
				{
					// Example: test power 2100 and earlier power 2000 give (2100 - 2000) / 2000 *
					// 100 = 5, rendered with the signed format. A drop to 1900 gives -5.
					var differenz = (elasto0LeistungTest.Value - elasto0LeistungVortest.Value) / elasto0LeistungVortest.Value * 100;
					Elasto0LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			// The height difference uses the same formula as power but adds a third condition
			// below.
			if (elasto0HoeheTest != null)
			{
				if (elasto0HoeheVortest != null)
				{
					// The height difference is written only for a positive earlier height, so an
					// earlier average of 0 or below never reaches the division and the field keeps
					// the placeholder.
					if (elasto0HoeheVortest.Value > 0)
					{
						// Example: heights 0.33 and 0.30 give (0.33 - 0.30) / 0.30 * 100 = 10.
						var differenz = (elasto0HoeheTest.Value - elasto0HoeheVortest.Value) / elasto0HoeheVortest.Value * 100;
						Elasto0HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			// The same pair of checks repeats for each remaining elasto level; only the load in
			// the variable names changes.
			if (elasto20LeistungTest != null)
			{
				if (elasto20LeistungVortest != null)
				{
					var differenz = (elasto20LeistungTest.Value - elasto20LeistungVortest.Value) / elasto20LeistungVortest.Value * 100;
					Elasto20LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			// 20 percent height difference, with the same positive-denominator condition as at 0
			// percent.
			if (elasto20HoeheTest != null)
			{
				if (elasto20HoeheVortest != null)
				{
					if (elasto20HoeheVortest.Value > 0)
					{
						var differenz = (elasto20HoeheTest.Value - elasto20HoeheVortest.Value) / elasto20HoeheVortest.Value * 100;
						Elasto20HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (elasto40LeistungTest != null)
			{
				if (elasto40LeistungVortest != null)
				{
					var differenz = (elasto40LeistungTest.Value - elasto40LeistungVortest.Value) / elasto40LeistungVortest.Value * 100;
					Elasto40LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (elasto40HoeheTest != null)
			{
				if (elasto40HoeheVortest != null)
				{
					if (elasto40HoeheVortest.Value > 0)
					{
						var differenz = (elasto40HoeheTest.Value - elasto40HoeheVortest.Value) / elasto40HoeheVortest.Value * 100;
						Elasto40HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			// 60 percent power difference. It relies on the locals filled in both the test block
			// and the earlier-test block above, so those blocks must run first.
			if (elasto60LeistungTest != null)
			{
				if (elasto60LeistungVortest != null)
				{
					var differenz = (elasto60LeistungTest.Value - elasto60LeistungVortest.Value) / elasto60LeistungVortest.Value * 100;
					Elasto60LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (elasto60HoeheTest != null)
			{
				if (elasto60HoeheVortest != null)
				{
					if (elasto60HoeheVortest.Value > 0)
					{
						var differenz = (elasto60HoeheTest.Value - elasto60HoeheVortest.Value) / elasto60HoeheVortest.Value * 100;
						Elasto60HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (elasto80LeistungTest != null)
			{
				if (elasto80LeistungVortest != null)
				{
					var differenz = (elasto80LeistungTest.Value - elasto80LeistungVortest.Value) / elasto80LeistungVortest.Value * 100;
					Elasto80LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (elasto80HoeheTest != null)
			{
				if (elasto80HoeheVortest != null)
				{
					if (elasto80HoeheVortest.Value > 0)
					{
						var differenz = (elasto80HoeheTest.Value - elasto80HoeheVortest.Value) / elasto80HoeheVortest.Value * 100;
						Elasto80HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (elasto100LeistungTest != null)
			{
				if (elasto100LeistungVortest != null)
				{
					var differenz = (elasto100LeistungTest.Value - elasto100LeistungVortest.Value) / elasto100LeistungVortest.Value * 100;
					Elasto100LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			// Last elasto height difference. After this, every elasto number except the targets is
			// final.
			if (elasto100HoeheTest != null)
			{
				if (elasto100HoeheVortest != null)
				{
					if (elasto100HoeheVortest.Value > 0)
					{
						var differenz = (elasto100HoeheTest.Value - elasto100HoeheVortest.Value) / elasto100HoeheVortest.Value * 100;
						Elasto100HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}

			// Target values come from the first matching action rather than an average. A match
			// requires both a load within 0.1 of the level and smax within 0.1 of zero.
			if (loadedJumpZielwertTestActions != null)
			{
				// Each ?. yields null when no action matches, so index becomes a null double?. The
				// filter checks neither Gueltig nor Ausfuehrung, so any action in the target set
				// with the right load and smax qualifies.
				var index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 0) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				// A lifted comparison with null is false, so a missing match skips the assignment.
				// Values of 0.001 or less are also treated as absent and keep the placeholder.
				if (index > 0.001)
				{
					Elasto0LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				// index is overwritten for each level, so a value found for one level cannot carry
				// over to the next.
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 20) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Elasto20LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				// 40 percent target. The order of actions in the target list decides which one
				// wins when several share this load.
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 40) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Elasto40LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 60) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Elasto60LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 80) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Elasto80LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 100) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Elasto100LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
			}

			// Stato levels repeat the elasto steps on the same test actions, using the stato
			// execution type and leaving out the eccentric column.
			var stato0Actions = loadedJumpTestActions.ActionList.Where(x => IsStato0(x)).ToArray();
			double? stato0HoeheTest = null, stato0LeistungVortest = null, stato0HoeheVortest = null;
			if (stato0Actions.Any())
			{
				stato0LeistungTest = stato0Actions.Average(x => x.ArrayData[spalte1Parameter]);
				// Stato points reuse the same x values as the elasto points and are told apart
				// only by the label argument.
				myData.Add(new MyDataItem(0, stato0LeistungTest.Value, Strings.IsoTestReportModel_Stato));
				Stato0LeistungTest = stato0LeistungTest.Value.ToString(nachkommaFormat);
				stato0HoeheTest = stato0Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Stato0HoeheTest = stato0HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
			}
			// 20 percent stato level. Its filter excludes elasto actions, so no jump is averaged
			// into both types.
			var stato20Actions = loadedJumpTestActions.ActionList.Where(x => IsStato20(x)).ToArray();
			double? stato20HoeheTest = null, stato20LeistungVortest = null, stato20HoeheVortest = null;
			if (stato20Actions.Any())
			{
				stato20LeistungTest = stato20Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(20, stato20LeistungTest.Value, Strings.IsoTestReportModel_Stato));
				Stato20LeistungTest = stato20LeistungTest.Value.ToString(nachkommaFormat);
				stato20HoeheTest = stato20Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Stato20HoeheTest = stato20HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
			}
			var stato40Actions = loadedJumpTestActions.ActionList.Where(x => IsStato40(x)).ToArray();
			double? stato40HoeheTest = null, stato40LeistungVortest = null, stato40HoeheVortest = null;
			if (stato40Actions.Any())
			{
				stato40LeistungTest = stato40Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(40, stato40LeistungTest.Value, Strings.IsoTestReportModel_Stato));
				Stato40LeistungTest = stato40LeistungTest.Value.ToString(nachkommaFormat);
				stato40HoeheTest = stato40Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Stato40HoeheTest = stato40HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
			}
			var stato60Actions = loadedJumpTestActions.ActionList.Where(x => IsStato60(x)).ToArray();
			double? stato60HoeheTest = null, stato60LeistungVortest = null, stato60HoeheVortest = null;
			if (stato60Actions.Any())
			{
				stato60LeistungTest = stato60Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(60, stato60LeistungTest.Value, Strings.IsoTestReportModel_Stato));
				Stato60LeistungTest = stato60LeistungTest.Value.ToString(nachkommaFormat);
				stato60HoeheTest = stato60Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Stato60HoeheTest = stato60HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
			}
			var stato80Actions = loadedJumpTestActions.ActionList.Where(x => IsStato80(x)).ToArray();
			double? stato80HoeheTest = null, stato80LeistungVortest = null, stato80HoeheVortest = null;
			if (stato80Actions.Any())
			{
				stato80LeistungTest = stato80Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(80, stato80LeistungTest.Value, Strings.IsoTestReportModel_Stato));
				Stato80LeistungTest = stato80LeistungTest.Value.ToString(nachkommaFormat);
				stato80HoeheTest = stato80Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Stato80HoeheTest = stato80HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
			}
			// Last stato level; its point ends the list, making it at most twelve entries long.
			var stato100Actions = loadedJumpTestActions.ActionList.Where(x => IsStato100(x)).ToArray();
			double? stato100HoeheTest = null, stato100LeistungVortest = null, stato100HoeheVortest = null;
			if (stato100Actions.Any())
			{
				stato100LeistungTest = stato100Actions.Average(x => x.ArrayData[spalte1Parameter]);
				myData.Add(new MyDataItem(100, stato100LeistungTest.Value, Strings.IsoTestReportModel_Stato));
				Stato100LeistungTest = stato100LeistungTest.Value.ToString(nachkommaFormat);
				stato100HoeheTest = stato100Actions.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
				Stato100HoeheTest = stato100HoeheTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
			}
			// Earlier-test stato values, computed only when an earlier test was supplied.
			if (loadedJumpVortestActions != null)
			{
				// Reuses the same predicates as the stato test blocks above, so both columns
				// compare like with like.
				var actions = loadedJumpVortestActions.ActionList.Where(x => IsStato0(x));
				var actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					stato0LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Stato0LeistungVortest = stato0LeistungVortest.Value.ToString(nachkommaFormat);
					stato0HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Stato0HoeheVortest = stato0HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsStato20(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					stato20LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Stato20LeistungVortest = stato20LeistungVortest.Value.ToString(nachkommaFormat);
					stato20HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Stato20HoeheVortest = stato20HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsStato40(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					stato40LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Stato40LeistungVortest = stato40LeistungVortest.Value.ToString(nachkommaFormat);
					stato40HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Stato40HoeheVortest = stato40HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsStato60(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					stato60LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Stato60LeistungVortest = stato60LeistungVortest.Value.ToString(nachkommaFormat);
					stato60HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Stato60HoeheVortest = stato60HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsStato80(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					stato80LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Stato80LeistungVortest = stato80LeistungVortest.Value.ToString(nachkommaFormat);
					stato80HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Stato80HoeheVortest = stato80HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				}

				actions = loadedJumpVortestActions.ActionList.Where(x => IsStato100(x));
				actionsArray = actions.ToArray();
				if (actionsArray.Any())
				{
					stato100LeistungVortest = actionsArray.Average(x => x.ArrayData[spalte1Parameter]);
					Stato100LeistungVortest = stato100LeistungVortest.Value.ToString(nachkommaFormat);
					stato100HoeheVortest = actionsArray.Average(x => x.ArrayData[DataReportColumnData.Hoehe]);
					Stato100HoeheVortest = stato100HoeheVortest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
				}
			}
			// Stato differences use the same formulas and guards as the elasto ones: power needs
			// both averages, and height also needs a positive earlier value.
			if (stato0LeistungTest != null)
			{
				if (stato0LeistungVortest != null)
				{
					var differenz = (stato0LeistungTest.Value - stato0LeistungVortest.Value) / stato0LeistungVortest.Value * 100;
					Stato0LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			// Example: an earlier stato height of 0 leaves Stato0HoeheDifferenz as the placeholder
			// even if the current height is 0.25.
			if (stato0HoeheTest != null)
			{
				if (stato0HoeheVortest != null)
				{
					if (stato0HoeheVortest.Value > 0)
					{
						var differenz = (stato0HoeheTest.Value - stato0HoeheVortest.Value) / stato0HoeheVortest.Value * 100;
						Stato0HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (stato20LeistungTest != null)
			{
				if (stato20LeistungVortest != null)
				{
					var differenz = (stato20LeistungTest.Value - stato20LeistungVortest.Value) / stato20LeistungVortest.Value * 100;
					Stato20LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (stato20HoeheTest != null)
			{
				if (stato20HoeheVortest != null)
				{
					if (stato20HoeheVortest.Value > 0)
					{
						var differenz = (stato20HoeheTest.Value - stato20HoeheVortest.Value) / stato20HoeheVortest.Value * 100;
						Stato20HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (stato40LeistungTest != null)
			{
				if (stato40LeistungVortest != null)
				{
					var differenz = (stato40LeistungTest.Value - stato40LeistungVortest.Value) / stato40LeistungVortest.Value * 100;
					Stato40LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (stato40HoeheTest != null)
			{
				if (stato40HoeheVortest != null)
				{
					if (stato40HoeheVortest.Value > 0)
					{
						var differenz = (stato40HoeheTest.Value - stato40HoeheVortest.Value) / stato40HoeheVortest.Value * 100;
						Stato40HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (stato60LeistungTest != null)
			{
				if (stato60LeistungVortest != null)
				{
					var differenz = (stato60LeistungTest.Value - stato60LeistungVortest.Value) / stato60LeistungVortest.Value * 100;
					Stato60LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (stato60HoeheTest != null)
			{
				if (stato60HoeheVortest != null)
				{
					if (stato60HoeheVortest.Value > 0)
					{
						var differenz = (stato60HoeheTest.Value - stato60HoeheVortest.Value) / stato60HoeheVortest.Value * 100;
						Stato60HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			if (stato80LeistungTest != null)
			{
				if (stato80LeistungVortest != null)
				{
					var differenz = (stato80LeistungTest.Value - stato80LeistungVortest.Value) / stato80LeistungVortest.Value * 100;
					Stato80LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (stato80HoeheTest != null)
			{
				if (stato80HoeheVortest != null)
				{
					if (stato80HoeheVortest.Value > 0)
					{
						var differenz = (stato80HoeheTest.Value - stato80HoeheVortest.Value) / stato80HoeheVortest.Value * 100;
						Stato80HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}
			// Last stato power difference; nothing after this depends on the difference locals.
			if (stato100LeistungTest != null)
			{
				if (stato100LeistungVortest != null)
				{
					var differenz = (stato100LeistungTest.Value - stato100LeistungVortest.Value) / stato100LeistungVortest.Value * 100;
					Stato100LeistungDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
				}
			}
			if (stato100HoeheTest != null)
			{
				if (stato100HoeheVortest != null)
				{
					if (stato100HoeheVortest.Value > 0)
					{
						var differenz = (stato100HoeheTest.Value - stato100HoeheVortest.Value) / stato100HoeheVortest.Value * 100;
						Stato100HoeheDifferenz = differenz.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
					}
				}
			}

			// The stato target lookups use exactly the same predicate as the elasto ones. As a
			// result, each stato target shows the same number as the elasto target of the same
			// load.
			if (loadedJumpZielwertTestActions != null)
			{
				// The target list is searched from its start again, so FirstOrDefault returns the
				// same action found for the elasto level at this load.
				var index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 0) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Stato0LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 20) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Stato20LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 40) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Stato40LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 60) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Stato60LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 80) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Stato80LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
				index = loadedJumpZielwertTestActions?.ActionList.FirstOrDefault(x => Math.Abs(x.LastinProzent - 100) < 0.1 && Math.Abs(x.smax - 0) < 0.1)?.ArrayData[spalte1Parameter];
				if (index > 0.001)
				{
					Stato100LeistungZielwert = index.Value.ToString(nachkommaFormat);
				}
			}

			// Assigned last so the series contains every point added above. It exposes the same
			// list instance through IReadOnlyCollection.
			ExplosivkraftProLast = myData;
		}

		#region Elasto
		#region Elasto 0
		/// <summary>
		/// Raw test power average for the elasto 0 percent level, or null when no valid action
		/// matched. The string property below is its formatted form. Being readonly, it is set only
		/// by the constructor.
		/// </summary>
		internal readonly double? elasto0LeistungTest;
		/// <summary>
		/// Get-only properties are assigned only in the constructor, so the page's values are fixed
		/// once the object is built.
		/// </summary>
		public string Elasto0LeistungTest
		{ get; }

		/// <summary>
		/// Earlier-test power, its percent difference and the target; each is either a formatted
		/// number or the empty-value placeholder.
		/// </summary>
		public string Elasto0LeistungVortest { get; }
		public string Elasto0LeistungDifferenz { get; }
		public string Elasto0LeistungZielwert { get; }

		/// <summary>
		/// Heights always use the number format and eccentric values the integer format, regardless
		/// of spalte1Nachkomma.
		/// </summary>
		public string Elasto0HoeheTest { get; }
		public string Elasto0HoeheVortest { get; }
		public string Elasto0HoeheDifferenz { get; }
		public string Elasto0ExzentrischTest { get; }
		public string Elasto0ExzentrischVortest { get; }
		#endregion
		#region Elasto 20
		/// <summary>
		/// Each further elasto level repeats this member set with its own load in the names.
		/// </summary>
		internal readonly double? elasto20LeistungTest;
		public string Elasto20LeistungTest
		{ get; }

		public string Elasto20LeistungVortest { get; }
		public string Elasto20LeistungDifferenz { get; }
		public string Elasto20LeistungZielwert { get; }
		public string Elasto20HoeheTest { get; }
		public string Elasto20HoeheVortest { get; }
		public string Elasto20HoeheDifferenz { get; }
		public string Elasto20ExzentrischTest { get; }
		public string Elasto20ExzentrischVortest { get; }
		#endregion
		#region Elasto 40
		internal readonly double? elasto40LeistungTest;
		public string Elasto40LeistungTest
		{ get; }

		public string Elasto40LeistungVortest { get; }
		public string Elasto40LeistungDifferenz { get; }
		public string Elasto40LeistungZielwert { get; }
		public string Elasto40HoeheTest { get; }
		public string Elasto40HoeheVortest { get; }
		public string Elasto40HoeheDifferenz { get; }
		public string Elasto40ExzentrischTest { get; }
		public string Elasto40ExzentrischVortest { get; }
		#endregion
		#region Elasto 60
		internal readonly double? elasto60LeistungTest;
		public string Elasto60LeistungTest
		{ get; }

		public string Elasto60LeistungVortest { get; }
		public string Elasto60LeistungDifferenz { get; }
		public string Elasto60LeistungZielwert { get; }
		public string Elasto60HoeheTest { get; }
		public string Elasto60HoeheVortest { get; }
		public string Elasto60HoeheDifferenz { get; }

		public string Elasto60ExzentrischTest { get; }
		public string Elasto60ExzentrischVortest { get; }
		#endregion
		#region Elasto 80
		internal readonly double? elasto80LeistungTest;
		public string Elasto80LeistungTest
		{ get; }

		public string Elasto80LeistungVortest { get; }
		public string Elasto80LeistungDifferenz { get; }
		public string Elasto80LeistungZielwert { get; }
		public string Elasto80HoeheTest { get; }
		public string Elasto80HoeheVortest { get; }
		public string Elasto80HoeheDifferenz { get; }
		public string Elasto80ExzentrischTest { get; }
		public string Elasto80ExzentrischVortest { get; }
		#endregion
		#region Elasto 100
		internal readonly double? elasto100LeistungTest;
		public string Elasto100LeistungTest
		{ get; }

		public string Elasto100LeistungVortest { get; }
		public string Elasto100LeistungDifferenz { get; }
		public string Elasto100LeistungZielwert { get; }
		public string Elasto100HoeheTest { get; }
		public string Elasto100HoeheVortest { get; }
		public string Elasto100HoeheDifferenz { get; }
		public string Elasto100ExzentrischTest { get; }
		public string Elasto100ExzentrischVortest { get; }
		#endregion

		/// <summary>
		/// An action counts for a level only if Gueltig is true, its Ausfuehrung is elasto and its
		/// load lies strictly within FloatCompareTolerance of the level. The 0 level uses
		/// LastEigenkoerpergewicht instead of a literal.
		/// </summary>
		bool IsElasto0(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && Math.Abs(x.LastinProzent - LastEigenkoerpergewicht) < FloatCompareTolerance;
		/// <summary>
		/// The other levels write their load literally. Changing a level means updating this
		/// predicate, the MyDataItem x value and the target literal in the constructor together.
		/// </summary>
		bool IsElasto20(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && Math.Abs(x.LastinProzent - 20) < FloatCompareTolerance;
		bool IsElasto40(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && Math.Abs(x.LastinProzent - 40) < FloatCompareTolerance;
		bool IsElasto60(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && Math.Abs(x.LastinProzent - 60) < FloatCompareTolerance;
		bool IsElasto80(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && Math.Abs(x.LastinProzent - 80) < FloatCompareTolerance;
		bool IsElasto100(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && Math.Abs(x.LastinProzent - 100) < FloatCompareTolerance;
		#endregion

		#region Stato
		#region Stato 0
		/// <summary>
		/// Stato members mirror the elasto ones but have no eccentric strings.
		/// </summary>
		internal readonly double? stato0LeistungTest;
		public string Stato0LeistungTest
		{ get; }

		public string Stato0LeistungVortest { get; }
		public string Stato0LeistungDifferenz { get; }
		public string Stato0LeistungZielwert { get; }
		public string Stato0HoeheTest { get; }
		public string Stato0HoeheVortest { get; }
		public string Stato0HoeheDifferenz { get; }
		#endregion
		#region Stato 20
		/// <summary>
		/// Null unless the test set holds valid stato actions at a load within the tolerance of 20.
		/// </summary>
		internal readonly double? stato20LeistungTest;
		public string Stato20LeistungTest
		{ get; }

		public string Stato20LeistungVortest { get; }
		public string Stato20LeistungDifferenz { get; }
		public string Stato20LeistungZielwert { get; }
		public string Stato20HoeheTest { get; }
		public string Stato20HoeheVortest { get; }
		public string Stato20HoeheDifferenz { get; }
		#endregion
		#region Stato 40
		internal readonly double? stato40LeistungTest;
		public string Stato40LeistungTest
		{ get; }

		public string Stato40LeistungVortest { get; }
		public string Stato40LeistungDifferenz { get; }
		public string Stato40LeistungZielwert { get; }
		public string Stato40HoeheTest { get; }
		public string Stato40HoeheVortest { get; }
		public string Stato40HoeheDifferenz { get; }
		#endregion
		#region Stato 60
		internal readonly double? stato60LeistungTest;
		public string Stato60LeistungTest
		{ get; }

		public string Stato60LeistungVortest { get; }
		public string Stato60LeistungDifferenz { get; }
		public string Stato60LeistungZielwert { get; }
		public string Stato60HoeheTest { get; }
		public string Stato60HoeheVortest { get; }
		public string Stato60HoeheDifferenz { get; }
		#endregion
		#region Stato 80
		internal readonly double? stato80LeistungTest;
		public string Stato80LeistungTest
		{ get; }

		public string Stato80LeistungVortest { get; }

		public string Stato80LeistungDifferenz { get; }

		public string Stato80LeistungZielwert { get; }
		public string Stato80HoeheTest { get; }
		public string Stato80HoeheVortest { get; }
		public string Stato80HoeheDifferenz { get; }
		#endregion
		#region Stato 100
		internal readonly double? stato100LeistungTest;
		public string Stato100LeistungTest
		{ get; }

		public string Stato100LeistungVortest { get; }
		public string Stato100LeistungDifferenz { get; }
		public string Stato100LeistungZielwert { get; }
		public string Stato100HoeheTest { get; }
		public string Stato100HoeheVortest { get; }
		public string Stato100HoeheDifferenz { get; }
		#endregion

		/// <summary>
		/// Chart data for power per load, holding at most twelve points: one per jump type and load
		/// level that had matching test actions.
		/// </summary>
		public IReadOnlyCollection<MyDataItem> ExplosivkraftProLast { get; }

		/// <summary>
		/// Same conditions as the elasto predicates except that Ausfuehrung must be stato, so one
		/// action never counts for both jump types.
		/// </summary>
		bool IsStato0(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && Math.Abs(x.LastinProzent - LastEigenkoerpergewicht) < FloatCompareTolerance;
		bool IsStato20(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && Math.Abs(x.LastinProzent - 20) < FloatCompareTolerance;
		bool IsStato40(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && Math.Abs(x.LastinProzent - 40) < FloatCompareTolerance;
		bool IsStato60(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && Math.Abs(x.LastinProzent - 60) < FloatCompareTolerance;
		bool IsStato80(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && Math.Abs(x.LastinProzent - 80) < FloatCompareTolerance;
		bool IsStato100(MldAction x) => x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && Math.Abs(x.LastinProzent - 100) < FloatCompareTolerance;
		#endregion
	}
}
