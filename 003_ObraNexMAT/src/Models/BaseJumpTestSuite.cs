/*
 * Evaluates a base jump test made of four jump kinds: two-legged elasto, two-legged stato,
 * one-legged left and one-legged right. GetTodo reports which kinds still lack a valid attempt,
 * and PostProcessNewAction decides which attempts in the current test count as valid.
 * GetZielValues and GetDataPoints map each kind to its own profile series. The two models passed
 * to the constructor are kept for the instance's lifetime and shared by the weight check and the
 * validity updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Models {
    /// <summary>
    /// Auswertung des Basis Jump Tests
    /// </summary>
    class BaseJumpTestSuite : ITestModule {
        private readonly AthletMeasureModel _athletMeasureModel;
        private readonly AthletDataModel _athletDataModel;

        public BaseJumpTestSuite(AthletMeasureModel athletMeasureModel, AthletDataModel athletDataModel) {
            _athletMeasureModel = athletMeasureModel;
            _athletDataModel = athletDataModel;
        }


        /// <summary>
        /// Each jump kind is checked separately, and a reminder is added only when it has no valid
        /// action; 1 - count is therefore always 1. A null test or action list counts as zero, so
        /// all four reminders appear. The same list serves as both to-do and tooltip text, and the
        /// action text stays empty.
        /// </summary>
        public (string ActionText, IReadOnlyList<string> ToDoText, IReadOnlyList<string> ToolTipText) GetTodo(MldTestActions ta) {
            var aktliste = ta?.ActionList;
            var l = new List<string>();

            var zhl = aktliste?.Count(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto && x.Gueltig) ?? 0;
            if (zhl < 1)
                l.Add(String.Format(Strings.BaseJumpTestSuite_Todo_BeidbeinigElasto, 1 - zhl));

            zhl = aktliste?.Count(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato && x.Gueltig) ?? 0;
            if (zhl < 1)
                l.Add(String.Format(Strings.BaseJumpTestSuite_Todo_BeidbeinigStato, 1 - zhl));

            zhl = aktliste?.Count(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks && x.Gueltig) ?? 0;
            if (zhl < 1)
                l.Add(String.Format(Strings.BaseJumpTestSuite_Todo_Links, 1 - zhl));

            zhl = aktliste?.Count(x => x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts && x.Gueltig) ?? 0;
            if (zhl < 1)
                l.Add(String.Format(Strings.BaseJumpTestSuite_Todo_Rechts, 1 - zhl));

            return (string.Empty, l, l);
        }

        /// <summary>
        /// Initial gibt es keine Reset-Aktionen
        /// </summary>
        public object GetResetDoneStatus() => null;

        /// <summary>
        /// Compares the current weight with the previous test's weight. Delta and percent stay NaN
        /// when there is no previous test or its weight is not positive, which also avoids dividing
        /// by zero. Example: 80 now and 78 before gives a delta of 2 and about 2.56 percent.
        /// </summary>
        public object GetGewichtDoneStatus() {
            double delta = double.NaN;
            double deltaPercent = double.NaN;
            var prevsessionaction = _athletDataModel.getPrevTestAction(_athletMeasureModel.TestID);
            if (prevsessionaction?.Test != null) {
                if (prevsessionaction.Test.Gewicht > 0) {
                    delta = _athletMeasureModel.Gewicht - prevsessionaction.Test.Gewicht;
                    deltaPercent = delta / prevsessionaction.Test.Gewicht * 100;
                }

            }

            return new GewichtBestimmt(_athletMeasureModel.Deviation, delta, deltaPercent);
        }



        /// <summary>
        /// A critical action of one of the four jump kinds is marked valid directly. Otherwise all
        /// comparable actions in the current test are ranked by their first array value, highest
        /// first, and only rank 0 stays valid. For values 30, 34 and 32, only 34 is valid. Ties
        /// keep their incoming order because the sort is stable. Actions of any other kind are
        /// simply marked valid.
        /// </summary>
        public object PostProcessNewAction(TestDescriptionModel athletTestDescriptionModel) {
            var currentAction = athletTestDescriptionModel.CurrentAction;
            if ((currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) ||
                (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto) ||
                (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks) ||
                (currentAction.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts)) {
                if (athletTestDescriptionModel.CurrentActionIsCritical) {
                    bool success = _athletDataModel.setActionValid(currentAction.ExecutedActionID, true, true);
                } else if (athletTestDescriptionModel.ComparableActionsInCurrentTest != null) {
                    foreach (var action in athletTestDescriptionModel.ComparableActionsInCurrentTest
                        .OrderByDescending(x => x.ArrayData[0]).Select(
                            (x, i) => new {x.ExecutedActionID, i})) // unusually, higher is better in this test!
                        _athletDataModel.setActionValid(action.ExecutedActionID, action.i < 1, true);
                }
            } else {
                bool success = _athletDataModel.setActionValid(currentAction.ExecutedActionID, true, true);
            }

            return null;
        }

        #region Model Properties
        public string Name => Strings.General_BaseJump;

        public Guid TestSuiteID => CycDBConstants.BaseJump;

        public int InitialParameterIndex => 0;
        #endregion

        /// <summary>
        /// Pairs each series label with the profile's current action of that kind. A null profile
        /// passes null for all four actions.
        /// </summary>
        public IReadOnlyCollection<ProfilDataPoint> GetDataPoints(AthletProfileModel athletProfileModel, string name, ParameterViewModel currentParameter, string testDatum) =>
            TestModuleDataPoints.FromActions(name, currentParameter, testDatum,
                (Strings.BaseJumpTestSuite_ProfilSeries_Stato, athletProfileModel?.CurrentStatoAction),
                (Strings.BaseJumpTestSuite_ProfilSeries_Elasto, athletProfileModel?.CurrentElastoAction),
                (Strings.BaseJumpTestSuite_ProfilSeries_Links, athletProfileModel?.CurrentEinbeinigLinksAction),
                (Strings.BaseJumpTestSuite_ProfilSeries_Rechts, athletProfileModel?.CurrentEinbeinigRechtsAction));

        /// <summary>
        /// For each kind, the first valid target action supplies the value at the current
        /// parameter's array index under that kind's series name. Kinds without a valid target are
        /// left out, so the result may be empty.
        /// </summary>
        public IReadOnlyDictionary<string, double> GetZielValues(MldTestActions zielwertTestActions, ParameterViewModel currentParameter) {
            var d = new Dictionary<string, double>();
            var zielwert = zielwertTestActions?.ActionList?.FirstOrDefault(x =>
                x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato);
            if (zielwert != null) {
                d[Strings.BaseJumpTestSuite_ProfilSeries_Stato] = zielwert.ArrayData[currentParameter.ArrayDataIndex];
            }

            zielwert = zielwertTestActions?.ActionList?.FirstOrDefault(x =>
                x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto);
            if (zielwert != null) {
                d[Strings.BaseJumpTestSuite_ProfilSeries_Elasto] = zielwert.ArrayData[currentParameter.ArrayDataIndex];
            }

            zielwert = zielwertTestActions?.ActionList?.FirstOrDefault(x =>
                x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks);
            if (zielwert != null) {
                d[Strings.BaseJumpTestSuite_ProfilSeries_Links] = zielwert.ArrayData[currentParameter.ArrayDataIndex];
            }

            zielwert = zielwertTestActions?.ActionList?.FirstOrDefault(x =>
                x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts);
            if (zielwert != null) {
                d[Strings.BaseJumpTestSuite_ProfilSeries_Rechts] = zielwert.ArrayData[currentParameter.ArrayDataIndex];
            }

            return d;
        }
    }
}
