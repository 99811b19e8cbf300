using System;
using System.Collections.Generic;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;

namespace MAT
{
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

        public static List<MldTestActions> BatchBuildMenu(List<MldTestActions> queryHandle, MldTestActions colorToken,
            int containerSet, double userData, bool captionLength, TestFilterState lockHeader)
        {
            if (queryHandle == null || colorToken == null)
            {
                return null;
            }

            // Refresh the reference before its IsCycTest flag and loads are read.
            colorToken.doUpdate();

            if (!colorToken.IsCycTest)
            {
                return null;
            }

            // With captionLength false, the reference must have elasto and stato loads within
            // userData of each other, and every load must be at least 0.1 - userData. Otherwise no
            // list is returned at all.
            if (!captionLength)
            {
                if (Math.Abs(colorToken.ElastomaxLoad - colorToken.StatomaxLoad) > userData)
                {
                    return null;
                }

                if (Math.Abs(colorToken.ElastominLoad - colorToken.StatominLoad) > userData)
                {
                    return null;
                }

                if (colorToken.StatomaxLoad < 0.1 - userData)
                {
                    return null;
                }

                if (colorToken.ElastomaxLoad < 0.1 - userData)
                {
                    return null;
                }

                if (colorToken.StatominLoad < 0.1 - userData)
                {
                    return null;
                }

                if (colorToken.ElastominLoad < 0.1 - userData)
                {
                    return null;
                }
            }

            // A negative day count is treated as its magnitude, so -7 and 7 give the same window.
            if (containerSet < 0)
            {
                containerSet = Math.Abs(containerSet);
            }

            var timeSpan = new TimeSpan(containerSet * 1, 0, 0, 0);


            // This is the mean of the two max loads. For example, 40 and 44 give 42, and with
            // userData 3 a candidate max load from 39 to 45 matches.
            var testForce = (colorToken.ElastomaxLoad + colorToken.StatomaxLoad) / 2;
            var testActionsList = new List<MldTestActions>();


            var filterDate = colorToken.Test.Datum - timeSpan;

            foreach (MldTestActions testAction in queryHandle)
            {
                if (lockHeader == TestFilterState.KeinTraining && testAction.Test.Training)
                {
                    continue;
                }

                if (lockHeader == TestFilterState.Training && !testAction.Test.Training)
                {
                    continue;
                }

                // This null check comes after the filter checks above, which already read
                // testAction.Test. So a null entry or null Test fails there before it reaches this
                // line.
                if (testAction == null || testAction.Test == null || !testAction.IsCycTest)
                {
                    continue;
                }

                // Unless captionLength is set, only tests strictly after filterDate are kept, so a
                // test exactly containerSet days earlier is dropped.
                if (!(testAction.Test.Datum > filterDate || captionLength))
                {
                    continue;
                }

                if (testAction.Test.Datum > colorToken.Test.Datum)
                {
                    continue;
                }

                if (!(testAction.IsAnalyseable || captionLength))
                {
                    continue;
                }


                // The candidate is rebuilt from its valid repetitions only. This is null when it
                // has fewer than four actions.
                var counter = new MldTestActions(testAction.Test, SelectWindow(testAction.ActionList));


                // A candidate counts if its elasto or stato max load lies within userData of
                // testForce. When captionLength is set, it also counts if it lies within userData
                // of the reference's own elasto or stato max load.
                if (Math.Abs(counter.ElastomaxLoad - testForce) <= userData ||
                    Math.Abs(counter.StatomaxLoad - testForce) <= userData ||
                    (captionLength && (Math.Abs(counter.ElastomaxLoad - colorToken.ElastomaxLoad) <= userData ||
                                       Math.Abs(counter.StatomaxLoad - colorToken.StatomaxLoad) <= userData)))
                {
                    testActionsList.Add(counter);
                }
                else if (counter.ElastomaxLoad - testForce > userData ||
                         counter.StatomaxLoad - testForce > userData || captionLength)
                {
                    if (counter.ActionList != null)
                    {
                        foreach (MldAction cycleAction in counter.ActionList)
                        {
                            if (!(Math.Abs(cycleAction.LastinProzent - testForce) < userData ||
                                  captionLength && ((cycleAction.isElasto &&
                                                     Math.Abs(cycleAction.LastinProzent -
                                                              colorToken.ElastomaxLoad) < userData) ||
                                                    (cycleAction.isStato && Math.Abs(cycleAction.LastinProzent -
                                                                                     colorToken.StatomaxLoad) <
                                                     userData))))
                            {
                                continue;
                            }

                            testActionsList.Add(counter);

                            break;
                        }
                    }
                }
            }

            return testActionsList;
        }

        public static List<MldAction> SelectWindow(List<MldAction> queryHandle)
        {
            // Fewer than four actions yields null rather than an empty list, and callers get that
            // null as the action list.
            if (queryHandle == null || queryHandle.Count < 4)
            {
                return null;
            }

            var output = new List<MldAction>();

            foreach (MldAction action in queryHandle)
            {
                if (action.Gueltig)
                {
                    output.Add(action);
                }
            }

            return output;
        }

        public static List<MldTestActions> BuildPage(List<MldTestActions> queryHandle,
            MldTestActions colorToken)
        {
            var output = new List<MldTestActions>();

            if (colorToken == null || queryHandle == null)
            {
                return output;
            }

            foreach (MldTestActions testAction in queryHandle)
            {
                // Keeps every test dated on or before the reference, including the reference
                // itself if it is in the list.
                if (testAction.Test.Datum > colorToken.Test.Datum)
                {
                    continue;
                }

                output.Add(testAction);
            }

            return output;
        }

        /// <summary>
        /// Returns the first entry in list order dated on or before the reference, or null if none
        /// is.
        /// </summary>
        public static MldTestActions AddNetwork(List<MldTestActions> queryHandle, MldTestActions colorToken)
        {
            MldTestActions output = null;

            if (colorToken == null || queryHandle == null)
            {
                return output;
            }

            foreach (MldTestActions testAction in queryHandle)
            {
                if (testAction.Test.Datum > colorToken.Test.Datum)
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
