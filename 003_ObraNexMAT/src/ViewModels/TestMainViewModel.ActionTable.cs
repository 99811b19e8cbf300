/*
 * Rebuilds the table of jump rows for the current test. It detaches handlers from the old rows,
 * clears the list and the selection, and refreshes the header texts for training capacity, weight
 * and test position. When the current test has at least two actions, it creates one
 * ActionDisplayElement per action. Each row formats ArrayData slots 12 to 93, either as plain
 * numbers or, when calcMinMaxActions yields a maximum action, as value plus percentage of that
 * maximum with a tendency suffix against the matching action of the previous test. _measuringActiv
 * decides both the row order and which row ends up selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Printing;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.ModuleInjection;
using DevExpress.Xpf.Accordion;
using DevExpress.Xpf.Scheduling;
using GongSolutions.Wpf.DragDrop;
using MAT;
using Newtonsoft.Json;
using ObraNex.Data;
using ObraNex.Data.ORM;
using ElroLin;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.CodeDom;
using System.Diagnostics.Eventing.Reader;

namespace ObraNex.MAT.ViewModels
{
    public partial class TestMainViewModel : AspectViewModelBase, DevExpress.Xpf.WindowsUI.Navigation.INavigationAware, IColumnOrderStorage, ITestMovingService
    {
        /// <summary>
        /// Rebuilds ActionDisplayList from scratch instead of patching existing rows, so every row
        /// reflects the latest ArrayData and the latest comparisons. TestId is used only to locate
        /// the previous test through getPrevTestAction. The rows always come from
        /// _athletTestDescriptionModel.CurrentTestAction, whatever TestId is passed, so that model
        /// has to hold the intended test before this call. Besides the list, the method writes
        /// Trainingskapazitaet, GewichtText, WeightText, WeightTextToolTip and SelectedCurve.
        /// </summary>
        public void updateActionTable(Guid TestId)
        {
            // The ID of the row selected before the rebuild is copied into a local before the list
            // is cleared and SelectedCurve is reset to null. The reselection check inside the loop
            // therefore compares against the value from before the rebuild. Matching works by
            // ExecutedActionID rather than by object reference, because every row object is
            // recreated and an old reference would never be found in the new list.
            var selectedAUsfuerhung = _currentActionID;
            // Every old row loses its PropertyChanged subscription before the list drops it.
            // Without this, a discarded row that is still referenced somewhere could keep calling
            // OnActionDisplayElementPropertyChanged for data that is no longer in the table. This
            // pairs with the subscription added to each new row at the end of the loop, so this
            // method leaves each row with one handler from this view model.
            foreach (var actionDisplayElement in ActionDisplayList)
            {
                actionDisplayElement.PropertyChanged -= OnActionDisplayElementPropertyChanged;
            }

            // Clearing happens before any guard. When the models are missing, or the current test
            // has fewer than two actions, the table ends up empty rather than still showing rows
            // of an earlier test.
            ActionDisplayList.Clear();
            // The selection is reset together with the list, so SelectedCurve never points at a
            // row that has just been removed. This reset also lets the final block choose a fresh
            // selection when no row matches the remembered ID.
            SelectedCurve = null;
            // All three models are needed for the rows: AthletResultM for the capacity text,
            // AthletDataM for the min/max and previous-test lookups, and the description model for
            // the current test action. If any of them is null, the header texts below keep their
            // previous values. Only the emptied table and the null selection remain, and the final
            // block then finds nothing to select.
            if (AthletResultM != null && AthletDataM != null &&
                    _athletTestDescriptionModel != null)
            {
                // testAction supplies the test-level data (Test, TestSuiteID, Gewicht) and the
                // guard further down. currTestAction reads the same CurrentTestAction property
                // again and supplies the action list.
                MldTestActions testAction = _athletTestDescriptionModel.CurrentTestAction;
                // Both header texts are first reset to their resource defaults. A test without
                // performance results, or without Test data, therefore does not keep the figures
                // of the previously shown test.
                Trainingskapazitaet = Strings.TestMainViewModel_Trainingskapazität_Default;
                GewichtText = Strings.TestMainViewModel_Gewicht_Default;
                // The custom format "#" rounds to a whole number without decimals, so a capacity
                // of 12.6 shows as "13". A value of exactly zero produces an empty string, because
                // "#" prints no digit for zero. Without PerformanceResults the default text from
                // the line above stays.
                if (AthletResultM?.PerformanceResults != null) Trainingskapazitaet = AthletResultM.PerformanceResults.trainingskapazitaet.ToString("#");
                // WeightText has three outcomes. It gets the default text when AthletDataM has no
                // Tests, and the position text when the aspect selection has a TestList. When
                // Tests exists but TestList is null, neither branch runs and the text from the
                // previous call stays.
                if (AthletDataM.Tests == null)
                {
                    WeightText = Strings.TestMainViewModel_WeightText_Default;
                }
                else if(AspectSelectionVM.TestList != null)
                {
                    // The first argument counts from the end of the list. With 5 tests and
                    // SelectedTestListIndex 0 the arguments are 5 and 5; with index 4 they are 1
                    // and 5. Index 0 therefore receives the highest number, and the second
                    // argument is always the total count.
                    WeightText = string.Format(Strings.TestMainViewModel_WeightText, this.AspectSelectionVM.TestList.Count - this.AspectSelectionVM.SelectedTestListIndex, this.AspectSelectionVM.TestList.Count);
                }

                // Only the tooltip and GewichtText depend on the current test having a Test.
                // Without one, GewichtText keeps the default set above, and the guard below ends
                // the method anyway.
                if (testAction?.Test != null)
                {
                    WeightTextToolTip = string.Format(Strings.TestMainViewModel_WeightText_Tooltip,
                        testAction.Test.Gewicht);
                    // The format "#.#" keeps at most one decimal, so a weight of 72.36 becomes
                    // "72.4". The tooltip above instead passes the raw Gewicht value to its own
                    // resource format, so both can show different precision for the same weight.
                    GewichtText = testAction.Test.Gewicht.ToString("#.#");
                }
                // A table needs at least two actions. With a null list, zero or one action, or no
                // Test, the method returns here: the header texts are already updated, but the
                // table stays empty. Returning also skips the final selection block, which would
                // have nothing to select because the list was cleared.
                if (testAction?.ActionList == null || (testAction.ActionList.Count < 2) || testAction.Test == null) return;
                // OlderTestList is the comparison pool handed to calcMinMaxActions for every row.
                // It is fetched once, so all rows of this call are compared against the same pool.
                List<MldTestActions> tests = _athletTestDescriptionModel.OlderTestList;
                // A pool of fewer than two older tests is replaced by null. An empty list and a
                // one-element list are therefore passed on exactly like a missing list, and
                // calcMinMaxActions receives the same null for all three cases.
                if (tests != null && tests.Count < 2) tests = null;

                // Both variables are overwritten through the out parameters for every action.
                // Whether actionMax comes back null decides, per row, between the plain formatting
                // and the percentage formatting.
                MldAction actionMax = null;
                MldAction actionMin = null;


                // currTestAction reads the same CurrentTestAction property as testAction. Its
                // ActionList is the unsorted list that is used directly while measuring.
                var currTestAction = _athletTestDescriptionModel.CurrentTestAction;
                var actionList = currTestAction.ActionList;

                // Outside measuring, the list is replaced by the result of getSortedActionList(0),
                // and SortActions then orders it again below. While measuring, the raw ActionList
                // is used directly.
                if (!_measuringActiv)
                {
                    actionList = currTestAction.getSortedActionList(0);
                }
                // While measuring, rows are ordered by JumpTime ascending, so the most recent jump
                // is the last row and the final block selects it with Last(). Otherwise
                // SortActions sets the order and the first row becomes the default selection.
                // OrderBy is deferred and stable: actions with equal JumpTime keep their list
                // order, and sorting only happens when the foreach starts.
                var actionsToDisplay = _measuringActiv
                    ? actionList.OrderBy(x => x.JumpTime)
                    : SortActions(actionList);

                // Each action yields exactly one row, built and fully filled before it is added
                // and subscribed. Invalid actions are included as well and are only drawn fainter.
                foreach (var action in actionsToDisplay)
                {
                    // The row is created with the test's TestSuiteID. Every row of one call
                    // receives the same value, because it comes from the current Test and not from
                    // the action.
                    ActionDisplayElement actionDisplayElement = new ActionDisplayElement(testAction.Test.TestSuiteID);
                    actionDisplayElement.ID = action.ExecutedActionID;
                    // The execution text starts as the enum name of Ausfuehrung. For loaded jumps
                    // it is replaced below by a resource text for three known values, and in every
                    // case the load suffix is appended afterwards.
                    actionDisplayElement.Ausführung = action.Ausfuehrung.ToString();
                    // GetAusführungen builds the selectable execution choices for this test and
                    // action. It must run before the next line, which searches this list.
                    actionDisplayElement.Ausführungen = GetAusführungen(testAction.Test, action);
                    // SelectedAusfuehrung is the first choice whose ExecutedAusfuehrung equals the
                    // action's own value. If no choice matches, FirstOrDefault returns null and
                    // the row starts with no selected choice.
                    actionDisplayElement.SelectedAusfuehrung = actionDisplayElement.Ausführungen.FirstOrDefault((ausfuehrung => ausfuehrung.ExecutedAusfuehrung == action.Ausfuehrung));
                    // Only loaded jumps get the resource texts. The three checks compare int
                    // values of Ausfuehrung and ExecutionTypeEnum, and because the three enum
                    // values differ, at most one of them applies. Any other value, and every value
                    // of a jump that is not loaded, keeps the enum name set above.
                    if (testAction.Test.IsLoadedJump)
                    {
                        if ((int)action.Ausfuehrung == (int)MldAction.ExecutionTypeEnum.undefiniert)
                        {
                            actionDisplayElement.Ausführung = Strings.ActionDisplayElement_Ausführung_Undefiniert;
                        }
                        if ((int)action.Ausfuehrung == (int)MldAction.ExecutionTypeEnum.elasto)
                        {
                            actionDisplayElement.Ausführung = Strings.ActionDisplayElement_Ausführung_Elasto;
                        }

                        if ((int)action.Ausfuehrung == (int)MldAction.ExecutionTypeEnum.stato)
                        {
                            actionDisplayElement.Ausführung = Strings.ActionDisplayElement_Ausführung_Stato;
                        }
                    }

                    // The suffix is appended for every action, loaded jump or not, so the
                    // execution text always ends with the formatted Load. For example, a loaded
                    // jump in elasto gets the elasto resource text followed by the Load suffix,
                    // while other jumps get their enum name followed by the same suffix.
                    actionDisplayElement.Ausführung += string.Format(Strings.ActionDisplayElement_Ausführung_LoadSuffix, action.Load);
                    // Last is built from LastinProzent and Load together in one resource format,
                    // independent of the execution text above.
                    actionDisplayElement.Last = string.Format(Strings.ActionDisplayElement_Ausführung_Last,
                        action.LastinProzent, action.Load);

                    actionDisplayElement.Action = action;
                    // "HH:mm:ss" is a 24-hour clock time without the date, so a jump at five past
                    // two in the afternoon shows as "14:05:09". Jumps from different days with the
                    // same clock time look identical in this column.
                    actionDisplayElement.Zeit = action.JumpTime.ToString("HH:mm:ss");
                    // Invalid actions stay in the table, drawn with opacity 0.3 instead of 1. The
                    // min/max and previous-test calls below run for them as well, so validity
                    // changes only how the row looks here, not which values or comparisons it
                    // gets.
                    if (action.Gueltig)
                    {
                        actionDisplayElement.Gültig = true;
                        actionDisplayElement.Transparenz = 1;
                    }
                    else
                    {
                        actionDisplayElement.Gültig = false;
                        actionDisplayElement.Transparenz = 0.3;
                    }

                    // calcMinMaxActions runs once per row with the suite ID, the older-test pool
                    // and this action; its out values replace those of the previous row. A null
                    // actionMax selects the plain branch below, where no percentages, tendency
                    // suffixes or text colours are produced for the row.
                    AthletDataM.calcMinMaxActions(testAction.Test.TestSuiteID, tests, action, 0, out actionMin,
                        out actionMax, true);
                    // This is the only use of TestId: it finds the previous test, and
                    // getMatchingAction then looks in that test for the counterpart of the current
                    // action. prevAction may be null. The Spos suffix and the arrow block check
                    // for that, while the GetTendency calls receive prevAction as it is.
                    MldTestActions prevTestAction = AthletDataM.getPrevTestAction(TestId);
                    MldAction prevAction = AthletDataM.getMatchingAction(prevTestAction, action, 500, false);
                    // Plain branch: each display property receives its ArrayData slot, formatted
                    // with one resource format, and nothing else. Slots 12 to 93 are assigned in
                    // index order, but the property names do not follow that numbering: P066 to
                    // P068 sit at 89 to 91, P071 at 92 and P070 at 93. A parameter added or moved
                    // therefore has to be placed at the same slot in both branches.
                    if (actionMax == null)
                    {
                        // ArrayData slots 0 to 11 never appear in the table; the first displayed
                        // slot is 12. Each slot uses the same format family in both branches, for
                        // example ..._Parameter_EineNachkommastelle here and
                        // ..._ParameterMitProzent_EineNachkommastelle in the percentage branch.
                        actionDisplayElement.Ppos_rel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[12]);
                        actionDisplayElement.P1_3_rel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[13]);
                        actionDisplayElement.Smax = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[14]);
                        actionDisplayElement.P3_3_rel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[15]);
                        // Fv0 and Fmax (slots 16 and 17) use the ..._KeineNachkommastelle format
                        // here and its ..._ParameterMitProzent_ counterpart in the other branch.
                        actionDisplayElement.Fv0 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[16]);
                        actionDisplayElement.Fmax = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[17]);
                        actionDisplayElement.Spos = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[18]);
                        actionDisplayElement.P_100_rel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[19]);
                        // Tacc (slot 20) and Vmax (slot 22) use the ..._DreiNachkommastellen
                        // format, and they keep that format family in the percentage branch.
                        actionDisplayElement.Tacc = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[20]);
                        actionDisplayElement.Pmax_rel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[21]);
                        actionDisplayElement.Vmax = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[22]);
                        actionDisplayElement.Ppos_abs = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[23]);
                        actionDisplayElement.P1_3_abs = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[24]);
                        actionDisplayElement.Pmax_abs = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[25]);
                        actionDisplayElement.ReaktivIndex1 = string.Format(Strings.ActionDisplayElement_Parameter_ZweiNachkommastellen, action.ArrayData[26]);
                        actionDisplayElement.ReaktivIndex2 = string.Format(Strings.ActionDisplayElement_Parameter_ZweiNachkommastellen, action.ArrayData[27]);
                        // Fallhoehe (slot 28), like P_100_rel (19) and Tacc (20), is formatted
                        // without a percentage in both branches. Only the colour and arrow loops
                        // treat these slots like the others.
                        actionDisplayElement.Fallhoehe = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[28]);
                        actionDisplayElement.IsometrischeMaximalkraftAbs = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[29]);
                        actionDisplayElement.IsometrischeMaximalkraftRel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[30]);
                        actionDisplayElement.IsometrischeMaximalkraftLinks = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[31]);
                        actionDisplayElement.IsometrischeMaximalkraftRechts = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[32]);
                        // This is the only slot negated in the plain branch: a stored -12.5 shows
                        // as 12.5, and a stored 4.0 shows as -4.0. The percentage branch uses
                        // Math.Abs for the same slot instead, where both stored values show as
                        // positive.
                        actionDisplayElement.BremsleistungRelativ = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, -action.ArrayData[33]);
                        actionDisplayElement.P002 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[34]);
                        actionDisplayElement.P005 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[35]);
                        actionDisplayElement.P011 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[36]);
                        actionDisplayElement.P012 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[37]);
                        actionDisplayElement.P015 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[38]);
                        actionDisplayElement.P016 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[39]);
                        actionDisplayElement.P018 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[40]);
                        actionDisplayElement.P019 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[41]);
                        actionDisplayElement.P020 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[42]);
                        actionDisplayElement.P023 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[43]);
                        actionDisplayElement.P028 = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[44]);
                        actionDisplayElement.P029 = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[45]);
                        actionDisplayElement.P031 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[46]);
                        actionDisplayElement.P033 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[47]);
                        actionDisplayElement.P034 = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[48]);
                        actionDisplayElement.P036 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[49]);
                        actionDisplayElement.P037 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[50]);
                        actionDisplayElement.P038 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[51]);
                        actionDisplayElement.P039 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[52]);
                        actionDisplayElement.P040 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[53]);
                        actionDisplayElement.P041 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[54]);
                        actionDisplayElement.P042 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[55]);
                        actionDisplayElement.P043 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[56]);
                        actionDisplayElement.P044 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[57]);
                        actionDisplayElement.P045 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[58]);
                        actionDisplayElement.P046 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[59]);
                        actionDisplayElement.P047 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[60]);
                        actionDisplayElement.P048 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[61]);
                        actionDisplayElement.P049 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[62]);
                        actionDisplayElement.P050 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[63]);
                        actionDisplayElement.P051 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[64]);
                        actionDisplayElement.P052 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[65]);
                        actionDisplayElement.P053 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[66]);
                        actionDisplayElement.P054 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[67]);
                        actionDisplayElement.P055 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[68]);
                        actionDisplayElement.P056 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[69]);
                        actionDisplayElement.P058 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[70]);
                        actionDisplayElement.P059 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[71]);
                        actionDisplayElement.P061 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[72]);
                        actionDisplayElement.P063 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[73]);
                        actionDisplayElement.P064 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[74]);
                        actionDisplayElement.P065 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[75]);
                        actionDisplayElement.P077 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[76]);
                        actionDisplayElement.P078 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[77]);
                        actionDisplayElement.P079 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[78]);
                        actionDisplayElement.P080 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[79]);
                        actionDisplayElement.P081 = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[80]);
                        actionDisplayElement.P082 = string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen, action.ArrayData[81]);
                        actionDisplayElement.P083 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[82]);
                        actionDisplayElement.P084 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[83]);
                        actionDisplayElement.P085 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[84]);
                        actionDisplayElement.P086 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[85]);
                        actionDisplayElement.P087 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[86]);
                        actionDisplayElement.P109 = string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle, action.ArrayData[87]);
                        actionDisplayElement.P111 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[88]); 

                        // Slots 89 to 93 follow P111 in the array, so it is their position in
                        // ArrayData, not the number in their names, that fixes the index read
                        // here.
                        actionDisplayElement.P066 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[89]);
                        actionDisplayElement.P067 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[90]);
                        actionDisplayElement.P068 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[91]);

                        actionDisplayElement.P071 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[92]);
                        actionDisplayElement.P070 = string.Format(Strings.ActionDisplayElement_Parameter_KeineNachkommastelle, action.ArrayData[93]);
                    }
                    else
                    {
                        // Percentage branch: most slots show the value, its share of actionMax's
                        // value in the same slot, and GetTendency's suffix against prevAction. For
                        // example, a value of 40 with a maximum of 50 gives 40 / 50 * 100 = 80,
                        // and the action that holds the maximum shows 100. The share always uses
                        // the same slot index in both arrays.
                        actionDisplayElement.Ppos_rel =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[12],
                                action.ArrayData[12] / actionMax.ArrayData[12] * 100) +
                            GetTendency(12, action, prevAction);
                        actionDisplayElement.P1_3_rel =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[13],
                                action.ArrayData[13] / actionMax.ArrayData[13] * 100) +
                            GetTendency(13, action, prevAction);
                        actionDisplayElement.Smax =
                            string.Format(
                                Strings.ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[14],
                                action.ArrayData[14] / actionMax.ArrayData[14] * 100) +
                            GetTendency(14, action, prevAction);
                        actionDisplayElement.P3_3_rel =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[15],
                                action.ArrayData[15] / actionMax.ArrayData[15] * 100) +
                            GetTendency(15, action, prevAction);
                        // Force values such as Fv0 and Fmax are formatted without decimals, but
                        // their percentage is still computed from the full double values. 1234.6
                        // against 1300 prints the rounded value and about 95 percent.
                        actionDisplayElement.Fv0 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[16],
                                action.ArrayData[16] / actionMax.ArrayData[16] * 100) +
                            GetTendency(16, action, prevAction);
                        actionDisplayElement.Fmax =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[17],
                                action.ArrayData[17] / actionMax.ArrayData[17] * 100) +
                                GetTendency(17, action, prevAction);
                        // Spos gets neither a percentage nor GetTendency. Instead it appends the
                        // signed difference to the previous action in its own resource format. For
                        // a current 32.5 and a previous 30.0, 2.5 is formatted; a drop to 28.0
                        // formats -2.5. Equal values, a missing prevAction, or a NaN difference
                        // (where the comparison is false) append an empty string.
                        actionDisplayElement.Spos = string.Format(
                            Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                            action.ArrayData[18]) + (prevAction != null && Math.Abs(action.ArrayData[18] - prevAction.ArrayData[18]) > 0 ? string.Format(Strings.TestMainViewModel_Tendency_Spos,
                                                        (action.ArrayData[18] - prevAction.ArrayData[18])) : string.Empty);
                        // P_100_rel (19) and Tacc (20) get neither a percentage nor a tendency in
                        // this branch. They still receive a highlight colour and an arrow in the
                        // loops below, which cover every slot from 12 to 93.
                        actionDisplayElement.P_100_rel =
                            string.Format(Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                action.ArrayData[19]);
                        actionDisplayElement.Tacc =
                            string.Format(Strings.ActionDisplayElement_Parameter_DreiNachkommastellen,
                                action.ArrayData[20]);
                        // Pmax_rel (21) returns to the standard pattern of value, percentage of
                        // maximum, and GetTendency suffix for the same slot.
                        actionDisplayElement.Pmax_rel =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[21],
                                action.ArrayData[21] / actionMax.ArrayData[21] * 100) +
                            GetTendency(21, action, prevAction);
                        actionDisplayElement.Vmax =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen,
                                action.ArrayData[22],
                                action.ArrayData[22] / actionMax.ArrayData[22] * 100) +
                            GetTendency(22, action, prevAction);
                        actionDisplayElement.Ppos_abs =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[23],
                                action.ArrayData[23] / actionMax.ArrayData[23] * 100) +
                            GetTendency(23, action, prevAction);
                        actionDisplayElement.P1_3_abs =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[24],
                                action.ArrayData[24] / actionMax.ArrayData[24] * 100) +
                            GetTendency(24, action, prevAction);
                        actionDisplayElement.Pmax_abs =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[25],
                                action.ArrayData[25] / actionMax.ArrayData[25] * 100) +
                            GetTendency(25, action, prevAction);
                        actionDisplayElement.ReaktivIndex1 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_ZweiNachkommastellen,
                                action.ArrayData[26],
                                action.ArrayData[26] / actionMax.ArrayData[26] * 100) +
                            GetTendency(26, action, prevAction);
                        actionDisplayElement.ReaktivIndex2 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_ZweiNachkommastellen,
                                action.ArrayData[27],
                                action.ArrayData[27] / actionMax.ArrayData[27] * 100) +
                            GetTendency(27, action, prevAction);
                        // Fallhoehe is again shown as the plain value without a suffix. The colour
                        // loop still compares slot 28 against actionMax, so this column can be
                        // highlighted even though no percentage is printed.
                        actionDisplayElement.Fallhoehe =
                            string.Format(
                                Strings.ActionDisplayElement_Parameter_KeineNachkommastelle,
                                action.ArrayData[28]);
                        actionDisplayElement.IsometrischeMaximalkraftAbs =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[29],
                                action.ArrayData[29] / actionMax.ArrayData[29] * 100) +
                            GetTendency(29, action, prevAction);
                        actionDisplayElement.IsometrischeMaximalkraftRel =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[30],
                                action.ArrayData[30] / actionMax.ArrayData[30] * 100) +
                            GetTendency(30, action, prevAction);
                        actionDisplayElement.IsometrischeMaximalkraftLinks =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[31],
                                action.ArrayData[31] / actionMax.ArrayData[31] * 100) +
                            GetTendency(31, action, prevAction);
                        actionDisplayElement.IsometrischeMaximalkraftRechts =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[32],
                                action.ArrayData[32] / actionMax.ArrayData[32] * 100) +
                            GetTendency(32, action, prevAction);
                        // Slot 33 prints its absolute value, so -12.5 and 12.5 both show as 12.5.
                        // Its suffix comes from GetTendencyAbsolute rather than GetTendency, with
                        // the same index, action and prevAction arguments.
                        actionDisplayElement.BremsleistungRelativ =
                            string.Format(
                                Strings.ActionDisplayElement_Parameter_EineNachkommastelle,
                                Math.Abs(action.ArrayData[33])) + GetTendencyAbsolute(33, action, prevAction);
                        // From P002 (slot 34) up to slot 93, every slot follows the same
                        // value–percentage–tendency pattern and differs only in its format
                        // resource. A new slot in this range can copy a neighbour and change the
                        // index in all four places: the value, the percentage numerator, the
                        // maximum, and the tendency call.
                        actionDisplayElement.P002 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[34],
                                action.ArrayData[34] / actionMax.ArrayData[34] * 100) +
                            GetTendency(34, action, prevAction);
                        actionDisplayElement.P005 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[35],
                                action.ArrayData[35] / actionMax.ArrayData[35] * 100) +
                            GetTendency(35, action, prevAction);
                        actionDisplayElement.P011 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[36],
                                action.ArrayData[36] / actionMax.ArrayData[36] * 100) +
                            GetTendency(36, action, prevAction);
                        actionDisplayElement.P012 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[37],
                                action.ArrayData[37] / actionMax.ArrayData[37] * 100) +
                            GetTendency(37, action, prevAction);
                        actionDisplayElement.P015 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[38],
                                action.ArrayData[38] / actionMax.ArrayData[38] * 100) +
                            GetTendency(38, action, prevAction);

                        actionDisplayElement.P016 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[39],
                                action.ArrayData[39] / actionMax.ArrayData[39] * 100) +
                            GetTendency(39, action, prevAction);
                        actionDisplayElement.P018 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[40],
                                action.ArrayData[40] / actionMax.ArrayData[40] * 100) +
                            GetTendency(40, action, prevAction);
                        actionDisplayElement.P019 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[41],
                                action.ArrayData[41] / actionMax.ArrayData[41] * 100) +
                            GetTendency(41, action, prevAction);
                        actionDisplayElement.P020 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[42],
                                action.ArrayData[42] / actionMax.ArrayData[42] * 100) +
                            GetTendency(42, action, prevAction);
                        actionDisplayElement.P023 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[43],
                                action.ArrayData[43] / actionMax.ArrayData[43] * 100) +
                            GetTendency(43, action, prevAction);
                        actionDisplayElement.P028 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen,
                                action.ArrayData[44],
                                action.ArrayData[44] / actionMax.ArrayData[44] * 100) +
                            GetTendency(44, action, prevAction);
                        actionDisplayElement.P029 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen,
                                action.ArrayData[45],
                                action.ArrayData[45] / actionMax.ArrayData[45] * 100) +
                            GetTendency(45, action, prevAction);
                        actionDisplayElement.P031 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[46],
                                action.ArrayData[46] / actionMax.ArrayData[46] * 100) +
                            GetTendency(46, action, prevAction);
                        actionDisplayElement.P033 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[47],
                                action.ArrayData[47] / actionMax.ArrayData[47] * 100) +
                            GetTendency(47, action, prevAction);
                        actionDisplayElement.P034 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen,
                                action.ArrayData[48],
                                action.ArrayData[48] / actionMax.ArrayData[48] * 100) +
                            GetTendency(48, action, prevAction);
                        actionDisplayElement.P036 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[49],
                                action.ArrayData[49] / actionMax.ArrayData[49] * 100) +
                            GetTendency(49, action, prevAction);
                        actionDisplayElement.P037 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[50],
                                action.ArrayData[50] / actionMax.ArrayData[50] * 100) +
                            GetTendency(50, action, prevAction);
                        actionDisplayElement.P038 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[51],
                                action.ArrayData[51] / actionMax.ArrayData[51] * 100) +
                            GetTendency(51, action, prevAction);
                        actionDisplayElement.P039 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[52],
                                action.ArrayData[52] / actionMax.ArrayData[52] * 100) +
                            GetTendency(52, action, prevAction);
                        actionDisplayElement.P040 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[53],
                                action.ArrayData[53] / actionMax.ArrayData[53] * 100) +
                            GetTendency(53, action, prevAction);
                        actionDisplayElement.P041 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[54],
                                action.ArrayData[54] / actionMax.ArrayData[54] * 100) +
                            GetTendency(54, action, prevAction);
                        actionDisplayElement.P042 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[55],
                                action.ArrayData[55] / actionMax.ArrayData[55] * 100) +
                            GetTendency(55, action, prevAction);
                        actionDisplayElement.P043 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[56],
                                action.ArrayData[56] / actionMax.ArrayData[56] * 100) +
                            GetTendency(56, action, prevAction);
                        actionDisplayElement.P044 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[57],
                                action.ArrayData[57] / actionMax.ArrayData[57] * 100) +
                            GetTendency(57, action, prevAction);
                        actionDisplayElement.P045 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[58],
                                action.ArrayData[58] / actionMax.ArrayData[58] * 100) +
                            GetTendency(58, action, prevAction);
                        actionDisplayElement.P046 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[59],
                                action.ArrayData[59] / actionMax.ArrayData[59] * 100) +
                            GetTendency(59, action, prevAction);
                        actionDisplayElement.P047 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[60],
                                action.ArrayData[60] / actionMax.ArrayData[60] * 100) +
                            GetTendency(60, action, prevAction);
                        actionDisplayElement.P048 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[61],
                                action.ArrayData[61] / actionMax.ArrayData[61] * 100) +
                            GetTendency(61, action, prevAction);
                        actionDisplayElement.P049 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[62],
                                action.ArrayData[62] / actionMax.ArrayData[62] * 100) +
                            GetTendency(62, action, prevAction);
                        actionDisplayElement.P050 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[63],
                                action.ArrayData[63] / actionMax.ArrayData[63] * 100) +
                            GetTendency(63, action, prevAction);
                        actionDisplayElement.P051 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[64],
                                action.ArrayData[64] / actionMax.ArrayData[64] * 100) +
                            GetTendency(64, action, prevAction);
                        actionDisplayElement.P052 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[65],
                                action.ArrayData[65] / actionMax.ArrayData[65] * 100) +
                            GetTendency(65, action, prevAction);
                        actionDisplayElement.P053 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[66],
                                action.ArrayData[66] / actionMax.ArrayData[66] * 100) +
                            GetTendency(66, action, prevAction);
                        actionDisplayElement.P054 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[67],
                                action.ArrayData[67] / actionMax.ArrayData[67] * 100) +
                            GetTendency(67, action, prevAction);
                        actionDisplayElement.P055 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[68],
                                action.ArrayData[68] / actionMax.ArrayData[68] * 100) +
                            GetTendency(68, action, prevAction);
                        actionDisplayElement.P056 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[69],
                                action.ArrayData[69] / actionMax.ArrayData[69] * 100) +
                            GetTendency(69, action, prevAction);
                        actionDisplayElement.P058 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[70],
                                action.ArrayData[70] / actionMax.ArrayData[70] * 100) +
                            GetTendency(70, action, prevAction);
                        actionDisplayElement.P059 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[71],
                                action.ArrayData[71] / actionMax.ArrayData[71] * 100) +
                            GetTendency(71, action, prevAction);
                        actionDisplayElement.P061 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[72],
                                action.ArrayData[72] / actionMax.ArrayData[72] * 100) +
                            GetTendency(72, action, prevAction);
                        actionDisplayElement.P063 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[73],
                                action.ArrayData[73] / actionMax.ArrayData[73] * 100) +
                            GetTendency(73, action, prevAction);
                        actionDisplayElement.P064 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[74],
                                action.ArrayData[74] / actionMax.ArrayData[74] * 100) +
                            GetTendency(74, action, prevAction);
                        actionDisplayElement.P065 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[75],
                                action.ArrayData[75] / actionMax.ArrayData[75] * 100) +
                            GetTendency(75, action, prevAction);
                        actionDisplayElement.P077 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[76],
                                action.ArrayData[76] / actionMax.ArrayData[76] * 100) +
                            GetTendency(76, action, prevAction);
                        actionDisplayElement.P078 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[77],
                                action.ArrayData[77] / actionMax.ArrayData[77] * 100) +
                            GetTendency(77, action, prevAction);
                        actionDisplayElement.P079 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[78],
                                action.ArrayData[78] / actionMax.ArrayData[78] * 100) +
                            GetTendency(78, action, prevAction);
                        actionDisplayElement.P080 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[79],
                                action.ArrayData[79] / actionMax.ArrayData[79] * 100) +
                            GetTendency(79, action, prevAction);
                        // P081 and P082 (slots 80 and 81) use the three-decimal percentage format,
                        // matching the plain branch.
                        actionDisplayElement.P081 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen,
                                action.ArrayData[80],
                                action.ArrayData[80] / actionMax.ArrayData[80] * 100) +
                            GetTendency(80, action, prevAction);

                        actionDisplayElement.P082 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_DreiNachkommastellen,
                                action.ArrayData[81],
                                action.ArrayData[81] / actionMax.ArrayData[81] * 100) +
                            GetTendency(81, action, prevAction);
                        actionDisplayElement.P083 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[82],
                                action.ArrayData[82] / actionMax.ArrayData[82] * 100) +
                            GetTendency(82, action, prevAction);
                        actionDisplayElement.P084 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[83],
                                action.ArrayData[83] / actionMax.ArrayData[83] * 100) +
                            GetTendency(83, action, prevAction);
                        actionDisplayElement.P085 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[84],
                                action.ArrayData[84] / actionMax.ArrayData[84] * 100) +
                            GetTendency(84, action, prevAction);
                        actionDisplayElement.P086 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[85],
                                action.ArrayData[85] / actionMax.ArrayData[85] * 100) +
                            GetTendency(85, action, prevAction);
                        actionDisplayElement.P087 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[86],
                                action.ArrayData[86] / actionMax.ArrayData[86] * 100) +
                            GetTendency(86, action, prevAction);
                        actionDisplayElement.P109 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_EineNachkommastelle,
                                action.ArrayData[87],
                                action.ArrayData[87] / actionMax.ArrayData[87] * 100) +
                            GetTendency(87, action, prevAction);
                        // P111 is slot 88, the last of the P-properties in ascending slot order
                        // before the five trailing slots below.
                        actionDisplayElement.P111 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[88],
                                action.ArrayData[88] / actionMax.ArrayData[88] * 100) +
                            GetTendency(88, action, prevAction);

                        // Slots 89 to 93 again map to P066, P067, P068, P071 and P070 in that
                        // order, matching the plain branch index for index.
                        actionDisplayElement.P066 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[89],
                                action.ArrayData[89] / actionMax.ArrayData[89] * 100) +
                            GetTendency(89, action, prevAction);
                        actionDisplayElement.P067 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[90],
                                action.ArrayData[90] / actionMax.ArrayData[90] * 100) +
                            GetTendency(90, action, prevAction);
                        actionDisplayElement.P068 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[91],
                                action.ArrayData[91] / actionMax.ArrayData[91] * 100) +
                            GetTendency(91, action, prevAction);

                        actionDisplayElement.P071 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[92],
                                action.ArrayData[92] / actionMax.ArrayData[92] * 100) +
                            GetTendency(92, action, prevAction);
                        actionDisplayElement.P070 =
                            string.Format(
                                Strings
                                    .ActionDisplayElement_ParameterMitProzent_KeineNachkommastelle,
                                action.ArrayData[93],
                                action.ArrayData[93] / actionMax.ArrayData[93] * 100) +
                            GetTendency(93, action, prevAction);

                        // Textfarbe exists only for rows in the percentage branch and is sized 94,
                        // so it can be indexed by ArrayData slot directly; entries 0 to 11 stay
                        // null.
                        actionDisplayElement.Textfarbe = new Brush[94];
                        // The loop covers all displayed slots, including 18, 19, 20, 28 and 33,
                        // which show no percentage.
                        for (int i = 12; i < 94; i += 1)
                        {
                            // A slot is highlighted when the action reaches or exceeds the
                            // maximum. With a maximum of 50, values of 50 or 52 get highlightColor
                            // and 49.9 gets stdColor. The action that supplies the maximum is
                            // therefore highlighted in every slot where it holds the top value,
                            // and equal values highlight several rows.
                            if (actionMax.ArrayData[i] <= action.ArrayData[i])
                                actionDisplayElement.Textfarbe[i] = highlightColor;
                            else actionDisplayElement.Textfarbe[i] = stdColor;
                        }
                    }

                    // Arrows depend only on prevAction, not on actionMax, so rows from the plain
                    // branch get them too. When no previous action is found, Pfeile is not
                    // assigned here.
                    if (prevAction != null)
                    {
                        // Pfeile is sized 94 like Textfarbe and indexed by ArrayData slot, with
                        // entries 0 to 11 left null.
                        actionDisplayElement.Pfeile = new BitmapImage[94];
                        for (int i = 12; i < 94; i += 1)
                        {
                            // Only a strict increase shows arrowImage. A previous 30 and a current
                            // 32 gets the arrow, while equal or lower values get null, so a
                            // decrease looks the same as no change in this column.
                            if (action.ArrayData[i] > prevAction.ArrayData[i])
                                actionDisplayElement.Pfeile[i] = arrowImage;
                            else
                                actionDisplayElement.Pfeile[i] = null;
                        }
                    }

                    // The row carries the action's ForceCurve as Kraftkurve, so whichever row ends
                    // up in SelectedCurve brings its own curve along.
                    actionDisplayElement.Kraftkurve = action.ForceCurve;
                    // The row is added before the selection check, so SelectedCurve only ever
                    // refers to an element that is already in the list.
                    ActionDisplayList.Add(actionDisplayElement);
                    // Reselection by ID happens only outside measuring. While measuring, the final
                    // block selects the newest row instead, even if the remembered ID is still
                    // present. If several rows share the remembered ID, the last one added wins.
                    if (selectedAUsfuerhung == actionDisplayElement.ID && !_measuringActiv)
                    {
                        SelectedCurve = actionDisplayElement;
                    }

                    // The handler is attached only after all assignments above. Any
                    // PropertyChanged raised while the row is being filled therefore reaches no
                    // handler of this view model, and only later changes to the row do.
                    actionDisplayElement.PropertyChanged += OnActionDisplayElementPropertyChanged;
                }
            }

            // The fallback runs when no row matched the remembered ID, when measuring, or when the
            // outer guard left the list empty. The early return for tests with fewer than two
            // actions skips this block entirely.
            if (SelectedCurve == null && ActionDisplayList != null)
            {
                // With an empty list SelectedCurve stays null. While measuring, Last() is the row
                // with the latest JumpTime; otherwise First() is the first row in SortActions
                // order.
                if (ActionDisplayList.Count > 0)
                    SelectedCurve = _measuringActiv ? ActionDisplayList.Last() : ActionDisplayList.First();
            }
        }
    }
}
