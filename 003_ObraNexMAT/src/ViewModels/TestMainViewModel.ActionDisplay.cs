/*
 * Orders an athlete's recorded actions for the grid, rates a value against the same value of a
 * previous action, keeps the header text in step with its two inputs, and builds the force curve
 * shown for the current action. Edits made in a grid row, either the execution type or the
 * validity flag, are written back to the stored action and then start a refresh. One kind of edit
 * queues updateActionDisplay through the dispatcher; the other calls updateAll directly.
 * updateActionDisplay decodes a stored binary curve once into action.ForceCurve and cuts a sample
 * window around the Jumped index. It then fills the graph and marker objects, notifies the view,
 * and picks a selected row if none is set.
 */
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Data.ORM.Mld;
using ObraNex.MAT.Models;
using ObraNex.MAT.Properties;
using ObraNex.MAT.Views;
using static ObraNex.ElroLin.DorraTiaeasureChart;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Printing.IndexedProperties;
using System.Reflection;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.WindowsUI.Navigation;
using ObraNex.DataStreams;
using ObraNex.ElroLin;

namespace ObraNex.MAT.ViewModels
{
	public partial class TestMainViewModel : AspectViewModelBase, INavigationAware, IColumnOrderStorage, ITestMovingService
	{
		/// <summary>
		/// The per-suite key chains keep valid actions first, because OrderByDescending on Gueltig
		/// puts true ahead of false. These chains apply when this suite has no chosen column or the
		/// chosen column is SelectedAusfuehrung. Otherwise the chosen column's
		/// ParameterIndexAttribute picks the key through reflection.
		/// </summary>
		private IEnumerable<MldAction> SortActions(IEnumerable<MldAction> actionList)
		{
			var tempSorted = actionList.OrderByDescending(x => x.Gueltig);
			Guid testSuiteId = SelectedTest?.TestSuiteID ?? Guid.Empty;
			ColumnViewModel sortColumn;
			// TryGetValue leaves sortColumn null when the suite has no entry, including Guid.Empty
			// when no test is selected, which routes into the default branch.
			_sortColumn.TryGetValue(testSuiteId, out sortColumn);
			if (sortColumn == null || sortColumn.FieldName == "SelectedAusfuehrung")
			{
				// Each known suite adds its own tie-breakers after validity; a suite not listed
				// here gets the validity order alone.
				if (testSuiteId == CycDBConstants.LoadedJump)
				{
					return tempSorted.ThenBy(x => x.LastinProzent).ThenBy(x => x.Ausfuehrung)
						.ThenByDescending(x => x.ArrayData[0]);
				}
				if (testSuiteId == CycDBConstants.BaseJump)
				{
					return tempSorted.ThenBy(x => x.Ausfuehrung).ThenByDescending(x => x.ArrayData[0]);
				}
				if (testSuiteId == CycDBConstants.DropJump)
				{
					return tempSorted.ThenByDescending(x => x.ArrayData[0]).ThenBy(x => x.JumpTime);
				}
				if (testSuiteId == CycDBConstants.Isometric)
				{
					return tempSorted.ThenBy(x => x.ArrayData[0]).ThenBy(x => x.Ausfuehrung)
						.ThenByDescending(x => x.ArrayData[2]);
				}
				return tempSorted;
			}

			// Materialised so the reflection branch can either sort it in place or reorder it.
			var sortedList = tempSorted.ToList();
			PropertyInfo displayProperty = typeof(ActionDisplayElement).GetProperty(sortColumn.FieldName);
			var attribute = displayProperty != null ? displayProperty.GetCustomAttribute<ParameterIndexAttribute>() : null;
			if (attribute != null)
			{
				if (attribute.PropertyName != null)
				{
					PropertyInfo actionProperty = typeof(MldAction).GetProperty(attribute.PropertyName);
					// Comparer<object>.Default compares the boxed property values and throws if
					// neither value implements IComparable. List.Sort is not stable, so equal
					// values do not keep the valid-first order.
					sortedList.Sort((x, y) => Comparer<object>.Default.Compare(actionProperty.GetValue(x), actionProperty.GetValue(y)));
				}
				else
				{
					var parameter = MldAction.AllParameters.FirstOrDefault(p => p.ArrayDataIndex == attribute.Index);
					if (parameter != null)
					{
						// OrderBy is stable, so actions with equal values keep the valid-first
						// order. With no matching parameter, or no attribute on the property, the
						// validity order is returned unchanged.
						return sortedList.OrderBy(x => x.ArrayData[parameter.ArrayDataIndex]);
					}
				}
			}
			return sortedList;
		}

		/// <summary>
		/// Bands relative to the previous value: above 110% is much higher, above 103% is higher,
		/// below 90% is much lower, below 97% is lower, otherwise empty. Example: previous 50,
		/// current 53 is not above 55 but is above 51.5, so the result is Higher. A missing action
		/// on either side gives an empty string.
		/// </summary>
		private string GetTendency(int arrayIndex, MldAction action, MldAction prevaction)
		{
			if (action == null || prevaction == null) return string.Empty;
			if (action.ArrayData[arrayIndex] > 1.1*prevaction.ArrayData[arrayIndex])
			{
				return Strings.TestMainViewModel_Tendency_MuchHigher;
			}
			if (action.ArrayData[arrayIndex] > 1.03*prevaction.ArrayData[arrayIndex])
			{
				return Strings.TestMainViewModel_Tendency_Higher;
			}
			if (action.ArrayData[arrayIndex] < 0.9*prevaction.ArrayData[arrayIndex])
			{
				return Strings.TestMainViewModel_Tendency_MuchLower;
			}
			if (action.ArrayData[arrayIndex] < 0.97*prevaction.ArrayData[arrayIndex])
			{
				return Strings.TestMainViewModel_Tendency_Lower;
			}
			return string.Empty;
		}

        /// <summary>
        /// Same bands applied to magnitudes, so the sign is ignored. Example: previous -100 and
        /// current -105 compare as 105 against 103 and give Higher.
        /// </summary>
        private string GetTendencyAbsolute(int arrayIndex, MldAction action, MldAction prevaction)
        {
            if (action == null || prevaction == null) return string.Empty;
            if (Math.Abs(action.ArrayData[arrayIndex]) > 1.1 * Math.Abs(prevaction.ArrayData[arrayIndex]))
            {
                return Strings.TestMainViewModel_Tendency_MuchHigher;
            }
            if (Math.Abs(action.ArrayData[arrayIndex]) > 1.03 * Math.Abs(prevaction.ArrayData[arrayIndex]))
            {
                return Strings.TestMainViewModel_Tendency_Higher;
            }
            if (Math.Abs(action.ArrayData[arrayIndex]) < 0.9 * Math.Abs(prevaction.ArrayData[arrayIndex]))
            {
                return Strings.TestMainViewModel_Tendency_MuchLower;
            }
            if (Math.Abs(action.ArrayData[arrayIndex]) < 0.97 * Math.Abs(prevaction.ArrayData[arrayIndex]))
            {
                return Strings.TestMainViewModel_Tendency_Lower;
            }
            return string.Empty;
        }

		/// <summary>
		/// HeaderInfo is built from this text and Trainingskapazitaet, so a real change re-raises
		/// it. SetValue returns false for an equal value, and then nothing extra is raised.
		/// </summary>
		public string GewichtText
		{
			get { return _gewichtText; }
			set
			{
				if (SetValue(ref _gewichtText, value, "GewichtText"))
				{
					RaisePropertiesChanged("HeaderInfo");
				}
			}
		}

		public double GesamtgewichtMitLast
		{
			get { return _gesamtgewichtMitLast; }
			// Unlike the two header inputs, a change here raises only its own notification.
			set { SetValue(ref _gesamtgewichtMitLast, value, "GesamtgewichtMitLast"); }
		}

		public string Trainingskapazitaet
		{
			get { return _trainingskapazitaet; }
			set
			{
				if (SetValue(ref _trainingskapazitaet, value, "Trainingskapazitaet"))
				{
					RaisePropertiesChanged("HeaderInfo");
				}
			}
		}

		public string HeaderInfo
		{
			get
			{
				// HeaderInfo has no backing field and is formatted afresh on every read.
				return string.Format(Strings.TestMainViewModel_HeaderInfo, Trainingskapazitaet, GewichtText);
			}
		}

		/// <summary>
		/// Reacts to edits in a grid row. Both branches need a non-empty ID, a selected execution
		/// and loaded athlete data. Both stop without a change if the test action or the matching
		/// stored action is not found.
		/// </summary>
		private void OnActionDisplayElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var displayElement = sender as ActionDisplayElement;
			if (displayElement == null) return;

			if (e.PropertyName == "SelectedAusfuehrung")
			{
				if (displayElement.ID != Guid.Empty && displayElement.SelectedAusfuehrung != null &&
					_athletTestDescriptionModel?.AthletDataM != null)
				{
					var testAction = _athletTestDescriptionModel.AthletDataM.getTestAction(_currentSelectedTest);
					if (testAction == null) return;
					var actionToChange = _athletTestDescriptionModel.AthletDataM.getActionFromTestAction(testAction,
						displayElement.ID);
					if (actionToChange == null) return;
					displayElement.SelectedAusfuehrung.ApplyTo(actionToChange);
					// Validity follows the execution type: only the value 0 marks the action
					// valid, so changing the execution can also flip validity.
					actionToChange.Gueltig = (int)actionToChange.Ausfuehrung == 0; // Gültig wird geändert, 
					// Persisted with the last argument true. The redraw is queued with
					// BeginInvoke, so it runs after this handler returns rather than inside the
					// change notification.
					_athletTestDescriptionModel.AthletDataM.setActionValid(actionToChange.ExecutedActionID,
						actionToChange.Gueltig, true);
					Application.Current.Dispatcher.BeginInvoke(new Action(updateActionDisplay));
                }
			}
			else if (e.PropertyName == "Gültig")
			{
				if (displayElement.ID != Guid.Empty && displayElement.SelectedAusfuehrung != null &&
					_athletTestDescriptionModel?.AthletDataM != null)
				{
					var testAction = _athletTestDescriptionModel.AthletDataM.getTestAction(_currentSelectedTest);
					if (testAction == null) return;
					var actionToChange = _athletTestDescriptionModel.AthletDataM.getActionFromTestAction(testAction,
						displayElement.ID);
					if (actionToChange == null) return;
					// Here validity is taken straight from the row, and the refresh runs
					// synchronously through updateAll.
					actionToChange.Gueltig = displayElement.Gültig;
					_athletTestDescriptionModel.AthletDataM.setActionValid(actionToChange.ExecutedActionID,
						actionToChange.Gueltig, true);
					updateAll();
				}
			}
		}

		/// <summary>
		/// Creates new curve and marker objects on every call. A return before they are filled
		/// therefore leaves the view with empty data and zero-length markers.
		/// </summary>
		private void updateActionDisplay()
		{
			_curveGraphData = new GraphData();
			_curveMarkerData = new MarkerData();
			_curveMarkerData.Marker1Length = 0;
			_curveMarkerData.Marker2Length = 0;
			_curveMarkerData.Marker3Length = 0;
			_curveMarkerData.Marker4Length = 0;
			MldTestActions testAction = null;
			MldAction action = null;
			if (_athletTestDescriptionModel == null)
			{
				// Without a model, Status is cleared and no change notification is raised.
				Status = null;
				return;
			}
			testAction = _athletTestDescriptionModel.CurrentTestAction;
			MldAction maxAction = _athletTestDescriptionModel.MaxAction;
			MldAction minAction = _athletTestDescriptionModel.MinAction;

			Status = _athletTestDescriptionModel.generateActionDescription();

			action = _athletTestDescriptionModel.CurrentAction;
			if (action == null || AthletResultM == null || action==null)
			{
				Status = null;
				RaisePropertiesChanged("CurveGraphData", "CurveMarkerData");
				RaisePropertyChanged("SelectedEntry");
				return;
			}

			// The decoded curve is cached in action.ForceCurve, so decoding runs only while it is
			// null. Curves are imported for the test action when no binary data is loaded yet.
			if (action.ForceCurve == null)
			{
				if (AthletDataM != null)
				{
					if (action.BinCurve == null)
					{
						bool res = AthletDataM.importCurves(testAction);
					}
				}
				if (action.BinCurve != null)
				{
					var curvepoi = DataConverter.ByteArrayToObject(action.BinCurve);
					// A null decode becomes a plain object, which matches neither known type and
					// ends in the branch that sets ForceCurve to null.
					if (curvepoi == null)
						curvepoi = new object();
					try
					{
						if (curvepoi.GetType() == typeof(ForceCurveData))
						{
							action.ForceCurve = (ForceCurveData)curvepoi;
						}
						else if (curvepoi.GetType() == typeof(CurveContainerSingle))
						{
							var cs = (CurveContainerSingle)curvepoi;
							if (cs != null && cs.CurveLst != null)
							{
								if (cs.CurveLst.Count > 0)
								{
									action.ForceCurve = new ForceCurveData();
									// Tracks the shortest channel length so the summed force and
									// the default Jumped index stay within every channel.
									int minarrayleng = int.MaxValue;
									foreach (CurveSingle curveSingle in cs.CurveLst)
									{
										if (curveSingle.Data.Length < minarrayleng)
											minarrayleng = curveSingle.Data.Length;
										if ((int)curveSingle.CurvePosition == 0)
											action.ForceCurve.FVorne = curveSingle.Data; //Vorne
										if ((int)curveSingle.CurvePosition == 1)
											action.ForceCurve.FHinten = curveSingle.Data; //Hinten
										if ((int)curveSingle.CurvePosition == 2)
											action.ForceCurve.FLinks = curveSingle.Data; //Links
										if ((int)curveSingle.CurvePosition == 3)
											action.ForceCurve.FRechts = curveSingle.Data; //Rechts
									}
									// Total force is the sample-wise sum of right and left, for
									// example 300 plus 320 gives 620. It is built only when both
									// channels exist and have more than two samples; otherwise
									// GesamtKraft stays null and no graph is drawn.
									if (action.ForceCurve.FRechts != null && action.ForceCurve.FLinks != null &&
										minarrayleng > 2)
									{
										action.ForceCurve.GesamtKraft = new float[minarrayleng];
										for (int i = 0; i < minarrayleng; i += 1)
										{
											action.ForceCurve.GesamtKraft[i] = action.ForceCurve.FRechts[i] + action.ForceCurve.FLinks[i];
										}
									}
									// Marker values are used only when the array has more than two
									// entries. Otherwise Jumped is the last sample index and V0 is
									// 0, so 1200 samples give a Jumped of 1199.
									if (action.Marker != null)
									{
										if (action.Marker.Length > 2)
										{
											action.ForceCurve.Jumped = (int)action.Marker[0];
											action.ForceCurve.V0 = (int)action.Marker[1];
										}
										else
										{
											action.ForceCurve.Jumped = minarrayleng - 1;
											action.ForceCurve.V0 = 0;
										}
									}
									else
									{
										action.ForceCurve.Jumped = minarrayleng - 1;
										action.ForceCurve.V0 = 0;
									}
								}
							}
						}
						else
						{
							action.ForceCurve = null;
						}
					}
					catch (Exception ex)
					{
						MFactory.GlobalModel.ErrorLogger.AddWarning(ex.Message);
					}
				}
			}
			if (action.ForceCurve != null)
			{
				if (action.ForceCurve.GesamtKraft != null)
				{

					// The window ends 100 samples after Jumped, clipped to the curve length. It
					// starts 1500 samples earlier for other tests, or at 0 for isometric tests.
					// Example: Jumped 2000 and length 3000 give 600 to 2100; Jumped 400 and length
					// 450 give 0 to 450.
					int endIndex = action.ForceCurve.Jumped + 100;
					if (endIndex > action.ForceCurve.GesamtKraft.Length)
						endIndex = action.ForceCurve.GesamtKraft.Length;

					int beginIndex = (testAction.Test.IsIsometricTest) ? 0 : endIndex - 1500;
					if (beginIndex < 0)
						beginIndex = 0;

					_curveMarkerData.Marker1Length = 0;
					// Marker lengths are consecutive sample counts from beginIndex: up to V0, from
					// V0 to Jumped, and from Jumped to the end. With the first example and V0 at
					// 1700 they are 1100, 300 and 100.
					_curveMarkerData.Marker2Length = action.ForceCurve.V0 - beginIndex;
					_curveMarkerData.Marker3Length = action.ForceCurve.Jumped - action.ForceCurve.V0;
					_curveMarkerData.Marker4Length = endIndex - action.ForceCurve.Jumped;

					_curveMarkerData.Marker1Text = "";

					if (testAction.Test.IsIsometricTest)
					{
						_curveMarkerData.Marker2Text = Strings.TestMainViewModel_Marker2_Isometric;
						_curveMarkerData.Marker3Text = Strings.TestMainViewModel_Marker3_Isometric;
						_curveMarkerData.Marker4Text = Strings.TestMainViewModel_Marker4_Isometric;
					}
					else
					{
						_curveMarkerData.Marker2Text = Strings.TestMainViewModel_Marker2_Undefiniert;
						_curveMarkerData.Marker3Text = Strings.TestMainViewModel_Marker3;
						_curveMarkerData.Marker4Text = Strings.TestMainViewModel_Marker4;
					}
					int noOfCurves = endIndex - beginIndex;
					_curveGraphData.ScaleXText = string.Format(Strings.TestMainViewModel_Sprungkurve_XAchse_Label,
						noOfCurves);

					// The execution type overrides the second marker label set above.
					if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto)
					{
						_curveMarkerData.Marker2Text = Strings.TestMainViewModel_Marker2_Elasto;
					}
					if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.stato)
					{
						_curveMarkerData.Marker2Text = Strings.TestMainViewModel_Marker2_Stato;
					}
					// All five arrays are allocated, and any side channel missing from the curve
					// stays zero-filled.
					_curveGraphData.FirstCurve = new double[noOfCurves];
					_curveGraphData.LeftCurve = new double[noOfCurves];
					_curveGraphData.RightCurve = new double[noOfCurves];
					_curveGraphData.FrontCurve = new double[noOfCurves];
					_curveGraphData.BackCurve = new double[noOfCurves];
					Array.Copy(action.ForceCurve.GesamtKraft, beginIndex, _curveGraphData.FirstCurve, 0, noOfCurves);
					if (action.ForceCurve.FLinks != null)
					{
						Array.Copy(action.ForceCurve.FLinks, beginIndex, _curveGraphData.LeftCurve, 0, noOfCurves);
					}
					if (action.ForceCurve.FRechts != null)
					{
						Array.Copy(action.ForceCurve.FRechts, beginIndex, _curveGraphData.RightCurve, 0, noOfCurves);
					}
					if (action.ForceCurve.FHinten != null)
					{
						Array.Copy(action.ForceCurve.FHinten, beginIndex, _curveGraphData.BackCurve, 0, noOfCurves);
					}
					if (action.ForceCurve.FVorne != null)
					{
						Array.Copy(action.ForceCurve.FVorne, beginIndex, _curveGraphData.FrontCurve, 0, noOfCurves);
					}
					// The upper scale comes from calcMaxScale on total force and load plus weight,
					// while the lower bound is fixed at 0.
					_curveGraphData.ScaleMax = calcMaxScale(_curveGraphData.FirstCurve, action.Load + action.Weight);
					_curveGraphData.ScaleMin = 0;
					_curveGraphData.ScaleMaxText = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
						_curveGraphData.ScaleMax);
					_curveGraphData.ScaleMinText = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
						_curveGraphData.ScaleMin);

					if (!testAction.Test.IsIsometricTest)
					{
						// Force is taken as a percent of load plus weight, then multiplied by 50
						// and reduced by 50. Example: load 0, weight 800 and force 400 give 400/8
						// = 50, then 50*50-50 = 2450.
						double[] resBalance = new double[noOfCurves];
                        for (int i = 0; i < noOfCurves; i += 1)
                        {
                            resBalance[i] = _curveGraphData.FirstCurve[i] / ((action.Load + action.Weight) * 0.01) *
                                            50 - 50;
                        }
                        double[] part4;
                        // The series is integrated, then shifted so its first element is 0. That
                        // result is integrated again and shifted the same way.
                        ArrayTool.Integrate(resBalance, 1e-9, -999999, out part4);
                        double min = part4[0];
                        for (int i = 0; i < noOfCurves; i += 1)
                        {
                            part4[i] = part4[i] - min;
                        }
                        double[] part5;
                        ArrayTool.Integrate(part4, 1e-9, -999999, out part5);
                        double min2 = part5[0];
                        for (int i = 0; i < noOfCurves; i += 1)
                        {
                            part5[i] = part5[i] - min2;
                        }
                        // Sample-wise product of the first integral and the total force.
                        double[] part6 = new double[noOfCurves];
                        for (int i = 0; i < noOfCurves; i += 1)
                        {
                            part6[i] = part4[i] * _curveGraphData.FirstCurve[i];
                        }
                        // These three arrays are set only for tests that are not isometric.
                        _curveGraphData.Geschwindigkeit = part4;
                        _curveGraphData.Weg = part5;
                        _curveGraphData.Leistung = part6;
                    }
					else
					{
						// Isometric tests leave them unset, and a curve selection of 3 is moved
						// back to 0 through the property setter.
						if (_displayCurveSelect == 3) DisplayCurveSelect = 0;
					}
				}
			}
			// The curve is announced once it is filled.
			RaisePropertiesChanged("CurveGraphData", "CurveMarkerData");
			RaisePropertyChanged("SelectedEntry");

			// A row is chosen only when none is selected: the one whose ID matches
			// _currentActionID, otherwise the last row.
			if (_selectedCurve == null && ActionDisplayList.Count > 0)
			{
				foreach (var ad in ActionDisplayList)
				{
					if (ad.ID == _currentActionID)
					{
						SelectedCurve = ad;
						break;
					}
				}
				if (_selectedCurve == null)
				{
					SelectedCurve = ActionDisplayList.Last();
				}
			}

            // Reached only when an action exists, because the earlier returns skip it.
            TestTitle = action.ExecutedActionID.ToString();
        }
    }
}
