/*
 * Drives the main window as a set of tabs: a start page with the athlete selection table that
 * cannot be closed, one tab per opened athlete, group analysis tabs and a feedback tab. Init
 * completes the setup after construction: it wires the database provider into the common data
 * models, builds the start page and the shared center-of-pressure view model, and subscribes to
 * measurement errors. Opening an athlete locks it in the data provider under the machine name.
 * Closing its tab or the window releases its models and unlocks it. IsBusy and BusyText drive a
 * busy display that SetBusy turns on and its returned disposable turns off. TabContainer calls
 * back into its owner to move a tab to the front when it becomes selected.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.Core;
using ObraNex.MAT.Models;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Measure;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// This class controls the whole mainwindow.
    /// It has a table with a selection of atlets, which could be choosen to analyse.
    /// After selection a new tab will be added to the current window, where the analys
    /// for the selected atlet is shown.
    /// </summary>
    public class MainViewModel : ViewModelBase, IAthletTabListOwner
    {
        #region Fields

        /// <summary>
        /// SetBusy returns this object so that a using block can end the busy state. Disposing it
        /// hides the indicator and resets the text to the default, not to the text that was shown
        /// before.
        /// </summary>
        private class MyUnbusySetter : IDisposable
        {
            private readonly MainViewModel _mainViewModel;

            public MyUnbusySetter(MainViewModel mainViewModel)
            {
                _mainViewModel = mainViewModel;
            }

            public void Dispose()
            {
                _mainViewModel.IsBusy = Visibility.Hidden;
                _mainViewModel.BusyText = Strings.MainViewModel_BusyText_Default;
            }
        }

        private ModelFactory _mFactory;
        private CenterOfPreasureViewModel _copViewModel;
        private TabContainer _selectedTabItem;
        /// <summary>
        /// These fields stay null until Init assigns them. The start page tab built by
        /// addStartPageSelected shows athleListViewModel.
        /// </summary>
        private AthletCommonDataModel athletCommonModel = null;
        private SelectionTableViewModel athleListViewModel = null;
        private Visibility _isBusy = Visibility.Hidden;
        private string _busyText = Strings.MainViewModel_BusyText_Default;
        #endregion

        #region Constrcutor

        /// <summary>
        /// Initialises a new instance of the <see cref="MainViewModel"/> class.
        /// </summary>
        public MainViewModel(ModelFactory factory)
        {
            // Only the commands are created here. Tabs, models and event subscriptions wait for
            // Init.
            this._mFactory = factory;
            EditHiddenPropertiesCommand = new DelegateCommand(OnEditHiddenProperties);
            TabRemoveCommand = new DelegateCommand<TabControlTabHidingEventArgs>(OnTabRemove);
            TabAddCommand = new DelegateCommand<TabControlTabAddingEventArgs>(OnTabAdd);
            ClosedCommand = new DelegateCommand(OnClosed);
        }

        #endregion

        public ObservableCollection<TabContainer> TabList { get; } = new ObservableCollection<TabContainer>();

        public DelegateCommand ClosedCommand { get; }

        /// <summary>
        /// Releases every tab when the main window closes. Athlete tabs drop their models and give
        /// up their lock, and other disposable contents are disposed. The static detail window is
        /// closed last.
        /// </summary>
        private void OnClosed()
        {
            foreach (TabContainer tabContainer in TabList)
            {
                if (tabContainer.TabContent is AspectSelectionViewModel athletVm)
                {
                    athletVm.removeModels();
                    athletVm.removeSubModels();
                    _mFactory.GlobalModel.MATDataProvider.UnlockAthlete(athletVm.AthletID);
                }
                else if (tabContainer.TabContent is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            AspectSelectionViewModel.CloseDetailWindow();
        }

        #region Properties

        public ModelFactory MFactory
        {
            get
            {
                return _mFactory;
            }
        }
        internal CenterOfPreasureViewModel COPViewModel
        {
            get
            {
                return this._copViewModel;
            }
            set
            {
                this._copViewModel = value;
            }
        }


        public Visibility IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public string BusyText
        {
            get { return _busyText; }
            set { SetValue(ref _busyText, value);}
        }

        /// <summary>
        /// Typical use is using (SetBusy(text)) { ... }. Nested calls are not counted, so the first
        /// disposal already hides the indicator.
        /// </summary>
        public IDisposable SetBusy(string message)
        {
            BusyText = message;
            IsBusy = Visibility.Visible;
            return new MyUnbusySetter(this);
        }

        public TabContainer SelectedTabItem
        {
            get
            {
                return _selectedTabItem;
            }

            set
            {
                SetValue(ref _selectedTabItem, value);
            }
        }
        #endregion

        #region Initialisation

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        public void Init()
        {
            // Without a factory nothing is set up, so neither the start page tab nor the
            // center-of-pressure view model exists.
            if (_mFactory == null)
                return;

            athletCommonModel = this._mFactory.AthCommonDataModel;
            athletCommonModel.DatabaseProvider = _mFactory.GlobalModel;

            // Base data of the training templates are read only when both the template model and
            // the global database provider exist.
            TrainingCommonDataModel tplModel = MFactory.TrTCommonData;
            if (tplModel != null && _mFactory.GlobalModel != null) {
                tplModel.DatabaseProvider = _mFactory.GlobalModel;
                tplModel.readBaseData();
            }
    
            // The table receives this instance as its owner and also as its DevExpress parent view
            // model before the start page tab is built around it.
            athleListViewModel = new SelectionTableViewModel(_mFactory, athletCommonModel, this);
            ((ISupportParentViewModel)athleListViewModel).ParentViewModel = this;
            addStartPageSelected();

            // One center-of-pressure view model is created here and shared by every athlete tab
            // and by the feedback tab.
            _copViewModel = new CenterOfPreasureViewModel
            {
                MFactory = _mFactory
            };
            _copViewModel.initViewModel();

            MeasureModel measureModel = _mFactory.MeasureModel;
            if (measureModel != null)
            {
                measureModel.ErrorEvent += measureModel_ErrorEvent;
                measureModel.WarningEvent += measureModel_WarningEvent;
            }

        }

        /// <summary>
        /// These two fields throttle error dialogs. lastErrorShowActive blocks reentry while a box
        /// is open, and lastErrorShowTime suppresses new boxes for a timeout after the last one
        /// closed.
        /// </summary>
        private bool lastErrorShowActive;
        private DateTime lastErrorShowTime = DateTime.MinValue;

        private void measureModel_ErrorEvent(object sender, AbstractMeasureEventArgs e)
        {
            if (e == null || lastErrorShowActive)
                return;

            // The time is stored after the blocking MessageBox returns, so the timeout counts from
            // closing the box. If the timeout were 5 seconds, an error 3 seconds after closing
            // would be dropped and one after 6 seconds would be shown. MinValue lets the first
            // error through.
            if (lastErrorShowTime.AddSeconds(TimeSpans.LastErrorShowTimeOut) >= DateTime.Now) 
                return;

            lastErrorShowActive = true;
            var result = MessageBox.Show(string.Format(Strings.MainViewModel_ErrorEvent_Message, e.Message), Strings.MainViewModel_ErrorEvent_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            lastErrorShowTime = DateTime.Now;
            lastErrorShowActive = false;
        }

        private void measureModel_WarningEvent(object sender, AbstractMeasureEventArgs e)
        {
        }

        private string _licenseStatus = string.Empty;

        /// <summary>
        /// Current license status information.
        /// </summary>
        public string LicenseStatus
        {
            get { return _licenseStatus; }
            set { SetValue(ref _licenseStatus, value);}
        }

        private string _databaseStatus = string.Empty;

        /// <summary>
        /// Current database status information.
        /// </summary>
        public string DatabaseStatus
        {
            get { return _databaseStatus; }
            set { SetValue(ref _databaseStatus, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the feedback view.
        /// </summary>
        public void OpenFeedbackView()
        {
            // Only one feedback tab is kept. An open one is selected instead of creating a second.
            foreach (TabContainer tabContainer in TabList)
            {
                if (tabContainer?.TabContent?.GetType() == typeof(FeedbackViewModel))
                {
                    SelectedTabItem = tabContainer;
                    return;
                }
            }

             var tab = new TabContainer(this)
            {
                Header = Strings.Feedback_Tab_Header,
                AllowClose = true,
                TabContent = new FeedbackViewModel(_copViewModel, MFactory.MeasureModel, MFactory.GlobalModel.SettingsProvider)
            };
            this.TabList.Add(tab);
            SelectedTabItem = tab;
            RaisePropertyChanged("TabList");
        }

        #region Athletview handle

        /// <summary>
        /// Opens a new tab for an atlet
        /// </summary>
        /// <param name="person">Clicked athlet</param>
        public async Task<AspectSelectionViewModel> openAthletView(AthletPersonDataModel person, int index, int length)
        {

            // The busy indicator is turned on first, and each return path below turns it off
            // again.
            IsBusy = Visibility.Visible;
            Tools.WaitForIdle();

            // An athlete that is already open is only selected, so no second lock or view model is
            // created.
            foreach (TabContainer t in this.TabList)
            {
                if (t != null && t.TabContent != null)
                {
                    if(t.TabContent.GetType() == typeof(AspectSelectionViewModel))
                    {
                        AspectSelectionViewModel nav = (AspectSelectionViewModel)t.TabContent;
                        if (nav.AthletID == person.AthleId)
                        {
                            SelectedTabItem = t;
                            IsBusy = Visibility.Hidden;
                            return (AspectSelectionViewModel)t.TabContent;
                        }
                    }

                }
            }

            // TryLockAthlete returns the name of the machine holding the lock. Any value other
            // than this machine's name means no tab is created and a message is shown instead.
            // Null selects the message variant without a machine name.
            var lockedBy = _mFactory.GlobalModel.MATDataProvider.TryLockAthlete(person.AthleId);
            if (lockedBy != Environment.MachineName)
            {
                var result = MessageBox.Show(
                    string.Concat(lockedBy == null ? 
                            string.Format(Strings.MainViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt,person.FirstName, person.LastName): 
                            string.Format(Strings.MainViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt, person.FirstName, person.LastName, lockedBy),
                        Environment.NewLine,
                        person.GenderID == 2 ? Strings.MainViewModel_AthletBereitsGeöffnet_Message_Satz2_Weiblich : Strings.MainViewModel_AthletBereitsGeöffnet_Message_Satz2_Männlich),
                    Strings.MainViewModel_AthletBereitsGeöffnet_Caption,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Information);

                IsBusy = Visibility.Hidden;
                return null;

            }

            TabContainer singleAthletTab = new TabContainer(this)
            {
                Header = string.Format(Strings.MainViewModel_Tab_Header, person.LastName, person.FirstName),
                SubHeader = string.Format(Strings.MainViewModel_Tab_SubHeader, person.Group, person.SubGroup),
                AllowClose = true
            };
            var backup = BusyText;
            // The text names the athlete and, when length is above zero, appends a progress part
            // with a 1-based position. For example, index 0 with length 3 shows 1 and 3.
            BusyText = string.Concat(string.Format(Strings.MainViewModel_BusyText_LoadAthlete,person.FirstName, person.LastName), length > 0 ? string.Format(Strings.MainViewModel_BusyText_AthleteList,index + 1,length) : string.Empty);
            AspectSelectionViewModel athletVM = new AspectSelectionViewModel(MFactory, person.AthleId, this._copViewModel, this);

            // The loading text lasts only while the view model constructor runs. The earlier text
            // is restored before the tab is added.
            BusyText = backup;

            singleAthletTab.TabContent = athletVM;
            this.TabList.Add(singleAthletTab);
            SelectedTabItem = singleAthletTab;
            this.RaisePropertyChanged("TabList");
            IsBusy = Visibility.Hidden;
            return athletVM;
        }

        /// <summary>
        /// Opens a new tab for the subgroup analysis
        /// </summary>
        /// <param name="id"></param>
        /// <param name="allePersonen"></param>
        public async Task<GruppenanalyseViewModel> OpenSubGroup(Guid id, IReadOnlyCollection<AthletPersonData> allePersonen)
        {
            // Busy state and text are restored in finally, so the early returns, the normal return
            // and any exception all clear the busy display.
            var busySaved = BusyText;
            IsBusy = Visibility.Visible;
            try
            {
                Tools.WaitForIdle();
                foreach (TabContainer t in this.TabList)
                {
                    GruppenanalyseViewModel openVm = t.TabContent as GruppenanalyseViewModel;
                    if (openVm != null && openVm.ID == id)
                    {
                        SelectedTabItem = t;
                        return openVm;
                    }
                }

                // The tab header needs the group name. An ID not found among the sub groups, or a
                // null list, returns null and opens nothing.
                List<MLDSubGroup> mldSubGroups = _mFactory.GlobalModel.MATDataProvider.getSubGroups();
                MLDSubGroup mldGruppe = mldSubGroups?.FirstOrDefault(x => x.SubGroupId == id);

                if (mldGruppe == null)
                {
                    return null;
                }

                var vm = new GruppenanalyseViewModel(id, mldGruppe.Name, allePersonen, _mFactory,
                    (x) => { BusyText = x; }, this);
                var singleAthletTab = new TabContainer(this)
                {
                    Header = mldGruppe.Name,
                    SubHeader = Strings.MainViewModel_Tab_Gruppenanalyse_SubHeader,
                    TabContent = vm,
                    AllowClose = true
                };
                this.TabList.Add(singleAthletTab);
                SelectedTabItem = singleAthletTab;
                return vm;
            }
            finally
            {
                IsBusy = Visibility.Hidden;
                BusyText = busySaved;
            }
        }

        /// <summary>
        /// This methode deletes the tab for an atlet by selecting a athlet by id
        /// </summary>
        /// <param name="AthletId"></param>
        public void removeAthletTab(Guid AthletId)
        {

            // Releases the models of the first athlete tab with this ID and removes that tab. The
            // start page and all other tabs stay.
            TabContainer toBeRemoved = null;
            foreach (TabContainer t in this.TabList)
            {
                if (t.TabContent.GetType() == typeof(AspectSelectionViewModel))
                {
                    AspectSelectionViewModel nav = (AspectSelectionViewModel)t.TabContent;
                    if (nav.AthletID == AthletId)
                    {
                        toBeRemoved = t;
                        nav.removeModels();
                        nav.removeSubModels();
                        break;
                    }
                }
            }
            if (toBeRemoved != null)
            {
                TabList.Remove(toBeRemoved);
                RaisePropertyChanged("TabList");
            }

            
        }

        #endregion

        #region Addition and removing of tabs


        public DelegateCommand<TabControlTabAddingEventArgs> TabAddCommand { get; }
        private void OnTabAdd(TabControlTabAddingEventArgs e)
        {
            // A tab-add request never adds an empty tab. It selects the existing start page or
            // creates one, and cancels the control's own add when event arguments are given.
            IsBusy = Visibility.Visible;
            var found = false;
            foreach (TabContainer tabContainer in TabList)
            {
                if (tabContainer?.TabContent != null && tabContainer.TabContent.GetType() == typeof(SelectionTableViewModel))
                {
                    // Assigning the field skips SetValue's notification, so the explicit
                    // RaisePropertyChanged below announces the selection.
                    _selectedTabItem = tabContainer;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                addStartPageSelected();
            }
            IsBusy = Visibility.Hidden;
            RaisePropertyChanged(nameof(SelectedTabItem));
            // A null argument comes from OnTabRemove, which calls this only to make sure a start
            // page exists.
            if (e == null) return;
            e.Cancel = true;
        }

        public DelegateCommand<TabControlTabHidingEventArgs> TabRemoveCommand { get; }
        private void OnTabRemove(TabControlTabHidingEventArgs e)
        {
            if (this.TabList == null || e == null || e.Item == null)
                return;
            // The hide is always cancelled so the control does not drop the tab on its own; this
            // method removes it from TabList instead. The start page is never removed.
            e.Cancel = true;
            TabContainer tab = e.Item as TabContainer;
            if (tab?.TabContent == null)
                return;
            if (tab.TabContent is SelectionTableViewModel )
                return;
            if (tab.TabContent is AspectSelectionViewModel athletVm)
            {
                athletVm.removeModels();
                athletVm.removeSubModels();
                _mFactory.GlobalModel.MATDataProvider.UnlockAthlete(athletVm.AthletID);
            }
            else if(tab.TabContent is IDisposable disposable)
            {
                disposable.Dispose();
            }
            this.TabList.Remove(tab);
            // When at most one tab remains, OnTabAdd makes sure the start page exists and is
            // selected.
            if (this.TabList.Count <= 1)
            {
                OnTabAdd(null);
            }
        }

        /// <summary>
        /// The start page cannot be closed and is flagged IsStartseite so NavigateStartseiteCommand
        /// can find it.
        /// </summary>
        private void addStartPageSelected()
        {

            TabContainer zeroTab = new TabContainer(this)
            {
                IsStartseite = true,
                TabContent = this.athleListViewModel,
                AllowClose = false
            };
            this.TabList.Add(zeroTab);
            RaisePropertyChanged(nameof(TabList));
            SelectedTabItem = zeroTab;
        }

        #endregion

        #region move tab

        public void MoveSelectedToFront()
        {
            // The selected tab is moved to index 0. Any index not above zero, including when no
            // tab is selected, leaves the order unchanged.
            var index = TabList.IndexOf(x => x.IsSelected);
            if (index > 0)
                TabList.Move(index, 0);
        }

        #endregion

        #region Hidden properties

        public DelegateCommand EditHiddenPropertiesCommand { get; }

        /// <summary>
        /// Opens a non-modal window owned by the main window. The view model receives the factory
        /// and is initialised before it is bound to the window.
        /// </summary>
        private void OnEditHiddenProperties()
        {
            var window = new ObraNex.MAT.Views.HiddenPropertiesView();
            var viewModel = new HiddenPropertiesViewModel();

            viewModel.MFactory = _mFactory;
            viewModel.initModel();
            viewModel.View = window;
            window.DataContext = viewModel;
            window.Owner = _mFactory.GlobalModel.MainWindow;
            window.Show();
        }

        #endregion

        #region Keyboard Navigation 

        [Command]
        public void NavigateStartseiteCommand()
        {
            // First throws when no tab has IsStartseite set.
            SelectedTabItem = TabList.First(x => x.IsStartseite);
        }

        [Command]
        public void NavigateAthletCommand(string pageIndexRaw)
        {
            // The page index arrives as a string parameter. Text that does not parse as a number
            // is ignored.
            if (!int.TryParse(pageIndexRaw, NumberStyles.Any, CultureInfo.InvariantCulture, out var pageIndex))
                return;

            // Athlete tabs switch pages through their command, and group analysis tabs through
            // SelectedPageIndex. Other tabs ignore the shortcut.
            if (SelectedTabItem?.TabContent is AspectSelectionViewModel athletTab)
            {
                athletTab.SelectPageCommand.Execute(pageIndex);
            }
            else if (SelectedTabItem?.TabContent is GruppenanalyseViewModel groupTab)
            {
                groupTab.SelectedPageIndex = pageIndex;
            }
        }

        #endregion

        #region Tastaturkürzel
        
        [Command]
        private bool SetAktionsform(int aktionsformIndex)
        {
            // This works only when the selected athlete tab shows a TestMainViewModel page. The
            // result reports whether an execution was selected.
            var model = (SelectedTabItem?.TabContent as AspectSelectionViewModel)?.CurrentPageViewModel as TestMainViewModel;

            if (model == null)
                return false;

            // Only an isometric test with measuring enabled and a selected curve can have its
            // execution changed.
            if (!model.MeasureButtonEnabled || model.SelectedTest.TestSuiteID != CycDBConstants.Isometric ||
                model.SelectedCurve == null)
                return false;

            var executions = model.GetAusführungen(model.AthletDataM.getTest(model.SelectedTest.TestId), model.AthletDataM.getActionGlobal(model.SelectedCurve.ID));

            // The index is checked against the executions of the selected test and curve. With
            // three executions, 0 to 2 are accepted and 3 returns false.
            if (aktionsformIndex < 0 || aktionsformIndex >= executions.Count) 
                return false;

            model.SelectedCurve.SelectedAusfuehrung = executions[aktionsformIndex];
            return true;
        }

        [Command]
        private bool NeuerTest(Guid testSuite)
        {
            var model = (SelectedTabItem?.TabContent as AspectSelectionViewModel)?.CurrentPageViewModel as TestMainViewModel;

            if (model == null)
                return false;

            // CanExecute is checked first, so the shortcut does nothing and returns false whenever
            // the page's own command is disabled.
            if (!model.NewTestCommand.CanExecute(testSuite))
                return false;

            model.NewTestCommand.Execute(testSuite);

            return true;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// This class represents a tab of the main window.
    /// An instance has all elementary information about the header and owns an object of
    /// <see cref="AspectViewModelBase"/> which holds the models and the view model of one
    /// atlet quotas.
    /// </summary>
    public class TabContainer : BindableBase
    {

        #region Fields

        private bool _isSelected;
        private readonly IAthletTabListOwner _owner;

        #endregion

        #region Constructor

        /// <summary>
        /// The owner is kept so this tab can ask for reordering when it becomes selected.
        /// </summary>
        public TabContainer(IAthletTabListOwner owner)
        {
            _owner = owner;
        }
        
        #endregion
        
        #region Properties

        /// <summary>
        /// Header of the tab
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Subheader of the Tab
        /// </summary>
        public string SubHeader { get; set; }
        /// <summary>
        /// Typed as BindableBase so one container can hold the selection table or an athlete, group
        /// analysis or feedback view model. MainViewModel tells them apart by their type.
        /// </summary>
        public BindableBase TabContent { get; set; }

        public bool AllowClose { get; set; }

        public bool IsStartseite { get; set; }
        public bool IsBlack { get; set; }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                // SetValue returns false when the value is unchanged, so repeated assignments
                // neither notify nor move the tab. Only selecting moves it to the front;
                // deselecting does not.
                if (!SetValue(ref _isSelected, value))
                    return;

                if(value)
                    _owner.MoveSelectedToFront();
            }
        }

        #endregion
    }
}
