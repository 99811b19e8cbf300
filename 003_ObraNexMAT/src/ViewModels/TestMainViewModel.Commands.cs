/*
 * Command handlers that drive a measurement test from start to finish and manage the recorded
 * attempts, which the code calls actions. OnNewTest creates a test when the measure model is in
 * the none state, makes sure a reset (tara) has been done, and then weighs the athlete while the
 * state is newTestDone. MeasureCommand starts individual attempts once the weight is known, and
 * OnEndTest either closes the test or deletes it. The handlers share the MeasuringActive and
 * TestInProgress flags, _currentMeasure and _currentSelectedTest, and branch on
 * _athletMeasureModel.State. Copying puts an action ID on the clipboard as text, and pasting reads
 * it back through GetSourceAction, which checks it against the target test.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI.Navigation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Measure;
using ObraNex.MAT.Models;
using ObraNex.MAT.Services;
using ObraNex.MAT.Views;
using Strings = ObraNex.MAT.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using DevExpress.Xpf.Grid;
using System.Runtime.CompilerServices;
using System.Configuration;
using ZoomAndPan;

namespace ObraNex.MAT.ViewModels
{
    public partial class TestMainViewModel : AspectViewModelBase, INavigationAware , IColumnOrderStorage , ITestMovingService
		{
				/// <summary>
				/// Asks for confirmation, showing the suite name of the selected test; Cancel
				/// changes nothing. On OK, MeasuringActive and NewTestEnabled are cleared on both
				/// branches.
				/// </summary>
				private void OnEndTest()
				{
						var testID = _currentSelectedTest;
						// An unknown test ID ends the method silently, with no dialog.
						var laufendeTest = AthletDataM.getTest(testID);
						if (laufendeTest == null)
						{
								return;
						}
						var messageBoxResult = System.Windows.MessageBox.Show(String.Format(Strings.TestMainViewModel_ConfirmTestComplete_Message, CycDBConstants.GetTestSuiteName(laufendeTest.TestSuiteID)), Strings.TestMainViewModel_ConfirmTestComplete_Caption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
						if (messageBoxResult == MessageBoxResult.OK)
						{
								// If the weight has not been taken yet (newTestDone), the test
								// holds no measurements. It is deleted rather than closed, and the
								// test list is refreshed.
								if (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.newTestDone)
								{
										var deleteResult = _athletMeasureModel.deleteMeasuredTest(testID);
										AspectSelectionVM.updateTestList(true);
								}
								else
								{
										// The test is closed in the data model, and the measure
										// model is then stopped and reset, so both sides stop
										// working with this test.
										AthletDataM.CloseTest(laufendeTest);
										_athletMeasureModel.stopMeasurements();
										_athletMeasureModel.resetModel();
								}
								MeasuringActive = false;
                NewTestEnabled = false;
						}
				}

				/// <summary>
				/// True only when measuring is active, the first entry of the test list is selected
				/// (index 0), the test exists, and its weight has been taken. For example,
				/// MeasuringActive true with list index 2 gives false.
				/// </summary>
				private bool CanEndTest()
				{
						if (!MeasuringActive || AspectSelectionVM.SelectedTestListIndex != 0)
            {
								return false;
            }

					var testID = _currentSelectedTest;
					if (
							AthletDataM.getTest(testID) == null ||
							_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.newTestDone
					)
					{
							return false;
					}

					return true;
				}

				public DelegateCommand<Guid> NewTestCommand { get; }
				/// <summary>
				/// Checks the suite, keeps the earlier training adjustment for a first jump test,
				/// creates the test if needed, ensures a reset, and starts weighing. Each failure
				/// shows a dialog and stops.
				/// </summary>
				private void OnNewTest(Guid testSuite)
				{
						if (_athletMeasureModel == null)
						{
								return;
						}
						if (!CycDBConstants.TestSuits.Contains(testSuite))
						{
								// Falsche Testart
								var resolt = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_UnknownTestSuite_Message, Strings.TestMainViewModel_Error_UnknownTestSuite_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								return;
						}
						// AthletDataM.Tests is checked before the new test is created. So the
						// athlete's current TraininsAnpassung is kept in _alteTestanpassung only
						// when no earlier loaded or base jump test exists.
						if (testSuite == CycDBConstants.LoadedJump || testSuite == CycDBConstants.BaseJump)
						{
								if (!AthletDataM.Tests.Any(t => t.TestSuiteID == CycDBConstants.LoadedJump || t.TestSuiteID == CycDBConstants.BaseJump))
								{
										if (AthletResultM?.AthletState != null)
										{
												_alteTestanpassung = AthletResultM.AthletState.TraininsAnpassung;
										}
								}
						}

						// In the none state no test exists yet, so one is created first. If
						// creation fails, measuring stays active and the method stops.
						if (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.none)
						{
								if (!_athletMeasureModel.createNewTest(testSuite))
								{
										MeasuringActive = true;
										var resolt = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_CannotCreateNewTest_Message, Strings.TestMainViewModel_Error_CannotCreateNewTest_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
										return;
								}
								// The list is refreshed with false after creation, while the
								// deletion paths pass true.
								AspectSelectionVM.updateTestList(false);
						}
						// A missing reset is done here by doTara. If tara fails, the model's
						// current test is deleted, whether it was created in this call or earlier,
						// and the list is refreshed.
						if (!_athletMeasureModel.ResetDone)
						{
								// Reset anfordern
								_currentMeasure = CurrentMeasureEnum.Reset;
								var resolt = System.Windows.MessageBox.Show(Strings.TestMainViewModel_ResetRequired_Message, Strings.TestMainViewModel_ResetRequired_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
								if (!_athletMeasureModel.doTara())
								{
										var result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_ResetFailed_Message, Strings.TestMainViewModel_Error_ResetFailed_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
										var deleteResult = _athletMeasureModel.deleteMeasuredTest(_athletMeasureModel.TestID);
										AspectSelectionVM.updateTestList(true);
										return;
								}
						}
						// Only a new test in newTestDone starts the weight measurement. A failed
						// weighing is reported, and the test stays open.
						if (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.newTestDone)
						{
								// TestInProgress is raised before weighing. Here getGewicht gets
								// false, while MeasureCommand calls it with true.
								TestInProgress = true;
								_currentMeasure = CurrentMeasureEnum.Gewicht;
								if (!_athletMeasureModel.getGewicht(false))
								{
										System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_GewichtNichtGemessen_Message, Strings.TestMainViewModel_Error_GewichtNichtGemessen_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								}
						}
				}

				/// <summary>
				/// Returns CanEndTest's result, so it is true under exactly the same conditions. It
				/// is re-announced whenever TestInProgress changes.
				/// </summary>
				public Boolean CanNewTest
				{
						get
						{
								return CanEndTest() == true;
						}
				}


				public DelegateCommand DoResetCommand { get; }
				/// <summary>
				/// Switches _currentMeasure to Reset for the duration and shows the info box before
				/// the null check, so the box appears even without a measure model. It stops the
				/// stream, clears Status, restarts the device and tares.
				/// </summary>
				private void DoReset()
				{
						var lastState = _currentMeasure;
						_currentMeasure = CurrentMeasureEnum.Reset;
						var resolt = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Reset_Message, Strings.TestMainViewModel_Reset_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
						if (_athletMeasureModel == null)
						{
								return;
						}
						_athletMeasureModel.stopMeasurements();
						Status = null;
						if (!_athletMeasureModel.restartMeasure())
						{
								var result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_StartDeviceFailed_Message, Strings.TestMainViewModel_Error_StartDeviceFailed_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								// On restart failure the method returns with _currentMeasure still
								// set to Reset.
								return;
						}
						var timeroff = _athletMeasureModel.doTara();
						// The measure state saved at the start is restored after tara.
						_currentMeasure = lastState;
				}

				/// <summary>
				/// Returns false only when there is nothing to abort, meaning measuring is inactive
				/// or no test is in progress. It returns true after either branch below.
				/// </summary>
				[Command]
				public Boolean MessungAbbrechenCommand()
				{
						if (!MeasuringActive || ! TestInProgress)
						{
								return false;
						}

						// A test still in newTestDone is removed entirely. Otherwise only the
						// current attempt is stopped, and the status falls back to the weight-done
						// state.
						if (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.newTestDone)
						{
								var deleteResult = _athletMeasureModel.deleteMeasuredTest(_athletMeasureModel.TestID);
								AspectSelectionVM.updateTestList(true);
								MeasuringActive = false;
                NewTestEnabled = false;
						}
						else
						{
								_athletMeasureModel.stopMeasurements();
								// Status becomes the suite's weight-done status, or null when the
								// model has no TestSuite.
								Status = _athletMeasureModel.TestSuite?.GetGewichtDoneStatus();
								TestInProgress = false;
						}
						return true;
				}

				[Command]
				public Boolean MeasureCommand()
				{
						if (_testInProgress || !MeasureButtonEnabled)
						{
								return false;
						}
						if (_athletMeasureModel == null)
						{
								return false;
						}
						// Any running measurement is stopped first. The device must still report
						// running afterwards, or an error is shown.
						_athletMeasureModel.stopMeasurements();
						if (_athletMeasureModel.MeasureModel.CurrentState != MeasureModel.StateEnum.running)
						{
								var result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_DeviceNotRunning_Message, Strings.TestMainViewModel_Error_DeviceNotRunning_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								return true;
						}
						if (!_athletMeasureModel.ResetDone)
						{
								DoReset();
						}
						// A measurement needs an existing test (not none) whose weight is known
						// (not newTestDone). These cases are reported and return true, meaning
						// handled, not measured.
						if (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.none)
						{
								var result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_NoTest_Message, Strings.TestMainViewModel_Error_NoTest_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								return true;
						}
						if (_athletMeasureModel.State == ObraNex.MAT.Models.AthletMeasureModel.MeasureModelState.newTestDone)
						{
								var result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_UnknownWeight_Message, Strings.TestMainViewModel_Error_UnknownWeight_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								return true;
						}
						TestInProgress = true;

					// The load bar maximum is cleared so the new attempt starts from zero.
					MaxLoadBarLevel = 0;

					if (_athletMeasureModel.Gewicht > 0.0)
						{
								_currentMeasure = CurrentMeasureEnum.Measure;

							_athletMeasureModel.Load = 0;

							// Isometric suites take the Maximalkraft path: deviation text, a
							// cleared start time, a fresh curve list and a status text are set up
							// before MaximalkraftMessen starts. All other suites start the attempt
							// through getGewicht(true).
							if (_athletMeasureModel.TestSuite is ObraNex.MAT.Models.IsometricTestSuite)
							{
									DeviationText = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, _athletMeasureModel.Deviation);
									_currentMeasure = CurrentMeasureEnum.Maximalkraft;
									_startTime = null;
									_maximalkraftmesskurve = new List<double>();
									Status = Strings.TestMainViewModel_Status_IsometricTestInProgress;
									_athletMeasureModel.MaximalkraftMessen();
							}
							else
							{
								var gewichtOk = _athletMeasureModel.getGewicht(true);
							}
						}
						else
						{
							// A weight of zero or less shows the unknown-weight error and disables
							// NewTestEnabled.
							var result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_UnknownWeight_Message, Strings.TestMainViewModel_Error_UnknownWeight_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
								NewTestEnabled = false;

					}
						return true;
				}

				public Boolean TestInProgress
				{
						get { return _testInProgress; }
						set
								{
										// SetValue returns true only when the value really
										// changes. Only then are the test navigation commands
										// re-evaluated and the dependent properties
										// NoTestInProgress and CanNewTest announced.
										if (SetValue(ref _testInProgress, value, nameof(TestInProgress)))
										{
												//Verschiedene Steuerelemente müssen aktualisiert werden  
												SelectPreviousTestCommand.RaiseCanExecuteChanged();
												SelectNextTestCommand.RaiseCanExecuteChanged();
												SelectLatestTestCommand.RaiseCanExecuteChanged();
												RaisePropertyChanged(nameof(NoTestInProgress));
												RaisePropertyChanged(nameof(CanNewTest));
										}
								}
				}
				public Boolean NoTestInProgress
				{
						get
						{
								return _testInProgress == false;
						}
				}

				[Command]
				public void ShowCurve()
				{
						_athletMeasureModel.stopMeasurements();
						if (_selectedCurve != null)
						{
								var previouslySelectedID = _selectedCurve.ID;
								// Offen lassen bis der Wert gesetzt ist!
								_currentActionID = _selectedCurve.ID;
								updateAll(true);
								// The selection is looked up again by ID in the rebuilt
								// ActionDisplayList. If no entry matches, SelectedCurve keeps its
								// old value.
								var selCurve = ActionDisplayList.FirstOrDefault(e => e.ID == previouslySelectedID);
								if (selCurve != null)
								{
										SelectedCurve = selCurve;
								}
						}
				}

				/// <summary>
				/// Picks an axis maximum for a force curve. Null force data or a weight of zero or
				/// less gives 0. The start value is weight × 1.2, raised to the largest force, then
				/// rounded up to the next 100 step between 500 and 1500. Example: weight 700 and
				/// peak 650 give 840, so 900. Thresholds are strict, so exactly 500 gives 600.
				/// </summary>
				private double calcMaxScale(double[] Kraft, double Gewicht)
				{
						if (Kraft == null || Gewicht <= 0.0)
						{
								return 0.0;
						}
						var MinKraft = Gewicht * 1.2;
						foreach (var v in Kraft)
						{
								if (v > MinKraft)
								{
										MinKraft = v;
								}
						}
						if (MinKraft < 500.0)
						{
								return 500.0;
						}
						if (MinKraft < 600.0)
						{
								return 600.0;
						}
						if (MinKraft < 700.0)
						{
								return 700.0;
						}
						if (MinKraft < 800.0)
						{
								return 800.0;
						}
						if (MinKraft < 900.0)
						{
								return 900.0;
						}
						if (MinKraft < 1000.0)
						{
								return 1000.0;
						}
						if (MinKraft < 1100.0)
						{
								return 1100.0;
						}
						if (MinKraft < 1200.0)
						{
								return 1200.0;
						}
						if (MinKraft < 1300.0)
						{
								return 1300.0;
						}
						if (MinKraft < 1400.0)
						{
								return 1400.0;
						}
						if (MinKraft < 1500.0)
						{
								return 1500.0;
						}
						// Above 1500 the value gets 10% headroom and is rounded up to a multiple
						// of 100. Example: 1600 × 1.1 = 1760, so 1800.
						return Math.Ceiling(MinKraft * 1.1 / 100.0) * 100.0;
				}

				[Command]
				public void ShowCurveDetails()
				{
				}




		public DelegateCommand CopyActionCommand { get; }
        /// <summary>
        /// Puts the selected curve's ID on the clipboard as text. Clipboard exceptions are logged
        /// and not rethrown.
        /// </summary>
        private void OnCopyAction()
        {
            if (SelectedCurve == null)
            {
                return;
            }
            try
            {
                Clipboard.SetData(System.Windows.DataFormats.Text, SelectedCurve.ID.ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Kopieren der Aktion fehlgeschlagen");
            }
        }

        public DelegateCommand PasteActionCommand { get; }

        /// <summary>
        /// Static, so it applies to every instance. When true, GetSourceAction skips the check that
        /// the source and target tests match.
        /// </summary>
        public static bool CanCopyActionsFreely { get; set; }

        /// <summary>
        /// Builds a new MldAction from the clipboard source through its copy constructor, fills in
        /// missing jump parameters and force curve data from the data provider, adds it to the
        /// selected test and refreshes the action table.
        /// </summary>
        private void OnPasteAction()
        {
            var sourceAction = GetSourceAction();
            if (sourceAction == null)
            {
                return;
            }

            var targetAction = new MldAction(sourceAction);
            if (targetAction.JumpParameter == null)
            {
                targetAction.JumpParameter = MFactory.GlobalModel.MATDataProvider.ReadJumpParameter(sourceAction, false);
            }
            if (targetAction.ForceCurve == null)
            {
                // ExecutedActionID is switched to the source's ID only for the
                // CreateForceCurveData call and then restored. The copy keeps its own ID while its
                // curve comes from the source.
                var actionID = targetAction.ExecutedActionID;
                targetAction.ExecutedActionID = sourceAction.ExecutedActionID;
                ExportService.CreateForceCurveData(targetAction, MFactory.GlobalModel.MATDataProvider);
                targetAction.ExecutedActionID = actionID;
            }
            // Times are loaded on their own when still missing, creating an empty ForceCurveData
            // first if none was built.
            if (targetAction.ForceCurve?.Times == null)
            {
                if (targetAction.ForceCurve == null)
                {
                    targetAction.ForceCurve = new ForceCurveData();
                }
                targetAction.ForceCurve.Times = MFactory.GlobalModel.MATDataProvider.ReadForceCurveDataTimes(sourceAction.ExecutedActionID, false);
            }

            var result = AthletDataM.addAction(_currentSelectedTest, targetAction, true);
            updateActionTable(_currentSelectedTest);
        }

        /// <summary>
        /// Calls GetSourceAction, so every CanExecute check reads the clipboard and queries the
        /// data provider.
        /// </summary>
        private bool CanPasteAction()
        {
            return GetSourceAction() != null;
        }

        /// <summary>
        /// Resolves the clipboard text to a source action. The text must parse as a Guid; a failed
        /// parse or cast returns null and is logged only when the text was not blank. A target test
        /// action for the selected test is also required.
        /// </summary>
        private MldAction GetSourceAction()
        {
            string copiedString = null;
            Guid sourceActionID;
            try 
            { 
                if (!Clipboard.ContainsData(System.Windows.DataFormats.Text))
                {
                    return null;
                }
                copiedString = (string)Clipboard.GetData(System.Windows.DataFormats.Text); 
                sourceActionID = new Guid(copiedString); 
            }
            catch (Exception ex) 
            { 
                if (!String.IsNullOrWhiteSpace(copiedString))
                {
                    Serilog.Log.Information(ex, "Aktions-ID aus Zwischenablage konnte nicht ausgelesen werden!"); 
                }
                return null;
            }

            var testAction = _athletTestDescriptionModel.AthletDataM.getTestAction(_currentSelectedTest);
            if (testAction == null) 
            {
                Serilog.Log.Information("Zieltest für Aktion nicht vorhanden!");
                return null; 
            }

            MldAction sourceAction = MFactory.GlobalModel.MATDataProvider.GetAction(sourceActionID);
            if (sourceAction == null)
            {
                Serilog.Log.Information("Quelle für Aktion nicht gefunden!");
                return null;
            }
            if (!CanCopyActionsFreely)
            {
                // The source must belong to one of this athlete's test actions. It must match the
                // target on calendar day, suite and weight within 0.01, so 75.004 against 75.0
                // passes but 75.02 fails.
                var sourceTestAction = AthletDataM.TestActions.FirstOrDefault(ta => ta.ActionList?.Any(a => a.ExecutedActionID == sourceAction.ExecutedActionID) == true);
                if (sourceTestAction == null)
                {
                    Serilog.Log.Information("Quell-Test nicht gefunden!");
                    return null;
                }
                if ((sourceTestAction.Test.Datum.Date != testAction.Test.Datum.Date) ||
                    (Math.Abs(sourceTestAction.Test.Gewicht - testAction.Test.Gewicht) > 0.01) ||
                    (sourceTestAction.Test.TestSuiteID != testAction.Test.TestSuiteID)
                    )
                {
                    Serilog.Log.Information("Quelle und Ziel passen nicht zusammen!");
                    return null;
                }
            }
            return sourceAction;
        }

        [Command]
        public void DeleteActionCommand()
        {
            if (SelectedCurve == null)
            {
                return;
            }

            if (MessageBoxResult.OK == System.Windows.MessageBox.Show(String.Format(Strings.TestMainViewModel_ConfirmDeleteAction_Message, SelectedCurve.Ausführung), Strings.TestMainViewModel_ConfirmDeleteAction_Caption, MessageBoxButton.OKCancel, MessageBoxImage.Question))
            {
                if (_athletMeasureModel != null)
                {
                    if (!_athletMeasureModel.deleteAction(SelectedCurve.ID))
                    {
                        MessageBoxResult result = System.Windows.MessageBox.Show(Strings.TestMainViewModel_Error_DeleteAction_Message);
                    }
                    updateAll();
                }
            }
        }


        [Command]
        public void ChangeGueltigState(Guid id)
        {
            if (id == Guid.Empty)
            {
                return;
            }

            if (_athletTestDescriptionModel != null)
            {
                if (_athletTestDescriptionModel.AthletDataM != null)
                {
										var testAction = _athletTestDescriptionModel.AthletDataM.getTestAction(_currentSelectedTest);
										if (testAction == null)
										{
												return;
										}


										MldAction action = _athletTestDescriptionModel.AthletDataM.getActionFromTestAction(testAction, id);
                    if (action == null)
                    {
                        return;
                    }
                    action.Gueltig = !action.Gueltig;
                    bool ok = _athletTestDescriptionModel.AthletDataM.setActionValid(action.ExecutedActionID, action.Gueltig, true);
                    updateAll(true);
                }
            }
        }

        [Command]
        public void ChangeAusfuehrungCommand(Guid id)
        {
            if (id == Guid.Empty)
            {
                return;
            }

            if (_athletTestDescriptionModel != null)
            {
                if (_athletTestDescriptionModel.AthletDataM != null)
                {
										var testAction = _athletTestDescriptionModel.AthletDataM.getTestAction(_currentSelectedTest);
																				if (testAction == null)
										{
												return;
										}


										MldAction action = _athletTestDescriptionModel.AthletDataM.getActionFromTestAction(testAction, id);
                    if (action == null)
                    {
                        return;
                    }
                    // z.B. Stato mit Elasto aus Relaxed Stato oder Elasto
                    if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.undefiniert)
                    {
                        if (action.isRelaxedStato)
                        {
                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.stato;
                        }
                        if (action.isRelaxedElasto)
                        {
                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.elasto;
                        }
                        if (action.Ausfuehrung != MldAction.ExecutionTypeEnum.undefiniert)
                        {
                            _athletTestDescriptionModel.AthletDataM.setActionExecutionType(action.ExecutedActionID, action.Ausfuehrung, true);
                            action.Gueltig = true;
                            bool ok = _athletTestDescriptionModel.AthletDataM.setActionValid(action.ExecutedActionID, action.Gueltig, true);
                        }
                    }
                    else if (!action.isElasto && !action.isStato)
                    {
                        action.Ausfuehrung = MldAction.ExecutionTypeEnum.undefiniert;
                        bool ok = _athletTestDescriptionModel.AthletDataM.setActionExecutionType(action.ExecutedActionID, action.Ausfuehrung, true);
                        action.Gueltig = true;
                        ok = _athletTestDescriptionModel.AthletDataM.setActionValid(action.ExecutedActionID, action.Gueltig, true);
                    }
                    updateAll();
                }
            }
        }

        public DelegateCommand ShowPrintCommand { get; }
        /// <summary>
        /// Needs the data model, the result model and a selected test. The report dialog opens
        /// modally, and the license status and file dialog services are passed as delegates, so
        /// they are read or created only when the report view model invokes them.
        /// </summary>
        private void OnShowPrint()
        {
            if (AthletDataM == null || AthletResultM == null || _currentSelectedTest == Guid.Empty)
            {
                return;
            }
            var report = new TestReportDialog();
            report.DataContext = new TestReportDialogViewModel(AthletDataM, AthletResultM, _currentSelectedTest, () => MFactory.GlobalModel.LicenseInfo.Status, MFactory.GlobalModel.MainWindow, () => new OpenFileDialogService(), () => new SaveFileDialogService(), MFactory.GlobalModel.MATDataProvider, MFactory.GlobalModel.SettingsProvider);
            var dialogresult = report.ShowDialog();
        }
    }
}
