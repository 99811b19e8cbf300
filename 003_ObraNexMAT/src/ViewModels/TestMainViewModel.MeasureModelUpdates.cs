/*
 * Turns messages from the measuring model into steps of the test page and updates the page's bound
 * display properties to match. _measureModel_Updated receives each update and passes the message
 * to ÜbersetzeMeldung. ÜbersetzeMeldung uses the current phase in _currentMeasure to map the
 * message to a source and content pair. The handler then runs the weighing, load, jump-analysis
 * and completion branches for that pair. The phases chain: a finished weighing sets
 * _currentMeasure to None, and a finished load measurement sets it to Jump and starts the half
 * jump. The remaining members are notifying properties, column selection, and the delete, move and
 * merge test commands; deleting the last jump test also rescales the training base and
 * recalculates the future plan.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.WindowsUI.Navigation;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Measure;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using static ObraNex.ElroLin.DorraTiaeasureChart;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Viewmodel für die Testseite
    /// </summary>
    public partial class TestMainViewModel : AspectViewModelBase, INavigationAware, IColumnOrderStorage, ITestMovingService
    {
        /// <summary>
        /// Handles every update of the measuring model. The translated step is compared against
        /// each source and content in turn. ÜbersetzeMeldung yields at most one pair, so at most
        /// one of the source branches acts on a message. The ERROR check at the end looks at the
        /// content alone, whatever the source.
        /// </summary>
        private void _measureModel_Updated(object sender, EventArgs e)
        {
            // Every branch below reads the measuring model, and the completion branch also reads
            // the athlete's test actions. Without either one the message is dropped.
            if (_athletMeasureModel == null || AthletDataM == null)
                return;

            if (e != null)
            {
                MeasureModelEventArgs args = e as MeasureModelEventArgs;

                if (args.Message != null)
                {
                    // The result depends on _currentMeasure. It is null when the message comes
                    // from another sender or fits no step of the current phase, and then every ?.
                    // comparison below is false and nothing changes.
                    var schritt = ÜbersetzeMeldung(args.Message);
                    if (schritt?.Source == MeasureModelMessageClientEnum.TestSuiteManager)
                    {
                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Test_Reset_Done)
                        {
                            Trace.WriteLine("Message das test reseted wurde von Model kam");
                            // Status takes whatever the test suite returns for a finished reset.
                            // If there is no test suite, Status becomes null.
                            Status = _athletMeasureModel.TestSuite?.GetResetDoneStatus();
                        }
                        if (schritt?.Content ==
                            MeasureModelMessageTypeEnum.MessageContent.Test_Reset_Start)
                        {
                            Trace.WriteLine("Message das test reset gestartet starten Von testmainviewmodel");
                            // Inserting at index 0 puts the reset instruction at the top of the
                            // to-do list.
                            _toDoList.Insert(0, Strings.TestMainViewModel_ToDo_Reset);
                        }
                    }

                    if (schritt?.Source == MeasureModelMessageClientEnum.MeasureManager)
                    {
                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Check_WaitPosition)
                        {
                            Trace.WriteLine("Message das wait position korrekt ist Von testmainviewmodel");
                            // While the athlete stands still for weighing, the deviation display
                            // is hidden and the gradient starts at zero.
                            ShowDeviation = false;
                            DeviationGradient = 0.0;
                            Status = new RuhigStehen(Strings.TestMainViewModel_Status_GewichtMessen);
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Measure_WaitPosition)
                        {
                            // Live feedback during weighing. The deviation figure is shown only
                            // once a nonzero weight is read. The gradient is allowed deviation
                            // divided by actual deviation, times 100. For example, allowed 2 and
                            // actual 4 give 50. Actual 1 gives 200, which the DeviationGradient
                            // setter clamps to 100.
                            if (System.Math.Abs(_athletMeasureModel.Gewicht) > 0)
                                DeviationText = string.Format(
                                            Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
                                             _athletMeasureModel.Deviation);
                                    else
                                        DeviationText = string.Empty;

                                    if (_athletMeasureModel.Deviation > 0)
                                        DeviationGradient = _athletMeasureModel.AllowedDeviation /
                                                            _athletMeasureModel.Deviation * 100;
                                    else
                                        DeviationGradient = 0.0;
                            // The text the view is left with is the gradient with one decimal, for
                            // example 50.0.
                            DeviationText = DeviationGradient.ToString("0.0");
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Check_WaitPositionDone)
                        {
                            Trace.WriteLine("Message das wait position done ist. Von testmainviewmodel");
                            // Weighing finished. The deviation display is shown again, and the
                            // gradient drops to zero.
                            ShowDeviation = true;

                            DeviationText = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
                                 _athletMeasureModel.Deviation);
                            DeviationGradient = 0.0;
                            // Of the two assignments to DeviationText, this fixed text is the one
                            // that stays.
                            DeviationText = Strings.TestMainViewModel_DeviationText_GewichtGemessen;

                            if (_currentMeasure == CurrentMeasureEnum.TotalArrezMeasure)
                                _currentMeasure = CurrentMeasureEnum.Reset;
                            WeightText = Strings.TestMainViewModel_WeightText_GewichtGemessen;
                            WeightTextToolTip = string.Format(
                                        Strings.TestMainViewModel_WeightText_Tooltip,
                                        _athletMeasureModel.Gewicht);
                            // The weight is rounded to whole units for display, so 79.6 shows as
                            // 80.
                            GewichtText = _athletMeasureModel.Gewicht.ToString("0");
                            Status = _athletMeasureModel.TestSuite?.GetGewichtDoneStatus();

                            // Gewicht wurde verändert. TraningsParamter nochmal neu bestimmen
                            if (_alteTestanpassung != null)
                            {

                                // A pending test adjustment, in percent, scales the base units by
                                // 1 + p/100. For example, 100 units with p = 10 become 110. The
                                // adjusted copy of the settings is saved first, then the future
                                // plan is cleared from now, and only then are the targets
                                // recalculated.
                                var PreferenceSettingNeu = new AthletPreferenceSettings(_trainingMainModel.AthletTrainingData.PreferenceSettings);
                                PreferenceSettingNeu.BasisWertEinheiten =
                                    PreferenceSettingNeu.BasisWertEinheiten *
                                           (1.0 + (_alteTestanpassung.Value / 100.0));
                                _trainingMainModel.saveAthletData(PreferenceSettingNeu);
                                // bestehenden plan löschen
                                _trainingMainModel.cleanFuturTrainingsplan(DateTime.Now);
                                //neue parameter berechnen.
                                double kacl =
                                      _trainingMainModel.recalcFutureSollVorgaben(DateTime.Now, 1, false);

                                // Clearing the pending adjustment means the scaling is applied
                                // once per adjustment, not again on a later weighing.
                                _alteTestanpassung = null;
                            }

                            var mtmLevel = 100.0;
                            // Only the first test action is used. Elastomax and Statomax are
                            // averaged when both are positive, and whichever one is positive is
                            // used when only one is. If neither is positive, the level stays 100.0.
                            if ((AthletDataM != null) && (AthletDataM.TestActions != null) &&
                                (AthletDataM.TestActions.Count > 0))
                                if (AthletDataM.TestActions[0].ElastomaxLoad > 0)
                                    if (AthletDataM.TestActions[0].StatomaxLoad > 0)
                                        mtmLevel = (AthletDataM.TestActions[0].ElastomaxLoad +
                                                     AthletDataM.TestActions[0].StatomaxLoad) / 2.0;
                                    else
                                        mtmLevel = (AthletDataM.TestActions[0].ElastomaxLoad);
                                else
                                    if (AthletDataM.TestActions[0].StatomaxLoad > 0)
                                    mtmLevel = AthletDataM.TestActions[0].StatomaxLoad;

                            // The load level is a percentage where 100 means body weight only.
                            // Weight 80 and level 120 give an extra load of 80 * 20 / 100 = 16.
                            // With the default level of 100.0 the extra load is zero.
                            double percentMTM = _athletMeasureModel.Gewicht * (mtmLevel - 100.0) / 100.0;

                            this.extraLoad = percentMTM;


                            // Button states follow the model state, and the to-do list is rebuilt
                            // after weighing. Clearing TestInProgress lets MeasureButtonEnabled
                            // report true again.
                            updateMeasureButtons(_athletMeasureModel.State);
                            updateToDoList();
                            TestInProgress = false;
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Test_Aborted)
                        {
                            Trace.WriteLine("Message test Aborted. Von testmainviewmodel");
                            ShowDeviation = true;
                            // The abort is remembered in _measuringInterrupted, the buttons are
                            // refreshed from the model state and the test counts as no longer
                            // running.
                            _measuringInterrupted = true;
                            updateMeasureButtons(_athletMeasureModel.State);
                            TestInProgress = false;
                        }
                    }


                    if (schritt?.Source == MeasureModelMessageClientEnum.LoadManager)
                    {
                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Measure_LastPosition)
                        {
                            Trace.WriteLine("Message das last wait position monieren Von Testmainviewmodel");
                            // The status asks the athlete to stand still for the load measurement,
                            // and the deviation display is shown with the gradient reset.
                            Status = new RuhigStehen(Strings.TestMainViewModel_Status_LastMessen);
                            ShowDeviation = true;
                            DeviationGradient = 0.0;
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Check_LastPosition)
                        {
                            // This uses the same feedback formula as weighing, but the deviation
                            // text depends on a nonzero load instead of a nonzero weight. Here the
                            // text is not replaced by the gradient.
                            if (System.Math.Abs(_athletMeasureModel.Load) > 0)
                                DeviationText = string.Format(
                                            Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
                                            _athletMeasureModel.Deviation);
                                    else
                                        DeviationText = string.Empty;

                                    if (_athletMeasureModel.Deviation > 0)
                                        DeviationGradient = _athletMeasureModel.AllowedDeviation /
                                                            _athletMeasureModel.Deviation * 100;
                                    else
                                        DeviationGradient = 0.0;
                        }

                        if (schritt?.Content ==
                            MeasureModelMessageTypeEnum.MessageContent.Measure_LastPositionDone)
                        {
                            Trace.WriteLine("Message das last wait position done ist");
                            ShowDeviation = true;
                            // Without a positive weight the load result cannot be related to the
                            // athlete. The handler returns before Status or the jump are touched.
                            if (_athletMeasureModel.Gewicht <= 0)
                                return;

                            double lastLoadWeight;
                            double lastFactor;
                            // getLastLoad receives the weight multiplied by MIN_JUMP_LOAD. It
                            // hands back a load weight and a factor through its out parameters,
                            // and both are then shown in the status object.
                            _athletMeasureModel.getLastLoad(
                                _athletMeasureModel.Gewicht * AthletMeasureModel.MIN_JUMP_LOAD, out lastLoadWeight,
                                out lastFactor);

                            Status = new LastBestimmt(_athletMeasureModel.Load,
                                _athletMeasureModel.Gewicht, lastLoadWeight,
                                lastFactor);

                            // The >= comparison relies on the declaration order of
                            // MeasureModelState. Every state from newTestDone onward starts the
                            // jump; earlier states only show the load status.
                            if (_athletMeasureModel.State >= AthletMeasureModel.MeasureModelState.newTestDone)
                            {
                                DeviationText = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
                                    _athletMeasureModel.Deviation);


                                JumpAlgorithmScanParameter scanner = new JumpAlgorithmScanParameter();
                                // Weight and load go to the scanner in the chain's unit, grams (weight
                                // 80 gives 80000); the jump calculation takes them as the standing force.
                                scanner.Weight = _athletMeasureModel.Gewicht * 1000;
                                scanner.Load = _athletMeasureModel.Load * 1000;

                                // _currentMeasure must be Jump before getJump is called. Otherwise
                                // the messages that follow would not be translated into analysis
                                // steps.
                                _currentMeasure = CurrentMeasureEnum.Jump;
                                _athletMeasureModel.getJump(AthletMeasureModel.JumpTypeEnum.Half, scanner);
                            }
                        }
                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Test_Aborted)
                        {
                            Trace.WriteLine("Message test set Last position Aborted. Von testmainviewmodel");
                            ShowDeviation = true;

                            // An abort during the load measurement marks the run as interrupted
                            // and ends the test in progress.
                            _measuringInterrupted = true;

                            TestInProgress = false;
                        }
                    }

                    if (schritt?.Source == MeasureModelMessageClientEnum.TestResultAnalysator)
                    {
                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Analysis_LevelNormal)
                        {
                            Trace.WriteLine("Message Analysis_LevelNormal");
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Analysis_LevelNormal)
                        {
                            if (_athletMeasureModel.TestSuite is IsometricTestSuite)
                            {
                                // For isometric suites the bar shows force divided by weight times
                                // 100. For example, force 1600 and weight 80 give 1600 / 8000 =
                                // 0.2. Other suites show the acceleration instead.
                                double WERT = _athletMeasureModel.Force / (_athletMeasureModel.Gewicht * 100.0F);
                                LoadBarIndicatorText = string.Format(Strings.TestMainViewModel_LoadBarIndicator, WERT);
                                // Setting LoadBarLevel also raises MaxLoadBarLevel when the new
                                // value is higher.
                                LoadBarLevel = WERT;
                            }
                            else
                            {
                                LoadBarIndicatorText = string.Format(Strings.TestMainViewModel_LoadBarIndicator,
                                    _athletMeasureModel.Acceleration);
                                LoadBarLevel = _athletMeasureModel.Acceleration;
                            }
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Analysis_Started)
                        {
                            Trace.WriteLine("Message Analysis_Started");
                            // A new analysis discards the previous maximum-force curve.
                            _maximalkraftmesskurve = null;
                            Status = Strings.TestMainViewModel_Status_AuswertungStartet;
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Analysis_Aborted)
                        {
                            Trace.WriteLine("Message Analysis_Aborted");
                            _measuringInterrupted = true;
                            Status = Strings.TestMainViewModel_Status_AuswertungUnterbrochen;
                            TestInProgress = false;
                        }

                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Analysis_NewData) 
                        {
                            Trace.WriteLine("Message Analysis_NewData");
                            // _startTime records how many points the maximum-force curve holds
                            // when new data arrives.
                            _startTime = _maximalkraftmesskurve.Count;
                        }
                    }

                    if (schritt?.Source == MeasureModelMessageClientEnum.ControlModule)
                    {
                        if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.Analysis_Done)
                        {
                            Trace.WriteLine("Message Control_Module: Analysis_Done " + args.Message.MessageText);
                            LoadBarIndicatorText = string.Format(Strings.TestMainViewModel_LoadBarIndicator,
                                _athletMeasureModel.Acceleration);
                            LoadBarLevel = _athletMeasureModel.Acceleration;


                            // Storing the executed action ID matters for ÜbersetzeMeldung. It
                            // reports Analysis_Done only when LastAction carries a different ID,
                            // so the same action is not reported as done twice.
                            AspectSelectionVM.SelectedTest = _athletMeasureModel.TestID;
                            _currentActionID = _athletMeasureModel.LastAction.ExecutedActionID;
                            updateAll(true);

                            TestInProgress = false;

                            if ((_athletTestDescriptionModel != null) &&
                                (_athletTestDescriptionModel.CurrentAction != null))
                            {
                                // Post-processing may return a status message. Only a non-null
                                // result replaces Status, and updateAll runs again afterwards so
                                // its effects are shown.
                                var retMessage = _athletMeasureModel.TestSuite?.PostProcessNewAction(_athletTestDescriptionModel);

                                if (retMessage != null)
                                {
                                    Status = retMessage;
                                }
                                updateAll(true);
                            }
                        }
                    }

                    if (schritt?.Content == MeasureModelMessageTypeEnum.MessageContent.ERROR)
                    {
                        Trace.WriteLine("Message ControlModul: ERROR : " + args.Message.MessageText);

                        // The error box appears only while a factory with a measure model exists.
                        // The trace line is written in either case.
                        if ((MFactory != null) && (MFactory.MeasureModel != null))
                        {
                            MessageBox.Show(
                                Strings.TestMainViewModel_Error_Message,
                                Strings.TestMainViewModel_Error_Caption,
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }

                        var test = _athletMeasureModel.State;
                        // TestInProgress is cleared only if the error arrived in one of these
                        // three active states. In any other state it keeps its value.
                        if ((_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.AnalyzeActiv) ||
                            (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.TestInitActiv) ||
                            (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.StartMeasureActiv))
                        {
                            TestInProgress = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// AthletMeasureModel reports only "measured", "new data" and "jump failed"; the step of
        /// the running measurement decides which message of the test page that is. Messages
        /// from other senders give no step (null).
        /// </summary>
        private (MeasureModelMessageClientEnum Source, MeasureModelMessageTypeEnum.MessageContent Content)? ÜbersetzeMeldung(MeasureMessage message)
        {
            // Only messages with the sources AthletMeasureViewModel or none are translated. Any
            // other source gives null.
            if (message.MessageSource != MeasureMessage.MessageSourceEnum.AthletMeasureViewModel && message.MessageSource != MeasureMessage.MessageSourceEnum.none)
                return null;

            var neueDaten = message.MessageContent == MeasureMessage.MessageContentEnum.modifedData;
            var gemessen = message.MessageContent == MeasureMessage.MessageContentEnum.modifiedMeasured;
            (MeasureModelMessageClientEnum Source, MeasureModelMessageTypeEnum.MessageContent Content)? schritt = null;
            // Phases not listed here, such as None, produce no step. This is why messages that
            // arrive between phases are ignored.
            switch (_currentMeasure)
            {
                case CurrentMeasureEnum.Gewicht:
                    // During weighing, new data gives the live position check. A measurement
                    // counts only once the model state is WeightDone.
                    if (neueDaten)
                        schritt = (MeasureModelMessageClientEnum.MeasureManager, MeasureModelMessageTypeEnum.MessageContent.Measure_WaitPosition);
                    else if (gemessen && _athletMeasureModel.State == AthletMeasureModel.MeasureModelState.WeightDone)
                    {
                        // The weight is reported once; later messages of the finished weighing
                        // give no step.
                        schritt = (MeasureModelMessageClientEnum.MeasureManager, MeasureModelMessageTypeEnum.MessageContent.Check_WaitPositionDone);
                        _currentMeasure = CurrentMeasureEnum.None;
                    }
                    break;
                // During the load phase, new data gives the live check. A measurement counts only
                // once a positive load has been read.
                case CurrentMeasureEnum.Measure:
                    // MeasureCommand sets Load to 0 before the load measurement starts.
                    if (neueDaten)
                        schritt = (MeasureModelMessageClientEnum.LoadManager, MeasureModelMessageTypeEnum.MessageContent.Check_LastPosition);
                    else if (gemessen && _athletMeasureModel.Load > 0)
                        schritt = (MeasureModelMessageClientEnum.LoadManager, MeasureModelMessageTypeEnum.MessageContent.Measure_LastPositionDone);
                    break;
                // The jump and maximum-force phases share their translation. A failed jump ends
                // the analysis. A measurement is reported as done only when LastAction exists and
                // its ID differs from the one already handled.
                case CurrentMeasureEnum.Jump:
                case CurrentMeasureEnum.Maximalkraft:
                    if (neueDaten)
                        schritt = (MeasureModelMessageClientEnum.TestResultAnalysator, MeasureModelMessageTypeEnum.MessageContent.Analysis_LevelNormal);
                    else if (message.MessageContent == MeasureMessage.MessageContentEnum.jumpFailed)
                        schritt = (MeasureModelMessageClientEnum.TestResultAnalysator, MeasureModelMessageTypeEnum.MessageContent.Analysis_Aborted);
                    else if (gemessen && _athletMeasureModel.LastAction != null && _athletMeasureModel.LastAction.ExecutedActionID != _currentActionID)
                        schritt = (MeasureModelMessageClientEnum.ControlModule, MeasureModelMessageTypeEnum.MessageContent.Analysis_Done);
                    break;
            }

            return schritt;
        }

        /// <summary>
        /// Holds either a plain string or a status object, such as RuhigStehen or LastBestimmt,
        /// depending on which branch set it.
        /// </summary>
        public object Status
        {
            get { return _status; }
            set { bool x = SetValue(ref _status, value, "Status"); }
        }

        public ObservableCollection<string> ToDoList
        {
            // The list is created on first read, so callers of the getter never see null. The
            // setter replaces the list without raising a change notification.
            get
            {
                if (_toDoList == null)
                    _toDoList = new ObservableCollection<string>();

                return _toDoList;
            }
            set { _toDoList = value; }
        }

        public IReadOnlyCollection<string> ToDoListEssential
        {
            get { return _toDoListEssential; }
            set
            {
                // ShowInfokasten is derived from this list. Its notification is raised only when
                // the value actually changed.
                if (SetValue(ref _toDoListEssential, value, "ToDoListEssential"))
                RaisePropertyChanged("ShowInfokasten");
            }
        }

        public bool ShowInfokasten
        {
            get
            {
                // The local copy is read once, so the null check and Any() both apply to the same
                // list. A null list or an empty one hides the info box.
                var  _toDoListEssentialTemp = _toDoListEssential;
                if (_toDoListEssentialTemp == null) return false;
                return _toDoListEssentialTemp.Any();
            }
        }

        public string WeightText
        {
            get { return _weightText; }
            set { bool x = SetValue(ref _weightText, value, "WeightText"); }
        }

        public string TestSuite
        {
            // Reads the suite name of the selected test, or null when no test is selected.
            get { return SelectedTest?.TestSuiteName; }
        }

        public string WeightTextToolTip
        {
            get { return _weightTextToolTip; }
            set { SetValue(ref _weightTextToolTip, value, "WeightTextToolTip"); }
        }

        public string LoadBarIndicatorText
        {
            get { return _loadBarIndicatorText; }
            set { bool x = SetValue(ref _loadBarIndicatorText, value, "LoadBarIndicatorText"); }
        }

        public double LoadBarLevel
        {
            get { return _loadBarLevel; }
            set
            {
                // MaxLoadBarLevel only moves upward through this setter. For example, levels 1.2
                // then 0.8 leave the maximum at 1.2. Lowering it requires setting MaxLoadBarLevel
                // directly.
                if (SetValue(ref _loadBarLevel, value, "LoadBarLevel"))
                    MaxLoadBarLevel = Math.Max(_loadBarLevel, _maxLoadBarLevel);
            }
        }

        public double MaxLoadBarLevel
        {
            get { return _maxLoadBarLevel; }
            set { bool x = SetValue(ref _maxLoadBarLevel, value, "MaxLoadBarLevel"); }
        }

        public string DeviationText
        {
            get { return _deviationText; }
            set { bool x = SetValue(ref _deviationText, value, "DeviationText"); }
        }

        public double DeviationGradient
        {
            get { return _deviationGradient; }
            set
            {
                // Values are clamped to the range 0 to 100, and every set is traced, including
                // repeats of the same value.
                if (value > 100.0)
                    value = 100.0;

                if (value < 0.0)
                    value = 0.0;

                bool x = SetValue(ref _deviationGradient, value, "DeviationGradient");

                Trace.WriteLine(string.Format("Deviationgradient ist : {0}", _deviationGradient));
            }
        }

        public  AthletMeasureModel AthletMeasureModel
        {
            get { return _athletMeasureModel; }
            // Neither setter raises a change notification.
            set { _athletMeasureModel = value; }
        }

        public TestDescriptionModel AthletTestDescriptionModel
        {
            get { return _athletTestDescriptionModel; }
            set { _athletTestDescriptionModel = value; }
        }

        public bool MeasureButtonEnabled
        {
            // The stored flag is combined with _testInProgress, so the button stays disabled while
            // a test runs whatever the flag says.
            get { return _measureButtonEnabled && _testInProgress == false; }
            set { bool x = SetValue(ref _measureButtonEnabled, value, "MeasureButtonEnabled"); }
        }

        public bool NewTestEnabled
        {
            get { return _newTestEnabled; }
            set { bool x = SetValue(ref _newTestEnabled, value, "NewTestEnabled"); }
        }

        public int DisplayCurveSelect
        {
            get { return _displayCurveSelect; }
            set { bool x = SetValue(ref _displayCurveSelect, value, "DisplayCurveSelect"); }
        }

        public ObservableCollection<ActionDisplayElement> ActionDisplayList { get; }

        public ObservableCollection<ColumnViewModel> Columns { get; }
        public DelegateCommand<ColumnViewModel> SelectColumnCommand { get; }

        /// <summary>
        /// Column selection runs on a thread-pool task. This async void method awaits it, so the
        /// caller is not blocked.
        /// </summary>
        async private void SelectColumn(ColumnViewModel columnToSelect)
        {
            var columnTask = Task.Run(() => this.DoSelectColumn(columnToSelect));
            await columnTask;
        }

        /// <summary>
        /// All columns are deselected first, which leaves exactly the chosen column selected. Its
        /// header is kept in _lastSelectedColumnHeader and the column is passed on to DetailProfil.
        /// </summary>
        private void DoSelectColumn(ColumnViewModel columnToSelect)
        {
            foreach (var column in Columns)
            {
                column.IsSelected = false;
            }
            _lastSelectedColumnHeader = columnToSelect.Header;
            _currentColumn = columnToSelect;
            columnToSelect.IsSelected = true;
            DetailProfil.SelectColumn(columnToSelect);
        }
        public ActionDisplayElement SelectedCurve
        {
            get { return _selectedCurve; }
            set
            {
                if (SetValue(ref _selectedCurve, value, "SelectedCurve"))
                    {
                    // A null selection maps to Guid.Empty. In the designer the setter stops here,
                    // before the description model is touched.
                    _currentActionID = value?.ID ?? System.Guid.Empty;

                    if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    {
                        return;
                    }

                    // The description model is told the selected action, and then the action
                    // display is refreshed.
                    _athletTestDescriptionModel.CurrentActionId = _currentActionID;
                    updateActionDisplay();
                }
            }
        }

        public MarkerData CurveMarkerData
        {
            get
            {
                // The marker data is created on first read, so bindings never receive null.
                if (_curveMarkerData == null)
                    _curveMarkerData = new MarkerData();

                return _curveMarkerData;
            }
            set { SetValue(ref _curveMarkerData, value, "CurveMarkerData"); }
        }

        public GraphData CurveGraphData
        {
            get
            {
                // The graph data is created on first read, in the same way as the marker data.
                if (_curveGraphData == null)
                    _curveGraphData = new GraphData();

                return _curveGraphData;
            }
            set { SetValue(ref _curveGraphData, value, "CurveGraphData"); }
        }

        public string TestTitle
        {
            get { return _testTitle; }
            set { bool x = SetValue(ref _testTitle, value, "TestTitle"); }
        }
        public string TodoToolTip
        {
            get { return _todoToolTip; }
            set { bool x = SetValue(ref _todoToolTip, value, "TodoToolTip"); }
        }

        public bool IsLoadedJump
        {
            get
            {
                // Compares the selected test's suite ID with the loaded-jump constant. With no
                // selected test the result is false.
                return SelectedTest?.TestSuiteID == CycDBConstants.LoadedJump;
            }
        }

        /// <summary>
        /// Deletes the currently selected test after the user confirms. When the last jump test is
        /// removed, the deletion also rescales the training base.
        /// </summary>
        [Command]
        public void DeleteTest()
        {
            if (AthletDataM == null || _athletMeasureModel == null)
                return;

            Guid currentSelectedTest = _currentSelectedTest;
            var test = AthletDataM.getTest(currentSelectedTest);
            if (test == null)
                return;

            if (MessageBox.Show(
                    string.Format(
                    Strings.TestMainViewModel_ConfirmDeleteTest_Message,
                    CycDBConstants.GetTestSuiteName(test.TestSuiteID),
                    test.DisplayDatum),
                    Strings.TestMainViewModel_ConfirmDeleteTest_Caption,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // This is computed before the delete, while the test is still in the list. The
                // flag is true only if no other base or loaded jump test remains, the model state
                // is TestCompleted and the test being deleted is itself a jump test.
                bool MTMTestAngepast = (
                    AthletDataM.Tests.Count(e => e.TestExecutedID != test.TestExecutedID && (e.IsBaseJump || e.IsLoadedJump)) == 0) &&
                        (_athletMeasureModel.State == AthletMeasureModel.MeasureModelState.TestCompleted &&
                         (test.IsBaseJump || test.IsLoadedJump));
                // If the delete fails, the user sees an error box, but the test list is still
                // refreshed and the rescaling below still runs.
                if (!_athletMeasureModel.deleteMeasuredTest(currentSelectedTest))
                {
                    MessageBoxResult resr = MessageBox.Show(
                        Strings.TestMainViewModel_DeleteTestError_Message,
                        Strings.TestMainViewModel_DeleteTestError_Caption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error); //resr ist nie gebraucht wird
                }

                AspectSelectionVM.updateTestList(false);
                if (MTMTestAngepast)
                {

                    // Divides the base units by 1 + TraininsAnpassung/100, the inverse of the
                    // scaling applied after weighing. For example, 110 units with 10 percent give
                    // 100. The settings are saved, the future plan is cleared and the targets are
                    // recalculated, in that order.
                    var PreferenceSettingNeu = new AthletPreferenceSettings(_trainingMainModel.AthletTrainingData.PreferenceSettings);
                    PreferenceSettingNeu.BasisWertEinheiten =
                    PreferenceSettingNeu.BasisWertEinheiten /
                    (1.0 + AthletResultM.AthletState.TraininsAnpassung / 100.0);
                    _trainingMainModel.saveAthletData(PreferenceSettingNeu);
                    // bestehenden plan löschen
                    _trainingMainModel.cleanFuturTrainingsplan(DateTime.Now);
                    //neue parameter berechnen.
                    double kacl =
                          _trainingMainModel.recalcFutureSollVorgaben(DateTime.Now, 1, false);
                }
            }
        }

        override protected void AspectSelectionVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the list index are handled. A negative index means nothing is
            // selected, and SelectedTest keeps its value.
            if (e.PropertyName == "SelectedTestListIndex")
            {
                if (AspectSelectionVM.SelectedTestListIndex >= 0)
                {
                    SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex];
                }
            }
        }

        public DelegateCommand MoveTestCommand { get; }
        private void OnMoveTest()
        {
            // Opens the move dialog for the test currently selected.
            ShowMoveTestDialog(_currentSelectedTest);
        }

        public DelegateCommand MergeTestCommand { get; }
        private void OnMergeTest()
        {
            // With no current test the merge does nothing.
            var currentTest = AthletDataM.getTest(_currentSelectedTest);
            if (currentTest == null)
                return;

            // This takes the actions of every other test, and each of them is moved and its
            // test deleted.
            MldTestActions[] actionsToMove = AthletDataM.TestActions
                .Where((actions) => (actions.Test.TestExecutedID != currentTest.TestExecutedID))
                .ToArray();

            // The actions were copied into an array beforehand, so moving actions and deleting
            // their tests inside the loop does not change what is being iterated.
            for (int i = 0; i < actionsToMove.Length; i++)
            {
                var actionToMove = actionsToMove[i];
                AthletDataM.MoveActions(actionToMove, currentTest.TestExecutedID);
                AthletDataM.deleteTest(actionToMove, true);

            }


            // After merging, the test list and the action table of the current test are refreshed.
            AspectSelectionVM.updateTestList(false);
            updateActionTable(_currentSelectedTest);
        }

        private bool CanMergeTest()
        {
            // Merging is offered only if another test of the same kind exists, loaded jump or not,
            // besides the current one.
            var currentTest = AthletDataM.getTest(_currentSelectedTest);
            if (currentTest == null)
                return false;

            return AthletDataM.Tests.Any(test => test.TestExecutedID != currentTest.TestExecutedID && test.IsLoadedJump == currentTest.IsLoadedJump );
        }

        public DelegateCommand EndTestCommand { get; }
    }
}
