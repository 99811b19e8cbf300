/*
 * Builds chart points for one athlete's development profile. Starting from a reference test and a
 * chosen data column, it collects that test and earlier tests of the same kind. For each test it
 * keeps the peak value of the column in every category and adds one series per category to Points,
 * scaled against that series' peak. The constructor, SelectTest and SelectColumn set _testID and
 * _arrayDataIndex and then call Update, which always rebuilds Points from scratch. LoadedCommand
 * hands over the chart control that Update rebinds, and MouseDownCommand stores the clicked
 * argument that both test selection and OnMoveTest use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using MAT;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Reports.ReportModels;
// ReSharper disable InconsistentNaming
// ReSharper disable InconsistentlySynchronizedField


namespace ObraNex.MAT.ViewModels
{
    public partial class ProfilCurveViewModel : DiagramWithHeaderViewModel
    {
        #region Member Variables ---------------------------------------------------

        // ReSharper disable once FlagArgument
        private readonly ProfilCurveColorSelector _profilCurveColorSelector;

        // ReSharper disable once NotAccessedField.Local
        private readonly AthletDataModel _athletDataModel;
        
        /// <summary>
        /// Chart control received through LoadedCommand. It stays null until the view has loaded,
        /// so MouseDownCommand and UpdateViewHack depend on that event having fired first.
        /// </summary>
        private ChartControl _viewHack;

        /// <summary>
        /// The point lists raise no change notice, so the loaded chart is rebound by hand; does
        /// nothing until the chart has loaded. The chart layout comes from the view, whatever the
        /// test type.
        /// </summary>
        private void UpdateViewHack(TestType type)
        {
            if (_viewHack == null)
                return;

            // Binding comes first so that the measure and layout passes below work on the freshly
            // filled Points and not on the previous data.
            _viewHack.DataBind();
            // InvalidateMeasure marks the chart as needing a new size, and UpdateLayout runs that
            // pass at once instead of waiting for the dispatcher.
            _viewHack.InvalidateMeasure();
            _viewHack.UpdateLayout();
        }
        /// <summary>
        /// The reference test. Guid.Empty means no test is selected, and Update then leaves Points
        /// empty.
        /// </summary>
        private Guid _testID;
        private readonly ISettingsProvider _settingsProvider;
        private readonly AspectSelectionViewModel _aspectSelectionViewModel;
        private readonly ITestMovingService _testMovingService;
        /// <summary>
        /// Index into each action's ArrayData that picks the plotted measurement. It is shared by
        /// every branch of Update and also decides IsAbsoluteColumn.
        /// </summary>
        private int _arrayDataIndex;

        /// <summary>
        /// Argument string of the series point under the last mouse press. It is null when the
        /// press missed every point, and OnMoveTest compares it with the test list dates.
        /// </summary>
        private string _clickedDate;

        #endregion

        #region Constructors -------------------------------------------------------

        /// <summary>
        /// The commands are created before the fields are assigned, but their lambdas only run
        /// later from the view. The closing Update call needs every field set, so it must stay
        /// last.
        /// </summary>
        public ProfilCurveViewModel(AthletDataModel athletDataModel, Guid testID, ColumnViewModel currentColumn, ISettingsProvider settingsProvider, AspectSelectionViewModel aspectSelectionViewModel, ITestMovingService testMovingService)
        {
            _profilCurveColorSelector = new ProfilCurveColorSelector();
            Points = new ObservableCollection<ProfileCurveDataPoint>();
            // Update is run again here because any earlier Update could not rebind the chart:
            // UpdateViewHack returns early while _viewHack is null.
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                Update();
            });
            MouseDownCommand = new DelegateCommand<MouseButtonEventArgs>(x =>
            {
                // Hit testing needs the mouse position relative to the chart control itself, so
                // the position is taken against _viewHack.
                var hitInfo = _viewHack.CalcHitInfo(x.GetPosition(_viewHack));
                // The date is recorded for every mouse button, but only the left button selects
                // the test. Other buttons just leave the date ready for MoveTestCommand.
                _clickedDate = hitInfo?.SeriesPoint?.ActualArgument;
                if (x.ChangedButton == MouseButton.Left)
                {
                    // Uses the constructor parameter, which is the same instance later stored in
                    // _aspectSelectionViewModel.
                    aspectSelectionViewModel.SelectTest(_clickedDate);
                }
            });

            MoveTestCommand = new DelegateCommand(OnMoveTest);

            _athletDataModel = athletDataModel;
            _testID = testID;
            _settingsProvider = settingsProvider;
            _aspectSelectionViewModel = aspectSelectionViewModel;
            _testMovingService = testMovingService;
            // With no column given, a fixed index from OutlineSettings is used and the subtitle
            // becomes null.
            _arrayDataIndex = currentColumn?.ArrayDataIndex ?? OutlineSettings.SelectWindow(11476);
            DiagramHeader.Subtitle = currentColumn?.DiagrammSubTitle;
            Update();
        }

        /// <summary>
        /// Bound by the view and runs OnMoveTest, which acts on the point recorded by the last
        /// mouse press.
        /// </summary>
        public DelegateCommand MoveTestCommand { get; }

        /// <summary>
        /// Switching the reference test rebuilds the whole chart. Because Update clears Points
        /// first, points from the old test never mix with the new ones.
        /// </summary>
        public void SelectTest(Guid testID)
        {
            _testID = testID;
            Update();
        }

        /// <summary>
        /// Same fallback pattern as the constructor, but with its own OutlineSettings lookup key
        /// for the default index.
        /// </summary>
        public void SelectColumn(ColumnViewModel columnViewModel)
        {
            _arrayDataIndex = columnViewModel?.ArrayDataIndex ?? OutlineSettings.SelectWindow(10568);
            DiagramHeader.Subtitle = columnViewModel?.DiagrammSubTitle;
            Update();
        }

        #endregion

        #region Public Members -----------------------------------------------------

        /// <summary>
        /// Resets the chart type and drop-down flag to their defaults and then builds series only
        /// for a valid test and column. The else-if chain picks exactly one branch, so a test
        /// flagged as more than one kind takes the first matching branch: loaded, then base, then
        /// reactive, then isometric.
        /// </summary>
        public void Update()
        {
            // Clearing first means every early exit below (no test, low index, unknown test, no
            // results) leaves an empty chart instead of stale points.
            Points.Clear();

            var type = (TestType)OutlineSettings.SelectWindow(10572);
            DiagramHeader.HasDropDownButton = OutlineSettings.SelectWindow(10576) != 0;

            // When either check fails, nothing is added and only the defaults above remain.
            if (_testID != Guid.Empty && _arrayDataIndex >= OutlineSettings.SelectWindow(10580))
            {
                // An ID that the athlete model does not resolve yields null, and the chart then
                // stays empty.
                var refTest = _athletDataModel.getTestAction(_testID);
                if (refTest != null)
                {
                    if (refTest.Test.IsLoadedJump)
                    {
                        type = (TestType)OutlineSettings.SelectWindow(10584);
                        DiagramHeader.HasDropDownButton = OutlineSettings.SelectWindow(10588) != 0;

                        // The two maximum loads are taken from the reference test only when they
                        // pass a threshold; otherwise they fall back to a looked-up value. The two
                        // minimum loads are copied as they are.
                        var max = refTest.StatomaxLoad > OutlineSettings.UncheckContext(10592) ? refTest.StatomaxLoad : OutlineSettings.UncheckContext(10600);
                        var xlast = refTest.ElastomaxLoad > OutlineSettings.UncheckContext(10608) ? refTest.ElastomaxLoad : OutlineSettings.UncheckContext(10616);
                        var min = refTest.StatominLoad;
                        var flast = refTest.ElastominLoad;

                        //Messungen die Referenz-Messung sind bestimmen die KraftMinMax
                        if (max < OutlineSettings.UncheckContext(10624) || xlast < OutlineSettings.UncheckContext(10632))
                        {
                            // Walks filtered earlier loaded-jump tests up to the reference date,
                            // limited by Take and then Skip, to fill in load limits the reference
                            // test lacked.
                            foreach (var item in _athletDataModel.TestActions.Where(x => x != null && x.Test != null && x.Test.IsLoadedJump && x.ActionList != null && x.Test.Datum <= refTest.Test.Datum && FilterTest(x)).Take(OutlineSettings.SelectWindow(10640)).Skip(OutlineSettings.SelectWindow(10644)))
                            {

                                // Once all four limits are set, this check fails for every
                                // remaining item, so the loop still runs but changes nothing.
                                if ((max >= OutlineSettings.UncheckContext(10648) && xlast >= OutlineSettings.UncheckContext(10656) && min != OutlineSettings.UncheckContext(10664) && flast != OutlineSettings.UncheckContext(10672)) == false)
                                {
                                    // Each limit is filled only while it is still unset, so the
                                    // first qualifying test in enumeration order wins for that
                                    // limit. A test with an unusable value is passed over for that
                                    // limit only.
                                    if (max < OutlineSettings.UncheckContext(10680) && item.StatomaxLoad >= OutlineSettings.UncheckContext(10688)) max = item.StatomaxLoad;
                                    if (xlast < OutlineSettings.UncheckContext(10696))
                                        if (item.ElastomaxLoad >= OutlineSettings.UncheckContext(10704))
                                            xlast = item.ElastomaxLoad;
                                    // Minimum loads count as unset while they equal the looked-up
                                    // value, and are replaced by the first test whose value
                                    // differs from it.
                                    if (min == OutlineSettings.UncheckContext(10712)) if (item.StatominLoad != OutlineSettings.UncheckContext(10720)) min = item.StatominLoad;
                                    if (flast == OutlineSettings.UncheckContext(10728))
                                        if (item.ElastominLoad != OutlineSettings.UncheckContext(10736))
                                            flast = item.ElastominLoad;
                                }
                            }

                        }
                        // Percentage load levels for the two load series. GetProfilLastStufe
                        // returns a configured level when one is set, and otherwise the rounded
                        // level that LoadedJumpTestModule derives from the maximum load.
                        var statoProzent = GetProfilLastStufe(LoadedJumpTestModule.GetLaststufeGerundet(max));
                        var elastoProzent = GetProfilLastStufe(LoadedJumpTestModule.GetLaststufeGerundet(xlast));

                        var results = new List<EntwicklungsprofileItem>();
                        // Same filter as the limit search. The first items in TestActions order
                        // are taken, and Reverse puts the chart in the opposite order to
                        // TestActions.
                        foreach (var item in _athletDataModel.TestActions.Where(x => x != null && x.Test != null && x.Test.IsLoadedJump && x.ActionList != null && x.Test.Datum <= refTest.Test.Datum && FilterTest(x)).Take(OutlineSettings.SelectWindow(10744)).Reverse())
                        {
                            // One profile item per test. Its four slots collect that test's peak
                            // values for the four categories.
                            var profileItem = new EntwicklungsprofileItem
                            {
                                TestDate = item.Test.Datum
                            };

                            // Only actions marked Gueltig contribute values.
                            foreach (var action in item.ActionList.Where(x => x.Gueltig))
                            {
                                // A slot keeps the value with the largest magnitude but stores it
                                // with its sign. For example, with matching values 3 and -5, the
                                // slot ends as -5.
                                if (IsComparable(action, min, (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10748), _athletDataModel.DefaultTolerance))
                                    if (Math.Abs(profileItem.Stato100) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.Stato100 = action.ArrayData[_arrayDataIndex];
                                if (IsComparable(action, flast, (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10752), _athletDataModel.DefaultTolerance))
                                    if (Math.Abs(profileItem.Elasto100) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.Elasto100 = action.ArrayData[_arrayDataIndex];
                                // Load categories are filled only when the matching maximum passes
                                // its threshold. Actions must sit within a fixed tolerance of the
                                // percentage level, not the athlete's default tolerance.
                                if (max > OutlineSettings.UncheckContext(10756)) if (IsComparable(action, statoProzent, (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10764), OutlineSettings.UncheckContext(10768)))
                                    if (Math.Abs(profileItem.StatoLoad) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.StatoLoad = action.ArrayData[_arrayDataIndex];
                                if (xlast > OutlineSettings.UncheckContext(10776)) if (IsComparable(action, elastoProzent, (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10784), OutlineSettings.UncheckContext(10788)))
                                    if (Math.Abs(profileItem.ElastoLoad) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.ElastoLoad = action.ArrayData[_arrayDataIndex];
                            }

                            results.Add(profileItem);
                        }

                        // With no matching tests, no series are produced.
                        if (results.Any())
                        {
                            // For absolute columns the divisor is a fixed looked-up value;
                            // otherwise it is the largest slot value across all tests (signed
                            // maximum). Each point is value / divisor * scale. For example, values
                            // 80 and 100 with divisor 100 plot at 0.8 and 1.0 times the scale.
                            var elasto100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10796) : results.Max(x => x.Elasto100);
                            // A series whose divisor equals the looked-up value is left out
                            // entirely, so that divisor never reaches the division.
                            if (elasto100Max != OutlineSettings.UncheckContext(10804))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_LoadedJump_Elasto100, x.TestDate, x.Elasto100 / elasto100Max * OutlineSettings.UncheckContext(118141), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Elasto100))))
                                    Points.Add(dataPoint);


                            var stato100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10812) : results.Max(x => x.Stato100);
                            if (stato100Max != OutlineSettings.UncheckContext(10820))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_LoadedJump_Stato100, x.TestDate, x.Stato100 / stato100Max * OutlineSettings.UncheckContext(118149), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Stato100))))
                                    Points.Add(dataPoint);


                            var elastoLoadMax = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10828) : results.Max(x => x.ElastoLoad);
                            if (elastoLoadMax != OutlineSettings.UncheckContext(10836))
                            {
                                // The load series title carries the percentage level used for
                                // matching, so the legend shows which load level was plotted.
                                var title = string.Format(Strings.ProfilCurveViewModel_SeriesName_ElastoLoad, elastoProzent);
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_LoadedJump_ElastoLoad, x.TestDate, x.ElastoLoad / elastoLoadMax * OutlineSettings.UncheckContext(118157), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.ElastoLoad)) { SeriesName = title }))
                                    Points.Add(dataPoint);
                            }

                            var statoLoadMax = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10844) : results.Max(x => x.StatoLoad);
                            if (statoLoadMax != OutlineSettings.UncheckContext(10852))
                            {
                                var title = string.Format(Strings.ProfilCurveViewModel_SeriesName_StatoLoad, statoProzent);
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_LoadedJump_StatoLoad, x.TestDate, x.StatoLoad / statoLoadMax * OutlineSettings.UncheckContext(118165), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.StatoLoad)) { SeriesName = title }))
                                    Points.Add(dataPoint);
                            }
                        }
                    }
                    else if (refTest.Test.IsBaseJump)
                    {
                        // Base jumps set their own chart type but keep the drop-down flag default
                        // set at the top of Update.
                        type = (TestType)OutlineSettings.SelectWindow(10860);

                        var results = new List<EntwicklungsprofileItem>();
                        foreach (var item in _athletDataModel.TestActions.Where(x => x != null && x.Test != null && x.Test.IsBaseJump && x.ActionList != null && x.Test.Datum <= refTest.Test.Datum && FilterTest(x)).Take(OutlineSettings.SelectWindow(10864)).Reverse())
                        {
                            var profileItem = new EntwicklungsprofileItem
                            {
                                TestDate = item.Test.Datum
                            };

                            foreach (var action in item.ActionList.Where(x => x.Gueltig))
                            {
                                // Here the slot depends only on the execution type, with no load
                                // matching. Four looked-up types fill the four slots, again
                                // keeping the largest magnitude.
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10868))
                                    if (Math.Abs(profileItem.Stato100) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.Stato100 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10872))
                                    if (Math.Abs(profileItem.Elasto100) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.Elasto100 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10876))
                                    if (Math.Abs(profileItem.StatoLoad) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.StatoLoad = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(10880))
                                    if (Math.Abs(profileItem.ElastoLoad) < Math.Abs(action.ArrayData[_arrayDataIndex]))
                                        profileItem.ElastoLoad = action.ArrayData[_arrayDataIndex];
                            }

                            results.Add(profileItem);
                        }

                        if (results.Any())
                        {
                            var elasto100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10884) : results.Max(x => x.Elasto100);
                            if (elasto100Max != OutlineSettings.UncheckContext(10892))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_BaseJump_Elasto, x.TestDate, x.Elasto100 / elasto100Max * OutlineSettings.UncheckContext(118173), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Elasto100))))
                                    Points.Add(dataPoint);


                            var stato100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10900) : results.Max(x => x.Stato100);
                            if (stato100Max != OutlineSettings.UncheckContext(10908))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_BaseJump_Stato, x.TestDate, x.Stato100 / stato100Max * OutlineSettings.UncheckContext(118181), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Stato100))))
                                    Points.Add(dataPoint);


                            var elastoLoadMax = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10916) : results.Max(x => x.ElastoLoad);
                            // The two load slots are reused for the side series of base jumps,
                            // each under its own label.
                            if (elastoLoadMax != OutlineSettings.UncheckContext(10924))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_BaseJump_Links, x.TestDate, x.ElastoLoad / elastoLoadMax * OutlineSettings.UncheckContext(118189), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.ElastoLoad))))
                                    Points.Add(dataPoint);


                            var statoLoadMax = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(10932) : results.Max(x => x.StatoLoad);
                            if (statoLoadMax != OutlineSettings.UncheckContext(10940))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_BaseJump_Rechts, x.TestDate, x.StatoLoad / statoLoadMax * OutlineSettings.UncheckContext(118197), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.StatoLoad))))
                                    Points.Add(dataPoint);
                        }
                    }
                    else if (refTest.Test.IsReaktivJump)
                    {
                        // Reactive jumps use their own chart type and only three slots; ElastoLoad
                        // is never filled here.
                        type = (TestType)OutlineSettings.SelectWindow(10948);

                        var results = new List<EntwicklungsprofileItem>();
                        foreach (var item in _athletDataModel.TestActions.Where(x => x != null && x.Test != null && x.Test.IsReaktivJump && x.ActionList != null && x.Test.Datum <= refTest.Test.Datum && FilterTest(x)).Take(OutlineSettings.SelectWindow(10952)).Reverse())
                        {
                            var profileItem = new EntwicklungsprofileItem
                            {
                                TestDate = item.Test.Datum
                            };

                            // Only valid actions of a single looked-up execution type are
                            // considered.
                            foreach (var action in item.ActionList.Where(x => x.Gueltig && x.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(118089)))
                            {
                                // The slot is chosen by whether one ArrayData entry lies within a
                                // tolerance of a target value. Unlike the jump branches, the
                                // comparison is signed, so a value wins only if it is greater than
                                // the slot's current value.
                                if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(10956)] - OutlineSettings.UncheckContext(10960)) < OutlineSettings.UncheckContext(10968))
                                    if (profileItem.Stato100 < action.ArrayData[_arrayDataIndex])
                                        profileItem.Stato100 = action.ArrayData[_arrayDataIndex];
                                if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(10976)] - OutlineSettings.UncheckContext(10980)) < OutlineSettings.UncheckContext(10988))
                                    if (profileItem.Elasto100 < action.ArrayData[_arrayDataIndex])
                                        profileItem.Elasto100 = action.ArrayData[_arrayDataIndex];
                                if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(10996)] - OutlineSettings.UncheckContext(11000)) < OutlineSettings.UncheckContext(11008))
                                    if (profileItem.StatoLoad < action.ArrayData[_arrayDataIndex])
                                        profileItem.StatoLoad = action.ArrayData[_arrayDataIndex];
                            }

                            results.Add(profileItem);
                        }

                        if (results.Any())
                        {
                            // The three reactive series are built the same way as the jump series:
                            // a fixed or per-series divisor, then scaling.
                            var stato100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11016) : results.Max(x => x.Stato100);
                            if (stato100Max != OutlineSettings.UncheckContext(11024))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_ReactiveJump_20cm, x.TestDate, x.Stato100 / stato100Max * OutlineSettings.UncheckContext(118205), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Stato100))))
                                    Points.Add(dataPoint);


                            var elasto100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11032) : results.Max(x => x.Elasto100);
                            if (elasto100Max != OutlineSettings.UncheckContext(11040))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_ReactiveJump_40cm, x.TestDate, x.Elasto100 / elasto100Max * OutlineSettings.UncheckContext(118213), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Elasto100))))
                                    Points.Add(dataPoint);


                            var statoLoadMax = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11048) : results.Max(x => x.StatoLoad);
                            if (statoLoadMax != OutlineSettings.UncheckContext(11056))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_ReactiveJump_60cm, x.TestDate, x.StatoLoad / statoLoadMax * OutlineSettings.UncheckContext(118221), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.StatoLoad))))
                                    Points.Add(dataPoint);
                        }
                    }
                    else if (refTest.Test.IsIsometricTest)
                    {
                        // Isometric tests use IsoProfilPoint, with six slots for both legs, right
                        // and left at two levels each.
                        type = (TestType)OutlineSettings.SelectWindow(11064);

                        var results = new List<IsoProfilPoint>();
                        foreach (var item in _athletDataModel.TestActions.Where(x => x != null && x.Test != null && x.Test.IsIsometricTest && x.ActionList != null && x.Test.Datum <= refTest.Test.Datum && FilterTest(x)).Take(OutlineSettings.SelectWindow(11068)).Reverse())
                        {
                            var profileItem = new IsoProfilPoint(item.Test.Datum);

                            foreach (var action in item.ActionList.Where(x => x.Gueltig))
                            {
                                // Both-legs slots require execution type unbekannt, while the side
                                // slots use looked-up types. Each also checks that one ArrayData
                                // entry is within tolerance of its target, and uses a signed
                                // maximum.
                                if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt)
                                    if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(11072)] - OutlineSettings.UncheckContext(11076)) < OutlineSettings.UncheckContext(11084))
                                        if (profileItem.Beidbeinig70 < action.ArrayData[_arrayDataIndex])
                                            profileItem.Beidbeinig70 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt)
                                    if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(11092)] - OutlineSettings.UncheckContext(11096)) < OutlineSettings.UncheckContext(11104))
                                        if (profileItem.Beidbeinig100 < action.ArrayData[_arrayDataIndex])
                                            profileItem.Beidbeinig100 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(11112))
                                    if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(11116)] - OutlineSettings.UncheckContext(11120)) < OutlineSettings.UncheckContext(11128))
                                        if (profileItem.Rechts70 < action.ArrayData[_arrayDataIndex])
                                            profileItem.Rechts70 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(11136))
                                    if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(11140)] - OutlineSettings.UncheckContext(11144)) < OutlineSettings.UncheckContext(11152))
                                        if (profileItem.Rechts100 < action.ArrayData[_arrayDataIndex])
                                            profileItem.Rechts100 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(11160))
                                    if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(11164)] - OutlineSettings.UncheckContext(11168)) < OutlineSettings.UncheckContext(11176))
                                        if (profileItem.Links70 < action.ArrayData[_arrayDataIndex])
                                            profileItem.Links70 = action.ArrayData[_arrayDataIndex];
                                if (action.Ausfuehrung == (MldAction.ExecutionTypeEnum)OutlineSettings.SelectWindow(11184))
                                    if (Math.Abs(action.ArrayData[OutlineSettings.SelectWindow(11188)] - OutlineSettings.UncheckContext(11192)) < OutlineSettings.UncheckContext(11200))
                                        if (profileItem.Links100 < action.ArrayData[_arrayDataIndex])
                                            profileItem.Links100 = action.ArrayData[_arrayDataIndex];
                            }

                            results.Add(profileItem);
                        }

                        // Six series, each scaled by its own divisor. Any series whose divisor
                        // equals its looked-up value is skipped.
                        if (results.Any())
                        {
                            var beidbeinig70Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11208) : results.Max(x => x.Beidbeinig70);
                            if (beidbeinig70Max != OutlineSettings.UncheckContext(11216))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_Isometric_Beidbeinig70, x.TestDatum, x.Beidbeinig70 / beidbeinig70Max * OutlineSettings.UncheckContext(118229), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Beidbeinig70))))
                                    Points.Add(dataPoint);


                            var beidbeinig100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11224) : results.Max(x => x.Beidbeinig100);
                            if (beidbeinig100Max != OutlineSettings.UncheckContext(11232))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_Isometric_Beidbeinig100, x.TestDatum, x.Beidbeinig100 / beidbeinig100Max * OutlineSettings.UncheckContext(118237), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Beidbeinig100))))
                                    Points.Add(dataPoint);


                            var links70Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11240) : results.Max(x => x.Links70);
                            if (links70Max != OutlineSettings.UncheckContext(11248))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_Isometric_Links70, x.TestDatum, x.Links70 / links70Max * OutlineSettings.UncheckContext(118245), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Links70))))
                                    Points.Add(dataPoint);


                            var links100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11256) : results.Max(x => x.Links100);
                            if (links100Max != OutlineSettings.UncheckContext(11264))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_Isometric_Links100, x.TestDatum, x.Links100 / links100Max * OutlineSettings.UncheckContext(118253), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Links100))))
                                    Points.Add(dataPoint);


                            var rechts70Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11272) : results.Max(x => x.Rechts70);
                            if (rechts70Max != OutlineSettings.UncheckContext(11280))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_Isometric_Rechts70, x.TestDatum, x.Rechts70 / rechts70Max * OutlineSettings.UncheckContext(118261), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Rechts70))))
                                    Points.Add(dataPoint);


                            var rechts100Max = IsAbsoluteColumn() ? OutlineSettings.UncheckContext(11288) : results.Max(x => x.Rechts100);
                            if (rechts100Max != OutlineSettings.UncheckContext(11296))
                                foreach (var dataPoint in results.Select(x => new ProfileCurveDataPoint(Strings.ProfilCurveViewModel_Isometric_Rechts100, x.TestDatum, x.Rechts100 / rechts100Max * OutlineSettings.UncheckContext(118269), string.Format(Strings.ProfilCurveViewModel_AbsoluteValue, x.Rechts100))))
                                    Points.Add(dataPoint);
                        }
                    }
                }
            }

            // The chart is rebound only for a nonzero type. Since the type comes from lookups,
            // whether this runs depends on those values even when Points was cleared.
            if (type != 0)
            {
                UpdateViewHack(type);
            }
        }

        /// <summary>
        /// Get-only, so the chart keeps binding to the same instance. Update refills it in place
        /// rather than replacing it.
        /// </summary>
        public ObservableCollection<ProfileCurveDataPoint> Points { get; }
        public DelegateCommand<ChartControl> LoadedCommand { get; }
        public DelegateCommand<MouseButtonEventArgs> MouseDownCommand { get; }

        #endregion

        #region Private Members ----------------------------------------------------

        /// <summary>
        /// Immutable holder that pairs a chart argument with its plotted value and a formatted
        /// absolute value.
        /// </summary>
        private class MySeriesPoint
        {
            public MySeriesPoint(string argument, double value, string absoluteValue)
            {
                Argument = argument;
                Value = value;
                AbsoluteValue = absoluteValue;
            }

            public string Argument { get; }
            public double Value { get; }
            public string AbsoluteValue { get; }
        }

        /// <summary>
        /// Every test passes when the filter state is Alle. Because &amp;&amp; binds tighter than
        /// ||, the other two cases read as (state1 and Training) or (state2 and Training equals a
        /// looked-up flag).
        /// </summary>
        private bool FilterTest(MldTestActions test)
        {
            return _athletDataModel.TestFilterState == TestFilterState.Alle ||
                   (_athletDataModel.TestFilterState == (TestFilterState)OutlineSettings.SelectWindow(11304) &&
                    test.Test.Training ||
                    _athletDataModel.TestFilterState == (TestFilterState)OutlineSettings.SelectWindow(11308) &&
                    test.Test.Training == (OutlineSettings.SelectWindow(11312) != 0));
        }

        /// <summary>
        /// Reads the load level from settings. A missing value, an unparsable value or zero all
        /// fall back to maximum. For example, a stored "70" returns 70 and "0" returns maximum.
        /// </summary>
        private int GetProfilLastStufe(int maximum)
        {
            var val = _settingsProvider.GetSettingsValue(GroupSettings.BatchBuildMenu(179711));
            if (val != null)
            {
                // The value is parsed with the invariant culture, so the result does not change
                // with the user's regional settings.
                if (int.TryParse(val,
                    (NumberStyles)OutlineSettings.SelectWindow(11324), CultureInfo.InvariantCulture, out var lastStufe))
                {
                    if (lastStufe != 0)
                        return lastStufe;
                    return maximum;
                }

                return maximum;
            }

            return maximum;
        }

        /// <summary>
        /// For these two column indices, Update divides by a fixed looked-up value instead of each
        /// series' own maximum, so values are not scaled relative to the athlete's best.
        /// </summary>
        private bool IsAbsoluteColumn()
        {
            return _arrayDataIndex == OutlineSettings.SelectWindow(11328) ||
                   _arrayDataIndex == OutlineSettings.SelectWindow(11332);
        }

        /// <summary>
        /// False for a null action or a different execution type. The load percentage must be
        /// strictly within tolerance: with last 70 and tolerance 5, 66 matches but 75 does not,
        /// because the difference of 5 is not less than 5.
        /// </summary>
        private bool IsComparable(MldAction action, double last, MldAction.ExecutionTypeEnum ausfuehrung, double tolerance)
        {
            return action != null && action.Ausfuehrung == ausfuehrung &&
                   Math.Abs(action.LastinProzent - last) < tolerance;
        }

        private void OnMoveTest()
        {
            // Matches the stored argument string exactly against each line's TestDate. Nothing
            // happens when no point was clicked or when no line has that date.
            var testListLine = _aspectSelectionViewModel.TestList.FirstOrDefault(x => (x.TestDate == _clickedDate));
            if (testListLine != null)
                _testMovingService.ShowMoveTestDialog(testListLine.TestId);
        }

        #endregion
    }
}
