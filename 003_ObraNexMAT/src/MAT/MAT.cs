/*
 * Selects stored cyclic tests that are comparable to a reference test, and trims test and action
 * lists by date and validity. FindComparableCycTests first checks the reference itself. It then
 * filters candidates by training flag, date window and analysability, rebuilds each one from its
 * valid actions through ValidActions, and keeps it if its max loads or single action loads lie
 * near the reference load. TestsUpToReference and FirstTestUpToReference cut a list at the
 * reference's date. DockingPaneInfo is a separate holder of values, counts and flags with no
 * behaviour of its own.
 */
using System;
using System.Collections.Generic;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;

namespace MAT
{
    /// <summary>
    /// All fields are public and start at 0 or false on a new instance until something assigns
    /// them.
    /// </summary>
    public class DockingPaneInfo
    {
        public double meanMaxLoad;

        public double muskelstatus;

        public double spannungsfaehigkeit;

        public double aktivierungsfaehigkeit;

        public double overallIndex;

        public double trainingskapazitaet;

        public double refVariation;

        public double nameDisposed;

        public double query;

        public double meanGradient;

        public double powerSumRatio;

        public double bodyWeight;

        public double meanVariation;

        public double risiko;

        public double statoKviPos;

        public double elastoKviPos;

        public double statoKvi02;

        public double elastoKvi02;

        public double statoKvFmax;

        public double elastoKvFmax;

        public double variationSpread;

        public long testCount;

        public long actionCount;

        public bool versionMap;

        public bool lowRepetitions;
    }

    public static class DeviceDictionary
    {
        public const double queryHandle = 110;

        /// <summary>
        /// Returns null when tests or reference is missing, when the reference is not cyclic, or
        /// when a strict check fails. Otherwise it returns a new list of rebuilt candidates in
        /// input order, which may be empty.
        /// </summary>
        public static List<MldTestActions> FindComparableCycTests(List<MldTestActions> tests, MldTestActions reference,
            int days, double tolerance, bool lenient, TestFilterState filterState)
        {
            if (tests == null || reference == null)
            {
                return null;
            }

            // doUpdate runs before IsCycTest and the reference's load properties are read.
            reference.doUpdate();

            if (!reference.IsCycTest)
            {
                return null;
            }

            // With lenient false, the reference must have elasto and stato loads within
            // tolerance of each other, and every load must be at least 0.1 - tolerance. Otherwise no
            // list is returned at all.
            if (!lenient)
            {
                if (Math.Abs(reference.ElastomaxLoad - reference.StatomaxLoad) > tolerance)
                {
                    return null;
                }

                if (Math.Abs(reference.ElastominLoad - reference.StatominLoad) > tolerance)
                {
                    return null;
                }

                if (reference.StatomaxLoad < 0.1 - tolerance)
                {
                    return null;
                }

                if (reference.ElastomaxLoad < 0.1 - tolerance)
                {
                    return null;
                }

                if (reference.StatominLoad < 0.1 - tolerance)
                {
                    return null;
                }

                if (reference.ElastominLoad < 0.1 - tolerance)
                {
                    return null;
                }
            }

            if (days < 0)
            {
                // A negative day count is treated as its magnitude, so -7 and 7 both give a
                // seven-day window.
                days = Math.Abs(days);
            }

            var timeSpan = new TimeSpan(days * 1, 0, 0, 0);


            // This is the mean of the two max loads. For example, 40 and 44 give 42, and with
            // tolerance 3 a candidate max load from 39 to 45 matches.
            var testForce = (reference.ElastomaxLoad + reference.StatomaxLoad) / 2;
            var testActionsList = new List<MldTestActions>();


            // This is the lower bound of the window; a reference dated the 20th with days 7 gives
            // the 13th.
            var filterDate = reference.Test.Datum - timeSpan;

            foreach (MldTestActions testAction in tests)
            {
                if (filterState == TestFilterState.KeinTraining && testAction.Test.Training)
                {
                    continue;
                }

                if (filterState == TestFilterState.Training && !testAction.Test.Training)
                {
                    continue;
                }

                if (testAction == null || testAction.Test == null || !testAction.IsCycTest)
                {
                    continue;
                }

                // Unless lenient is set, only tests strictly after filterDate are kept, so a
                // test exactly that many days earlier is dropped.
                if (!(testAction.Test.Datum > filterDate || lenient))
                {
                    continue;
                }

                // This upper bound applies even when lenient is set. A test on the same date as
                // the reference is kept, and so is the reference itself if it is in the list.
                if (testAction.Test.Datum > reference.Test.Datum)
                {
                    continue;
                }

                if (!(testAction.IsAnalyseable || lenient))
                {
                    continue;
                }


                // The result holds this rebuilt object, not the input element. ValidActions
                // returns null for fewer than four actions, so the rebuilt ActionList may be null,
                // which the action scan below checks for.
                var counter = new MldTestActions(testAction.Test, ValidActions(testAction.ActionList));


                // A candidate counts if its elasto or stato max load lies within tolerance of
                // testForce. When lenient is set, it also counts if it lies within tolerance
                // of the reference's own elasto or stato max load.
                if (Math.Abs(counter.ElastomaxLoad - testForce) <= tolerance ||
                    Math.Abs(counter.StatomaxLoad - testForce) <= tolerance ||
                    (lenient && (Math.Abs(counter.ElastomaxLoad - reference.ElastomaxLoad) <= tolerance ||
                                       Math.Abs(counter.StatomaxLoad - reference.StatomaxLoad) <= tolerance)))
                {
                    testActionsList.Add(counter);
                }
                else if (counter.ElastomaxLoad - testForce > tolerance ||
                         counter.StatomaxLoad - testForce > tolerance || lenient)
                {
                    if (counter.ActionList != null)
                    {
                        foreach (MldAction cycleAction in counter.ActionList)
                        {
                            // This uses a strict comparison, so a load exactly tolerance away does
                            // not match here, though it would at the max-load level.
                            if (!(Math.Abs(cycleAction.LastinProzent - testForce) < tolerance ||
                                  lenient && ((cycleAction.isElasto &&
                                                     Math.Abs(cycleAction.LastinProzent -
                                                              reference.ElastomaxLoad) < tolerance) ||
                                                    (cycleAction.isStato && Math.Abs(cycleAction.LastinProzent -
                                                                                     reference.StatomaxLoad) <
                                                     tolerance))))
                            {
                                continue;
                            }

                            testActionsList.Add(counter);

                            // Stopping at the first matching action adds each candidate at most
                            // once.
                            break;
                        }
                    }
                }
            }

            return testActionsList;
        }

        /// <summary>
        /// Returns null for a null list or one with fewer than four actions. Otherwise it returns
        /// the actions with Gueltig set, in order, which may be an empty list.
        /// </summary>
        public static List<MldAction> ValidActions(List<MldAction> actions)
        {
            if (actions == null || actions.Count < 4)
            {
                return null;
            }

            var output = new List<MldAction>();

            foreach (MldAction action in actions)
            {
                if (action.Gueltig)
                {
                    output.Add(action);
                }
            }

            return output;
        }

        /// <summary>
        /// Returns an empty list rather than null on missing input. It keeps tests dated on or
        /// before the reference and preserves their order.
        /// </summary>
        public static List<MldTestActions> TestsUpToReference(List<MldTestActions> tests,
            MldTestActions reference)
        {
            var output = new List<MldTestActions>();

            if (reference == null || tests == null)
            {
                return output;
            }

            foreach (MldTestActions testAction in tests)
            {
                if (testAction.Test.Datum > reference.Test.Datum)
                {
                    continue;
                }

                output.Add(testAction);
            }

            return output;
        }

        /// <summary>
        /// Returns the first match in list order, which is the earliest date only if the list is
        /// sorted that way. It returns null when nothing qualifies or input is missing.
        /// </summary>
        public static MldTestActions FirstTestUpToReference(List<MldTestActions> tests, MldTestActions reference)
        {
            MldTestActions output = null;

            if (reference == null || tests == null)
            {
                return output;
            }

            foreach (MldTestActions testAction in tests)
            {
                if (testAction.Test.Datum > reference.Test.Datum)
                {
                    continue;
                }

                output = testAction;

                break;
            }

            return output;
        }
    }
}
