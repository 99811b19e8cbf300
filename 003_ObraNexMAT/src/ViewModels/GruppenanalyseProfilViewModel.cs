/*
 * Hosts the three group profile pages (absolute, relative and target value) and keeps their shared
 * filters in step. The date range, parameter and test suite are stored here and copied to every
 * page whenever they are set, and each page then refreshes its own chart. The week commands move
 * the range by seven days, and changing the test suite rebuilds the parameter list and selects
 * that suite's initial parameter.
 */
using DevExpress.Mvvm;
using MAT;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    public class GruppenanalyseProfilViewModel : BindableBase, IGruppenanalysePageViewModel
    {
        DateTime _startDate;
        DateTime _endDate;
        readonly IReadOnlyList<IGruppenanalyseProfilPageViewModel> _pages;

        ParameterViewModel _currentParameter;
        ITestModule _currentTestSuite;

        int _selectedPageIndex;
        public GruppenanalyseProfilViewModel(Guid subGroupId, IReadOnlyCollection<AthletProfileModel> athletProfilModels, IDBMATInterface database)
        {
            // The first entry becomes the initial suite at the end of the constructor.
            TestSuites = new ITestModule[]
            {
                new LoadedJumpTestModule(null, null),
                new BaseJumpTestSuite(null, null),
                new ReactiveJumpTestSuite(),
                new IsometricTestSuite(null)
            };

            // The pages must exist before the date and suite setters below run, because those
            // setters write into every page.
            _pages = new IGruppenanalyseProfilPageViewModel[]
            {
                new GruppenanalyseProfilAbsolutViewModel(athletProfilModels),
                new GruppenanalyseProfilRelativViewModel(athletProfilModels),
                new GruppenanalyseProfilZielwertViewModel(subGroupId, athletProfilModels, database)
            };

            SelectPageCommand = new DelegateCommand<int>(x => SelectedPageIndex = x);

            // The initial range is the current week, with both ends cut to the date part.
            StartDate = ModelTools.getFirstDayOfWeek(DateTime.Now).Date;
            EndDate = ModelTools.getLastDayOfWeek(DateTime.Now).Date;

            CurrentTestSuite = TestSuites.First();

            WeekBackCommand = new DelegateCommand(() =>
            {
                // Going back moves the start first and going forward moves the end first, so the
                // end is never before the start between the two assignments.
                StartDate -= TimeSpan.FromDays(7);
                EndDate -= TimeSpan.FromDays(7);
            });
            WeekForwardCommand = new DelegateCommand(() =>
            {
                EndDate += TimeSpan.FromDays(7);
                StartDate += TimeSpan.FromDays(7);
            });
        }

        public DelegateCommand<int> SelectPageCommand { get; }

        /// <summary>
        /// The index is used without a range check; the valid values are 0 to 2, in the order the
        /// pages are created.
        /// </summary>
        public IGruppenanalyseProfilPageViewModel CurrentPage => _pages[_selectedPageIndex];

        public int SelectedPageIndex
        {
            get => _selectedPageIndex;
            private set
            {
                SetValue(ref _selectedPageIndex, value);
                RaisePropertyChanged(nameof(CurrentPage));
            }
        }

        public DelegateCommand WeekBackCommand { get; }

        public DelegateCommand WeekForwardCommand { get; }

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                if (SetValue(ref _startDate, value))
                    foreach (var x in _pages)
                        x.StartDate = value;
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                if (SetValue(ref _endDate, value))
                    foreach (var x in _pages)
                        x.EndDate = value;
            }
        }

        public void Update()
        {
            foreach (var x in _pages)
                x.Update();
        }

        /// <summary>
        /// The list is built again on each read from the parameter ids of the current suite, and
        /// entries with a blank name are dropped, so positions refer to the filtered list.
        /// </summary>
        public IReadOnlyList<ParameterViewModel> Parameters => MldAction
                                                   .Parameters[_currentTestSuite.TestSuiteID]
                                                   .Select(x => new ParameterViewModel(MldAction.AllParameters[x].Name, MldAction.AllParameters[x].Unit, MldAction.AllParameters[x].DatabaseIndex, x))
                                                   .Where(x => !string.IsNullOrWhiteSpace(x.Name))
                                                   .ToArray();

        public ParameterViewModel CurrentParameter
        {
            get => _currentParameter;
            set
            {
                SetValue(ref _currentParameter, value);

                // The value is passed on to every page even if it did not change, so each page
                // refreshes its chart.
                foreach (var x in _pages)
                    x.CurrentParameter = value;
            }
        }

        // Bereich, welcher die Menüfunktionen beinhaltet
        #region MenuEntries

        public IReadOnlyCollection<ITestModule> TestSuites { get; }

        public ITestModule CurrentTestSuite
        {
            get => _currentTestSuite;
            set
            {
                // SetValue stores the suite before Parameters is read, because Parameters reads
                // _currentTestSuite.
                if (SetValue(ref _currentTestSuite, value))
                {
                    foreach (var x in _pages)
                        x.CurrentTestSuite = value;

                    // InitialParameterIndex is used as a position in the filtered parameter list.
                    CurrentParameter = Parameters[_currentTestSuite.InitialParameterIndex];

                    RaisePropertyChanged(nameof(Parameters));
                }
            }
        }
        #endregion
    }
}
