using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.WindowsUI.Navigation;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;
using static ObraNex.ElroLin.DorraTiaeasureChart;

namespace ObraNex.MAT.ViewModels
{
    public partial class TestMainViewModel : AspectViewModelBase, INavigationAware, IColumnOrderStorage, ITestMovingService
    {
        /// <summary>
        /// Lastbalkenanzeige von 0-110kg, dafür kann die Last von max 70-180 angezeigt werden.
        /// </summary>
        public const double MINIMALLOAD = 110d;

        private BitmapImage arrowImage;
        private Brush stdColor;
        private Brush highlightColor;

        /// <summary>
        /// The currently selected test
        /// </summary>
        private Guid _currentSelectedTest;

        /// <summary>
        /// The currently selected action, if any
        /// </summary>
        private Guid _currentActionID;

        private bool _measuringActiv;
        private bool _measuringInterrupted;
        /// <summary>
        /// State of the running measurement, used to decide how a measurement that is in progress
        /// gets stopped.
        /// </summary>
        private enum CurrentMeasureEnum
        {
            None,
            Cancel,
            SilentCancel,  // Wird eingesetzt, wenn ich einen Messvorgang mit der Navigation von ausser her gerade im Messvorgang stoppen muss. Messmodul Stoppen etc. ohne etwas weiteres.
            Measure,
            Jump,
            Reset,
            Gewicht,
            Maximalkraft,
            TotalArrezMeasure
        }
        private CurrentMeasureEnum _currentMeasure;
        /// <summary>
        /// An open test started on this computer is taken up again for this many hours.
        /// </summary>
        private const int CurrentTestValidityHours = 24;
        /// <summary>
        /// Suffix of the settings key holding the column order of a test suite.
        /// </summary>
        private static string ColumnOrderSettingName => MAT.Resources.global_BestSettingsStrings;
        public bool TestingIsActive => MeasuringActive;

        private double extraLoad = 0; 

        private int _gültige;
        private int _ungültige;

        private ObservableCollection<string> _toDoList;
        private string _weightText;
        private string _weightTextToolTip;
        private string _loadBarIndicatorText;
        private double _loadBarLevel;
        /// <summary>
        /// Vorerst Maximalkraft/Exzenter für das Reaktiv- und Jumptest bzw. Max4/Konzentrisch/>Maximalspeed für die isometrischen Test
        /// </summary>
        private double _maxLoadBarLevel;

        private string _deviationText;
        /// <summary>
        /// Diese Zahl gibt an wie schnell die Fehlerfarbe wechselt 0.1 = langsam, 5.0 = schnell
        /// </summary>
        private double _deviationGradient;
        private AthletMeasureModel _athletMeasureModel;
        private TestDescriptionModel _athletTestDescriptionModel;
        private bool _measureButtonEnabled;
        private bool _newTestEnabled;



        /// <summary>
        /// Index of the currently selected curve
        /// </summary>
        private int _displayCurveSelect;

        private System.Threading.CancellationTokenSource _cancelSelect;

        /// <summary>
        /// The current selected action in the action list (or none, if no display curve is selected)
        /// </summary>
        private ActionDisplayElement _selectedCurve;

        /// <summary>
        /// The curve marker for the main graph
        /// </summary>
        private MarkerData _curveMarkerData;

        /// <summary>
        /// The curve data for the main graph
        /// </summary>
        private GraphData _curveGraphData;

        private string _testTitle;

        private string _todoToolTip;

        private IReadOnlyList<TestListLine> _tests;
        private bool _isWeightKnown;
        private List<double> _maximalkraftmesskurve;
        private int? _startTime;
        private string _trainingskapazitaet;
        private string _gewichtText;
        private bool _testInProgress;
        private ColumnViewModel _currentColumn;
        private int _selectedDetailIndex;
        private bool _showDeviation;
        private object _status;
        private IReadOnlyCollection<string> _toDoListEssential;
        private string _lastSelectedColumnHeader;

        /// <summary>
        /// Shared by all instances because it is static.
        /// </summary>
        private static object updateLock = new object();

        /// <summary>
        /// The sort column chosen for each test, keyed by test ID.
        /// </summary>
        private readonly Dictionary<Guid, ColumnViewModel> _sortColumn = new Dictionary<Guid, ColumnViewModel>();

        private AthletTrainingMainModel _trainingMainModel;
        private double? _alteTestanpassung;
        private double _gesamtgewichtMitLast;
        private TestFilterState _testFilterState;

        public TestMainViewModel()
        {
            DetailDiagramm = new TestDetailDiagrammViewModel();
            _currentSelectedTest = Guid.Empty;
            _currentActionID = Guid.Empty;

            extraLoad = MAT.Resources.global_ExtraLoad;

            _toDoList = new ObservableCollection<string>();

            _weightText = string.Empty;
            _weightTextToolTip = string.Empty;
            _loadBarIndicatorText = string.Empty;

            _deviationText = string.Empty;
            // A resource value of zero turns off creating new tests; any other value allows it.
            _newTestEnabled = MAT.Resources.global_AllowNewTest != 0;
            ActionDisplayList = new ObservableCollection<ActionDisplayElement>();
            Columns = new ObservableCollection<ColumnViewModel>();

            _testTitle = string.Empty;

            _todoToolTip = string.Empty;

            // Nicht im Designer ausführen!
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            {
                arrowImage = MAT.Resources.ArrowImage.GetBitmapImageResource();
            }

            stdColor = new SolidColorBrush(Colors.Black);
            highlightColor = new SolidColorBrush(Colors.Green);

            // A single click is refused by the can-execute check; a null argument (invoked without
            // a mouse event) or a double click is accepted.
            SelectLatestTestCommand = new DelegateCommand<MouseButtonEventArgs>((arg) => OnSelectLatestTest(arg), (arg) => (arg == null || arg.ClickCount != 1));
            // The list is ordered newest first, so "previous" (older) means a higher index; the
            // can-execute check refuses during a running test and keeps the stepped index below
            // the list count.
            SelectPreviousTestCommand = new DelegateCommand(() => SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex + MAT.Resources.global_DetailDiagrammStepSize],
                () => !_testInProgress && (AspectSelectionVM.SelectedTestListIndex + MAT.Resources.global_DetailDiagrammStepSize) < AspectSelectionVM.TestList.Count);
            // "Next" (newer) steps toward index zero; the can-execute check refuses during a
            // running test and keeps the stepped index from going negative.
            SelectNextTestCommand = new DelegateCommand(() => SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex - MAT.Resources.global_DetailDiagrammStepSize],
                () => !_testInProgress && (AspectSelectionVM.SelectedTestListIndex - MAT.Resources.global_DetailDiagrammStepSize) >= 0);

            EditLogCommand = new DelegateCommand(() =>
            {
                // The protocol dialog is modal, so the profile is only refreshed after it closes
                // and any edits are saved.
                var vm = new ProtocolViewModel(AthletDataM, CurrentSelectedTest);
                var window = new SimpleProtocolView()
                {
                    DataContext = vm
                };
                window.ShowDialog();
                // Refresh the profile so that changes made in the protocol dialog show up.
                DetailProfil.Update();
            }, () => AspectSelectionVM.SelectedTest != Guid.Empty);

            DoResetCommand = new DelegateCommand(DoReset);
            ShowPrintCommand = new DelegateCommand(OnShowPrint, () => _currentSelectedTest != Guid.Empty);

            EndTestCommand = new DelegateCommand(OnEndTest, CanEndTest);
            NewTestCommand = new DelegateCommand<Guid>(OnNewTest);
            SelectTestCommand = new DelegateCommand<TestListLine>(x =>
                {
                    SelectedTest = x;
                });

            MouseWheelCommand = new DelegateCommand<MouseWheelEventArgs> (OnTestListMouseWheel);

            _currentColumn = null;
            SelectColumnCommand = new DelegateCommand<ColumnViewModel>(SelectColumn);
            SelectDetailCommand = new DelegateCommand<int>(x =>
            {
                SelectedDetailIndex = x;
            });

            SelectCurveCommand = new DelegateCommand<int>(x =>
                {
                    // Selecting the curve that is already selected toggles it off by switching to
                    // the configured default selection instead.
                    DisplayCurveSelect = (_displayCurveSelect == x) ? MAT.Resources.global_SelectCurve : x;
                });

            MoveTestCommand = new DelegateCommand(OnMoveTest);
            MergeTestCommand = new DelegateCommand(OnMergeTest, CanMergeTest);
            CopyActionCommand = new DelegateCommand(OnCopyAction);
            PasteActionCommand = new DelegateCommand(OnPasteAction, CanPasteAction);

            SelectProfilLastStufeCommand = new DelegateCommand<string>(x =>
            {
                (MFactory.GlobalModel.SettingsProvider as ISettingsProvider).SetSettingsValue(MAT.Resources.global_SettingsProvider, x);
                DetailProfil.Update();
            });

            SetTestFilterCommand = new DelegateCommand<TestFilterState>(x =>
               {
                   TestFilterState = x;
               });

            // initial VM laden
            initViewModel();
        }

        #region Properties

        public string InfoFooter
        {
            get
            {
                // The list is newest first, so the displayed position counts from the end: with 10
                // tests and index 0 selected the footer shows test 10 of 10.
                return string.Format(Strings.TestMainViewModel_InfoFooter_Links, AspectSelectionVM.TestList.Count - AspectSelectionVM.SelectedTestListIndex, AspectSelectionVM.TestList.Count);
            }
        }

        public string InfoFooterRechts
        {
            get
            {
                return string.Format(Strings.TestMainViewModel_InfoFooter_Rechts, _gültige, _ungültige);
            }
        }
        public DelegateCommand<string> SelectProfilLastStufeCommand { get; private set; }

        public DelegateCommand<int> SelectCurveCommand { get; private set; }


        public int SelectedDetailIndex
        {
            get => _selectedDetailIndex; set
            {
                // The derived SelectedDetail is only refreshed when the index actually changes.
                if (SetValue(ref _selectedDetailIndex, value))
                    RaisePropertyChanged(nameof(SelectedDetail));
            }
        }

        /// <summary>
        /// Detail index 0 shows the profile chart; any other index shows the detail diagram.
        /// </summary>
        public DiagramWithHeaderViewModel SelectedDetail => SelectedDetailIndex == 0 ? (DiagramWithHeaderViewModel)DetailProfil : DetailDiagramm;

        public DelegateCommand<int> SelectDetailCommand { get; private set; }

        internal ProfilCurveViewModel DetailProfil { get; private set; }

        internal TestDetailDiagrammViewModel DetailDiagramm { get; private set; }

        public DelegateCommand<TestFilterState> SetTestFilterCommand { get; private set; }

        /// <summary>
        /// The filter lives in the athlete data model, so the view model holds no copy; setting it
        /// recalculates the results first so the raised change and the profile update both see the
        /// filtered tests.
        /// </summary>
        public TestFilterState TestFilterState
        {
            get => AthletDataM.TestFilterState;
            set
            {
                AthletDataM.TestFilterState = value;
                AthletResultM.recalcTest();

                RaisePropertyChanged(); // -> FilterCommands
                DetailProfil.Update();  // -> DetailGraph
            }
        }

        #endregion

        /// <summary>
        /// Returns the execution entries shown for a test, chosen by the first matching test kind
        /// in the order loaded jump, base jump, reactive jump, isometric; any other test gets an
        /// empty list. The jump kinds read the start value from the action's array data and pass
        /// null when no action is given, but the reactive and isometric kinds read
        /// action.Ausfuehrung for their last entry, so they need a non-null action.
        /// </summary>
        public IReadOnlyList<AusfuehrungViewModel> GetAusführungen(MldTest test, MldAction action)
        {

            if (test.IsLoadedJump)
            {
                return new[]
                {
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.elasto, MAT.Resources.global_ZEvalCMJ, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // CMJ
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.stato, MAT.Resources.global_ZEvalJump, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), //Sprung mit Last
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.elasto, MAT.Resources.global_ZEvalCMJ, _athletTestDescriptionModel, (int?)action?.ArrayData[0]) // CMJ2
                };
            }

            // All base jump entries take their start value from array element 4 except the last
            // one, which takes element 0.
            if (test.IsBaseJump)
            {
                return new[]
                {
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.stato, MAT.Resources.global_ZJump1, _athletTestDescriptionModel, (int?)action?.ArrayData[4]), // ZWS 1
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.stato, MAT.Resources.global_ZJump2, _athletTestDescriptionModel, (int?)action?.ArrayData[4]), // ZWS 2
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.elasto,  MAT.Resources.global_ZCMJ1,  _athletTestDescriptionModel, (int?)action?.ArrayData[4]), // CMJ 1
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.elasto,  MAT.Resources.global_ZCMJ2,  _athletTestDescriptionModel, (int?)action?.ArrayData[4]), // CMJ 2
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.elasto,  MAT.Resources.global_ZCMJ3,  _athletTestDescriptionModel, (int?)action?.ArrayData[4]), // CMJ 3
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.stato, MAT.Resources.global_ZResults, _athletTestDescriptionModel, (int?)action?.ArrayData[0])  // ZWS 3
                };
            }

            if (test.IsReaktivJump)
            {
                return new[]
                {
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.reaktiv, MAT.Resources.global_ZReactiveJump, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Reaktiv Jump
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.reaktiv, MAT.Resources.global_ZSRJBewegungsanteil, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Reaktiv Beweungsantteil
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.reaktiv, MAT.Resources.global_ZSRJBodenkontakt, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Reaktiv Bodenkontakt
                    new AusfuehrungViewModel(test.TestSuiteID, action.Ausfuehrung, MAT.Resources.global_ZNewSRJserios, _athletTestDescriptionModel, (int?)action?.ArrayData[0]) // Overwrite
                };
            }

            if (test.IsIsometricTest)
            {
                return new[]
                {
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.unbekannt, MAT.Resources.global_ZSKITforce, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Overwrite
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.einbeinLinks, MAT.Resources.global_ZSKITforceLeft, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Overwrite Links
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.einbeinRechts, MAT.Resources.global_ZSKITforceRight, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Overwrite Rechts
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.unbekannt, MAT.Resources.global_ZSKITforceOverTime, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Drucksensor
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.einbeinLinks, MAT.Resources.global_ZSKITforceOverTimeLeft, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Drucksensor Links
                    new AusfuehrungViewModel(test.TestSuiteID, MldAction.ExecutionTypeEnum.einbeinRechts, MAT.Resources.global_ZSKITforceOverTimeRight, _athletTestDescriptionModel, (int?)action?.ArrayData[0]), // Drucksensor Rechts
                    new AusfuehrungViewModel(test.TestSuiteID, action.Ausfuehrung, MAT.Resources.global_ZNewSKITserios, _athletTestDescriptionModel, (int?)action?.ArrayData[0]) // Overwrite
                };
            }

            return Array.Empty<AusfuehrungViewModel>();
        }

        /// <summary>
        /// A command to select a specific test
        /// </summary>
        public DelegateCommand<TestListLine> SelectTestCommand { get; private set; }
        public DelegateCommand<MouseWheelEventArgs> MouseWheelCommand { get; private set; }

        /// <summary>
        /// Rebuilds the action table, the curve display, the to-do list, the buttons and the detail
        /// diagram for the selected test; without keepCurrentAction the selected attempt is cleared first.
        /// </summary>
        private void updateAll(bool keepCurrentAction = false)
        {
            if (!keepCurrentAction)
                _currentActionID = Guid.Empty;
            // The description model loads the selected test first; the action table then hands
            // on the selected action through SelectedCurve.
            if (_athletTestDescriptionModel != null)
                _athletTestDescriptionModel.CurrentTestId = _currentSelectedTest;
            updateActionTable(_currentSelectedTest);
            updateActionDisplay();
            updateToDoList();
            updateMeasuringState();
            updateControlButtons();
            DetailDiagramm.Update(_athletTestDescriptionModel?.CurrentTestAction, AthletResultM?.PerformanceResults);
        }

        private void OnAspectVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AspectSelectionViewModel.SelectedTestListIndex) || e.PropertyName == nameof(AspectSelectionViewModel.TestList))
            {
                RaisePropertyChanged(nameof(SelectedTest));
                SelectPreviousTestCommand.RaiseCanExecuteChanged();
                SelectNextTestCommand.RaiseCanExecuteChanged();
            }
        }

        public void VisibleIndexChanged(int oldIndex, int newIndex)
        {
            // Also save settings in the Model!
            var setting = MFactory.GlobalModel.SettingsProvider;
            // Column order is stored per test suite: the key is the suite ID plus a suffix, the
            // value is every column's VisibleIndex joined in column order, e.g. three columns
            // shown as 2,0,1 give "2" + separator + "0" + separator + "1". This assumes a test is
            // selected, since SelectedTest is dereferenced without a check.
            setting.SetSettingsValue(SelectedTest.TestSuiteID.ToString() + MAT.Resources.global_BestSettingsStrings,
                string.Join(MAT.Resources.global_BlankFromSettings, Columns.Select(x => x.VisibleIndex)));
        }
    }
}
