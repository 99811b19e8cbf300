/*
 * Runs one athlete's result screen: it takes the per-athlete data and result models from the
 * factory, picks a test suite, builds a list of executed tests and passes the selected test to
 * three page view models. The constructor's order matters: models first, then the suite choice,
 * then the pages, then the test list, because updateTestList reads the page list. SelectedTest and
 * SelectedTestListIndex set each other, and this stops because SelectedTest acts only on a real
 * change. One detail window and its view model sit in static fields shared by every instance, and
 * an owner field records which instance last filled it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.WindowsUI.Navigation;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;

namespace ObraNex.MAT.ViewModels
{
    public class AspectSelectionViewModel : ViewModelBase, IDetailWindowManager, IDetailWindowOwner
    {
        AthletCommonDataModel _commonModel;
        AthletDataModel _athletDataM;
        AthletResultModel _athletResultM;
        readonly CenterOfPreasureViewModel _centerOfPressureViewModel;

        public AspectSelectionViewModel(ModelFactory modelFactory, Guid athleteID,
            CenterOfPreasureViewModel centerOfPressureViewModel, MainViewModel mainViewModel)
        {
            _refTestDate = string.Empty;
            MFactory = modelFactory;
            AthletID = athleteID;
            MainViewModel = mainViewModel;
            _centerOfPressureViewModel = centerOfPressureViewModel;

            TestSuites = new[]
            {
                new TestSuiteViewModel(Strings.General_LoadedJump, CycDBConstants.LoadedJump),
                new TestSuiteViewModel(Strings.General_BaseJump, CycDBConstants.BaseJump)
            };

            // Must run first, because every step below reads _athletDataM.
            CreateModels();

            // Tests are read from the database only when the data model does not already report
            // its data as valid.
            if (!_athletDataM.DataOk)
                _athletDataM.readTestsAndActionsFromDB();

            // Takes the training target with the earliest GueltigVon from today through 30 days
            // ahead, and its suite becomes the first choice.
            var trainingsVorgabe = MFactory.GlobalModel.TrTDataProvider
                       .getSollTrainingsVorgabenByPersonID(athleteID, DateTime.Now.Date,
                           DateTime.Now.Date + TimeSpan.FromDays(30)).OrderBy(x => x.GueltigVon)
                       .FirstOrDefault();
            if (trainingsVorgabe != null)
            {
                // A target whose suite is not in TestSuites sets Guid.Empty, which the fallback
                // below replaces.
                _athletDataM.SelectedTestSuiteID = TestSuites.FirstOrDefault(x => x.DataBaseID == trainingsVorgabe.TestSuiteID)?.DataBaseID ?? Guid.Empty;
            }

            // When tests exist, the suite of the newest test by Datum overrides the target's
            // choice.
            if (_athletDataM.Tests.Any())
            {
                var lastTest = _athletDataM.Tests.OrderByDescending(x => x.Datum).First();
                _athletDataM.SelectedTestSuiteID = TestSuites.FirstOrDefault(x => x.DataBaseID == lastTest.TestSuiteID)?.DataBaseID ?? Guid.Empty;
            }

            // If neither step yielded a known suite, the first entry of TestSuites is used.
            if (SelectedTestSuite == null)
                _athletDataM.SelectedTestSuiteID = TestSuites.First().DataBaseID;

            // The pages must exist before updateTestList, which looks up the training page in
            // _pageViewModelList.
            CreateSubViewModels();

            updateTestList(true);

            // Goes through the private setter, so the index is clamped to the page range.
            SelectPageCommand = new DelegateCommand<int>(async x =>
                                {
                                    mainViewModel.IsBusy = Visibility.Visible;
                                    SelectedResultPage = x;
                                    mainViewModel.IsBusy = Visibility.Collapsed;
                                });
        }

        public DelegateCommand<int> SelectPageCommand { get; }

        public IReadOnlyCollection<TestSuiteViewModel> TestSuites { get; }

        public TestSuiteViewModel SelectedTestSuite
        {
            // Looks the suite up by the data model's ID, so an ID not in TestSuites yields null.
            get => TestSuites.FirstOrDefault(x => x.DataBaseID == _athletDataM.SelectedTestSuiteID);
            set {
                // The model ID is written before the equality check, so a repeated value still
                // reaches the model but triggers no rebuild.
                var oldValue = _athletDataM.SelectedTestSuiteID;
                var newValue = value?.DataBaseID ?? Guid.Empty;
                _athletDataM.SelectedTestSuiteID = newValue;

                // Ignore pseudo changes
                if (newValue == oldValue)
                    return;
                
                // Rebuilds the test list, keeps the current test if it is still listed, then
                // notifies the bound suite selector.
                updateTestList(true);
                RaisePropertyChanged(nameof(SelectedTestSuite));
            }
        }

        public ModelFactory MFactory { get; }

        public AthletCommonDataModel CommonModel
        {
            get { return _commonModel; }
            set { _commonModel = value; }
        }

        /// <summary>
        /// Each page gets the same factory, athlete ID, shared data and result models, this owner
        /// and the centre-of-pressure view model before initViewModel runs, so its initialisation
        /// can rely on them.
        /// </summary>
        void CreateSubViewModels()
        {
            _pageViewModelList = new ObservableCollection<AspectViewModelBase>();
            _pageViewModelList.Add(new TestMainViewModel());
            _pageViewModelList.Add(new FitnessViewModel());
            _pageViewModelList.Add(new TrainingViewModel());

            foreach (AspectViewModelBase subModel in _pageViewModelList)
            {
                subModel.MFactory = MFactory;
                subModel.AthletID = AthletID;
                subModel.AthletResultM = _athletResultM;
                subModel.AthletDataM = _athletDataM;
                subModel.AspectSelectionVM = this;
                subModel.COPViewModel = _centerOfPressureViewModel;
                subModel.initViewModel();
            }

            // The stored start page is accepted only as a valid page index; a missing, unparsable or
            // out-of-range setting gives 0. SelectedResultPage clamps it again on its next set.
            _selectedResultPage = int.TryParse(ConfigurationManager.AppSettings["SelectedResultPage"] ?? string.Empty, out int selectedPage)
                                  && selectedPage >= 0 && selectedPage < _pageViewModelList.Count
                                      ? selectedPage
                                      : 0;
        }

        /// <summary>
        /// Does nothing without a factory; a common model that is already assigned is kept, and
        /// only the data and result models are fetched per athlete.
        /// </summary>
        void CreateModels()
        {
            if (MFactory != null)
            {
                if (_commonModel == null)
                {
                    _commonModel = MFactory.AthCommonDataModel;
                }
                _athletDataM = MFactory.GetAthletDataModel(AthletID);
                if (_commonModel != null)
                {
                    // Links the athlete's person record only when a common model is available.
                    _athletDataM.AthletPerson = _commonModel.findModelByAthletID(AthletID);
                }
                _athletResultM = MFactory.GetAthletResultModel(AthletID);
            }
        }

        /// <summary>
        /// Clears the shared detail window's content only if this instance filled it last, so
        /// another screen's content stays, then returns both per-athlete models to the factory.
        /// </summary>
        public void removeModels()
        {
            if (_detailWindowViewModel?.Owner == this)
            {
                _detailWindowViewModel.Owner = null;
                _detailWindowViewModel.Content = null;
            }

            if (MFactory != null)
            {
                MFactory.removeAthletResultModel(_athletResultM);
                MFactory.removeAthletDataModel(_athletDataM);
            }
        }

        /// <summary>
        /// Lets each page release its own models; it does nothing when no pages were created.
        /// </summary>
        public void removeSubModels()
        {
            if (_pageViewModelList != null)
                if (_pageViewModelList.Count > 0)
                    foreach (AspectViewModelBase x in _pageViewModelList)
                        x.removeModels();
        }

        /// <summary>
        /// Points the result model at the test, and SelectedTest then reads GeneralResult from it.
        /// </summary>
        public void updateModels(Guid TestId)
        {
            if (_athletResultM != null)
                _athletResultM.CurrentTestId = TestId;
        }

        public void UpdateSubVM()
        {
            foreach (AspectViewModelBase x in _pageViewModelList)
                x.Update();
        }

        public AthletDataModel AthletDataM
        {
            get { return _athletDataM; }
            set { _athletDataM = value; }
        }

        internal AthletResultModel AthletResultM
        {
            get { return _athletResultM; }
            set { _athletResultM = value; }
        }

        public Guid AthletID { get; }

        public MainViewModel MainViewModel { get; }

        /// <summary>
        /// On a change it updates, in this order, the result model, each page, RefTestDate and the
        /// list index.
        /// </summary>
        public Guid SelectedTest
        {
            get { return _selectedTest; }
            set
            {
                if (value != _selectedTest)
                {
                    _selectedTest = value;
                    updateModels(_selectedTest);
                    if (_pageViewModelList != null)
                        if (_pageViewModelList.Count > 0)
                            foreach (AspectViewModelBase subModel in _pageViewModelList)
                                subModel.setCurrentTest(_selectedTest);

                    if (_athletResultM != null)
                        if (_athletResultM.GeneralResult != null)
                            RefTestDate = _athletResultM.GeneralResult.PrevTestDate;

                    // Example with three listed tests and an unknown ID: getTestListIndex gives
                    // -1, the index setter clamps it to 0 and sets SelectedTest to the first
                    // line's ID, and that nested pass finds index 0 and stops because the ID no
                    // longer changes.
                    SelectedTestListIndex = getTestListIndex(_selectedTest);
                }
            }
        }

        /// <summary>
        /// Linear search by ID that returns null for Guid.Empty, an empty list or no match.
        /// </summary>
        public TestListLine findTestLine(Guid TestId)
        {
            if (TestId == Guid.Empty || _testList == null || _testList.Count < 1)
                return null;
            else
                foreach (TestListLine currentLine in _testList)
                    if (currentLine.TestId == TestId)
                        return currentLine;

            return null;
        }

        int _selectedTestListIndex;

        public int SelectedTestListIndex
        {
            get { return _selectedTestListIndex; }
            set
            {
                if (_testList != null)
                {
                    // On an empty list the first clamp gives -1 and the second gives 0, which
                    // fails the range check below and clears SelectedTest.
                    if (value >= _testList.Count) value = _testList.Count - 1;
                    if (value < 0) value = 0;
                }

                _selectedTestListIndex = value;

                if (_selectedTestListIndex >= 0 && _selectedTestListIndex < _testList.Count)
                    SelectedTest = _testList[_selectedTestListIndex].TestId;
                else
                    SelectedTest = Guid.Empty;

                RaisePropertyChanged(nameof(SelectedTestListIndex));
            }
        }

        /// <summary>
        /// Returns 0 for a null or empty list, but -1 when a non-empty list lacks the ID.
        /// </summary>
        int getTestListIndex(Guid TestId)
        {
            if (_testList == null || _testList.Count < 1)
                return 0;

            int i;
            TestListLine currentLine = null;
            
            for (i = 0; i < _testList.Count; i++)
            {
                currentLine = _testList[i];
                if (currentLine != null && currentLine.TestId == TestId)
                    break;
            }

            return i < _testList.Count ? i : -1;
        }

        public void readDataModel()
        {
            if (_athletDataM != null)
                _athletDataM.readTestsAndActionsFromDB();
        }

        ObservableCollection<TestListLine> _testList;
        Guid _selectedTest;

        public ObservableCollection<TestListLine> TestList
        {
            get { return _testList; }
            set
            {
                _testList = value;
                // A null assignment becomes an empty collection, so the code after TestList is
                // assigned in updateTestList uses _testList without a null check.
                if (_testList == null) _testList = new ObservableCollection<TestListLine>();
                RaisePropertyChanged(nameof(TestList));
            }
        }

        /// <summary>
        /// Rebuilds the list from the data model's Tests in their stored order, and every line is
        /// marked valid and selectable.
        /// </summary>
        public void updateTestList(bool keepSelection)
        {
            var testList = new ObservableCollection<TestListLine>();
            TestListLine oldSelection = null;

            // The old line is captured before the list is replaced, so it can be matched by ID
            // afterwards.
            if (keepSelection)
                if (_selectedTestListIndex != -1)
                    if (_testList != null && _selectedTestListIndex < _testList.Count)
                        oldSelection = _testList[_selectedTestListIndex];

            if (_athletDataM != null)
                if (_athletDataM.Tests != null)
                    foreach (var testItem in _athletDataM.Tests)
                    {
                        var newLine = new TestListLine
                                      {
                                          TestId = testItem.TestExecutedID,
                                          TestDate = testItem.DisplayDatum,
                                          IsValid = true,
                                          CanBeSelected = true,
                                          TestSuiteID = testItem.TestSuiteID
                                      };
                        testList.Add(newLine);
                    }

            TestList = testList;

            if (_testList.Any(x => x.CanBeSelected))
            {
                // The previous test is restored by ID if it is still selectable; otherwise the
                // first selectable line is used.
                if (oldSelection != null && _testList.Any(x => x.CanBeSelected && x.TestId == oldSelection.TestId))
                    SelectedTest = oldSelection.TestId;
                else
                    SelectedTest = _testList.First(x => x.CanBeSelected).TestId;
                // The index is then set to the position of the chosen test.
                SelectedTestListIndex = _testList.Select((x, i) => new { x, i }).First(x => x.x.TestId == SelectedTest).i;
            }
            else
            {
                SelectedTest = Guid.Empty;
                // The index setter clamps this -1 to 0 because _testList is non-null, and on the
                // empty list it leaves SelectedTest empty.
                SelectedTestListIndex = -1;
            }

            // The check is on GeneralResult, which is the one read.
            if (testList.Count > 0 && _athletResultM != null && _athletResultM.GeneralResult != null)
                RefTestDate = _athletResultM.GeneralResult.PrevTestDate;

            // Lets the training page's appointment list take in the changed tests, and a null
            // anywhere in the chain skips the call.
            var trainingVM = _pageViewModelList.OfType<TrainingViewModel>().FirstOrDefault();
            var tmm = trainingVM?.TrainingMainModel;
            var mtm = tmm?.AthletTrTermin;
            var changed = mtm?.UpdateTestsInTerminList();
        }


        /// view controls
        /// 
        ObservableCollection<AspectViewModelBase> _pageViewModelList;

        public ObservableCollection<AspectViewModelBase> PageViewModelList
        {
            get { return _pageViewModelList; }
            set { _pageViewModelList = value; }
        }

        int _selectedResultPage;

        public int SelectedResultPage
        {
            get => _selectedResultPage;
            private set {
                // With three pages, 5 becomes 2 and -1 becomes 0.
                if (value >= _pageViewModelList.Count)
                    value = _pageViewModelList.Count - 1;
                if (value < 0)
                    value = 0;
                var result = SetValue(ref _selectedResultPage, value, nameof(SelectedResultPage));
                // CurrentPageViewModel is announced and NavigatedTo is called on every set, even
                // when SetValue saw no change.
                RaisePropertyChanged(nameof(CurrentPageViewModel));
                (CurrentPageViewModel as INavigationAware)?.NavigatedTo(null);
            }
        }

        /// <summary>
        /// Needs a non-empty page list, because the index is clamped to at least 0.
        /// </summary>
        public AspectViewModelBase CurrentPageViewModel => PageViewModelList[SelectedResultPage];

        /// further properties
        string _refTestDate;

        public string RefTestDate
        {
            get { return _refTestDate; }
            set
            {
                SetValue(ref _refTestDate, value, nameof(RefTestDate));
            }
        }

        /// commands
        /// 
        [Command]
        public void ChangeTestDate(int Index)
        {
            // Out-of-range indexes are ignored; a valid one also refreshes all pages through
            // UpdateSubVM, which setting SelectedTest alone does not do.
            if (TestList != null)
                if (TestList.Count > 0 && Index >= 0)
                    if (Index < TestList.Count)
                    {
                        SelectedTest = TestList[Index].TestId;
                        UpdateSubVM();
                    }
        }

        /// <summary>
        /// Reuses the one shared window by taking ownership and replacing its content; otherwise it
        /// creates a view model owned by this instance and shows a new window.
        /// </summary>
        public void ShowDetailWindow(object content)
        {
            if (_detailWindow != null)
            {
                _detailWindowViewModel.Owner = this;
                _detailWindowViewModel.Content = content;

                _detailWindow.Activate();

                // After a second the window is activated again and restored if minimized, and the
                // null check covers a window closed in the meantime.
                Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
                    if (_detailWindow == null)
                        return;
                    var focusAcquired = _detailWindow.Activate();
                    if (_detailWindow.WindowState == WindowState.Minimized)
                        _detailWindow.WindowState = WindowState.Normal;
                }));
            }
            else
            {
                _detailWindowViewModel = new DetailWindowViewModel(this){Content = content};
                _detailWindow = new DetailWindow {DataContext = _detailWindowViewModel};
                _detailWindow.Show();
            }
        }

        public object DetailWindowContent => _detailWindowViewModel?.Content;

        /// <summary>
        /// False unless this instance owns the shared view model; as owner it reports the window's
        /// IsActive, or true when no window exists.
        /// </summary>
        public bool IsDetailWindowActive =>
            _detailWindowViewModel?.Owner == this ? _detailWindow?.IsActive ?? true : false;

        public bool IsDetailWindowOpen => _detailWindow != null;

        /// <summary>
        /// Clears both shared fields so the next ShowDetailWindow creates a new window.
        /// </summary>
        public static void DetailWindowClosed()
        {
            _detailWindow = null;
            _detailWindowViewModel = null;
        }

        public static void CloseDetailWindow()
        {
            _detailWindow?.Close();
        }

        /// <summary>
        /// Static, so one detail window serves every instance of this class.
        /// </summary>
        internal static DetailWindow _detailWindow;

        internal static DetailWindowViewModel _detailWindowViewModel;

        public string Name => _athletDataM.Name;

        public void SelectTest(string date)
        {
            // Matches the display date string and takes the first match; unlike ChangeTestDate it
            // does not refresh the pages.
            var actionListLine = TestList.FirstOrDefault(x => x.TestDate == date);
            if (actionListLine != null)
            {
                SelectedTest = actionListLine.TestId;
            }
        }        
    }
}
