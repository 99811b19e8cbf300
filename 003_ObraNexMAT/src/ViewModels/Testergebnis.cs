/*
 * Computes the rows of one test result display, Z1 to Z7, for a current action. It compares that
 * action with a comparable earlier action, with a maximum action and with a target acceleration
 * way. The main constructor fills every row once. Z1 to Z3 are fixed labels chosen by execution
 * type and test kind. Z4 is an instruction or best-value text from SetZeile4 and GetAnweisung. Z5
 * to Z7 are name/value pairs from GetZeile, and the Z6 and Z7 parameter indexes are read from
 * settings keyed by test suite and row. The two select commands store a new parameter choice and
 * recompute their row, and Z6 also recomputes Z4.
 */
using DevExpress.Mvvm;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
	internal class Testergebnis : BindableBase
	{
		private readonly Guid _testSuite;
		private readonly MldAction _currentAction;
		private readonly MldAction _comparablePreAction;
		private readonly IReadOnlyCollection<MldAction> _comparablePreActionList;
		private readonly MldAction _maxAction;
		private readonly bool _firstTest;
		private readonly bool _currentActionIsCritical;
		/// <summary>
		/// This is the tolerance for way differences. GetAnweisung treats a diffweg in
		/// [-_wegabweichung, _wegabweichung) as in range, and the constructor uses it for the Z3
		/// deviation check.
		/// </summary>
		private readonly double _wegabweichung;
		private readonly ISettingsProvider _settingsProvider;
		/// <summary>
		/// Holds the comparable pre-action, or the current action itself when none is given.
		/// GetZeile detects that case by reference and then shows the plain value.
		/// </summary>
		private readonly MldAction _compareAction;
		/// <summary>
		/// After construction this is always above 0.001, because smaller values are replaced by
		/// 1.0.
		/// </summary>
		private readonly double _comparableAccelerationWay;
		private readonly bool _testActive;

		private string _z6Name;
		private string _z6Value;
		private bool _z6Highlight;
		private string _z7Name;
		private string _z7Value;
		private bool _z7Highlight;
		private string _z4;
		private bool _z4Highlight;

		/// <summary>
		/// currentTest and currentAction are dereferenced without checks. comparablePreAction,
		/// comparablePreActionList and maxAction are checked for null before they are used.
		/// </summary>
		public Testergebnis(MldTest currentTest, MldAction currentAction, MldAction comparablePreAction, IReadOnlyCollection<MldAction> comparablePreActionList, MldAction maxAction, double comparableAccelerationWay, bool testActive, bool firstTest, bool firstAction
			, bool betterCoparableTestExists, bool currentActionIsCritical, double wegabweichung, ISettingsProvider settingsProvider)
		{
			_testSuite = currentTest.TestSuiteID;
			_currentAction = currentAction;
			_comparablePreAction = comparablePreAction;
			_comparablePreActionList = comparablePreActionList;
			_maxAction = maxAction;
			_firstTest = firstTest;
			_currentActionIsCritical = currentActionIsCritical;
			_wegabweichung = wegabweichung;
			_settingsProvider = settingsProvider;

			// The lambda dereferences the command parameter, so executing the command with a null
			// ParameterDescription throws. The chosen parameter's ArrayDataIndex becomes the
			// stored setting for row Z6.
			SelectZ6ParameterCommand = new DelegateCommand<ParameterDescription>(x => SelectParameter(6, x.ArrayDataIndex));
			SelectZ7ParameterCommand = new DelegateCommand<ParameterDescription>(x => SelectParameter(7, x.ArrayDataIndex));

			string z1 = "";
			string z2 = "";
			string z3 = "";
			_compareAction = comparablePreAction;
			if (comparablePreAction == null)
			{
				_compareAction = currentAction;
			}
			// Values at or below 0.001, for example 0 or -3, become 1.0 before they are stored and
			// before the Z3 check below uses them.
			if (comparableAccelerationWay <= 0.001)
			{
				comparableAccelerationWay = 1.0;
			}
			_comparableAccelerationWay = comparableAccelerationWay;
			_testActive = testActive;
			// These are separate ifs, but each tests a different enum value, so at most one of
			// them sets z1. For any other execution type, z1 stays empty.
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto)
			{
				z1 = string.Format(Strings.Testergebnis_Elasto, currentAction.Load);
			}
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.stato)
			{
				z1 = string.Format(Strings.Testergebnis_Stato, currentAction.Load);
			}
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks)
			{
				if (currentTest.IsIsometricTest)
				{
					// Isometric left and right rows show the knee angle instead of the load.
					z1 = string.Format(Strings.Testergebnis_LinksMitKniewinkel, currentAction.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]);
				}
				else
				{
					z1 = Strings.Testergebnis_Links;
				}
			}
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts)
			{
				if (currentTest.IsIsometricTest)
				{
					z1 = string.Format(Strings.Testergebnis_RechtsMitKnieWinkel, currentAction.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]);
				}
				else
				{
					z1 = Strings.Testergebnis_Rechts;
				}
			}
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv)
			{
				z1 = string.Format(Strings.Testergebnis_Reaktiv, currentAction.ArrayData[786]);
			}
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.undefiniert)
			{
				z1 = string.Format(Strings.Testergebnis_Undefiniert, currentAction.Load);
			}
			// For unbekannt, z1 is set only in isometric tests, and the knee-angle variant is used
			// only when the angle is above 0.001.
			if (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt)
			{
				if (currentTest.IsIsometricTest)
				{
					if (currentAction.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] > 0.001)
					{
						z1 = string.Format(Strings.Testergebnis_BeidbeinigMitKniewinkel, currentAction.ArrayData[(int)MldAction.ArrayDataIndex.Winkel]);
					}
					else
					{
						z1 = Strings.Testergebnis_BeidbeinigOhneKniewinkel;
					}
				}
			}
			// In an active test the critical check comes after the first-action check, so a
			// critical first action shows the not-comparable text instead of the reference-jump
			// text.
			if (currentTest.IsLoadedJump || currentTest.IsBaseJump)
			{
				if (testActive)
				{
					if (firstAction)
					{
						z2 = Strings.Testergebnis_Referenzsprung;
					}
					if (currentActionIsCritical)
					{
						z2 = Strings.Testergebnis_NichtVergleichbar;
					}
				}
				else if (currentActionIsCritical)
				{
					z2 = Strings.Testergebnis_NichtVergleichbar;
				}
			}
			// This runs after the jump checks, so in an isometric test with ArrayData[1010] below
			// 0.001 the isometric instruction replaces anything set in z2 before.
			if (currentTest.IsIsometricTest)
			{
				if (currentAction.ArrayData[1010] < 0.001)
				{
					z2 = Strings.Testergebnis_Anweisung_Isometrisch;
				}
			}
			// z3 is set only for critical loaded or base jumps. Example: comparable way 1.0,
			// ArrayData[10] = 1.3 and wegabweichung 0.2 give |1.0 − 1.3| = 0.3 > 0.2, so an
			// inactive test shows the deviation text.
			if (currentActionIsCritical)
			{
				if (currentTest.IsLoadedJump || currentTest.IsBaseJump)
				{
					if (testActive)
					{
						z3 = Strings.Testergebnis_Unbrauchbar;
					}
					else if (Math.Abs(comparableAccelerationWay - currentAction.ArrayData[10]) > wegabweichung)
					{
						z3 = Strings.Testergebnis_Wegabweichung;
					}
				}
			}
			// SetZeile4 reads the fields assigned above, so it must run after them. Z5 then comes
			// from a fixed index per test kind, while Z6 and Z7 use GetArrayDataIndex. Isometric
			// tests get no Z7, and if no test kind matches, Z5 to Z7 stay null.
			SetZeile4();
			// Z5
			if (currentTest.IsLoadedJump || currentTest.IsBaseJump)
			{
				(Z5Name, Z5Value, _) = GetZeile(789);
				(_z6Name, _z6Value, _z6Highlight) = GetZeile(GetArrayDataIndex(6));
				(_z7Name, _z7Value, _z7Highlight) = GetZeile(GetArrayDataIndex(7));
			}
			else if (currentTest.IsReaktivJump)
			{
				(Z5Name, Z5Value, _) = GetZeile(788);
				(_z6Name, _z6Value, _z6Highlight) = GetZeile(GetArrayDataIndex(6));
				(_z7Name, _z7Value, _z7Highlight) = GetZeile(GetArrayDataIndex(7));
			}
			else if (currentTest.IsIsometricTest)
			{
				(Z5Name, Z5Value, _) = GetZeile(787);
				(_z6Name, _z6Value, _z6Highlight) = GetZeile(GetArrayDataIndex(6));

			}

			// For an execution type other than the six listed, for example undefiniert, rows Z5 to
			// Z7 are emptied unless the test is isometric. The Z6 and Z7 highlight flags keep the
			// values GetZeile set.
			if (currentAction.Ausfuehrung != MldAction.ExecutionTypeEnum.elasto &&
				currentAction.Ausfuehrung != MldAction.ExecutionTypeEnum.einbeinLinks &&
				currentAction.Ausfuehrung != MldAction.ExecutionTypeEnum.einbeinRechts &&
				currentAction.Ausfuehrung != MldAction.ExecutionTypeEnum.stato &&
				currentAction.Ausfuehrung != MldAction.ExecutionTypeEnum.reaktiv &&
				currentAction.Ausfuehrung != MldAction.ExecutionTypeEnum.unbekannt)
			{
				if (!currentTest.IsIsometricTest)
				{
					Z5Name = string.Empty;
					Z5Value = string.Empty;
					_z6Name = string.Empty;
					_z6Value = string.Empty;
					_z7Name = string.Empty;
					_z7Value = string.Empty;
				}
			}
			
			// Z1 to Z3 are get-only, so these texts stay fixed for the lifetime of the object.
			Z1 = z1;
			Z2 = z2;
			Z3 = z3;
		}

		/// <summary>
		/// Nothing here reads actions or settings. The select commands are never assigned and stay
		/// null, and the private fields keep their default values.
		/// </summary>
		[Obsolete("Nur für den Designer")]
		internal Testergebnis(string z1, string z2, string z3, string z4, bool z4Highlight, string z5name, string z5value, string z6name, string z6value, bool z6Highlight, string z7name, string z7value, bool z7Highlight)
		{
			Z1 = z1;
			Z2 = z2;
			Z3 = z3;
			Z4 = z4;
			Z4Highlight = z4Highlight;
			Z5Name = z5name;
			Z5Value = z5value;
			Z6Name = z6name;
			Z6Value = z6value;
			Z6Highlight = z6Highlight;
			Z7Name = z7name;
			Z7Value = z7value;
			Z7Highlight = z7Highlight;
		}

		public string Z1 { get; }
		public string Z2 { get; }
		public string Z3 { get; }
		public string Z4
		{
			get => _z4;
			set => SetValue(ref _z4, value);
		}

		public bool Z4Highlight
		{
			get => _z4Highlight;
			set => SetValue(ref _z4Highlight, value);
		}
		public string Z5Name { get; }
		public string Z5Value { get; }

		public string Z6Name
		{
			get => _z6Name;
			set => SetValue(ref _z6Name, value);
		}

		public string Z6Value
		{
			get => _z6Value;
			set => SetValue(ref _z6Value, value);
		}

		public bool Z6Highlight
		{
			get => _z6Highlight;
			set => SetValue(ref _z6Highlight, value);
		}

		/// <summary>
		/// This depends on the name only: a whitespace-only or empty name hides the row even when a
		/// value is present.
		/// </summary>
		public bool Z6HasContent => string.IsNullOrWhiteSpace(_z6Name) == false;

		public string Z7Name
		{
			get => _z7Name;
			set => SetValue(ref _z7Name, value);
		}

		public string Z7Value
		{
			get => _z7Value;
			set => SetValue(ref _z7Value, value);
		}

		public bool Z7Highlight
		{
			get => _z7Highlight;
			set => SetValue(ref _z7Highlight, value);
		}

		public bool Z7HasContent => string.IsNullOrWhiteSpace(_z7Name) == false;
		/// <summary>
		/// The suite's entries in MldAction.Parameters are mapped through AllParameters. Entries
		/// with DatabaseIndex 329 or above are kept only if they have a name. An unknown suite
		/// gives an empty sequence, and the query is evaluated again on each enumeration.
		/// </summary>
		public IEnumerable<ParameterDescription> Parameters
		{
			get
			{
				if (!MldAction.Parameters.TryGetValue(_testSuite, out var parameters))
				{
					return Enumerable.Empty<ParameterDescription>();
				}

				return parameters
					.Select(x => MldAction.AllParameters[x])
					.Where(x => x.DatabaseIndex < 329 || string.IsNullOrEmpty(x.Name) == false);
			}
		}

		public DelegateCommand<ParameterDescription> SelectZ6ParameterCommand { get; }
		public DelegateCommand<ParameterDescription> SelectZ7ParameterCommand { get; }

		/// <summary>
		/// The key combines suite ID and row number. A missing setting, or one that does not parse
		/// under NumberStyles.None (no sign, spaces or separators, so "-5" fails), falls back to a
		/// per-suite default, or to 1000 for any other suite.
		/// </summary>
		private int GetArrayDataIndex(int zeile)
		{
			var settingsValue = _settingsProvider.GetSettingsValue($"Testergebnis.{_testSuite}.Z{zeile}Parameter");
			if (settingsValue == null || int.TryParse(settingsValue, NumberStyles.None, CultureInfo.InvariantCulture, out var value) == false)
			{
				if (_testSuite == CycDBConstants.LoadedJump)
				{
					// Any row number other than 6 gets the second default.
					return zeile == 6 ? 786 : 775;
				}

				if (_testSuite == CycDBConstants.BaseJump)
				{
					return zeile == 6 ? 2666 : 2665;
				}

				if (_testSuite == CycDBConstants.DropJump)
				{
					return zeile == 6 ? 3040 : 3033;
				}

				return 1000;
			}

			return value;
		}

		/// <summary>
		/// The choice is stored before the row is recomputed, so GetArrayDataIndex, including its
		/// call inside SetZeile4, sees the new value. Row 6 also refreshes Z4 because SetZeile4
		/// compares the row-6 parameter with the max action. Other row numbers are stored but
		/// change nothing on screen.
		/// </summary>
		private void SelectParameter(int zeile, int arrayDataIndex)
		{
			_settingsProvider.SetSettingsValue($"Testergebnis.{_testSuite}.Z{zeile}Parameter", arrayDataIndex.ToString(CultureInfo.InvariantCulture));
			switch (zeile)
			{
				case 6:
					(Z6Name, Z6Value, Z6Highlight) = GetZeile(arrayDataIndex);
					SetZeile4();
					break;
				case 7:
					(Z7Name, Z7Value, Z7Highlight) = GetZeile(arrayDataIndex);
					break;
			}
		}

		private void SetZeile4()
		{
			string z4 = string.Empty;
			var z4Highlight = false;
			// In an active test, Z4 is an instruction based on the way difference. Otherwise Z4
			// shows the best-value text only for a valid, non-critical one-leg action whose row-6
			// parameter reaches the max action's value.
			if (_testActive)
			{
				// Example: ArrayData[10] = 0.9 and a comparable way of 1.0 give diffweg = -0.1.
				double diffweg = _currentAction.ArrayData[10] - _comparableAccelerationWay;
				(z4, z4Highlight) = GetAnweisung(diffweg);
			}
			else
			{
				if (_currentAction.Gueltig)
				{
					if (_currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks || 
					    _currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts)
					{
						int arrayDataIndex = GetArrayDataIndex(6);
						if (!_currentActionIsCritical && _maxAction != null)
						{
							if (_currentAction.ArrayData[arrayDataIndex] >= _maxAction.ArrayData[arrayDataIndex])
							{
								z4 = Strings.Testergebnis_Bestwert;
								z4Highlight = true;
							}
						}
					}
					else
					{
						z4 = "";
					}
				}
				else
				{
					z4 = "";
				}
			}

			// Schreiben
			Z4 = z4;
			Z4Highlight = z4Highlight;
		}

		/// <summary>
		/// Without a usable comparison (first test, no comparable action, or a comparison value of
		/// zero or less), the row shows the value alone and is always highlighted. The zero-or-less
		/// check also keeps the percentage divisor below positive.
		/// </summary>
		private (string, string, bool) GetZeile(int arrayDataIndex)
		{
			string nameFormat = MldAction.AllParameters[arrayDataIndex].Format;
			if (_firstTest || _comparablePreAction == null || _compareAction == _currentAction || _compareAction.ArrayData[arrayDataIndex] <= 0.0)
			{
				return (MldAction.AllParameters[arrayDataIndex].Name, _currentAction.ArrayData[arrayDataIndex].ToString(nameFormat) + " " + MldAction.AllParameters[arrayDataIndex].Unit, true);
			}

			bool isHighlight = false;
			// Example: current 110 and compare 100 give prozent = 10 and diff = 10. Both are
			// appended with default double formatting, not nameFormat.
			double prozent = (_currentAction.ArrayData[arrayDataIndex] - _compareAction.ArrayData[arrayDataIndex]) / _compareAction.ArrayData[arrayDataIndex] * 100.0;
			double diff = _currentAction.ArrayData[arrayDataIndex] - _compareAction.ArrayData[arrayDataIndex];
			string nameInhalt = MldAction.AllParameters[arrayDataIndex].Name;

			string inhalt;
			// For index 1011 the row shows the absolute difference in the parameter's unit instead
			// of a percentage.
			if (arrayDataIndex == 1011)
			{
				// Fallzeit
				inhalt = _currentAction.ArrayData[arrayDataIndex].ToString(nameFormat) + " " + MldAction.AllParameters[arrayDataIndex].Unit + "; " + diff + " " + MldAction.AllParameters[arrayDataIndex].Unit;
			}
			else
			{
				inhalt = _currentAction.ArrayData[arrayDataIndex].ToString(nameFormat) + " " + MldAction.AllParameters[arrayDataIndex].Unit + "; " + prozent + "%";
			}

			if (_maxAction != null)
			{
				if (_currentAction.ArrayData[arrayDataIndex] >= _maxAction.ArrayData[arrayDataIndex])
				{
					// Nur für diejenigen Größen die einen Bestlastwert haben.
					isHighlight = true;
					// The > 0 check protects the division. The warning is added when the current
					// value exceeds the max by more than 10 % of the current value. Example: 120
					// against 100 gives 20/120 ≈ 0.167.
					if (_currentAction.ArrayData[arrayDataIndex] > 0.0)
					{
						if ((_currentAction.ArrayData[arrayDataIndex] - _maxAction.ArrayData[arrayDataIndex]) / _currentAction.ArrayData[arrayDataIndex] > 0.1)
						{
							// Extremer Anstieg
							nameInhalt += Strings.Testergebnis_Warnung_ExtremeÄnderung;
						}
					}
				}
			}

			return (nameInhalt, inhalt, isHighlight);
		}

		/// <summary>
		/// Only elasto and stato get way-based instructions, in three bands: below -_wegabweichung,
		/// within [-_wegabweichung, _wegabweichung), and at or above _wegabweichung. Example: a
		/// tolerance of 0.05 and diffweg -0.1 give Tiefer for stato. For elasto, ArrayData[777]
		/// above 0.001 selects the faster variants.
		/// </summary>
		private (string, bool) GetAnweisung(double diffweg)
		{
			string z4 = "";
			var highlight = false;
			if (_currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto)
			{
				if (diffweg < -_wegabweichung)
				{
					if (_currentAction.ArrayData[777] > 0.001)
					{
						z4 = Strings.Testergebnis_Anweisung_SchnellerUndTiefer;
					}
					else
					{
						z4 = Strings.Testergebnis_Anweisung_Tiefer;
					}
				}

				if (diffweg >= -_wegabweichung && diffweg < _wegabweichung)
				{
					if (_currentAction.ArrayData[777] > 0.001)
					{
						z4 = Strings.Testergebnis_Anweisung_Schneller;
					}
					else
					{
						// With a null or empty comparable list, an in-range elasto action leaves
						// z4 empty.
						if (_comparablePreActionList != null)
						{
							if (_comparablePreActionList.Count > 0)
							{
								z4 = Strings.Testergebnis_Anweisung_Ok;
								if (_maxAction != null)
								{
									if (_currentAction.Ppos_rel >= _maxAction.Ppos_rel)
									{
										z4 = Strings.Testergebnis_Bestwert;
										highlight = true;
									}
								}
							}
						}
					}

				}
				if (diffweg >= _wegabweichung)
				{
					if (_currentAction.ArrayData[777] > 0.001)
					{
						z4 = Strings.Testergebnis_Anweisung_SchnellerUndHöher;
					}
					else
					{
						z4 = Strings.Testergebnis_Anweisung_Höher;
					}
				}
			}

			if (_currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.stato)
			{
				if (diffweg < -_wegabweichung)
				{
					z4 = Strings.Testergebnis_Anweisung_Tiefer;
				}

				if (diffweg >= -_wegabweichung && diffweg < _wegabweichung)
				{
					if (_comparablePreActionList != null)
					{
						if (_comparablePreActionList.Count > 0)
						{
							z4 = Strings.Testergebnis_Anweisung_Ok;
							if (_maxAction != null)
							{
								if (_currentAction.Ppos_rel >= _maxAction.Ppos_rel)
								{
									z4 = Strings.Testergebnis_Bestwert;
									highlight = true;
								}
							}
						}
					}
				}

				if (diffweg >= _wegabweichung)
				{
					z4 = Strings.Testergebnis_Anweisung_Höher;
				}
			}
			if (_currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.undefiniert)
			{
				z4 = Strings.Testergebnis_Anweisung_Undefiniert;
			}
			// This compares underlying enum values, so the result depends on the declaration order
			// of ExecutionTypeEnum. It runs last and clears anything set above.
			if (_currentAction.Ausfuehrung < MldAction.ExecutionTypeEnum.elasto)
			{
				z4 = "";
			}
			return (z4, highlight);
		}
	}
}
