/*
 * Implements the loaded-jump test module behind ITestModule, working from the athlete's current
 * measurement model and the stored test data. GetTodo checks the valid elasto and stato jumps of
 * the current test against six rounded load levels and against load percents recommended from
 * earlier tests. It produces a to-do list and a shorter list of protocol notes.
 * PostProcessNewAction runs on each new action and either offers to delete the first jump or marks
 * actions invalid through the data model. The other members report weight change against the
 * previous test, feed four profile series, and pick target values from a reference test by load
 * weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using static MoreLinq.Extensions.DistinctByExtension;

namespace ObraNex.MAT.Models
{
    internal class LoadedJumpTestModule : ITestModule
    {
        #region [DATAMEMBERS]

        /// <summary>
        /// Current measurement state: body weight, deviation, test ID and earlier load percents.
        /// </summary>
        private readonly AthletMeasureModel _athletMeasureModel;
        /// <summary>
        /// Data access used to find the previous test and to delete or invalidate executed actions.
        /// </summary>
        private readonly AthletDataModel _athletDataModel;

        #endregion

        #region [CONSTRUCTOR]

        public LoadedJumpTestModule(AthletMeasureModel athletMeasureModel, AthletDataModel athletDataModel)
        {
            _athletMeasureModel = athletMeasureModel;
            _athletDataModel = athletDataModel;
        }

        #endregion

        #region [METHODS]

        public (string ActionText, IReadOnlyList<string> ToDoText, IReadOnlyList<string> ToolTipText) GetTodo(MldTestActions ta)
        {
            // Each flag turns true once a valid elasto jump whose load rounds to that level is
            // found; keys are levels as rounded by GetLaststufeGerundet.
            var elastoLaststufen = new Dictionary<int, bool>
                {
                    { 30, false },
                    { 50, false },
                    { 60, false },
                    { 80, false },
                    { 100, false },
                    { 120, false }
                };
            var statoLaststufen = new Dictionary<int, bool>
                {
                    { 30, false },
                    { 50, false },
                    { 60, false },
                    { 80, false },
                    { 100, false },
                    { 120, false }
                };

            double gewicht = _athletMeasureModel.Gewicht;
            // A missing or non-positive weight falls back to 70, so the division below and the
            // load amounts in the entries stay defined.
            if (gewicht <= 0)
                gewicht = 70;

            var recent = false;
            // The first argument is derived from the weight: at 70 it is (1 + 30/70) * 100, about
            // 142.86. DistinctBy keeps the first percent for each rounded level, so of 78 and 82,
            // which both round to 80, only 78 is kept.
            var empfohleneElastoLaststufen =
                _athletMeasureModel.GetPreviousLoadPercents(
                        (1 + 30 / gewicht) * 100,
                        MldAction.ExecutionTypeEnum.elasto)
                    .DistinctBy(x => GetLaststufeGerundet(x)).ToList();
            // With no earlier elasto loads, the 30 level is recommended and recent switches the
            // header wording; an empty list for either type sets it.
            if (!empfohleneElastoLaststufen.Any())
            {
                empfohleneElastoLaststufen.Add(30);
                recent = true;
            }

            var empfohleneStatoLaststufen =
                _athletMeasureModel.GetPreviousLoadPercents(
                        (1 + 30 / gewicht) * 100,
                        MldAction.ExecutionTypeEnum.stato)
                    .DistinctBy(x => GetLaststufeGerundet(x)).ToList();
            if (!empfohleneStatoLaststufen.Any())
            {
                empfohleneStatoLaststufen.Add(30);
                recent = true;
            }

            // A null test or action list counts as empty, which leaves every level open. Only
            // valid actions count; Ausfuehrung 1 is elasto, 2 is stato, and any other value is
            // ignored.
            foreach (var action in ta?.ActionList ?? new List<MldAction>())
            {
                if ((int)action.Ausfuehrung == 1)
                {
                    if (action.Gueltig)
                    {
                        // Setting through the indexer adds a new key when the rounded level is not
                        // one of the six preset ones, for example 40 or 70.
                        elastoLaststufen[GetLaststufeGerundet(action.LastinProzent)] = true;
                    }
                }

                if ((int)action.Ausfuehrung == 2)
                {
                    if (action.Gueltig)
                    {
                        statoLaststufen[GetLaststufeGerundet(action.LastinProzent)] = true;
                    }
                }
            }

            var todo = new List<string>();
            var protocolNoteList = new List<string>();
            // The 100 level is requested until a valid jump of that type at that level exists,
            // whatever the recommendations say; these notes go to both lists.
            if (!elastoLaststufen[100])
            {
                todo.Add(Strings.LoadedJumpTestModule_Todo_Elasto100);
                protocolNoteList.Add(Strings.LoadedJumpTestModule_Todo_Elasto100);
            }
            if (!statoLaststufen[100])
            {
                todo.Add(Strings.LoadedJumpTestModule_Todo_Stato100);
                protocolNoteList.Add(Strings.LoadedJumpTestModule_Todo_Stato100);
            }

            // Recommended percents whose rounded level is still open; the raw percent is kept for
            // display.
            var empfohleneElastoLaststufenMissing = empfohleneElastoLaststufen
                .Where(x => elastoLaststufen[GetLaststufeGerundet(x)] == false).ToArray();
            var empfohleneStatoLaststufenMissing = empfohleneStatoLaststufen
                .Where(x => statoLaststufen[GetLaststufeGerundet(x)] == false).ToArray();

            if (empfohleneElastoLaststufenMissing.Any() || empfohleneStatoLaststufenMissing.Any())
            {
                // The same header covers both types, so a fallback on either side shows the recent
                // wording.
                if (recent)
                    todo.Add(Strings.LoadedJumpTestModule_Todo_Recent);
                else
                    todo.Add(Strings.LoadedJumpTestModule_Todo_Recommended);
                foreach (var lastSDeElaLaststufe in empfohleneElastoLaststufenMissing)
                {
                    // The arguments are the recommended percent and (percent - 30) / 100 * weight;
                    // for example, 80 at weight 70 gives 35, and 30 gives 0.
                    var entry = string.Format(Strings.LoadedJumpTestModule_Todo_ElastoLoad,
                        lastSDeElaLaststufe,
                        (lastSDeElaLaststufe - 30) / 100.0 * gewicht);
                    todo.Add(entry);
                    protocolNoteList.Add(entry);
                }

                foreach (var lastStoBegLaststufe in empfohleneStatoLaststufenMissing)
                {
                    var entry = string.Format(Strings.LoadedJumpTestModule_Todo_StatoLoad,
                        lastStoBegLaststufe,
                        (lastStoBegLaststufe - 30) / 100.0 * gewicht);
                    todo.Add(entry);
                    protocolNoteList.Add(entry);
                }
            }

            // Only levels above 100 that are still open and not already listed as recommended are
            // offered as extras. In practice only 120 can qualify, because keys added by actions
            // are stored as true.
            var remainingElastoLaststufen = elastoLaststufen.Where(x => x.Key > 100 && x.Value == false
                    && !empfohleneElastoLaststufenMissing.Select(y => GetLaststufeGerundet(y)).Contains(x.Key))
                .ToDictionary(x => x.Key, x => x.Value);

            var remainingStatoLaststufen = statoLaststufen.Where(x => x.Key > 100 && x.Value == false
                    && !empfohleneStatoLaststufenMissing.Select(y => GetLaststufeGerundet(y)).Contains(x.Key))
                .ToDictionary(x => x.Key, x => x.Value);

            if (remainingElastoLaststufen.Any() ||
                remainingStatoLaststufen.Any())
            {
                // A blank line separates these optional levels; unlike the entries above, they go
                // to the to-do list only, not to the protocol notes.
                todo.Add(string.Empty);
                todo.Add(Strings.LoadedJumpTestModule_Todo_Other);
                foreach (var rest in remainingElastoLaststufen)
                {
                    todo.Add(string.Format(Strings.LoadedJumpTestModule_Todo_ElastoLoad, rest.Key, (rest.Key - 30) / 100.0 * gewicht));
                }

                foreach (var rest in remainingStatoLaststufen)
                {
                    todo.Add(string.Format(Strings.LoadedJumpTestModule_Todo_StatoLoad, rest.Key, (rest.Key - 30) / 100.0 * gewicht));
                }
            }

            // The action text is always empty; callers get the to-do lines and the protocol notes
            // separately.
            return (string.Empty, todo, protocolNoteList);
        }

        public static int GetLaststufeGerundet(double prozent)
        {
            // Rounds to the nearest ten: 104 gives 100 and 117 gives 120. Math.Round uses banker's
            // rounding by default, so 45 gives 40 while 55 gives 60.
            return (int) Math.Round(prozent / 10) * 10;
        }

        /// <summary>
        /// This module reports no reset status, so callers get null.
        /// </summary>
        public object GetResetDoneStatus()
        {
            return null;
        }

        public object GetGewichtDoneStatus()
        {
            double gewichtsabweichung = 0;
            double gewichtsabweichung_prozent = 0;
            // The difference is computed only when a previous test with a positive weight exists,
            // so the divisor is never zero; otherwise both values stay 0. For example, 72 now
            // against 70 before gives 2 and about 2.86 percent.
            var prevTestAction = _athletDataModel.getPrevTestAction(_athletMeasureModel.TestID);
            if (prevTestAction != null && prevTestAction.Test != null && prevTestAction.Test.Gewicht > 0)
            {
                gewichtsabweichung = _athletMeasureModel.Gewicht - prevTestAction.Test.Gewicht;
                gewichtsabweichung_prozent = (gewichtsabweichung / prevTestAction.Test.Gewicht) * 100;
            }

            return new GewichtBestimmt(_athletMeasureModel.Deviation, gewichtsabweichung,
                gewichtsabweichung_prozent);
        }

        public object PostProcessNewAction(TestDescriptionModel athletTestDescriptionModel)
        {
            var ba = athletTestDescriptionModel.CurrentAction;
            string StatusBarText = null;
            // Only elasto (1) and stato (2) jumps go through these rules; any other execution type
            // is marked invalid at once in the else branch.
            if ((int)ba.Ausfuehrung == 1 || (int)ba.Ausfuehrung == 2)
            {
                if (athletTestDescriptionModel.FirstAction)
                {
                    // The question shows the first array value, the execution type label and the
                    // load. Yes deletes the action and sets the status text; No keeps the action
                    // and returns null.
                    if (MessageBox.Show(
                            string.Format(Strings.LoadedJumpTestModule_FirstAction_Message,
                                ba.ArrayData[0], (int)ba.Ausfuehrung == 1 ? Strings.LoadedJumpTestModule_FirstAction_Elasto :
                                (int)ba.Ausfuehrung == 2 ? Strings.LoadedJumpTestModule_FirstAction_Stato : string.Empty, ba.Load),
                            Strings.LoadedJumpTestModule_FirstAction_Caption,
                            MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                        MessageBoxResult.Yes)
                    {
                        var success =
                            _athletDataModel.deleteAction(
                                ba.ExecutedActionID, true);
                        StatusBarText = Strings.LoadedJumpTestModule_FirstAction_StatusText;
                        // The status text is returned even when the deletion fails; the failure is
                        // only shown in a message box.
                        if (!success)
                            MessageBox.Show(Strings.LoadedJumpTestModule_FirstAction_DeleteFailed);
                    }

                    // The first action returns here, so the validity rules below never touch it.
                    return StatusBarText;
                }
                
                // The current action is marked invalid when it is critical or when a better
                // comparable test exists.
                if (athletTestDescriptionModel.CurrentActionIsCritical || athletTestDescriptionModel.BetterCoparableTestExists)
                {
                    _athletDataModel.setActionValid(ba.ExecutedActionID, false, false);
                }
                else if (athletTestDescriptionModel.ComparableActionsInCurrentTest != null
                         && athletTestDescriptionModel.ComparableActionsInCurrentTest.Count > 1
                         && athletTestDescriptionModel.BestActionInCurrentTest != null)
                {
                    // Otherwise, when the current test holds at least two comparable actions and a
                    // best one, each comparable action except the best is marked invalid and the
                    // best is left untouched.
                    foreach (var a in athletTestDescriptionModel.ComparableActionsInCurrentTest)
                    {
                        if (a.ExecutedActionID != athletTestDescriptionModel.BestActionInCurrentTest.ExecutedActionID)
                        {
                            bool success = _athletDataModel.setActionValid(a.ExecutedActionID, false, false);
                        }
                    }
                }
            }
            else
            {
                bool success = _athletDataModel.setActionValid(ba.ExecutedActionID, false, false);
            }

            // The result is null on every path except a first action whose question was answered
            // Yes.
            return StatusBarText;
        }

        #endregion

        #region [PROPERTIES]

        public string Name => Strings.General_LoadedJump;

        public Guid TestSuiteID => CycDBConstants.LoadedJump;
        
        public int InitialParameterIndex => 3;

        /// <summary>
        /// Builds four series from the profile's current stato and elasto actions, at 100 and under
        /// load; a null profile passes null actions to FromActions.
        /// </summary>
        public IReadOnlyCollection<ProfilDataPoint> GetDataPoints(AthletProfileModel athletProfileModel, string name, ParameterViewModel currentParameter, string testDatum) =>
            TestModuleDataPoints.FromActions(name, currentParameter, testDatum,
                (Strings.LoadedJumpTestModule_ProfilSeries_Stato100, athletProfileModel?.CurrentStatoAction),
                (Strings.LoadedJumpTestModule_ProfilSeries_Elasto100, athletProfileModel?.CurrentElastoAction),
                (Strings.LoadedJumpTestModule_ProfilSeries_StatoLoad, athletProfileModel?.CurrentStatoLastAction),
                (Strings.LoadedJumpTestModule_ProfilSeries_ElastoLoad, athletProfileModel?.CurrentElastoLastAction));

        public IReadOnlyDictionary<string, double> GetZielValues(MldTestActions zielwertTestActions, ParameterViewModel currentParameter)
        {
            var profileSeries = new Dictionary<string, double>();

            // Takes the first valid stato action whose weight lies strictly within 7.5 of 120, so
            // above 112.5 and below 127.5. Its value for the current parameter is stored under the
            // stato 100 series.
            var stato120 = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig && (int)x.Ausfuehrung == 2 && Math.Abs(x.Weight - 120) < 7.5);
            if (stato120 != null)
                profileSeries[Strings.LoadedJumpTestModule_ProfilSeries_Stato100] = stato120.ArrayData[currentParameter.ArrayDataIndex];

            var elasto120 = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig && (int)x.Ausfuehrung == 1 && Math.Abs(x.Weight - 120) < 7.5);
            if (elasto120 != null)
                profileSeries[Strings.LoadedJumpTestModule_ProfilSeries_Elasto100] = elasto120.ArrayData[currentParameter.ArrayDataIndex];

            // The load series are filled from actions within 7.5 of 30. A type with no match is
            // left out of the dictionary, and a null test or action list yields an empty one.
            var statoBeg = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig && (int)x.Ausfuehrung == 2 && Math.Abs(x.Weight - 30) < 7.5);
            if (statoBeg != null)
                profileSeries[Strings.LoadedJumpTestModule_ProfilSeries_StatoLoad] = statoBeg.ArrayData[currentParameter.ArrayDataIndex];

            var elastoBeginn = zielwertTestActions?.ActionList?.FirstOrDefault(x => x.Gueltig && (int)x.Ausfuehrung == 1 && Math.Abs(x.Weight - 30) < 7.5);
            if (elastoBeginn != null)
                profileSeries[Strings.LoadedJumpTestModule_ProfilSeries_ElastoLoad] = elastoBeginn.ArrayData[currentParameter.ArrayDataIndex];

            return profileSeries;
        }

        #endregion
    }
}
