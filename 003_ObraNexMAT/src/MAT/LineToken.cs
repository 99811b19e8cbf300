/*
 * Holds a split of numeric shares keyed by Guid categories, four of which are fixed static keys
 * whose display names sit in a separate name map. Constructors and AddAnteil fill the share map.
 * Normalize, Multiply, ScaleToSum, Add, Subtract and Clamp build a fresh dictionary and swap it
 * in, so a dictionary read earlier through Anteile keeps its old contents. Magnitude and Distance
 * treat the split as a vector over its keys, and ToText renders it through resource format
 * strings. Every member tolerates a null share map, either recreating an empty one or returning a
 * default; all thresholds and defaults come from SelectWindow and UncheckContext in the statically
 * imported helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static MAT.GroupSettings;
using static MAT.OutlineSettings;

namespace MAT
{
    public class LineToken
    {
        /// <summary>
        /// Category key to share value; the arithmetic methods below replace this reference rather
        /// than editing it, except AddAnteil, which edits it in place.
        /// </summary>
        private Dictionary<Guid, double> anteile = new Dictionary<Guid, double>();

        /// <summary>
        /// The four fixed category keys are parsed once, when the type is initialized; if
        /// BatchBuildMenu returned text that is not a valid Guid, Guid.Parse would throw and the
        /// type could not be used at all.
        /// </summary>
        public static readonly Guid queryHandle = Guid.Parse(BatchBuildMenu(180902));
        public static readonly Guid colorToken = Guid.Parse(BatchBuildMenu(180975));
        public static readonly Guid containerSet = Guid.Parse(BatchBuildMenu(181048));
        public static readonly Guid userData = Guid.Parse(BatchBuildMenu(181121));

        /// <summary>
        /// Each instance gets its own name map for the four fixed keys; categories not listed here
        /// are shown by position in ToText.
        /// </summary>
        private Dictionary<Guid, string> namen = new Dictionary<Guid, string>()
        {
{queryHandle, BatchBuildMenu(180800)},
{colorToken, BatchBuildMenu(341167)},
{containerSet, BatchBuildMenu(180838)},
{userData, BatchBuildMenu(180855)}
        };

        public LineToken()
        {
            anteile = new Dictionary<Guid, double>();
        }
        /// <summary>
        /// Copies the shares into a new dictionary but assigns the name map by reference, so the
        /// copy and the source share one Namen dictionary; with a null source the default name map
        /// from the field initializer is kept.
        /// </summary>
        public LineToken(LineToken source)
        {
            if(source == null)
            {
                anteile = new Dictionary<Guid, double>();
                return;
            }

            this.namen = source.Namen;
            if(source.Anteile == null)
            {
                anteile = new Dictionary<Guid, double>();
                return;
            }
            this.anteile = new Dictionary<Guid, double>(source.Anteile);
        }
        /// <summary>
        /// The shares are copied, so later changes to the caller's dictionary do not reach this
        /// token; the name map stays at its default.
        /// </summary>
        public LineToken(Dictionary<Guid, double> source)
        {
            if (source == null)
            {
                anteile = new Dictionary<Guid, double>();
                return;
            }
            this.anteile = new Dictionary<Guid, double>(source);
        }

        /// <summary>
        /// Add throws ArgumentException if extraKatID equals one of the four fixed category keys,
        /// because that key is already present. Guid.Empty means "no extra category".
        /// </summary>
        public LineToken(double kraftAnteil, double kaAnteil, double ausdauerAnteil, double agtAnteil, double extraAnteil, Guid extraKatID)
        {
            this.anteile = new Dictionary<Guid, double>();
            this.anteile.Add(LineToken.queryHandle, kraftAnteil);
            this.anteile.Add(LineToken.colorToken, kaAnteil);
            this.anteile.Add(LineToken.containerSet, ausdauerAnteil);
            this.anteile.Add(LineToken.userData, agtAnteil);

            if (!extraKatID.Equals(Guid.Empty))
            {
                this.anteile.Add(extraKatID, extraAnteil);
            }
        }
        public LineToken(Guid key, double value)
        {
            this.anteile = new Dictionary<Guid, double>();
            this.anteile.Add(key, value);
        }

        /// <summary>
        /// Starts from one SelectWindow-derived result and switches to another as soon as any share
        /// falls below the UncheckContext bound, stopping at the first such value; too few entries
        /// or a null map give a third fixed result.
        /// </summary>
        public bool Disconnect
        {
            get
            {
                if (this.anteile == null || this.anteile.Count < SelectWindow(111213))
                {
                    return SelectWindow(111217) != 0;
                }

                bool result = SelectWindow(111221) != 0;
                foreach (double value in this.anteile.Values)
                {
                    if (value < UncheckContext(111225))
                    {
                        result = SelectWindow(111233) != 0;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The result is overwritten by each share greater than the UncheckContext bound, so it
        /// ends as the last such share in dictionary enumeration order, or the starting value if
        /// none qualifies.
        /// </summary>
        public double LoadPciture
        {
            get
            {
                if (this.anteile == null || this.anteile.Count < SelectWindow(111237))
                {
                    return UncheckContext(111241);
                }

                double result = UncheckContext(111249);
                foreach (double value in this.anteile.Values)
                {
                    if (value > UncheckContext(111257))
                    {
                        result = value;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Mirrors LoadPciture with the comparison reversed: the result ends as the last share
        /// below the UncheckContext bound in enumeration order.
        /// </summary>
        public double HideSolution
        {
            get
            {
                if (this.anteile == null || this.anteile.Count < SelectWindow(111265))
                {
                    return UncheckContext(111269);
                }

                double result = UncheckContext(111277);
                foreach (double value in this.anteile.Values)
                {
                    if (value < UncheckContext(111285))
                    {
                        result = value;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The setter accepts null; every member checks for that before use.
        /// </summary>
        public Dictionary<Guid, double> Anteile
        {
            get => this.anteile;
            set => this.anteile = value;
        }

        public Dictionary<Guid, string> Namen
        {
            get => this.namen;
            set => this.namen = value;
        }

        /// <summary>
        /// This adds to an existing value instead of replacing it. A new key starts at value.
        /// </summary>
        public void AddAnteil(Guid key, double value)
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
            }

            if (this.anteile.ContainsKey(key))
            {
                this.anteile[key] += value;
            }
            else
            {
                this.anteile.Add(key, value);
            }
        }

        /// <summary>
        /// Each share is divided by the total. For example, {A:1, B:3} becomes {A:0.25, B:0.75}.
        /// When the total equals the guarded UncheckContext value, a replacement divisor is used
        /// instead.
        /// </summary>
        public void Normalize()
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
                return;
            }

            if (this.anteile.Count < SelectWindow(111293))
            {
                return;
            }

            double sum = this.anteile.Values.Sum();
            if (sum == UncheckContext(111297))
            {
                sum = UncheckContext(111305);
            }

            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
            foreach (KeyValuePair<Guid, double> pair in this.anteile)
            {
                dictionary.Add(pair.Key, pair.Value / sum);
            }

            this.anteile = dictionary;
        }

        /// <summary>
        /// Scales every share by factor: {A:1, B:3} with factor 2 becomes {A:2, B:6}. A map with
        /// fewer entries than the SelectWindow threshold is left unchanged.
        /// </summary>
        public void Multiply(double factor)
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
                return;
            }

            if (this.anteile.Count < SelectWindow(111313))
            {
                return;
            }

            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
            foreach (KeyValuePair<Guid, double> pair in this.anteile)
            {
                dictionary.Add(pair.Key, pair.Value * factor);
            }

            this.anteile = dictionary;
        }

        /// <summary>
        /// This rescales the split so its entries add up to target. For example, values 1 and
        /// 3 with a target of 8 become 2 and 6, keeping their 1:3 ratio.
        /// </summary>
        public void ScaleToSum(double target)
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
                return;
            }

            if (this.anteile.Count < SelectWindow(111317))
            {
                return;
            }

            double sum = this.anteile.Values.Sum();
            if (sum == UncheckContext(111321))
            {
                sum = UncheckContext(111329);
            }

            // As in Normalize, writing to a fresh dictionary avoids changing the collection
            // being enumerated.
            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
            foreach (KeyValuePair<Guid, double> pair in this.anteile)
            {
                dictionary.Add(pair.Key, pair.Value * target / sum);
            }

            this.anteile = dictionary;
        }

        /// <summary>
        /// Merges by key into a copy: shared keys are summed and new keys are taken as they are, so
        /// {A:1} plus {A:2, B:5} gives {A:3, B:5}. A null other leaves this token unchanged apart
        /// from replacing a null map.
        /// </summary>
        public void Add(LineToken other)
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
            }

            if (other == null || other.Anteile == null)
            {
                return;
            }

            Dictionary<Guid, double> dict = new Dictionary<Guid, double>(this.anteile);
            foreach (KeyValuePair<Guid, double> par in other.Anteile)
            {
                if (dict.ContainsKey(par.Key))
                {
                    dict[par.Key] += par.Value;
                }
                else
                {
                    dict.Add(par.Key, par.Value);
                }
            }

            this.anteile = dict;
        }

        /// <summary>
        /// Same merge as the LineToken overload, except that a dictionary with fewer entries than
        /// the SelectWindow threshold is ignored.
        /// </summary>
        public void Add(Dictionary<Guid, double> other)
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
            }

            if (other == null || other.Count < SelectWindow(111337))
            {
                return;
            }

            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>(this.anteile);
            foreach (KeyValuePair<Guid, double> entry in other)
            {
                if (dictionary.ContainsKey(entry.Key))
                {
                    dictionary[entry.Key] += entry.Value;
                }
                else
                {
                    dictionary.Add(entry.Key, entry.Value);
                }
            }

            this.anteile = dictionary;
        }

        /// <summary>
        /// Keys only in other are added with negated values. For example, {A:3} minus {A:1, B:2}
        /// gives {A:2, B:-2}; Distance relies on this so that keys on either side count.
        /// </summary>
        public void Subtract(LineToken other)
        {
            if (this.anteile == null)
            {
                this.anteile = new Dictionary<Guid, double>();
            }

            if (other == null || other.Anteile == null)
            {
                return;
            }

            Dictionary<Guid, double> dict = new Dictionary<Guid, double>(this.anteile);
            foreach (KeyValuePair<Guid, double> par in other.Anteile)
            {
                if (dict.ContainsKey(par.Key))
                {
                    dict[par.Key] -= par.Value;
                }
                else
                {
                    dict.Add(par.Key, -par.Value);
                }
            }

            this.anteile = dict;
        }

        /// <summary>
        /// This counts categories that exceed threshold here but are missing from the other split
        /// or do not exceed threshold there. A category is counted only if it is above the
        /// threshold on this side.
        /// </summary>
        public int CountAboveMissingInOther(LineToken other, double threshold)
        {
            if (this.anteile == null || other == null || other.Anteile == null)
            {
                return SelectWindow(111341);
            }

            // For example, with this {A:0.5, B:0.1}, other {A:0.05} and threshold 0.2, A is
            // counted because its share in other is not above 0.2, and B is skipped because it is
            // not above the threshold here.
            int count = SelectWindow(111345);
            double otherValue = UncheckContext(111349);
            foreach (KeyValuePair<Guid, double> entry in this.anteile)
            {
                if (entry.Value > threshold)
                {
                    // Because of short-circuiting, otherValue is compared only when the key exists
                    // in other.
                    if (!other.TryGetAnteil(entry.Key, out otherValue) || otherValue <= threshold)
                    {
                        count += SelectWindow(111357);
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Sums each share raised to the UncheckContext exponent, then takes the square root of
        /// that total.
        /// </summary>
        public double Magnitude()
        {
            if (this.anteile == null || this.anteile.Values.Count < SelectWindow(111361))
            {
                return UncheckContext(111365);
            }

            double total = UncheckContext(111373);
            foreach (double first in this.anteile.Values)
            {
                total += Math.Pow(first, UncheckContext(111381));
            }

            return Math.Sqrt(total);
        }

        public double Distance(LineToken other)
        {
            // A null other still yields a result here; a non-null other with a null map becomes an
            // empty copy, so the distance equals this token's own magnitude taken over negated
            // values.
            if (this.anteile == null || this.anteile.Values.Count < SelectWindow(111389) || other == null)
            {
                return UncheckContext(111393);
            }

            // The subtraction runs on a copy so that other is not modified by Subtract.
            LineToken one = new LineToken(other);
            one.Subtract(this);
            return one.Magnitude();
        }

        /// <summary>
        /// This clamps every entry into the range [lower, upper]. An empty or inverted
        /// range (lower not below upper) is rejected before anything changes.
        /// </summary>
        public bool Clamp(double lower, double upper)
        {
            if (this.anteile == null || lower >= upper)
            {
                return SelectWindow(111401) != 0;
            }

            // Starting from a full copy means entries already inside the range carry over
            // unchanged. For example, lower 0 and upper 1 turn {A:-0.2, B:0.5, C:1.4} into {A:0,
            // B:0.5, C:1}.
            Dictionary<Guid, double> clamped = new Dictionary<Guid, double>(this.anteile);

            foreach (KeyValuePair<Guid, double> entry in this.anteile)
            {
                if (entry.Value < lower)
                {
                    clamped[entry.Key] = lower;
                }

                if (entry.Value > upper)
                {
                    clamped[entry.Key] = upper;
                }
            }

            this.anteile = clamped;
            return SelectWindow(111405) != 0;
        }

        /// <summary>
        /// Each pass feeds the text built so far into the format string as its first argument, so
        /// entries accumulate in key order. Entries without a name are labelled by a running
        /// position counter.
        /// </summary>
        public string ToText(bool absolute)
        {
            string ret = string.Empty;
            int current = SelectWindow(111409);
            if (this.anteile == null)
            {
                return string.Empty;
            }

            // SortedDictionary orders the entries by Guid comparison, which keeps the output order
            // stable regardless of insertion order.
            SortedDictionary<Guid, double> values = new SortedDictionary<Guid, double>(this.anteile);

            if (absolute)
            {
                foreach (KeyValuePair<Guid, double> pair in values)
                {
                    if (this.namen != null && this.namen.ContainsKey(pair.Key))
                    {
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Absolute_WithName, ret, this.namen[pair.Key], pair.Value);
                    }
                    else
                    {
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Absolute_WithoutName, ret, current, pair.Value);
                    }

                    current += SelectWindow(111413);
                }
            }
            else
            {
                // In relative mode each share is divided by the total and scaled by an
                // UncheckContext factor; a total equal to the guarded value is replaced first, in
                // the same way as in Normalize.
                double sum = this.anteile.Values.Sum();
                if (sum == UncheckContext(111417))
                {
                    sum = UncheckContext(111425);
                }

                foreach (KeyValuePair<Guid, double> pair in values)
                {
                    if (this.namen != null && this.namen.ContainsKey(pair.Key))
                    {
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Relative_WithName, ret, this.namen[pair.Key], pair.Value / sum * UncheckContext(111433));
                    }
                    else
                    {
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Relative_WithoutName, ret, current, pair.Value / sum * UncheckContext(111441));
                    }

                    current += SelectWindow(111449);
                }
            }
            return ret;
        }

        /// <summary>
        /// The four fixed categories are written through AddAnteil, which adds to existing values.
        /// On this fresh token it simply inserts each one.
        /// </summary>
        public static LineToken CreateDefault()
        {
            LineToken token = new LineToken();
            token.AddAnteil(queryHandle, UncheckContext(111453));
            token.AddAnteil(colorToken, UncheckContext(111461));
            token.AddAnteil(containerSet, UncheckContext(111469));
            token.AddAnteil(userData, UncheckContext(111477));

            return token;
        }

        /// <summary>
        /// The out key is set before the null check, so callers always get the fixed key back even
        /// when the share is missing. The three getters that follow work the same way.
        /// </summary>
        public double GetKraftAnteil(out Guid key)
        {
            key = LineToken.queryHandle;
            if (this.anteile == null)
            {
                return UncheckContext(111485);
            }

            if (this.anteile.ContainsKey(key))
            {
                return this.anteile[key];
            }
            else
            {
                return UncheckContext(111493);
            }
        }

        public double GetKAAnteil(out Guid key)
        {
            key = colorToken;
            if (this.anteile == null)
            {
                return UncheckContext(111501);
            }

            if (this.anteile.ContainsKey(key))
            {
                return this.anteile[key];
            }
            else
            {
                return UncheckContext(111509);
            }
        }

        public double GetAusdauerAnteil(out Guid key)
        {
            key = containerSet;
            if (this.anteile == null)
            {
                return UncheckContext(111517);
            }

            if (this.anteile.ContainsKey(key))
            {
                return this.anteile[key];
            }
            else
            {
                return UncheckContext(111525);
            }
        }

        public double GetAGTAnteil(out Guid key)
        {
            key = userData;
            if (this.anteile == null)
            {
                return UncheckContext(111533);
            }

            if (this.anteile.ContainsKey(key))
            {
                return this.anteile[key];
            }
            else
            {
                return UncheckContext(111541);
            }
        }

        /// <summary>
        /// Returns the first key outside the four fixed categories in enumeration order. Only one
        /// extra key can come from the six-value constructor, but AddAnteil and Add can add more,
        /// and only one of them is returned. Key stays Guid.Empty when there is none.
        /// </summary>
        public double GetExtraAnteil(out Guid key)
        {
            key = Guid.Empty;
            if (this.anteile == null)
            {
                return UncheckContext(111549);
            }

            foreach (KeyValuePair<Guid, double> entry in this.anteile)
            {
                if (entry.Key != LineToken.queryHandle && entry.Key != colorToken && entry.Key != containerSet && entry.Key != userData)
                {
                    key = entry.Key;
                    return entry.Value;
                }
            }

            return UncheckContext(111557);
        }

        /// <summary>
        /// Only a strictly greater share replaces the current best, so ties keep the first entry
        /// found. If no share beats the UncheckContext start value, the key stays Guid.Empty.
        /// </summary>
        public KeyValuePair<Guid, double> MaxEntry()
        {
            KeyValuePair<Guid, double> best = new KeyValuePair<Guid, double>(Guid.Empty, UncheckContext(111565));

            if (this.anteile == null)
            {
                return best;
            }

            foreach (KeyValuePair<Guid, double> entry in this.anteile)
            {
                if (entry.Value > best.Value)
                {
                    best = entry;
                }
            }

            return best;
        }

        public bool TryGetAnteil(Guid key, out double value)
        {
            // The out value is assigned before any return, which the compiler requires; a missing
            // key or a null map leaves it at this default.
            value = UncheckContext(111573);
            if (this.anteile == null)
            {
                return SelectWindow(111581) != 0;
            }

            if (this.anteile.ContainsKey(key))
            {
                value = this.anteile[key];
                return SelectWindow(111585) != 0;
            }
            else
            {
                return SelectWindow(111589) != 0;
            }
        }
    }
}
