/*
 * Hosts a fitness aspect made of three page view models. It forwards model setup, updates and test
 * selection to each page and shows the selected page's data points in a chart. The navigation
 * commands move through AspectSelectionVM.TestList by index: the latest command selects index 0,
 * and previous moves to index + 1. Whenever the page changes or Update runs, UpdatePoints asks the
 * current page for a fresh point list, Y range and subtitle. UpdateViewHack then rebuilds the
 * chart series on the UI thread. The chart control is only known after LoadedCommand hands it
 * over, and until then redraws do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Input;
using ObraNex.MAT.Properties;

namespace ObraNex.MAT.ViewModels
{

    internal class FitnessViewModel : AspectViewModelBase
    {
        #region felder
        /// <summary>
        /// The page order is fixed, so SelectedPageIndex must stay within 0 to 2; CurrentPage
        /// indexes this array directly, with no bounds check.
        /// </summary>
        private readonly IReadOnlyList<IFitnessPageViewModel> _pages;
        private int _selectedPageIndex;
        /// <summary>
        /// Holds the chart passed in by LoadedCommand; it is null before then, and UpdateViewHack
        /// skips drawing while it is null.
        /// </summary>
        private ChartControl _viewHack;
        /// <summary>
        /// Handed to the current page in UpdatePoints, which picks the series colours from it.
        /// </summary>
        private readonly IReadOnlyList<Color> _colors;
        /// <summary>
        /// Y axis bounds returned by the current page; UpdateViewHack writes them into the
        /// diagram's AxisY whole range.
        /// </summary>
        private int _minYValue;
        private int _maxYValue;
        private string _subtitle;
        #endregion

        //Initialisierung
        #region Initialisierung
        public FitnessViewModel()
        {
            Points = new List<MyDataPoint>();
            _colors = new[]{
                System.Windows.Media.Color.FromRgb(0x22, 0x9D, 0xCE),
                System.Windows.Media.Color.FromRgb(0xA9, 0xC9, 0x8C),
                System.Windows.Media.Color.FromRgb(0x7F, 0x78, 0xA1),
                System.Windows.Media.Color.FromRgb(0xA5, 0x76, 0x5C)

            };
            //Partalcommands
            SelectLatestTestCommand = new DelegateCommand(
                () => SelectedTest = AspectSelectionVM.TestList.FirstOrDefault(),
                () => AspectSelectionVM.SelectedTestListIndex != 0);
            // Moves to index + 1 and is enabled only while such an entry exists. For example, with
            // 5 tests, index 3 goes to 4, while at index 4 the command is disabled.
            SelectPreviousTestCommand = new DelegateCommand(
                () => SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex + 1],
                () => AspectSelectionVM.SelectedTestListIndex >= 0 && AspectSelectionVM.SelectedTestListIndex < AspectSelectionVM.TestList.Count - 1);
            // Moves to index - 1 and is enabled only when the index is greater than 1. For
            // example, index 3 goes to 2.
            SelectNextTestCommand = new DelegateCommand(
                () => SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex - 1],
                () => AspectSelectionVM.SelectedTestListIndex > 1);

            SelectPageCommand = new DelegateCommand<int>(x => SelectedPageIndex = x);
            SelectTestCommand = new DelegateCommand<TestListLine>(x => SelectedTest = x);

            // A negative delta steps to the previous test and a positive one to the next; a zero
            // delta does nothing. CanExecute is checked first, because Execute alone would index
            // past the list ends.
            MouseWheelCommand = new DelegateCommand<MouseWheelEventArgs>(x =>
            {
                if (x.Delta < 0)
                {
                    if (SelectPreviousTestCommand.CanExecute(null))
                        SelectPreviousTestCommand.Execute(null);
                }
                else if (x.Delta > 0)
                {
                    if (SelectNextTestCommand.CanExecute(null))
                        SelectNextTestCommand.Execute(null);
                }
            });
            // Draws right away, because Points may already have been filled before the chart
            // existed.
            LoadedCommand = new DelegateCommand<ChartControl>(x => { _viewHack = x; UpdateViewHack(); });

            SetTestFilterCommand = new DelegateCommand<TestFilterState>(x => this.TestFilterState = x);

            _pages = new IFitnessPageViewModel[] {
                new ResultDosisViewModel(),
                new ResultCompassViewModel(),
                new ResultRiscViewModel()
            };
        }
        #endregion

        //render main aspectcontrol
        #region View
        //Current Page
        public IFitnessPageViewModel CurrentPage => _pages[_selectedPageIndex];

        //TestListLine
        public TestListLine SelectedTest
        {
            // Looks the selection up by id, so the result is null when the selected id is not in
            // the list.
            get { return AspectSelectionVM.TestList.FirstOrDefault(x => x.TestId == AspectSelectionVM.SelectedTest); }
            set
            {
                // A null value is ignored, so a lookup that finds no test (as in setCurrentTest)
                // leaves the current selection unchanged.
                if (value != null)
                {
                    AspectSelectionVM.SelectedTest = value.TestId;
                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(TestSuite));

                    // These commands' CanExecute read SelectedTestListIndex, so their enabled
                    // state is re-queried after each selection.
                    SelectPreviousTestCommand.RaiseCanExecuteChanged();
                    SelectNextTestCommand.RaiseCanExecuteChanged();
                    SelectLatestTestCommand.RaiseCanExecuteChanged();
                }
            }
        }
        public DelegateCommand<TestListLine> SelectTestCommand { get; }

        public int SelectedPageIndex
        {
            get { return _selectedPageIndex; }
            // The value is not range-checked; it becomes the index into _pages, and the points are
            // rebuilt for the new page.
            private set
            {
                _selectedPageIndex = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(CurrentPage));
                UpdatePoints();
            }
        }

        public string TestSuite => this.SelectedTest?.TestSuiteName;

        /// <summary>
        /// True when the test list is null or empty.
        /// </summary>
        public bool IsDisabled => AspectSelectionVM.TestList?.Any() != true;

        public List<MyDataPoint> Points { get; private set; }

        /// <summary>
        /// Builds one legend entry for each parameter name, taking the colour and description from
        /// that group's first point.
        /// </summary>
        public IReadOnlyCollection<DiagramLegendItem> Legend => Points.GroupBy(x => x.ParameterName).Select(x => new DiagramLegendItem(x.Key, new SolidColorBrush(x.First().Farbe), x.First().Description)).ToArray();

        public string Subtitle => _subtitle;
        public string InfoFooter => AspectSelectionVM.TestList.Any() ? Strings.FitnessViewModel_InfoFooter_LetzterTest : Strings.FitnessViewModel_InfoFooter_NoTest;
        public string InfoFooter2 => AspectSelectionVM.TestList.FirstOrDefault()?.TestDate ?? string.Empty;

        public DelegateCommand SelectPreviousTestCommand { get; }
        public DelegateCommand SelectNextTestCommand { get; }
        public DelegateCommand SelectLatestTestCommand { get; }
        public DelegateCommand<int> SelectPageCommand { get; }
        public DelegateCommand<MouseWheelEventArgs> MouseWheelCommand { get; }
        public DelegateCommand<ChartControl> LoadedCommand { get; }
        public DelegateCommand<TestFilterState> SetTestFilterCommand { get; }

        /// <summary>
        /// Pages update first so that UpdatePoints reads their fresh data.
        /// </summary>
        public override void Update()
        {
            foreach (IFitnessPageViewModel model in _pages)
                model.Update();

            RaisePropertyChanged(nameof(IsDisabled));
            UpdatePoints();
        }
        #endregion

        #region Models
        /// <summary>
        /// Copies this view model's shared models and selection onto each page before calling the
        /// page's own initViewModel, so these properties must already be set here.
        /// </summary>
        public override void initViewModel()
        {

            foreach (IFitnessPageViewModel model in _pages)
            {
                model.MFactory = MFactory;
                model.AthletID = AthletID;
                model.AthletResultM = AthletResultM;
                model.AthletDataM = AthletDataM;
                model.AspectSelectionVM = AspectSelectionVM;
                model.COPViewModel = COPViewModel;
                model.initViewModel();

            }
        }

        public override void createModels()
        {
            foreach (IFitnessPageViewModel model in _pages)
                model.createModels();
        }

        public override void removeModels()
        {
            foreach (IFitnessPageViewModel model in _pages)
                model.removeModels();
        }
        #endregion

        #region globalevents
        /// <summary>
        /// The lookup's result goes through the SelectedTest setter, which ignores an id not in the
        /// list, but every page still receives the id.
        /// </summary>
        public override void setCurrentTest(Guid testId)
        {
            SelectedTest = AspectSelectionVM.TestList?.FirstOrDefault(x => x.TestId == testId);
            foreach (IFitnessPageViewModel model in _pages)
                model.setCurrentTest(testId);
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Fills a new Points list from the current page and stores its Y range and subtitle, then
        /// redraws; Points, Legend and InfoFooter2 are raised because the view reads them.
        /// </summary>
        private void UpdatePoints()

        {

            //hier wird der wert in die grafische aspektoberfläche (modul FitnessViewModell und AspectCOPControll 
            // geladen**************************
            Points = new List<MyDataPoint>();
            // Item1 and Item2 are the Y axis minimum and maximum, and Item3 is the subtitle; the
            // page fills the fresh Points list passed in.
            var limitedBounds = CurrentPage.UpdatePoints(Points, _colors);
            _minYValue = limitedBounds.Item1;
            _maxYValue = limitedBounds.Item2;
            _subtitle = limitedBounds.Item3;

            RaisePropertyChanged(nameof(Points));
            RaisePropertyChanged(nameof(Legend));
            RaisePropertyChanged(nameof(InfoFooter2));
            UpdateViewHack();
        }

        /// <summary>
        /// Aktiv greift der Code ein bei der Traininsgerätebewertung, Hier findet die Bildung
        /// und Anzeige des Resultates in der Aspektoberfläche.
        ///</summary>
        private void UpdateViewHack()
        {
            // Chart objects may only be touched on the UI thread. Off that thread, the method
            // re-runs itself through a synchronous Dispatcher.Invoke.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                System.Windows.Application.Current.Dispatcher.Invoke(() => UpdateViewHack());
            else if (_viewHack?.Diagram?.Series != null)
            {

                // The whole chart is rebuilt from Points: one LineSeries2D for each parameter
                // name, with its points ordered by test date. Afterwards the diagram is cast to
                // XYDiagram2D to apply the stored Y range.
                _viewHack.Diagram.Series.Clear();
                IGrouping<string, MyDataPoint>[] serienGroups = Points.GroupBy(x => x.ParameterName).ToArray();
                for (int i = 0; i < serienGroups.Length; ++i)
                {
                    IGrouping<string, MyDataPoint> serienGroup = serienGroups[i];
                    LineSeries2D serie = new LineSeries2D
                    {
                        DisplayName = serienGroup.First().ParameterName,
                        MarkerVisible = true,
                        MarkerModel = new CircleMarker2DModel(),
                        MarkerSize = 7,
                        ArgumentScaleType = ScaleType.Qualitative,
                        CrosshairLabelPattern = Strings.FitnessViewModel_Diagramm_CrosshairLabelPattern,
                        Brush = new SolidColorBrush(serienGroup.First().Farbe),
                    };

                    _viewHack.Diagram.Series.Add(serie);
                    // Arguments are short date strings on a qualitative axis, so points are spaced
                    // evenly in date order rather than by elapsed time.
                    serie.Points.AddRange(serienGroup.OrderBy(x => x.TestDate).Select(x => new SeriesPoint(x.TestDate.ToShortDateString(), x.Wert)));
                }

                ((DevExpress.Xpf.Charts.XYDiagram2D)_viewHack.Diagram).AxisY.WholeRange.MinValue =
                    _minYValue;
                ((DevExpress.Xpf.Charts.XYDiagram2D)_viewHack.Diagram).AxisY.WholeRange.MaxValue =
                    _maxYValue;
            }
        }
        #endregion

        #region eventhandler
        /// <summary>
        /// One chart value: the parameter it belongs to, its test date, the value, its series
        /// colour and the legend text.
        /// </summary>
        public class MyDataPoint
        {
            public MyDataPoint(string parameterName, DateTime testDate, double wert, Color farbe, string description)
            {
                ParameterName = parameterName;
                TestDate = testDate;
                Wert = wert;
                Farbe = farbe;
                Description = description;
            }

            public string ParameterName { get; }
            public DateTime TestDate { get; }
            public double Wert { get; }
            public Color Farbe { get; }
            public string Description { get; }
        }
        #endregion

        /// <summary>
        /// Reads and writes the filter on AthletDataM. It then recalculates the results and runs
        /// Update, so the pages and the chart reflect the new filter.
        /// </summary>
        public TestFilterState TestFilterState
        {
            get { return AthletDataM.TestFilterState; }
            set
            {
                AthletDataM.TestFilterState = value;
                AthletResultM.recalcTest();
                RaisePropertyChanged();
                Update();
            }
        }
    }
}
