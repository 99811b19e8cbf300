/*
 * Computes a set of indices for a reference test by comparing its per-action power maxima with the
 * best maxima found across a list of tests. The constructor does all the work. It derives a high
 * and a low target load from the reference test and evaluates that test with EvaluateLoadedJump or
 * EvaluateBaseJump, depending on its jump kind. It then runs the same evaluation over each test in
 * the list and merges the results with PowerMaxima.Max. VariationSum accumulates variation
 * coefficients of accepted actions, and the Compute helpers divide reference maxima by best maxima
 * and weight the ratios. All fields are readonly and set once in the constructor, and Results is
 * filled only when both maxima sets pass IsComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
namespace MAT
{
    /// <summary>
    /// Evaluates a reference jump test against a list of jump tests and fills the result indices.
    /// </summary>
    public class MemoryScope
    {
        /// <summary>
        /// Created near the end of the constructor; stays null when the constructor returns early
        /// on a null argument.
        /// </summary>
        private readonly DockingPaneInfo results;
        /// <summary>
        /// True only when both refMaxima and bestMaxima pass IsComplete; the index helpers return a
        /// configured fallback when it is false.
        /// </summary>
        private readonly bool dataOk;
        private readonly List<MldTestActions> testList;
        private readonly MldTestActions refTest;
        /// <summary>
        /// Maxima of the reference test alone; used as the dividend in PowerMaxima.Divide.
        /// </summary>
        private readonly PowerMaxima refMaxima;
        /// <summary>
        /// Element-wise maximum over all evaluated tests in testList; used as the divisor in
        /// PowerMaxima.Divide. It starts as an all-zero struct, so a field that no test sets stays
        /// zero and its ratio is left zero by Divide.
        /// </summary>
        private readonly PowerMaxima bestMaxima;
        /// <summary>
        /// Per-action averages of the accepted reference coefficients; they stay zero when the
        /// matching count does not exceed its configured minimum.
        /// </summary>
        private readonly double statoKviPos;
        private readonly double elastoKviPos;
        private readonly double statoKvi02;
        private readonly double elastoKvi02;
        private readonly double statoKvFmax;
        private readonly double elastoKvFmax;
        /// <summary>
        /// Set only when bestMaxima is complete; otherwise both gradients stay zero.
        /// </summary>
        private readonly double elastoGradient;
        private readonly double statoGradient;
        private readonly double bodyWeight;
        /// <summary>
        /// Derived only from the stato and elasto accepted counts of the reference test.
        /// </summary>
        private readonly bool lowRepetitions;
        /// <summary>
        /// Counts every list entry, including null entries and entries without a Test that the
        /// evaluation loop skips.
        /// </summary>
        private readonly long testCount;
        private readonly long actionCount;
        private readonly double meanMaxLoad;
        /// <summary>
        /// Evaluates the reference test and all tests of the list. Input: the test list, the reference test and the load tolerance.
        /// </summary>
        public MemoryScope(List<MldTestActions> testList, MldTestActions refTest, double tolerance)
        {
            // With a null argument the constructor stops here, leaving every field at its default,
            // so Results is null and Dataok is false.
            if (testList == null || refTest == null) { return; }
            this.testList = testList;
            this.refTest = refTest;
            // Both loads start at configured values. They are replaced only when both the elasto
            // and the stato loads of the reference test pass their thresholds.
            double maxLoad = OutlineSettings.UncheckContext(1332);
            double minLoad = OutlineSettings.UncheckContext(1340);
            // Combines the elasto and stato maximum loads through a configured divisor. If only
            // one of them passes its threshold, the configured default is kept.
            if (refTest.ElastomaxLoad > OutlineSettings.UncheckContext(1348) && refTest.StatomaxLoad > OutlineSettings.UncheckContext(1356)) { maxLoad = (refTest.ElastomaxLoad + refTest.StatomaxLoad) / OutlineSettings.UncheckContext(1364); }
            if (refTest.ElastominLoad < OutlineSettings.UncheckContext(1372) && refTest.StatominLoad < OutlineSettings.UncheckContext(1380)) { minLoad = (refTest.ElastominLoad + refTest.StatominLoad) / OutlineSettings.UncheckContext(1388); }
            meanMaxLoad = maxLoad;
            // A reference test without a Test record yields a body weight of zero.
            bodyWeight = refTest.Test != null ? refTest.Test.Gewicht : 0;
            VariationSum elastoSum = default(VariationSum);
            VariationSum statoSum = default(VariationSum);
            // These starting sums are replaced only for a loaded jump, so for a base-jump
            // reference powerSumRatio is computed from the configured starting values.
            double firstPowerSum = OutlineSettings.UncheckContext(1396);
            double secondPowerSum = OutlineSettings.UncheckContext(1404);
            // If Test is null or is neither a loaded nor a base jump, refMaxima stays all zero,
            // IsComplete fails, and dataOk ends up false.
            if (refTest.Test != null)
            {
                if (refTest.Test.IsLoadedJump)
                {
                    // The count in Item3 is discarded here; reference actions enter actionCount
                    // only if the reference test is also in testList.
                    var evaluation = EvaluateLoadedJump(tolerance, refTest, maxLoad, minLoad);
                    elastoSum = evaluation.Item1;
                    statoSum = evaluation.Item2;
                    refMaxima = evaluation.Item4;
                    var powerSums = SumMaxPower(refTest);
                    firstPowerSum = powerSums.Item1;
                    secondPowerSum = powerSums.Item2;
                }
                else if (refTest.Test.IsBaseJump)
                {
                    // A base jump is evaluated at the single low load only; maxLoad is not used
                    // for it.
                    var evaluation = EvaluateBaseJump(tolerance, refTest, minLoad);
                    elastoSum = evaluation.Item1;
                    statoSum = evaluation.Item2;
                    refMaxima = evaluation.Item4;
                }
            }
            // Averages are taken only above a configured count; otherwise the stato coefficients
            // stay zero and later feed zeros into meanVariation and variationSpread.
            if (statoSum.Count > OutlineSettings.SelectWindow(1412))
            {
                statoKviPos = statoSum.KviPos / statoSum.Count;
                statoKvi02 = statoSum.Kvi02 / statoSum.Count;
                statoKvFmax = statoSum.KvFmax / statoSum.Count;
            }
            if (elastoSum.Count > OutlineSettings.SelectWindow(1416))
            {
                elastoKviPos = elastoSum.KviPos / elastoSum.Count;
                elastoKvi02 = elastoSum.Kvi02 / elastoSum.Count;
                elastoKvFmax = elastoSum.KvFmax / elastoSum.Count;
            }
            // If the stato count reaches a configured value, the flag comes from another
            // configured value. Otherwise it is true only when the elasto count is below its
            // configured limit.
            lowRepetitions = (statoSum.Count >= OutlineSettings.SelectWindow(1420) ? OutlineSettings.SelectWindow(1428) : elastoSum.Count < OutlineSettings.SelectWindow(1424) ? 1 : 0) != 0;
            // Read before the loop so that the reference completeness is judged from the reference
            // test alone.
            bool refComplete = refMaxima.IsComplete;
            testCount = testList.Count;
            actionCount = OutlineSettings.SelectWindow(1432);
            // Entries that are null or have no Test are skipped. A test that is neither a loaded
            // nor a base jump adds the configured starting count and merges an all-zero
            // PowerMaxima.
            foreach (MldTestActions test in testList.Where(x => x?.Test != null))
            {
                int count = OutlineSettings.SelectWindow(1436);
                PowerMaxima maxima = default(PowerMaxima);
                if (test.Test.IsLoadedJump)
                {
                    // Every test is matched against the loads derived from the reference test, so
                    // all tests are compared at the same target loads.
                    var loadedEvaluation = EvaluateLoadedJump(tolerance, test, maxLoad, minLoad);
                    count = loadedEvaluation.Item3;
                    maxima = loadedEvaluation.Item4;
                }
                else if (test.Test.IsBaseJump)
                {
                    var baseEvaluation = EvaluateBaseJump(tolerance, test, minLoad);
                    count = baseEvaluation.Item3;
                    maxima = baseEvaluation.Item4;
                }
                actionCount += count;
                // The merge is field by field, so each field of bestMaxima can come from a
                // different test. For example, a HighP13Elasto of 5 in one test and 7 in another
                // leaves 7.
                bestMaxima = PowerMaxima.Max(bestMaxima, maxima);
            }
            bool bestComplete = bestMaxima.IsComplete;
            dataOk = bestComplete && refComplete;
            // The gradients read only refMaxima and RefTest, but they are computed only when the
            // merged maxima are complete.
            if (bestComplete)
            {
                elastoGradient = ComputeElastoGradient();
                statoGradient = ComputeStatoGradient();
            }
            // Results is created even when dataOk is false. In that case it stays as newly
            // constructed, because the next line returns before any assignment.
            results = new DockingPaneInfo();
            if (!Dataok) { return; }
            // The index helpers check Dataok again; here it is always true because of the return
            // above.
            Results.aktivierungsfaehigkeit = ComputeLowLoadIndex();
            Results.overallIndex = ComputeOverallIndex();
            // overallIndex must be assigned before this line because trainingskapazitaet is derived from
            // it. The next line then enforces a lower bound.
            Results.trainingskapazitaet = (Results.overallIndex - OutlineSettings.UncheckContext(1440)) / OutlineSettings.UncheckContext(1448);
            if (Results.trainingskapazitaet < OutlineSettings.UncheckContext(1456)) { Results.trainingskapazitaet = OutlineSettings.UncheckContext(1464); }
            Results.muskelstatus = ComputeStatoIndex();
            Results.refVariation = ComputeRefVariation();
            Results.meanMaxLoad = meanMaxLoad;
            Results.spannungsfaehigkeit = ComputeElastoIndex();
            // Combines both load-power gradients through a configured divisor.
            Results.meanGradient = (elastoGradient + statoGradient) / OutlineSettings.UncheckContext(1472);
            // Uses double division, so a zero secondPowerSum yields infinity or NaN rather than an
            // exception. The ratio is then scaled and offset by configured values.
            Results.powerSumRatio = firstPowerSum / secondPowerSum * OutlineSettings.UncheckContext(1480) - OutlineSettings.UncheckContext(1488);
            // meanVariation and risiko both receive the same value from
            // ComputeMeanVariation.
            Results.meanVariation = ComputeMeanVariation();
            // The averaged coefficients are copied unchanged, so each is zero if its count did not
            // exceed the minimum.
            Results.bodyWeight = bodyWeight;
            Results.elastoKvFmax = elastoKvFmax;
            Results.statoKvFmax = statoKvFmax;
            Results.elastoKvi02 = elastoKvi02;
            Results.statoKvi02 = statoKvi02;
            Results.elastoKviPos = elastoKviPos;
            Results.statoKviPos = statoKviPos;
            Results.risiko = ComputeMeanVariation();
            Results.actionCount = actionCount;
            Results.testCount = testCount;
            // Combines the six averaged coefficients through a configured divisor before their
            // spread is measured.
            double mean = (Results.elastoKvFmax + Results.statoKvFmax + Results.elastoKvi02 + Results.statoKvi02 + Results.elastoKviPos + Results.statoKviPos) / OutlineSettings.UncheckContext(1496);
            // Adds up each coefficient's deviation from that combined value, raised to its own
            // configured exponent.
            Results.variationSpread = System.Math.Pow(mean - Results.elastoKvFmax, OutlineSettings.UncheckContext(1504)) + System.Math.Pow(mean - Results.statoKvFmax, OutlineSettings.UncheckContext(1512)) + System.Math.Pow(mean - Results.elastoKvi02, OutlineSettings.UncheckContext(1520)) + System.Math.Pow(mean - Results.statoKvi02, OutlineSettings.UncheckContext(1528)) + System.Math.Pow(mean - Results.elastoKviPos, OutlineSettings.UncheckContext(1536)) + System.Math.Pow(mean - Results.statoKviPos, OutlineSettings.UncheckContext(1544));
            Results.lowRepetitions = lowRepetitions;
            // Taken from a setting, not from the test data.
            Results.versionMap = OutlineSettings.SelectWindow(1552) != 0;
        }
        /// <summary>
        /// Null when the constructor received a null argument.
        /// </summary>
        public DockingPaneInfo Results { get { return results; } }
        public bool Dataok { get { return dataOk; } }
        public List<MldTestActions> TestList { get { return testList; } }
        public MldTestActions RefTest { get { return refTest; } }
        /// <summary>
        /// Walks every action of the test and picks those whose execution type matches one of two
        /// configured codes and whose LastinProzent lies strictly within tolerance of maxLoad or
        /// minLoad. With maxLoad 60 and tolerance 5, an action at 62 matches (difference 2) and one
        /// at 66 does not. Maxima and the count include every matched action, while the variation
        /// sums include only those whose coefficients are all under their limits.
        /// </summary>
        private static (VariationSum, VariationSum, int, PowerMaxima) EvaluateLoadedJump(double tolerance, MldTestActions test, double maxLoad, double minLoad)
        {
            VariationSum elastoSum = default(VariationSum);
            VariationSum statoSum = default(VariationSum);
            int count = OutlineSettings.SelectWindow(828);
            PowerMaxima maxima = default(PowerMaxima);
            foreach (MldAction action in test.ActionList)
            {
                // The first execution code fills the elasto fields; the second code below fills
                // the stato fields.
                if ((int)action.Ausfuehrung == OutlineSettings.SelectWindow(832))
                {
                    if (System.Math.Abs(action.LastinProzent - maxLoad) < tolerance)
                    {
                        count += OutlineSettings.SelectWindow(836);
                        maxima.HighP13Elasto = System.Math.Max(action.P1_3_rel, maxima.HighP13Elasto);
                        maxima.HighP33Elasto = System.Math.Max(action.P3_3_rel, maxima.HighP33Elasto);
                        maxima.HighPposElasto = System.Math.Max(action.Ppos_rel, maxima.HighPposElasto);
                        maxima.HighFv0Elasto = System.Math.Max(action.Fv0_abs, maxima.HighFv0Elasto);
                        // All three coefficient magnitudes must be under their configured limits
                        // for the action to enter the sum; its maxima and count are kept either
                        // way.
                        if (System.Math.Abs(action.KVFmax) < OutlineSettings.UncheckContext(840) && System.Math.Abs(action.KVI02) < OutlineSettings.UncheckContext(848) && System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(856))
                        {
                            elastoSum = VariationSum.Add(elastoSum, action);
                        }
                    }
                    // This is not an else branch. When maxLoad and minLoad lie less than twice the
                    // tolerance apart, one action can match both, be counted twice and enter the
                    // sum twice.
                    if (System.Math.Abs(action.LastinProzent - minLoad) < tolerance)
                    {
                        count += OutlineSettings.SelectWindow(864);
                        maxima.LowP13Elasto = System.Math.Max(action.P1_3_rel, maxima.LowP13Elasto);
                        maxima.LowP33Elasto = System.Math.Max(action.P3_3_rel, maxima.LowP33Elasto);
                        maxima.LowPposElasto = System.Math.Max(action.Ppos_rel, maxima.LowPposElasto);
                        if (System.Math.Abs(action.KVFmax) < OutlineSettings.UncheckContext(868) && System.Math.Abs(action.KVI02) < OutlineSettings.UncheckContext(876) && System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(884))
                        {
                            elastoSum = VariationSum.Add(elastoSum, action);
                        }
                    }
                }
                // The stato branch also records P20_rel at high load, which the elasto branch does
                // not.
                if ((int)action.Ausfuehrung == OutlineSettings.SelectWindow(892))
                {
                    if (System.Math.Abs(action.LastinProzent - maxLoad) < tolerance)
                    {
                        count += OutlineSettings.SelectWindow(896);
                        maxima.HighP13Stato = System.Math.Max(action.P1_3_rel, maxima.HighP13Stato);
                        maxima.HighP33Stato = System.Math.Max(action.P3_3_rel, maxima.HighP33Stato);
                        maxima.HighPposStato = System.Math.Max(action.Ppos_rel, maxima.HighPposStato);
                        maxima.HighP20Stato = System.Math.Max(action.P20_rel, maxima.HighP20Stato);
                        if (System.Math.Abs(action.KVFmax) < OutlineSettings.UncheckContext(900) && System.Math.Abs(action.KVI02) < OutlineSettings.UncheckContext(908) && System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(916))
                        {
                            statoSum = VariationSum.Add(statoSum, action);
                        }
                    }
                    if (System.Math.Abs(action.LastinProzent - minLoad) < tolerance)
                    {
                        count += OutlineSettings.SelectWindow(924);
                        maxima.LowP13Stato = System.Math.Max(action.P1_3_rel, maxima.LowP13Stato);
                        maxima.LowP33Stato = System.Math.Max(action.P3_3_rel, maxima.LowP33Stato);
                        maxima.LowPposStato = System.Math.Max(action.Ppos_rel, maxima.LowPposStato);
                        if (System.Math.Abs(action.KVFmax) < OutlineSettings.UncheckContext(928) && System.Math.Abs(action.KVI02) < OutlineSettings.UncheckContext(936) && System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(944))
                        {
                            statoSum = VariationSum.Add(statoSum, action);
                        }
                    }
                }
            }
            // Tuple order is elasto sum, stato sum, matched-action count, maxima; the callers read
            // it by Item1 to Item4.
            return (elastoSum, statoSum, count, maxima);
        }
        /// <summary>
        /// Matches actions against the single load only. Elasto and stato codes fill the low-load
        /// fields and the variation sums. A third pair of codes fills the high-load fields of both
        /// sides from the same actions, without adding to any variation sum.
        /// </summary>
        private static (VariationSum, VariationSum, int, PowerMaxima) EvaluateBaseJump(double tolerance, MldTestActions test, double load)
        {
            VariationSum elastoSum = default(VariationSum);
            VariationSum statoSum = default(VariationSum);
            int count = OutlineSettings.SelectWindow(952);
            PowerMaxima maxima = default(PowerMaxima);
            foreach (MldAction action in test.ActionList)
            {
                if ((int)action.Ausfuehrung == OutlineSettings.SelectWindow(956))
                {
                    if (System.Math.Abs(action.LastinProzent - load) < tolerance)
                    {
                        count += OutlineSettings.SelectWindow(960);
                        maxima.LowP13Elasto = System.Math.Max(action.P1_3_rel, maxima.LowP13Elasto);
                        maxima.LowP33Elasto = System.Math.Max(action.P3_3_rel, maxima.LowP33Elasto);
                        maxima.LowPposElasto = System.Math.Max(action.Ppos_rel, maxima.LowPposElasto);
                        if (System.Math.Abs(action.KVFmax) < OutlineSettings.UncheckContext(964) && System.Math.Abs(action.KVI02) < OutlineSettings.UncheckContext(972) && System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(980))
                        {
                            elastoSum = VariationSum.Add(elastoSum, action);
                        }
                    }
                }
                // Same matching as the elasto branch above, with the load test folded into a
                // single condition.
                if ((int)action.Ausfuehrung == OutlineSettings.SelectWindow(988) && System.Math.Abs(action.LastinProzent - load) < tolerance)
                {
                    count += OutlineSettings.SelectWindow(992);
                    maxima.LowP13Stato = System.Math.Max(action.P1_3_rel, maxima.LowP13Stato);
                    maxima.LowP33Stato = System.Math.Max(action.P3_3_rel, maxima.LowP33Stato);
                    maxima.LowPposStato = System.Math.Max(action.Ppos_rel, maxima.LowPposStato);
                    if (System.Math.Abs(action.KVFmax) < OutlineSettings.UncheckContext(996) && System.Math.Abs(action.KVI02) < OutlineSettings.UncheckContext(1004) && System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(1012))
                    {
                        statoSum = VariationSum.Add(statoSum, action);
                    }
                }
                // Actions with either of these two codes supply the high-load maxima for both the
                // elasto and the stato side.
                if ((int)action.Ausfuehrung == OutlineSettings.SelectWindow(1020) || (int)action.Ausfuehrung == OutlineSettings.SelectWindow(1024))
                {
                    if (System.Math.Abs(action.LastinProzent - load) < tolerance)
                    {
                        count += OutlineSettings.SelectWindow(1028);
                        // The maximum is taken against the elasto field only and then copied to
                        // the stato field, so the high stato P1_3 value mirrors the elasto one.
                        maxima.HighP13Stato = maxima.HighP13Elasto = System.Math.Max(action.P1_3_rel, maxima.HighP13Elasto);
                        maxima.HighP33Stato = maxima.HighP33Elasto = System.Math.Max(action.P3_3_rel, maxima.HighP33Elasto);
                        maxima.HighPposStato = maxima.HighPposElasto = System.Math.Max(action.Ppos_rel, maxima.HighPposElasto);
                        maxima.HighFv0Elasto = System.Math.Max(action.Fv0_abs, maxima.HighFv0Elasto);
                        // HighP20Stato is the only high stato field kept separately from its
                        // elasto counterpart.
                        maxima.HighP20Stato = System.Math.Max(action.P20_rel, maxima.HighP20Stato);
                    }
                }
            }
            return (elastoSum, statoSum, count, maxima);
        }
        /// <summary>
        /// Groups valid actions by their rounded load step. Only steps that have actions of both
        /// configured execution codes add anything, each adding the largest Ppos_rel of each code.
        /// For example, step A has first-code maxima of 3.0 and second-code maxima of 2.5, and step
        /// B has only first-code actions; B is skipped, giving sums of 3.0 and 2.5.
        /// </summary>
        private (double, double) SumMaxPower(MldTestActions test)
        {
            double firstPowerSum = OutlineSettings.UncheckContext(1032);
            double secondPowerSum = OutlineSettings.UncheckContext(1040);
            // Only this method filters on Gueltig; the load evaluations above consider every
            // action.
            foreach (var loadStep in test.ActionList.Where(x => x.Gueltig).GroupBy(x => LoadedJumpTestModule.GetLaststufeGerundet(x.LastinProzent)))
            {
                MldAction[] firstActions = loadStep.Where(x => (int)x.Ausfuehrung == OutlineSettings.SelectWindow(116829)).ToArray();
                if (firstActions.Any())
                {
                    MldAction[] secondActions = loadStep.Where(x => (int)x.Ausfuehrung == OutlineSettings.SelectWindow(116833)).ToArray();
                    if (secondActions.Any())
                    {
                        firstPowerSum += firstActions.Max(x => x.Ppos_rel);
                        secondPowerSum += secondActions.Max(x => x.Ppos_rel);
                    }
                }
            }
            return (firstPowerSum, secondPowerSum);
        }
        /// <summary>
        /// Combines the reference-to-best ratios of HighP13Stato and HighP20Stato using configured
        /// weights and scale.
        /// </summary>
        private double ComputeStatoIndex()
        {
            if (!Dataok) { return OutlineSettings.UncheckContext(1048); }
            // A ratio field stays zero wherever the best value equals its configured sentinel, so
            // a missing maximum lowers the index rather than dividing by it.
            PowerMaxima ratio = PowerMaxima.Divide(refMaxima, bestMaxima);
            return (ratio.HighP13Stato + ratio.HighP20Stato / OutlineSettings.UncheckContext(1056)) / OutlineSettings.UncheckContext(1064) * OutlineSettings.UncheckContext(1072);
        }
        /// <summary>
        /// Combines the reference-to-best ratios of HighP13Elasto and HighFv0Elasto using
        /// configured weights and scale.
        /// </summary>
        private double ComputeElastoIndex()
        {
            if (!Dataok) { return OutlineSettings.UncheckContext(1080); }
            PowerMaxima ratio = PowerMaxima.Divide(refMaxima, bestMaxima);
            return (ratio.HighP13Elasto + ratio.HighFv0Elasto * OutlineSettings.UncheckContext(1088)) / OutlineSettings.UncheckContext(1096) * OutlineSettings.UncheckContext(1104);
        }
        /// <summary>
        /// Adds the four low-load P1_3 and P3_3 ratios of both sides and scales the sum.
        /// </summary>
        private double ComputeLowLoadIndex()
        {
            if (!Dataok) { return OutlineSettings.UncheckContext(1112); }
            PowerMaxima ratio = PowerMaxima.Divide(refMaxima, bestMaxima);
            return (ratio.LowP13Elasto + ratio.LowP33Elasto + (ratio.LowP13Stato + ratio.LowP33Stato)) * OutlineSettings.UncheckContext(1120);
        }
        /// <summary>
        /// Weights the two high-load P1_3 ratios, adds four P3_3 ratios, then scales, offsets and
        /// scales again by configured values.
        /// </summary>
        private double ComputeOverallIndex()
        {
            if (!Dataok) { return OutlineSettings.UncheckContext(1128); }
            PowerMaxima ratio = PowerMaxima.Divide(refMaxima, bestMaxima);
            return ((OutlineSettings.UncheckContext(1136) * ratio.HighP13Elasto + OutlineSettings.UncheckContext(1144) * ratio.HighP13Stato + ratio.HighP33Stato + ratio.HighP33Elasto + ratio.LowP33Stato + ratio.LowP33Elasto) * OutlineSettings.UncheckContext(1152) / OutlineSettings.UncheckContext(1160) - OutlineSettings.UncheckContext(1168)) * OutlineSettings.UncheckContext(1176);
        }
        /// <summary>
        /// Looks only at reference actions with one of four configured execution codes. An action
        /// whose KVIPos magnitude is under the limit adds its KVIPos and is counted; any other
        /// action adds a configured value without being counted. That value still enters the sum
        /// that is divided by the count.
        /// </summary>
        private double ComputeRefVariation()
        {
            if (!Dataok || TestList == null) { return OutlineSettings.UncheckContext(1184); }
            int validCount = OutlineSettings.SelectWindow(1192);
            double variationSum = OutlineSettings.UncheckContext(1196);
            foreach (MldAction action in RefTest.ActionList)
            {
                if ((int)action.Ausfuehrung != OutlineSettings.SelectWindow(1204) && (int)action.Ausfuehrung != OutlineSettings.SelectWindow(1208) && (int)action.Ausfuehrung != OutlineSettings.SelectWindow(1212) && (int)action.Ausfuehrung != OutlineSettings.SelectWindow(1216)) { continue; }
                if (System.Math.Abs(action.KVIPos) < OutlineSettings.UncheckContext(1220)) { variationSum += action.KVIPos; validCount += OutlineSettings.SelectWindow(1228); } else { variationSum += OutlineSettings.UncheckContext(1232); }
            }
            // Returns a configured fallback when too few actions were counted.
            if (validCount <= OutlineSettings.SelectWindow(1240)) { return OutlineSettings.UncheckContext(1244); }
            return variationSum * OutlineSettings.UncheckContext(1252) / validCount;
        }
        private double ComputeMeanVariation()
        {
            if (!Dataok) { return OutlineSettings.UncheckContext(1260); }
            // Combines the six averaged coefficients through a configured divisor and scale.
            return (elastoKvi02 + elastoKviPos + elastoKvFmax + statoKvi02 + statoKvFmax + statoKviPos) / OutlineSettings.UncheckContext(1268) * OutlineSettings.UncheckContext(1276);
        }
        /// <summary>
        /// Scales the negated ratio of the reference power range to the load range. For example,
        /// loads of 80 and 40 give a range of 40, and Ppos values of 2 at high load and 4 at low
        /// load give -2, so the ratio is 2 / 40 = 0.05 before scaling. A load range equal to the
        /// configured sentinel returns a configured value instead.
        /// </summary>
        private double ComputeElastoGradient()
        {
            double loadRange = RefTest.ElastomaxLoad - RefTest.ElastominLoad;
            double powerRange = refMaxima.HighPposElasto - refMaxima.LowPposElasto;
            if (loadRange != OutlineSettings.UncheckContext(1284)) { return OutlineSettings.UncheckContext(1292) * (-powerRange / loadRange); }
            return OutlineSettings.UncheckContext(1300);
        }
        /// <summary>
        /// Same calculation as ComputeElastoGradient, using the stato loads and Ppos maxima.
        /// </summary>
        private double ComputeStatoGradient()
        {
            double loadRange = RefTest.StatomaxLoad - RefTest.StatominLoad;
            double powerRange = refMaxima.HighPposStato - refMaxima.LowPposStato;
            if (loadRange != OutlineSettings.UncheckContext(1308)) { return OutlineSettings.UncheckContext(1316) * (-powerRange / loadRange); }
            return OutlineSettings.UncheckContext(1324);
        }
        /// <summary>
        /// Sums the variation coefficients of the accepted actions and counts them.
        /// </summary>
        private struct VariationSum
        {
            /// <summary>
            /// Running totals of the three coefficients; Count records how many actions were added.
            /// </summary>
            public double KviPos;
            public double Kvi02;
            public double KvFmax;
            public int Count;
            /// <summary>
            /// Returns a new struct instead of changing the one passed in, so callers must assign
            /// the result back.
            /// </summary>
            public static VariationSum Add(VariationSum sum, MldAction action)
            {
                return new VariationSum { KviPos = sum.KviPos + action.KVIPos, Kvi02 = sum.Kvi02 + action.KVI02, KvFmax = sum.KvFmax + action.KVFmax, Count = sum.Count + OutlineSettings.SelectWindow(116629) };
            }
        }
        /// <summary>
        /// Holds the maximum power values per execution type at high and low load.
        /// </summary>
        private struct PowerMaxima
        {
            public double HighP13Elasto;
            public double HighP33Elasto;
            public double HighPposElasto;
            public double HighFv0Elasto;
            public double LowP13Elasto;
            public double LowP33Elasto;
            public double LowPposElasto;
            public double HighP13Stato;
            public double HighP33Stato;
            public double HighPposStato;
            public double HighP20Stato;
            public double LowP13Stato;
            public double LowP33Stato;
            public double LowPposStato;
            /// <summary>
            /// True only when the nine P1_3, P3_3 and P20 fields and HighFv0Elasto all exceed their
            /// configured thresholds. The Ppos fields are not checked; if any check fails, a
            /// configured value decides the result.
            /// </summary>
            public bool IsComplete
            {
                get
                {
                    if (HighP13Elasto > OutlineSettings.UncheckContext(116633) && HighP33Elasto > OutlineSettings.UncheckContext(116641) && LowP13Elasto > OutlineSettings.UncheckContext(116649) && LowP33Elasto > OutlineSettings.UncheckContext(116657) && HighP13Stato > OutlineSettings.UncheckContext(116665) && HighP33Stato > OutlineSettings.UncheckContext(116673) && LowP13Stato > OutlineSettings.UncheckContext(116681) && LowP33Stato > OutlineSettings.UncheckContext(116689) && HighP20Stato > OutlineSettings.UncheckContext(116697))
                    {
                        return HighFv0Elasto > OutlineSettings.UncheckContext(116705);
                    }
                    return OutlineSettings.SelectWindow(116713) != 0;
                }
            }
            /// <summary>
            /// Divides field by field. A field whose divisor equals its configured sentinel is
            /// skipped and keeps the default of zero.
            /// </summary>
            public static PowerMaxima Divide(PowerMaxima dividend, PowerMaxima divisor)
            {
                PowerMaxima ratio = default(PowerMaxima);
                if (divisor.HighP13Elasto != OutlineSettings.UncheckContext(116717)) { ratio.HighP13Elasto = dividend.HighP13Elasto / divisor.HighP13Elasto; }
                if (divisor.HighP33Elasto != OutlineSettings.UncheckContext(116725)) { ratio.HighP33Elasto = dividend.HighP33Elasto / divisor.HighP33Elasto; }
                if (divisor.HighPposElasto != OutlineSettings.UncheckContext(116733)) { ratio.HighPposElasto = dividend.HighPposElasto / divisor.HighPposElasto; }
                if (divisor.HighFv0Elasto != OutlineSettings.UncheckContext(116741)) { ratio.HighFv0Elasto = dividend.HighFv0Elasto / divisor.HighFv0Elasto; }
                if (divisor.LowP13Elasto != OutlineSettings.UncheckContext(116749)) { ratio.LowP13Elasto = dividend.LowP13Elasto / divisor.LowP13Elasto; }
                if (divisor.LowP33Elasto != OutlineSettings.UncheckContext(116757)) { ratio.LowP33Elasto = dividend.LowP33Elasto / divisor.LowP33Elasto; }
                if (divisor.LowPposElasto != OutlineSettings.UncheckContext(116765)) { ratio.LowPposElasto = dividend.LowPposElasto / divisor.LowPposElasto; }
                if (divisor.HighP13Stato != OutlineSettings.UncheckContext(116773)) { ratio.HighP13Stato = dividend.HighP13Stato / divisor.HighP13Stato; }
                if (divisor.HighP33Stato != OutlineSettings.UncheckContext(116781)) { ratio.HighP33Stato = dividend.HighP33Stato / divisor.HighP33Stato; }
                if (divisor.HighPposStato != OutlineSettings.UncheckContext(116789)) { ratio.HighPposStato = dividend.HighPposStato / divisor.HighPposStato; }
                if (divisor.HighP20Stato != OutlineSettings.UncheckContext(116797)) { ratio.HighP20Stato = dividend.HighP20Stato / divisor.HighP20Stato; }
                if (divisor.LowP13Stato != OutlineSettings.UncheckContext(116805)) { ratio.LowP13Stato = dividend.LowP13Stato / divisor.LowP13Stato; }
                if (divisor.LowP33Stato != OutlineSettings.UncheckContext(116813)) { ratio.LowP33Stato = dividend.LowP33Stato / divisor.LowP33Stato; }
                if (divisor.LowPposStato != OutlineSettings.UncheckContext(116821)) { ratio.LowPposStato = dividend.LowPposStato / divisor.LowPposStato; }
                return ratio;
            }
            /// <summary>
            /// Takes the larger value of each field separately, so the result can combine fields
            /// from both inputs.
            /// </summary>
            public static PowerMaxima Max(PowerMaxima first, PowerMaxima second)
            {
                return new PowerMaxima { HighP13Elasto = System.Math.Max(first.HighP13Elasto, second.HighP13Elasto), HighP33Elasto = System.Math.Max(first.HighP33Elasto, second.HighP33Elasto), HighPposElasto = System.Math.Max(first.HighPposElasto, second.HighPposElasto), HighFv0Elasto = System.Math.Max(first.HighFv0Elasto, second.HighFv0Elasto), LowP13Elasto = System.Math.Max(first.LowP13Elasto, second.LowP13Elasto), LowP33Elasto = System.Math.Max(first.LowP33Elasto, second.LowP33Elasto), LowPposElasto = System.Math.Max(first.LowPposElasto, second.LowPposElasto), HighP13Stato = System.Math.Max(first.HighP13Stato, second.HighP13Stato), HighP33Stato = System.Math.Max(first.HighP33Stato, second.HighP33Stato), HighPposStato = System.Math.Max(first.HighPposStato, second.HighPposStato), HighP20Stato = System.Math.Max(first.HighP20Stato, second.HighP20Stato), LowP13Stato = System.Math.Max(first.LowP13Stato, second.LowP13Stato), LowP33Stato = System.Math.Max(first.LowP33Stato, second.LowP33Stato), LowPposStato = System.Math.Max(first.LowPposStato, second.LowPposStato) };
            }
        }
    }
}
