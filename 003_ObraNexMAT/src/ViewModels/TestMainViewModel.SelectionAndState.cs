/*
 * Keeps the test-selection side of the main test view in step with the measuring model. Choosing a
 * test rebuilds the result-table columns, which come from reflection over ActionDisplayElement
 * plus a saved column order. Changing CurrentSelectedTest stops any running measurement and
 * refreshes everything. createModels must run before the state methods, since they read the
 * measure model's TestID and State. updateMeasuringState decides whether a recent, same-machine
 * test is still active; updateControlButtons and updateToDoList then derive button flags and to-do
 * lines from that state.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.WindowsUI.Navigation;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TrainingsplanServer.Interface;
using System.Diagnostics.CodeAnalysis;
using static ObraNex.MAT.Models.AthletMeasureModel;

namespace ObraNex.MAT.ViewModels
{
    public partial class TestMainViewModel : AspectViewModelBase, INavigationAware, IColumnOrderStorage, ITestMovingService
    {
        public TestListLine SelectedTest
        {
            get
            {
                // Resolves the selection ID held by AspectSelectionVM against its TestList, so the
                // result is null when the ID is empty or not in the list.
                return AspectSelectionVM.TestList.FirstOrDefault(x => x.TestId == AspectSelectionVM.SelectedTest);
            }
            set
            {
                // A null value leaves the columns and selection untouched; only the SelectedTest
                // change notification further down is raised.
                if (value != null)
                {
                    AspectSelectionVM.SelectedTest = value.TestId;
                    // Running column counter: the fixed columns take their position straight from
                    // it, and it also indexes the saved order array for parameter columns.
                    var i = 0;
                    Columns.Clear();
                    Columns.Add(new ColumnViewModel(i++, this) { FieldName = nameof(ActionDisplayElement.Gültig), Header = Strings.TestMainViewModel_Spalte_Gültig_Header, Settings = SettingsType.BoolValue, ReadOnly = false, CanSelect = false });
                    Columns.Add(new ColumnViewModel(i++, this) { FieldName = nameof(ActionDisplayElement.Ausführung), Header = Strings.TestMainViewModel_Spalte_Aktionsform_Header, Settings = SettingsType.TextValue, ReadOnly = false, CanSelect = false });
                    if (value.TestSuiteID != CycDBConstants.Isometric)
                    {
                        Columns.Add(new ColumnViewModel(i++, this) { FieldName = nameof(ActionDisplayElement.Last), Header = Strings.TestMainViewModel_Spalte_Last_Header, ArrayDataIndex = 0, ProfilHeader = Strings.TestMainViewModel_Spalte_Last_ProfilSubtitle });
                    }
                    // Maps each ParameterIndexAttribute index to its property name; properties
                    // without an index are skipped, and a repeated index keeps the property
                    // enumerated last.
                    var allProperties = typeof(ActionDisplayElement).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                    var parameterDictionary = new Dictionary<int, string>();
                    foreach (var property in allProperties)
                    {
                        var attribute = property.GetCustomAttribute<ParameterIndexAttribute>();
                        if (attribute != null)
                        {
                            if (attribute.Index.HasValue)
                            {
                                parameterDictionary[attribute.Index.Value] = property.Name;
                            }
                        }
                    }
                    // Because AspectSelectionVM.SelectedTest was already set above, SelectedTest
                    // here already returns the new test. The saved order is a comma-separated list
                    // of ints under the suite ID plus ColumnOrderSettingName; it is null when no
                    // setting exists, and a non-numeric entry makes int.Parse throw.
                    var gesicherteParameter = MFactory.GlobalModel.SettingsProvider.GetSettingsValue($"{SelectedTest.TestSuiteID}{ColumnOrderSettingName}")?.Split(',').Select(int.Parse).ToArray();
                    foreach (var parameterIndex in MldAction.Parameters[value.TestSuiteID])
                    {
                        var parameter = MldAction.AllParameters[parameterIndex];
                        // Parameters with no matching display property get no column and do not
                        // advance the counter.
                        if (parameterDictionary.TryGetValue(parameter.DatabaseIndex, out var info))
                        {
                            // The saved array is indexed by the running counter, which already
                            // includes the fixed columns. For example, a non-isometric test
                            // reaches its first parameter with i = 3, so it uses saved entry 3 if
                            // the array has more than 3 entries, otherwise position 3.
                            var pos = gesicherteParameter != null && gesicherteParameter.Length > i ? gesicherteParameter[i] : i;
                            i++;
                            // A name of up to 11 characters puts the unit on a second header line;
                            // a longer name keeps the unit on the same line after a space.
                            Columns.Add(new ColumnViewModel(pos,this) { FieldName = info, Header = $"{parameter.Name}{(parameter.Name.Length <= 11 ? Environment.NewLine : " ")}({parameter.Unit})", ArrayDataIndex = parameterIndex });
                        }
                    }
                    Columns.Add(new ColumnViewModel(i++, this) { FieldName = nameof(ActionDisplayElement.Zeit), Header = Strings.TestMainViewModel_Spalte_Zeit_Header, CanSelect = false });
                    // The column whose header matches the previous selection is kept. Otherwise
                    // the first selectable column is taken after skipping 3 columns for isometric
                    // tests, 2 for drop jump and 1 for the rest. If none qualifies, null is passed
                    // on.
                    var currentColumn = Columns.FirstOrDefault(x => x.Header == _lastSelectedColumnHeader) ?? Columns.Skip(value.TestSuiteID == CycDBConstants.Isometric ? 3 : (value.TestSuiteID == CycDBConstants.DropJump ? 2 : 1)).FirstOrDefault(x => x.CanSelect);
                    DoSelectColumn(currentColumn);
                    // Dependent properties and command states are refreshed only after the columns
                    // are complete, so bindings see the finished set.
                    RaisePropertyChanged(nameof(CurrentSelectedTest));
                    RaisePropertyChanged(nameof(Columns));
                    RaisePropertyChanged(nameof(Testanleitung));
                    RaisePropertyChanged(nameof(TestSuite));
                    SelectPreviousTestCommand.RaiseCanExecuteChanged();
                    SelectNextTestCommand.RaiseCanExecuteChanged();
                    SelectLatestTestCommand.RaiseCanExecuteChanged();
                    EditLogCommand.RaiseCanExecuteChanged();
                    MergeTestCommand.RaiseCanExecuteChanged();
                }
                RaisePropertyChanged(nameof(SelectedTest));
            }
        }
        public DelegateCommand SelectPreviousTestCommand { get; }
        public DelegateCommand SelectNextTestCommand { get; }
        public DelegateCommand<MouseButtonEventArgs> SelectLatestTestCommand { get; }
        public DelegateCommand EditLogCommand { get; }
        /// <summary>
        /// Returns the exercise template for the suite of the current test, or null when
        /// AthletDataM has no test for that ID.
        /// </summary>
        public UEbungsVorlageModel Testanleitung => AthletDataM.getTest(_currentSelectedTest) is { } selectedTest ? MFactory.TrTCommonData.getUebungsVorlageModel(selectedTest.TestSuiteID) : null;
        public bool ShowDeviation { get => _showDeviation; set => SetValue(ref _showDeviation, value); }
        /// <summary>
        /// With an empty test list FirstOrDefault yields null, so the setter changes no columns and
        /// only raises the SelectedTest notification.
        /// </summary>
        private void OnSelectLatestTest(MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (mouseButtonEventArgs == null || mouseButtonEventArgs.ChangedButton == MouseButton.Left)
            {
                // Takes the first entry of the test list; a left click or a call without a mouse
                // event does this.
                SelectedTest = AspectSelectionVM.TestList.FirstOrDefault();
            }
        }
        public override void initViewModel()
        {
            // Models are built before the defaults are set and before the handler is attached, so
            // OnAspectVMPropertyChanged never runs without them.
            createModels();
            WeightText = Strings.TestMainViewModel_WeightText_Default;
            Trainingskapazitaet = Strings.TestMainViewModel_Trainingskapazität_Default;
            GewichtText = Strings.TestMainViewModel_Gewicht_Default;
            MeasureButtonEnabled = false;
            NewTestEnabled = false;
            if (AspectSelectionVM != null)
            {
                // An empty property name subscribes to every property change of AspectSelectionVM
                // through the WPF weak event manager.
                PropertyChangedEventManager.AddHandler(AspectSelectionVM, OnAspectVMPropertyChanged, string.Empty);
            }
        }
        public override void createModels()
        {
            // Without a factory no model is created, and DetailProfil stays unset.
            if (MFactory != null)
            {
                // The measure model gets its data model, Updated handler and athlete ID before
                // initModel, so initialisation sees them.
                _athletMeasureModel = MFactory.getNewAthletMeasureModel();
                _athletMeasureModel.AthletDataM = AthletDataM;
                _athletMeasureModel.Updated += _measureModel_Updated;
                _athletMeasureModel.AthletID = AthletID;
                _athletMeasureModel.initModel();
                _athletTestDescriptionModel = MFactory.getTestDescriptionModel();
                _athletTestDescriptionModel.Factory = MFactory;
                _athletTestDescriptionModel.AthletDataM = AthletDataM;
                // The description model starts with no current test or action and as inactive.
                _athletTestDescriptionModel.CurrentActionId = Guid.Empty;
                _athletTestDescriptionModel.CurrentTestId = Guid.Empty;
                _athletTestDescriptionModel.TestActive = false;
                _athletTestDescriptionModel.initModel();
                _trainingMainModel = MFactory.GetAthletTrainingMainModel(AthletID, AthletDataM.AthletPerson.SubGroupId);
                // The profile view starts on whichever test and column are current at creation
                // time; later changes reach it through SelectTest.
                DetailProfil = new ProfilCurveViewModel(AthletDataM, _currentSelectedTest, _currentColumn, MFactory.GlobalModel.SettingsProvider, AspectSelectionVM,this);
            }
        }

        public override void removeModels()
        {
            if (MFactory != null)
            {
                if (_athletMeasureModel != null)
                {
                    // Only the measure model is handed back to the factory here.
                    MFactory.removeAthletMeasureModel(_athletMeasureModel);
                }
            }
        }
        public Guid CurrentSelectedTest
        {
            get
            {
                return _currentSelectedTest;
            }
            set
            {
                // Setting the same ID again does nothing, so no measurement is stopped and no
                // refresh runs.
                if (_currentSelectedTest != value)
                {
                    _currentSelectedTest = value;
                    ShowPrintCommand.RaiseCanExecuteChanged();
                    if (_athletMeasureModel != null)
                    {
                        // The running measurement is stopped before the refresh, so updateAll
                        // works with a stopped model.
                        _athletMeasureModel.stopMeasurements();
                    }
                    // The current action belongs to the previous test, so it is cleared.
                    _currentActionID = Guid.Empty;
                    updateAll(true);
                    DetailProfil.SelectTest(value);
                    EndTestCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(nameof(SelectedTest));
                }
            }
        }
        public override void setCurrentTest(Guid TestId)
        {
            // Goes through the property so the equality guard and refresh sequence apply.
            CurrentSelectedTest = TestId;
        }
        public Guid CurrentActionID
        {
            get
            {
                return _currentActionID;
            }
            // Plain assignment with no change notification.
            set
            {
                _currentActionID = value;
            }
        }
        public override void Update()
        {
            // Passes false where a test switch passes true to updateAll.
            updateAll(false);
        }
        public bool MeasuringActive
        {
            get
            {
                return _measuringActiv;
            }
            set
            {
                // SetValue returns true only on an actual change, so the command refresh and
                // notification are skipped for repeated values.
                if(SetValue(ref _measuringActiv, value))
                {
                    EndTestCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(nameof(SelectedTest));
                }
            }
        }
        private void updateMeasuringState()
        {
            // Starts from inactive, so every early return leaves measuring switched off.
            MeasuringActive = false;
            var localCurrentTestId = _currentSelectedTest; // prevent race condition
            var currentTest = AthletDataM.getTest(_currentSelectedTest);
            if (currentTest != null)
            {
                // A closed selected test returns at once, with MeasuringActive still false.
                if (currentTest.Closed)
                {
                    return;
                }
            }
            if (_athletMeasureModel != null && AthletDataM != null)
            {
                // An empty TestID means the measure model holds no test, so a recent one may be
                // reactivated.
                if (_athletMeasureModel.TestID == Guid.Empty)
                {
                    if (AthletDataM.TestActions != null)
                    {
                        if (AthletDataM.TestActions.Count > 0)
                        {
                            // Test actions with a test are walked newest date first, so the first
                            // match is the most recent qualifying test.
                            foreach (var t in from x in AthletDataM.TestActions where x?.Test != null select x into a orderby a.Test.Datum descending select a)
                            {
#pragma warning disable S1199 // Nested code blocks should not be used
                                if (t != null)
                                {
                                    if (t.Test != null)
                                    {
                                        var testId = t.Test.Datum;
                                        // A test counts as still running within
                                        // CurrentTestValidityHours of its date; with a validity of
                                        // 4 hours, a test dated 08:00 qualifies until 12:00.
                                        if (testId.AddHours(CurrentTestValidityHours) > DateTime.Now)
                                        {
                                            // Only a test recorded on this computer is
                                            // reactivated; the loop ends at the first one found.
                                            if (t.Test.ComputerName == Environment.MachineName)
                                            {
                                                _athletMeasureModel.reactivateTest(t);
                                                MeasuringActive = true;
                                                AspectSelectionVM.updateTestList(false);
                                                break;
                                            }
                                        }
                                    }
                                }
#pragma warning restore S1199 // Nested code blocks should not be used
                            }
                        }
                    }
                }
                else
                {
                    // The model already holds a test, so measuring counts as active.
                    MeasuringActive = true;
                }

                var selectedTestAction = AthletDataM.getTestAction(localCurrentTestId);
                if (selectedTestAction != null)
                {
                    if (selectedTestAction.Test != null)
                    {
                        var selectedTestDateTime = selectedTestAction.Test.Datum;
                        // Only applies when the selected test is the one the measure model is
                        // running.
                        if (selectedTestAction.Test.TestExecutedID == _athletMeasureModel.TestID)
                        {
                            // The running test is dropped once its validity window has passed or
                            // when it was recorded on another computer.
                            if (selectedTestAction.Test.Datum.AddHours(CurrentTestValidityHours) < DateTime.Now || selectedTestAction.Test.ComputerName != Environment.MachineName)
                            {
                                _athletMeasureModel.resetModel();
                                // When both reasons apply, the other-machine message is shown.
                                Status = selectedTestAction.Test.ComputerName != Environment.MachineName ? string.Format(Strings.TestMainViewModel_ActivateTestError_OtherMachine, selectedTestAction.Test.ComputerName) : string.Format(Strings.TestMainViewModel_ActivateTestError_TooLate, CurrentTestValidityHours);
                                var selectedTest = AthletDataM.getTest(localCurrentTestId);
                                if (selectedTest != null)
                                {
                                    // Resets the test's display date to its plain short date.
                                    selectedTest.DisplayDatum = selectedTest.Datum.ToShortDateString();
                                }
                                MeasuringActive = false;
                                AspectSelectionVM.updateTestList(true);
                            }
                        }


                    }
                }
            }
        }
        private void updateControlButtons()
        {
            // While measuring, the buttons follow the model state only for the test the model is
            // running; any other selected test gets both buttons off.
            if (_measuringActiv)
            {
                if (_athletMeasureModel != null)
                {
                    if (_currentSelectedTest == _athletMeasureModel.TestID)
                    {
                        updateMeasureButtons(_athletMeasureModel.State);
                    }
                    else
                    {
                        NewTestEnabled = false;
                        MeasureButtonEnabled = false;
                    }
                }
                else
                {
                    NewTestEnabled = false;
                    MeasureButtonEnabled = false;
                }
            }
            else
            {
                // With no active measurement a new test may be started, but nothing can be
                // measured.
                NewTestEnabled = true;
                MeasureButtonEnabled = false;
            }
            EndTestCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(SelectedTest));
        }
        public bool IsWeightKnown
        {
            get => _isWeightKnown;
            private set => SetValue(ref _isWeightKnown, value);
        }

        private void updateMeasureButtons(MeasureModelState state)
        {


            // States other than these three leave all three flags as they were.
            if (state == MeasureModelState.newTestDone)
            {
                NewTestEnabled = true;
                MeasureButtonEnabled = false;
                IsWeightKnown = false;
            }
            if (state == MeasureModelState.WeightDone)
            {
                NewTestEnabled = true;
                MeasureButtonEnabled = true;
                IsWeightKnown = true;
            }
            if (state == MeasureModelState.ResultsMeasured)
            {
                NewTestEnabled = true;
                MeasureButtonEnabled = false;
                IsWeightKnown = true;
            }
        }
        private void updateToDoList()
        {
            // A new collection is created on each call rather than clearing the old one, and the
            // essential list and tooltip are reset first.
            _toDoList = new ObservableCollection<string>();
            ToDoListEssential = Array.Empty<string>();
            TodoToolTip = string.Empty;
            if (_athletMeasureModel == null)
            {
                RaisePropertyChanged(nameof(ToDoList));
                return;
            }
            // For a test other than the one being measured, the two done lines show only if any
            // test actions exist; an empty list shows nothing.
            if (_currentSelectedTest != _athletMeasureModel.TestID)
            {
                if (AthletDataM != null)
                {
                    if (AthletDataM.TestActions != null)
                    {
                        if (AthletDataM.TestActions.Count > 0)
                        {
                            _toDoList.Add(Strings.TestMainViewModel_ToDo_Done_Zeile1);
                            _toDoList.Add(Strings.TestMainViewModel_ToDo_Done_Zeile2);
                        }
                    }
                }
                RaisePropertyChanged(nameof(ToDoList));
                return;
            }
            if (_athletMeasureModel.State == MeasureModelState.newTestDone)
            {
                _toDoList.Add(Strings.TestMainViewModel_ToDo_NewTest_Zeile1);
                _toDoList.Add(Strings.TestMainViewModel_ToDo_NewTest_Zeile2);
            }
            if (_athletMeasureModel.State == MeasureModelState.WeightDone)
            {
                _toDoList.Add(Strings.TestMainViewModel_ToDo_GewichtMessen_Zeile1);
                _toDoList.Add(Strings.TestMainViewModel_ToDo_GewichtMessen_Zeile2);
            }
            if (_athletMeasureModel.State == MeasureModelState.ResultsMeasured)
            {
                //Hier Erstellung Hint, Todos sowie Vorbereitung weiterer Todos
                if (_currentSelectedTest == _athletMeasureModel.TestID)
                {
                    _todoToolTip = string.Empty;
                    double maxLastPro;
                    // Adds six tooltip lines for 40% to 90% in steps of 10, each paired with
                    // Gewicht × (p − 100) / 100. For example, Gewicht 80 gives −48 at 40% and −8
                    // at 90%.
                    for (var i = 0; i < 6; i++)
                    {
                        maxLastPro = 40 + i * 10;
                        _todoToolTip += string.Format(Strings.TestMainViewModel_ToDo_LastBestimmt_Tooltip, maxLastPro, _athletMeasureModel.Gewicht * (maxLastPro - 100) / 100);
                    }
                    // aktuelle Übung: gibt es ergänzende TodoManager
                    if (_athletMeasureModel.TestSuite?.GetTodo(_athletTestDescriptionModel.CurrentTestAction) is var (toolTip, toDos, addToDos))
                    {
                        if (!string.IsNullOrWhiteSpace(toolTip))
                        {
                            TodoToolTip += toolTip;
                        }
                        foreach (var todo in toDos)
                        {
                            _toDoList.Add(todo);
                        }
                        ToDoListEssential = addToDos;
                    }
                }
            }
            // Raised on every path that reaches the end, as the early returns do, so the view
            // picks up the new collection.
            RaisePropertyChanged(nameof(ToDoList));
        }
    }
}
