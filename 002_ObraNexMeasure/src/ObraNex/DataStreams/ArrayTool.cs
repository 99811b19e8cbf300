/*
 * Static helpers that analyse sampled signals held in double arrays: threshold searches, 1-4-1
 * weighted integration, central-difference derivatives, min/max, mean and population standard
 * deviation, range checks, sliding-window searches for quiet stretches, and averaging
 * downsampling. The ranged overloads take a half-open index range [von, bis) and return false
 * without computing when the array is null or empty, or when the range is empty or lies outside
 * the array. The window searches FindMinStd, FindRuheGW and FindGW call the ranged CalcStd on each
 * window. They report the centre or start of the chosen window through ref parameters.
 */
using System;

namespace ObraNex.DataStreams
{
    /// <summary>
    /// Tools für Arrays
    /// </summary>
    public static class ArrayTool
    {
        /// <summary>
        /// prüft's erste Element, auf das eine Bedingung zutrifft
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="vgl_Wert"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static bool FindPosTrigger(double[] InData, double vgl_Wert, out long pos)
        {
            pos = 0;
            bool result;
            if (InData == null) return false;

            long i = 0;
            long boundary = InData.Length;

            // Scans from index 0 for the first value that is not below vgl_Wert, so it finds the
            // first element >= vgl_Wert; for {0, 2, 5} and 3 it stops at index 2.
            while ((i < boundary) && (InData[i] < vgl_Wert))
            {
                i++;
            }

            // pos is written even on a miss, where it equals the array length, so callers must
            // check the result before using it.
            pos = i;
            if (i >= boundary)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }


        /// <summary>
        /// prüft erstes Element in Bereich, auf das eine Bedingung zutrifft
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="searchUp"></param>
        /// <param name="vgl_Wert"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static bool FindPosTrigger(double[] InData, long von, long bis, bool searchUp, double vgl_Wert, out long pos)
        {
            pos = 0;
            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            // Together with bis <= InData.Length this ensures von < Length, so InData[von] and
            // InData[bis - 1] are in bounds; the von > Length check alone would not ensure this.
            if (bis <= von) return false;

            // The upward search starts at von and stops at the first value >= vgl_Wert. The
            // downward search starts at bis - 1, so it finds the last such value in the range.
            if (searchUp)
            {
                long i = von;
                while ((i < bis) && (InData[i] < vgl_Wert))
                {
                    i++;
                }
                // On a miss pos ends at bis (upward) or at von - 1 (downward), one step outside
                // the range.
                pos = i;
                if (i < bis) return true;
            }
            else
            {
                long i = bis - 1;
                while ((i >= von) && (InData[i] < vgl_Wert))
                {
                    i--;
                }
                pos = i;
                if (i >= von) return true;
            }
            return false;
        }


        /// <summary>
        /// prüft erstes Element in Bereich, auf das eine Bedingung (niedriger als Wert) zutrifft
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="searchUp"></param>
        /// <param name="vgl_Wert"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static bool FindNegTrigger(double[] InData, long von, long bis, bool searchUp, double vgl_Wert, out long pos)
        {
            pos = 0;
            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            // Works like FindPosTrigger with the test reversed: the loops skip values above
            // vgl_Wert, so a hit is the first (upward) or last (downward) value <= vgl_Wert in
            // [von, bis). On a miss pos is bis or von - 1.
            if (searchUp)
            {
                long i = von;
                while ((i < bis) && (InData[i] > vgl_Wert))
                {
                    i++;
                }
                pos = i;
                if (i < bis) return true;
            }
            else
            {
                long i = bis - 1;
                while ((i >= von) && (InData[i] > vgl_Wert))
                {
                    i--;
                }
                pos = i;
                if (i >= von) return true;
            }
            return false;
        }



        /// <summary>
        /// Integrierung des Arraysmit  c als Anfangswert und Quadratische Interpolation 
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="c"></param>
        /// <param name="dt"></param>
        /// <param name="OutData"></param>
        /// <returns></returns>
        public static bool Integrate(double[] InData, double c, double dt, out double[] OutData)
        {
            OutData = null;
            if (InData == null) return false;

            // Delegates with the whole array as the range, so the ranged overload's checks (at
            // least 3 samples, dt > 0) apply.
            int boundary = InData.Length;
            return Integrate(InData, 0, boundary, c, dt, out OutData);
        }


        /// <summary>
        /// Integrierung des Arraysmit  c als Anfangswert und Quadratische Interpolation im Zeitbereich
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="c"></param>
        /// <param name="dt"></param>
        /// <param name="OutData"></param>
        /// <returns></returns>
        public static bool Integrate(double[] InData, long von, long bis, double c, double dt, out double[] OutData)
        {
            OutData = null;
            if (InData == null) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long i;
            long boundary = InData.Length;
            // The length check uses the whole array, not the range.
            if (boundary < 3) return false;
            if (dt <= 0) return false;

            // OutData spans the whole input so its indices match InData; entries outside [von,
            // bis) stay 0.
            OutData = new double[boundary];

            // Each sample contributes with weights 1-4-1 over itself and its neighbours, scaled by
            // dt / 6.
            double hprime = dt / 6.0;

            // A range of one sample has no neighbour inside it, so only its own weight counts.
            if (bis - von == 1)
            {
                OutData[von] = c + 4.0 * InData[von] * hprime;
                return true;
            }

            // The first and last samples of the range use only their neighbour inside the range,
            // and the neighbour outside is not read.
            OutData[von] = c + (4.0 * InData[von] + InData[von + 1]) * hprime;
            // Running sum: each output adds the weighted triple around i to the previous output.
            // For InData {1, 1, 1}, c = 0 and dt = 6 (hprime = 1), OutData is {5, 11, 16}.
            for (i = von + 1; i < bis - 1; i++)
            {
                OutData[i] = OutData[i - 1] + (InData[i - 1] + 4.0 * InData[i] + InData[i + 1]) * hprime;
            }
            OutData[bis - 1] = OutData[bis - 2] + (InData[bis - 2] + 4.0 * InData[bis - 1]) * hprime;

            return true;
        }



        /// <summary>
        /// Ableitung erzeugen aus Array - Anfangswert und Endwert können auch mitgegeben werden
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="initcond"></param>
        /// <param name="finalcond"></param>
        /// <param name="dt"></param>
        /// <param name="OutData"></param>
        /// <returns></returns>
        public static bool Derive(double[] InData, double initcond, double finalcond, double dt, out double[] OutData)
        {
            OutData = null;
            if (InData == null) return false;
            if (dt <= 0) return false;

            long i;
            long boundary = InData.Length;
            if (boundary < 3) return false;

            OutData = new double[boundary];

            // Central difference (next - previous) / (2 dt), where initcond and finalcond stand in
            // for the neighbours before index 0 and after the last index. For {1, 3, 5}, dt = 1,
            // initcond = -1 and finalcond = 7, every output is 2.
            double dt2 = 2.0 * dt;
            OutData[0] = (InData[1] - initcond) / dt2;
            for (i = 1; i < boundary - 1; i++)
            {
                OutData[i] = (InData[i + 1] - InData[i - 1]) / dt2;
            } 
            OutData[boundary - 1] = (finalcond - InData[boundary - 2]) / dt2;

            return true;
        }


        /// <summary>
        /// Minimum und Maximum des Arrays bestimmen
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="minpos"></param>
        /// <param name="maxpos"></param>
        /// <returns></returns>
        public static bool GetMinMax(double[] InData, out double min, out double max, out long minpos, out long maxpos)
        {
            minpos = 0;
            maxpos = 0;
            min = 0;
            max = 0;

            if (InData == null) return false;

            long boundary = InData.Length;

            // Full-array case of the ranged overload; a zero-length array fails there with minpos
            // and maxpos at 0.
            return GetMinMax(InData, 0, boundary, out min, out max, out minpos, out maxpos);
        }


        /// <summary>
        /// Minimum und Maximum im Bereich des Arrays bestimmen
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="minpos"></param>
        /// <param name="maxpos"></param>
        /// <returns></returns>
        public static bool GetMinMax(double[] InData, long von, long bis, out double min, out double max, out long minpos, out long maxpos)
        {
            // minpos and maxpos start at von before validation, so they hold von rather than 0 on
            // a false return.
            minpos = von;
            maxpos = von;
            min = 0;
            max = 0;

            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long i;
            long boundary = bis;

            // Seeding with InData[von] and comparing strictly keeps the earliest index when
            // several samples share the minimum or maximum; if all values are equal both positions
            // stay at von.
            double lmax = InData[von];
            double lmin = InData[von];

            for (i = von; i < boundary; i++)
            {
                if (lmin > InData[i])
                {
                    lmin = InData[i];
                    minpos = i;
                }

                if (lmax < InData[i])
                {
                    lmax = InData[i];
                    maxpos = i;
                }
            }

            min = lmin;
            max = lmax;
            return true;
        }

        /// <summary>
        /// Durchschnitt (Mean), min, max
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="mean"></param>
        /// <returns></returns>
        public static bool CalcMean(double[] InData, out double mean, out double min, out double max)
        {
            min = 0;
            max = 0;
            mean = 0;

            if (InData == null) return false;

            long i;
            long boundary = InData.Length;
            if (boundary < 1) return false;

            // One pass gives sum, min and max, and the mean is the sum divided by the sample
            // count. For {2, 4, 9} the mean is 5, min 2 and max 9.
            double lsum = 0;
            double lmax = InData[0];
            double lmin = InData[0];

            for (i = 0; i < boundary; i++)
            {
                lsum += InData[i];

                if (lmin > InData[i])
                {
                    lmin = InData[i];
                }

                if (lmax < InData[i])
                {
                    lmax = InData[i];
                }
            }

            mean = lsum / boundary;
            min = lmin;
            max = lmax;

            return true;
        }


        /// <summary>
        /// Durchschnitt (Mean), min, max im Bereich
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="mean"></param>
        /// <returns></returns>
        public static bool CalcMean(double[] InData, long von, long bis, out double mean, out double min, out double max)
        {
            min = 0;
            max = 0;
            mean = 0;

            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long i;
            // The divisor is the number of samples in [von, bis), not the array length.
            long boundary = bis - von;

            double lsum = 0;
            double lmax = InData[von];
            double lmin = InData[von];

            for (i = von; i < bis; i++)
            {
                lsum += InData[i];

                if (lmin > InData[i])
                {
                    lmin = InData[i];
                }

                if (lmax < InData[i])
                {
                    lmax = InData[i];
                }
            }

            mean = lsum / boundary;
            min = lmin;
            max = lmax;

            return true;
        }



        /// <summary>
        /// Durchschnitt (Mean), Standardabweichung
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="mean"></param>
        /// <param name="stdabw"></param>
        /// <returns></returns>
        public static bool CalcStd(double[] InData, out double mean, out double stdabw)
        {
            mean = 0;
            stdabw = 0;

            if (InData == null) return false;

            long i;
            long boundary = InData.Length;
            if (boundary < 1) return false;

            double lsum = 0;
            for (i = 0; i < boundary; i++)
            {
                lsum += InData[i];
            }
            mean = lsum / boundary;

            // A second pass sums the squared deviations from the mean. Dividing by the count, not
            // count - 1, gives the population standard deviation. For {1, 3}: mean 2, variance (1
            // + 1) / 2 = 1, stdabw 1.
            double abw = 0;
            for (i = 0; i < boundary; i++)
            {
                abw += (InData[i] - mean) * (InData[i] - mean);
            }
            abw /= boundary;
            stdabw = Math.Sqrt(abw);

            return true;
        }



        /// <summary>
        /// Durchschnitt (Mean), Standardabweichung im Bereich
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="mean"></param>
        /// <param name="stdabw"></param>
        /// <returns></returns>
        public static bool CalcStd(double[] InData, long von, long bis, out double mean, out double stdabw)
        {
            mean = 0;
            stdabw = 0;

            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long i;
            // Same two-pass calculation over [von, bis) with bis - von as divisor; a one-sample
            // range gives stdabw 0.
            long boundary = bis - von;

            double lsum = 0;
            for (i = von; i < bis; i++)
            {
                lsum += InData[i];
            }
            mean = lsum / boundary;

            double abw = 0;
            for (i = von; i < bis; i++)
            {
                abw += (InData[i] - mean) * (InData[i] - mean);
            }
            abw /= boundary;
            stdabw = Math.Sqrt(abw);

            return true;
        }


        /// <summary>
        /// prüft ob die Werte im Bereich liegen, gibt Rückmeldung
        /// 0 im Bereich
        /// 1 zu niedrig
        /// 2 zu hoch
        /// 3 zu hoch und zu niedrig
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="low"></param>
        /// <param name="high"></param>
        /// <returns></returns>
        public static int InRange(double[] InData, double low, double high)
        {
            long i;
            // Returns -1 for a null array; an empty array yields 0 because the loop never runs.
            if (InData == null) return -1;

            long boundary = InData.Length;

            bool isToLow = false;
            bool isToHigh = false;
            bool done = false;

            for (i = 0; (!done) && (i < boundary); i++)
            {
                // isToLow is set by a value above high and isToHigh by a value below low. So the
                // result 2 means some value exceeds high and 1 means some value is under low. For
                // {0, 5} with low 1 and high 4 both flags are set and the result is 3.
                if (!isToLow) isToLow = (InData[i] > high);
                if (!isToHigh) isToHigh = (InData[i] < low);
                // Stops scanning once both flags are set, since the result can no longer change.
                done = (isToLow & isToHigh);
            }

            if (isToLow & isToHigh)
            {
                return 3;
            }

            if (isToLow)
            {
                return 2;
            }

            if (isToHigh)
            {
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// findet die Ruhephase im Zeitbereich durch Berechnung der Standardabweichung von kontinuierlich verschobenen Zeitbereichen (Stepsize) vorwärts oder rückwärts
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="Samples"></param>
        /// <param name="Stepsize"></param>
        /// <param name="forward"></param>
        /// <param name="pos"></param>
        /// <param name="Abw"></param>
        /// <returns></returns>
        public static bool FindMinStd(
            double[] InData,
                 long von,
                 long bis,
                 long Samples,
                 long Stepsize,
                 bool forward,
                 ref long pos,
                 ref double Abw
            )
        {
            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long boundary = bis - von;

            // The range must be longer than both the window and the step; a Stepsize below 1 is
            // raised to 1 only after these checks.
            if (boundary <= Samples) return false;
            if (boundary <= Stepsize) return false;
            if (Stepsize < 1) Stepsize = 1;

            long i, j, p;
            double mean, abw;

            // The incoming Abw is the threshold: only windows with a smaller standard deviation
            // are taken. A large value such as double.MaxValue therefore accepts the quietest
            // window found.
            double minAbw = Abw;

            p = pos;

            if (forward)
            {
                // Forward: windows of Samples values start at pos and move up by Stepsize while
                // their end stays within bis; pos is used as given, and von bounds only the
                // backward search. Example: pos 0, Samples 10, Stepsize 20 and bis 100 test
                // [0,10), [20,30) up to [80,90).
                i = pos;
                j = pos + Samples;

                while (j <= bis)
                {
                    CalcStd(InData, i, j, out mean, out abw);
                    if (abw < minAbw)
                    {
                        minAbw = abw;
                        // Reports the window centre: a hit at i = 20 with Samples 10 gives p = 25.
                        p = i + (Samples / 2);
                    }

                    i += Stepsize;
                    j = i + Samples;
                }
            }
            else
            {
                // Backward: the first window ends at pos, and windows move down by Stepsize while
                // their start stays at or above von.
                i = pos - Samples;
                j = pos;

                while (i >= von)
                {
                    CalcStd(InData, i, j, out mean, out abw);
                    if (abw < minAbw)
                    {
                        minAbw = abw;
                        p = i + (Samples / 2);
                    }

                    i -= Stepsize;
                    j = i + Samples;
                }
            }

            // pos and Abw are written in both branches. Without a better window they keep their
            // incoming values and the method returns false.
            if (minAbw < Abw)
            {
                Stepsize /= 4;
                if (Stepsize < 1) Stepsize = 1;
                pos = p;
                Abw = minAbw;
                return true;
            }
            else
            {
                pos = p;
                Abw = minAbw;
                return false;
            }
        }



        /// <summary>
        /// findet die Ruhephase im Zeitbereich durch Berechnung der Standardabweichung (pos bekannt)
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="Samples"></param>
        /// <param name="pos"></param>
        /// <param name="Abw"></param>
        /// <returns></returns>
        public static bool FindRuhe(double[] InData, long von, long bis, long Samples, ref long pos, ref double Abw)
        {
            // Forward search from pos with a fixed step of 20 samples; FindMinStd describes how
            // pos and Abw are read and updated.
            return FindMinStd(InData, von, bis, Samples, 20, true, ref pos, ref Abw);
        }

        /// <summary>
        /// findet die Ruhephase im Zeitbereich durch Berechnung der Standardabweichung (pos bekannt)
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="Samples"></param>
        /// <param name="pos"></param>
        /// <param name="Abw"></param>
        /// <returns></returns>
        public static bool FindRuheGW(double[] InData, long von, long bis, long Samples, double RuheGW, ref long pos, ref double Abw, double GWAbw)
        {
            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long boundary = bis - von;

            if (boundary <= Samples) return false;

            long i, j, p;
            double mean, abw;

            double minAbw = Abw;

            p = pos;

            // The window step is fixed at 25, so the range must be longer than 25 samples as well
            // as longer than Samples.
            if (boundary <= 25) return false;

            // Searches backward only: the first window ends at pos, then each window moves 25
            // samples down while its start stays >= von.
            i = pos - Samples;
            j = pos;

            while (i >= von)
            {
                CalcStd(InData, i, j, out mean, out abw);
                // A window counts only if it is quieter than the best so far and its mean lies
                // within GWAbw of RuheGW. With RuheGW 0 and GWAbw 0.5, a window with mean 0.7 is
                // skipped however flat it is.
                if ((abw < minAbw) && Math.Abs(mean - RuheGW) < GWAbw)
                {
                    minAbw = abw;
                    p = i + (Samples / 2);
                }

                i -= 25;
                j = i + Samples;
            }

            // A hit always has i >= von, so this clamp only changes a pos that was passed in below
            // von.
            if (p < von) p = von;

            // Returns true only if some window beat the incoming Abw; otherwise pos and Abw come
            // back as passed in, apart from the clamp.
            if (minAbw < Abw)
            {
                pos = p;
                Abw = minAbw;
                return true;
            }
            else
            {
                pos = p;
                Abw = minAbw;
                return false;
            }
        }


        /// <summary>
        /// findet den kleinste Gradienten im Bereich
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="Samples"></param>
        /// <param name="pos"></param>
        /// <param name="Abw"></param>
        /// <returns></returns>
        public static bool FindGW(double[] InData, long von, long bis, long Samples, double minGW, ref long pos, out double GW, ref double Abw)
        {
            GW = 0.0;

            if (InData == null) return false;
            if (InData.Length < 1) return false;
            if (von < 0) return false;
            if (von > InData.Length) return false;
            if (bis < 0) return false;
            if (bis > InData.Length) return false;
            if (bis <= von) return false;

            long i, j;

            long boundary = bis - von;

            if (boundary <= Samples) return false;
            // Windows advance in fixed steps of 20, so the range must be longer than 20 samples as
            // well as longer than Samples.
            if (boundary <= 20) return false;
            double mean, stdAbw;
            bool found = false;

            double minAbw = Abw;

            long pStart = pos;
            bool IsFound;


            long ctr = 0;
            // Each pass rescans forward from the original pos, because pStart never changes. A
            // pass stops at the first window whose standard deviation is below the current
            // threshold and whose mean exceeds minGW. Unlike FindMinStd, pos reports the window
            // start, not its centre.
            do
            {
                IsFound = false;
                i = pStart;
                // Windows [i, i + Samples) are tested only while i + Samples < bis.
                while (i < bis - Samples)
                {

                    j = i + Samples;
                    long l = i;


                    CalcStd(InData, l, j, out mean, out stdAbw);
                    i += 20;

                    // pos, Abw and GW are written only by hits, so they keep the last hit found.
                    if (stdAbw < minAbw && mean > minGW)
                    {
                        pos = l;
                        Abw = stdAbw;
                        GW = mean;
                        IsFound = true;
                        found = true;
                        break;
                    }
                }
                // After each pass the threshold is divided by 1.5. Example: Abw 1.0 and a first
                // hit with std 0.6 set Abw to 0.6 and the threshold to about 0.667. Passes
                // continue while a pass hits, the threshold stays above Abw / 30 and fewer than 20
                // passes have run.
                minAbw /= 1.5;
                ctr++;
            } while ((minAbw > (Abw / 30)) && IsFound && (ctr < 20));

            // A false result leaves pos and Abw as passed in and GW at 0.0.
            if (found)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// reduziert die Arraygrösse entsprechend der Originalwerte
        /// </summary>
        /// <param name="InData"></param>
        /// <param name="outSize"></param>
        /// <param name="redData"></param>
        /// <returns></returns>
        public static bool downSampleArray(double[] InData, long outSize, out double[] redData)
        {
            redData = null;

            if (InData == null) return false;

            long boundary = InData.Length;
            if (boundary < 1) return false;
            if (outSize < 1) return false;

            // redData has exactly outSize slots; if outSize exceeds the input length, each input
            // fills at most one slot and the rest stay 0.
            redData = new double[outSize];

            double sum = 0.0d;
            // h_Div is the output share of one input sample. reduceDiff adds it up, and each time
            // the sum reaches 1 the pending inputs are averaged into the next output. For 8 inputs
            // and outSize 2, h_Div is 0.25 and each output averages four inputs.
            double h_Div = (double)outSize / (double)boundary;
            long reduceCnt = 0;
            long parts = 0;
            double reduceDiff = 0;

            for (long l = 0; l < boundary; ++l)
            {
                parts++;

                sum += InData[l];

                reduceDiff += h_Div;
                // Carrying the remainder forward lets group sizes differ: 4 inputs to outSize 3
                // (h_Div 0.75) emit after inputs 2, 3 and 4, averaging 2, 1 and 1 values.
                if (reduceDiff >= 1)
                {
                    redData[reduceCnt] = sum / (double)parts;
                    reduceDiff -= 1;
                    reduceCnt++;
                    parts = 0;
                    sum = 0.0d;
                }
            }

            // Inputs still pending after the last full group are averaged into the next slot.
            if (parts > 0)
            {
                redData[reduceCnt] = sum / (double)parts;
            }

            return true;
        }
    }
}
