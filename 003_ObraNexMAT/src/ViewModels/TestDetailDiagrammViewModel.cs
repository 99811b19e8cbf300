/*
 * Turns one test's recorded actions into the bar, line or point data shown in a detail chart,
 * along with a header subtitle. Update resets all state, then picks a branch by test kind: loaded
 * jump, base jump, reactive jump or isometric. The chosen branch keeps only valid actions and
 * fills Points, averaging, maximising or listing values from each action's ArrayData. The chart
 * control arrives later through LoadedCommand, and it is rebound by hand whenever the points
 * change. The loaded-jump parameter index is read once from app settings in the constructor.
 */
using System;
using ObraNex.Data.ORM;
using ObraNex;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Configuration;
using DevExpress.Xpf.Charts;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.DataAnnotations;
using ObraNex.MAT.Models;

using MAT;
namespace ObraNex.MAT.ViewModels
{
    partial class TestDetailDiagrammViewModel : DiagramWithHeaderViewModel
    {
        /// <summary>
        /// Index into both ArrayData and MldAction.AllParameters in the loaded-jump branch; the
        /// constructor keeps it within 0 to 15.
        /// </summary>
        private readonly int _loadedJumpParameterIndex;

        /// <summary>
        /// Cleared at the start of every Update and refilled by whichever test branch matches.
        /// </summary>
        public ObservableCollection<TestDetailDiagrammDataPoint> Points { get; } = new ObservableCollection<TestDetailDiagrammDataPoint>();
        /// <summary>
        /// Null until LoadedCommand runs, so any rebind requested before the chart loads is
        /// skipped.
        /// </summary>
        private ChartControl _viewHack;
        /// <summary>
        /// appSettings key naming the loaded-jump parameter the diagram shows.
        /// </summary>
        private const string LICENSE_DIAGRAM_LOADED_JUMP_INDEX = "LicenseDiagramLoadedJumpIndex";

        /// <summary>
        /// The point lists raise no change notice, so the loaded chart is rebound by hand; does
        /// nothing until the chart has loaded.
        /// </summary>
        private void UpdateViewHack()
        {
            // Points filled before the chart exists still appear, because LoadedCommand rebinds
            // once the chart arrives.
            if (_viewHack == null)
                return;

            // Rebinding alone may not resize the chart, so measure and layout are forced straight
            // afterwards.
            _viewHack.DataBind();
            _viewHack.InvalidateMeasure();
            _viewHack.UpdateLayout();
        }

        /// <summary>
        /// Reset to false by Update; only the base-jump branch sets _stack, and only the
        /// loaded-jump branch sets _line.
        /// </summary>
        private bool _stack;
        private bool _line;
        private readonly ProfilCurveColorSelector _colorMap = new ProfilCurveColorSelector();
        /// <summary>
        /// Stays Hidden when testActions is null or no test-kind flag matches; Update then skips
        /// the rebind.
        /// </summary>
        private TestType _testType;

        public TestDetailDiagrammViewModel()
        {
            // Stores the chart and rebinds at once, so data prepared before loading becomes
            // visible.
            LoadedCommand = new DevExpress.Mvvm.DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                UpdateViewHack();
            });

            // A missing key falls back to "0". Unparsable text such as "abc", or an out-of-range
            // value such as 16 or -1, also gives 0. A value of "5" gives 5.
            if (!int.TryParse(ConfigurationManager.AppSettings[LICENSE_DIAGRAM_LOADED_JUMP_INDEX] ?? "0", out var loadedJumpParameterIndex) || loadedJumpParameterIndex < 0 || loadedJumpParameterIndex >= 16)
                loadedJumpParameterIndex = 0;
            _loadedJumpParameterIndex = loadedJumpParameterIndex;
        }

        /// <summary>
        /// State is cleared first, so a null testActions or an unmatched test kind leaves no points
        /// and an empty subtitle.
        /// </summary>
        public void Update(MldTestActions testActions, DockingPaneInfo performanceResults)
        {
            _testType = TestType.Hidden;

            Points.Clear();
            DiagramHeader.Subtitle = String.Empty;

            _stack = false;
            _line = false;

            if (testActions != null)
            {
                // The flags are tested in order, and only the first one that is true picks a
                // branch.
                if (testActions.Test.IsLoadedJump)
                {
                    _testType = TestType.Line;

                    _line = true;

                    // Null actions are dropped by the ?. check, and the rest are sorted by
                    // ascending load percentage; a null ActionList leaves filtered null.
                    var filtered = testActions.ActionList?
                        .Where(x => x?.Gueltig == true)
                        .OrderBy(x => x.LastinProzent)
                        .ToArray();
                    if (filtered != null && filtered.Any())
                    {
                        // Without performanceResults the subtitle still ends in " - ", followed by
                        // an empty string.
                        DiagramHeader.Subtitle = MldAction.AllParameters[_loadedJumpParameterIndex].Name + "/" + 
                            MldAction.AllParameters[_loadedJumpParameterIndex].Unit + " - " + 
                            (performanceResults != null ? String.Format(Strings.TestDetailDiagrammViewModel_LoadedJump_Subtitle_Details, performanceResults.meanGradient, performanceResults.powerSumRatio) : String.Empty);

                        // Each action gives one point: its rounded load step with "%" appended,
                        // the configured parameter's value, and its execution type as text.
                        foreach (var action in filtered)
                            Points.Add(new TestDetailDiagrammDataPoint(String.Format("{0}%", LoadedJumpTestModule.GetLaststufeGerundet(action.LastinProzent)), action.ArrayData[_loadedJumpParameterIndex], action.Ausfuehrung.ToString()));
                    }
                }
                else if (testActions.Test.IsBaseJump)
                {
                    _testType = TestType.Stack;

                    _stack = true;

                    var filtered = testActions.ActionList?
                        .Where(x => x?.Gueltig == true)
                        .ToArray();

                    if (filtered != null)
                    {
                        if (filtered.Any())
                        {
                            // Actions whose execution type is none of these three are left out of
                            // the diagram.
                            var beidbeinig = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto).ToArray();
                            var einbeinigLinks = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks).ToArray();
                            var einbeinigRechts = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts).ToArray();

                            // Averages ArrayData[0] per group; an empty group gives null rather
                            // than throwing on Average.
                            var beidbeinigAvg = beidbeinig.Any() ? (double?)beidbeinig.Select(x => x.ArrayData[0]).Average() : null;
                            var einbeinigLinksAvg = einbeinigLinks.Any() ? (double?)einbeinigLinks.Select(x => x.ArrayData[0]).Average() : null;
                            var einbeinigRechtsAvg = einbeinigRechts.Any() ? (double?)einbeinigRechts.Select(x => x.ArrayData[0]).Average() : null;

                            // Needs all three averages. For example, both-leg 33 with left 15 and
                            // right 15 gives (33 / 30 - 1) * 100 = 10.
                            if (beidbeinigAvg != null && einbeinigLinksAvg != null && einbeinigRechtsAvg != null)
                                DiagramHeader.Subtitle = String.Format(Strings.TestDetailDiagrammViewModel_BaseJump_Subtitle, ((beidbeinigAvg / (einbeinigLinksAvg + einbeinigRechtsAvg)) - 1) * 100);
                            else
                                DiagramHeader.Subtitle = Strings.TestDetailDiagrammViewModel_BaseJump_SubtitleOhneDetails;

                            // One point per non-empty group; the left and right points share an
                            // argument label and differ only in their last argument.
                            if (beidbeinigAvg != null)
                                Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Basejump_Legende_Beidbeinig, (double)beidbeinigAvg, Strings.TestDetailDiagrammViewModel_Basejump_Legende_Beidbeinig));
                            if (einbeinigLinksAvg != null)
                                Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Basejump_Legende_Einbeinig, (double)einbeinigLinksAvg, Strings.TestDetailDiagrammViewModel_Basejump_Legende_Links));
                            if (einbeinigRechtsAvg != null)
                                Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Basejump_Legende_Einbeinig, (double)einbeinigRechtsAvg, Strings.TestDetailDiagrammViewModel_Basejump_Legende_Rechts));
                        }
                    }
                }
                else if (testActions.Test.IsReaktivJump)
                {
                    // Neither _stack nor _line is set here, so both stay false.
                    _testType = TestType.Diamond;

                    // Sorting by ArrayData[4] before GroupBy decides group order, because GroupBy
                    // keeps the order in which each key first appears.
                    var filtered = testActions.ActionList?
                        .Where(x => x?.Gueltig == true)
                        .OrderBy(x => x.ArrayData[4])
                        .ToArray();

                    if (filtered != null)
                    {
                        if (filtered.Any())
                        {
                            DiagramHeader.Subtitle = Strings.TestDetailDiagrammViewModel_ReactiveJump_Subtitle;

                            // One point per distinct ArrayData[3], whose value is formatted into
                            // the label; the value is the group's highest ArrayData[1]. For
                            // example, keys 20, 20 and 40 give two points.
                            foreach (var group in filtered.GroupBy(x => x.ArrayData[3]))
                                Points.Add(new TestDetailDiagrammDataPoint(String.Format(Strings.TestDetailDiagrammViewModel_ReactiveJump_Legend_Absprunghöhe, group.Key), group.Max(x => x.ArrayData[1]), Strings.TestDetailDiagrammViewModel_ReactiveJump_Legend_Reaktiv));
                        }
                    }
                }
                else if (testActions.Test.IsIsometricTest)
                {
                    _testType = TestType.Column;

                    // Set before filtering, so this subtitle appears even when no valid action
                    // exists, unlike in the other branches.
                    DiagramHeader.Subtitle = Strings.TestDetailDiagrammViewModel_Isometric_Subtitle;

                    var filtered = testActions.ActionList?
                        .Where(x => x?.Gueltig == true)
                        .ToArray();

                    if (filtered != null)
                    {
                        if (filtered.Any())
                        {
                            // Each of the six values is the largest ArrayData[0] for one execution
                            // type and angle, where the angle is ArrayData[2] within 1 of 70 or
                            // 100 (69.5 counts, 71 does not). Prepend(0) turns an empty match into
                            // 0 and raises negative maxima to 0.
                            var beidbeinig70Grad = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.ArrayData[2] - 70) < 1).Select(x => x.ArrayData[0]).Prepend(0).Max();
                            var beidbeinig100Grad = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.ArrayData[2] - 100) < 1).Select(x => x.ArrayData[0]).Prepend(0).Max();
                            var links70Grad = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks && Math.Abs(x.ArrayData[2] - 70) < 1).Select(x => x.ArrayData[0]).Prepend(0).Max();
                            var links100Grad = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks && Math.Abs(x.ArrayData[2] - 100) < 1).Select(x => x.ArrayData[0]).Prepend(0).Max();
                            var rechts70Grad = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts && Math.Abs(x.ArrayData[2] - 70) < 1).Select(x => x.ArrayData[0]).Prepend(0).Max();
                            var rechts100Grad = filtered.Where(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts && Math.Abs(x.ArrayData[2] - 100) < 1).Select(x => x.ArrayData[0]).Prepend(0).Max();

                            // All six points are added whenever any valid action exists, including
                            // those whose value is 0.
                            Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Isometric_Legende_Beidbeinig, beidbeinig70Grad, Strings.TestDetailDiagrammViewModel_Isometric_Legende_70Grad));
                            Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Isometric_Legende_Beidbeinig, beidbeinig100Grad, Strings.TestDetailDiagrammViewModel_Isometric_Legende_100Grad));
                            Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Isometric_Legende_Links, links70Grad, Strings.TestDetailDiagrammViewModel_Isometric_Legende_70Grad));
                            Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Isometric_Legende_Links, links100Grad, Strings.TestDetailDiagrammViewModel_Isometric_Legende_100Grad));
                            Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Isometric_Legende_Rechts, rechts70Grad, Strings.TestDetailDiagrammViewModel_Isometric_Legende_70Grad));
                            Points.Add(new TestDetailDiagrammDataPoint(Strings.TestDetailDiagrammViewModel_Isometric_Legende_Rechts, rechts100Grad, Strings.TestDetailDiagrammViewModel_Isometric_Legende_100Grad));
                        }
                    }
                }
            }

            // Hidden means no branch ran and no points were added, so the rebind is skipped.
            if (_testType != TestType.Hidden)
                UpdateViewHack();
        }

        /// <summary>
        /// Created in the constructor and run with the chart control.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand<ChartControl> LoadedCommand { get; }

        /// <summary>
        /// Does nothing until LoadedCommand has supplied the chart.
        /// </summary>
        private void RefreshDiagram()
        {
            UpdateViewHack();
        }
    }
}
