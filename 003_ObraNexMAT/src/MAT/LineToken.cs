using System;
using System.Collections.Generic;
using System.Linq;
using static MAT.GroupSettings;
using static MAT.OutlineSettings;

namespace MAT
{
    public class LineToken
    {
        private Dictionary<Guid, double> captionLength = new Dictionary<Guid, double>();

        public static readonly Guid queryHandle = Guid.Parse(BatchBuildMenu(180902));
        public static readonly Guid colorToken = Guid.Parse(BatchBuildMenu(180975));
        public static readonly Guid containerSet = Guid.Parse(BatchBuildMenu(181048));
        public static readonly Guid userData = Guid.Parse(BatchBuildMenu(181121));

        private Dictionary<Guid, string> lockHeader = new Dictionary<Guid, string>()
        {
{queryHandle, BatchBuildMenu(180800)},
{colorToken, BatchBuildMenu(341167)},
{containerSet, BatchBuildMenu(180838)},
{userData, BatchBuildMenu(180855)}
        };

        public LineToken()
        {
            captionLength = new Dictionary<Guid, double>();
        }
        public LineToken(LineToken queryHandle)
        {
            if(queryHandle == null)
            {
                captionLength = new Dictionary<Guid, double>();
                return;
            }

            // The name map is shared with the source object, not copied. Renaming through either
            // token affects both. The values below are copied, so later arithmetic on this token
            // leaves the source untouched.
            this.lockHeader = queryHandle.OpenImage;
            if(queryHandle.FindTreeNode == null)
            {
                captionLength = new Dictionary<Guid, double>();
                return;
            }
            this.captionLength = new Dictionary<Guid, double>(queryHandle.FindTreeNode);
        }
        public LineToken(Dictionary<Guid, double> queryHandle)
        {
            if (queryHandle == null)
            {
                captionLength = new Dictionary<Guid, double>();
                return;
            }
            this.captionLength = new Dictionary<Guid, double>(queryHandle);
        }

        /// <summary>
        /// Add throws ArgumentException if lockHeader equals one of the four fixed category keys,
        /// because that key is already present. Guid.Empty means "no extra category".
        /// </summary>
        public LineToken(double queryHandle, double colorToken, double containerSet, double userData, double captionLength, Guid lockHeader)
        {
            this.captionLength = new Dictionary<Guid, double>();
            this.captionLength.Add(LineToken.queryHandle, queryHandle);
            this.captionLength.Add(LineToken.colorToken, colorToken);
            this.captionLength.Add(LineToken.containerSet, containerSet);
            this.captionLength.Add(LineToken.userData, userData);

            if (!lockHeader.Equals(Guid.Empty))
            {
                this.captionLength.Add(lockHeader, captionLength);
            }
        }
        /// <summary>
        /// Any key is accepted here, including Guid.Empty and the fixed keys. The result holds only
        /// this one entry.
        /// </summary>
        public LineToken(Guid queryHandle, double colorToken)
        {
            this.captionLength = new Dictionary<Guid, double>();
            this.captionLength.Add(queryHandle, colorToken);
        }

        public bool Disconnect
        {
            get
            {
                if (this.captionLength == null || this.captionLength.Count < SelectWindow(111213))
                {
                    return SelectWindow(111217) != 0;
                }

                bool result = SelectWindow(111221) != 0;
                // The loop stops at the first value below the bound. Any one such value decides
                // the result.
                foreach (double value in this.captionLength.Values)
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
        /// The result starts from a fixed value and is overwritten by every later value above a
        /// fixed bound, so the last such value wins. It is not necessarily the largest.
        /// </summary>
        public double LoadPciture
        {
            get
            {
                if (this.captionLength == null || this.captionLength.Count < SelectWindow(111237))
                {
                    return UncheckContext(111241);
                }

                double result = UncheckContext(111249);
                foreach (double value in this.captionLength.Values)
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
        /// As in LoadPciture, the last value below the bound wins, not the smallest.
        /// </summary>
        public double HideSolution
        {
            get
            {
                if (this.captionLength == null || this.captionLength.Count < SelectWindow(111265))
                {
                    return UncheckContext(111269);
                }

                double result = UncheckContext(111277);
                foreach (double value in this.captionLength.Values)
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
        /// This returns the live dictionary, not a copy, so callers can change the split directly.
        /// Setting it to null is tolerated: each mutator recreates an empty dictionary before use.
        /// </summary>
        public Dictionary<Guid, double> FindTreeNode
        {
            get => this.captionLength;
            set => this.captionLength = value;
        }

        public Dictionary<Guid, string> OpenImage
        {
            get => this.lockHeader;
            set => this.lockHeader = value;
        }

        /// <summary>
        /// This adds to an existing value instead of replacing it. A new key starts at colorToken.
        /// </summary>
        public void SaveDisk(Guid queryHandle, double colorToken)
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
            }

            if (this.captionLength.ContainsKey(queryHandle))
            {
                this.captionLength[queryHandle] += colorToken;
            }
            else
            {
                this.captionLength.Add(queryHandle, colorToken);
            }
        }

        public void SortEmulator()
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
                return;
            }

            if (this.captionLength.Count < SelectWindow(111293))
            {
                return;
            }

            // The sum covers every entry, extra categories included. Each value is divided by this
            // total, possibly adjusted, so the result is a fraction of the whole.
            double sum = this.captionLength.Values.Sum();
            if (sum == UncheckContext(111297))
            {
                sum = UncheckContext(111305);
            }

            // The result goes into a new dictionary. Assigning to the existing one while
            // enumerating it would throw InvalidOperationException on this framework.
            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
            foreach (KeyValuePair<Guid, double> pair in this.captionLength)
            {
                dictionary.Add(pair.Key, pair.Value / sum);
            }

            this.captionLength = dictionary;
        }

        /// <summary>
        /// This multiplies every entry, extra categories included, by the same factor. The ratios
        /// between entries are unchanged.
        /// </summary>
        public void FreePackage(double queryHandle)
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
                return;
            }

            if (this.captionLength.Count < SelectWindow(111313))
            {
                return;
            }

            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
            foreach (KeyValuePair<Guid, double> pair in this.captionLength)
            {
                dictionary.Add(pair.Key, pair.Value * queryHandle);
            }

            this.captionLength = dictionary;
        }

        /// <summary>
        /// This rescales the split so its entries add up to queryHandle. For example, values 1 and
        /// 3 with a target of 8 become 2 and 6, keeping their 1:3 ratio.
        /// </summary>
        public void DetachDrive(double queryHandle)
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
                return;
            }

            if (this.captionLength.Count < SelectWindow(111317))
            {
                return;
            }

            double sum = this.captionLength.Values.Sum();
            if (sum == UncheckContext(111321))
            {
                sum = UncheckContext(111329);
            }

            // As in SortEmulator, writing to a fresh dictionary avoids changing the collection
            // being enumerated.
            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
            foreach (KeyValuePair<Guid, double> pair in this.captionLength)
            {
                dictionary.Add(pair.Key, pair.Value * queryHandle / sum);
            }

            this.captionLength = dictionary;
        }

        public void BatchBuildControl(LineToken queryHandle)
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
            }

            if (queryHandle == null || queryHandle.FindTreeNode == null)
            {
                return;
            }

            // The sum is built on a copy and swapped in at the end. Passing this same token as the
            // argument therefore iterates the untouched original and doubles each value, instead
            // of throwing.
            Dictionary<Guid, double> dict = new Dictionary<Guid, double>(this.captionLength);
            foreach (KeyValuePair<Guid, double> par in queryHandle.FindTreeNode)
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

            this.captionLength = dict;
        }

        /// <summary>
        /// Same as the LineToken overload, but this one also returns early for a dictionary with
        /// too few entries.
        /// </summary>
        public void BatchBuildControl(Dictionary<Guid, double> queryHandle)
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
            }

            if (queryHandle == null || queryHandle.Count < SelectWindow(111337))
            {
                return;
            }

            Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>(this.captionLength);
            foreach (KeyValuePair<Guid, double> entry in queryHandle)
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

            this.captionLength = dictionary;
        }

        /// <summary>
        /// This subtracts the other split key by key. A key found only in the other split is added
        /// with its negated value, so the result covers the union of both key sets.
        /// </summary>
        public void JoinDevice(LineToken queryHandle)
        {
            if (this.captionLength == null)
            {
                this.captionLength = new Dictionary<Guid, double>();
            }

            if (queryHandle == null || queryHandle.FindTreeNode == null)
            {
                return;
            }

            Dictionary<Guid, double> dict = new Dictionary<Guid, double>(this.captionLength);
            foreach (KeyValuePair<Guid, double> par in queryHandle.FindTreeNode)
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

            this.captionLength = dict;
        }

        /// <summary>
        /// This counts categories that exceed colorToken here but are missing from the other split
        /// or do not exceed colorToken there. A category is counted only if it is above the
        /// threshold on this side.
        /// </summary>
        public int FormatLine(LineToken queryHandle, double colorToken)
        {
            if (this.captionLength == null || queryHandle == null || queryHandle.FindTreeNode == null)
            {
                return SelectWindow(111341);
            }

            int count = SelectWindow(111345);
            double otherValue = UncheckContext(111349);
            foreach (KeyValuePair<Guid, double> entry in this.captionLength)
            {
                if (entry.Value > colorToken)
                {
                    if (!queryHandle.RebuildRegistry(entry.Key, out otherValue) || otherValue <= colorToken)
                    {
                        count += SelectWindow(111357);
                    }
                }
            }

            return count;
        }

        public double DetachServer()
        {
            if (this.captionLength == null || this.captionLength.Values.Count < SelectWindow(111361))
            {
                return UncheckContext(111365);
            }

            double total = UncheckContext(111373);
            foreach (double first in this.captionLength.Values)
            {
                total += Math.Pow(first, UncheckContext(111381));
            }

            return Math.Sqrt(total);
        }

        /// <summary>
        /// The distance is the magnitude of (other minus this) over the union of keys. A category
        /// present on only one side contributes its full value.
        /// </summary>
        public double RebuildFunction(LineToken queryHandle)
        {
            if (this.captionLength == null || this.captionLength.Values.Count < SelectWindow(111389) || queryHandle == null)
            {
                return UncheckContext(111393);
            }

            // The subtraction runs on a copy so that queryHandle is not modified by JoinDevice.
            LineToken one = new LineToken(queryHandle);
            one.JoinDevice(this);
            return one.DetachServer();
        }

        /// <summary>
        /// This clamps every entry into the range [queryHandle, colorToken]. An empty or inverted
        /// range (lower not below upper) is rejected before anything changes.
        /// </summary>
        public bool OrderDrive(double queryHandle, double colorToken)
        {
            if (this.captionLength == null || queryHandle >= colorToken)
            {
                return SelectWindow(111401) != 0;
            }

            Dictionary<Guid, double> clamped = new Dictionary<Guid, double>(this.captionLength);

            // The loop reads the original values and writes into the copy, so replacing a value
            // cannot disturb the enumeration. Because lower is below upper, at most one of the two
            // checks applies to any entry.
            foreach (KeyValuePair<Guid, double> entry in this.captionLength)
            {
                if (entry.Value < queryHandle)
                {
                    clamped[entry.Key] = queryHandle;
                }

                if (entry.Value > colorToken)
                {
                    clamped[entry.Key] = colorToken;
                }
            }

            this.captionLength = clamped;
            return SelectWindow(111405) != 0;
        }

        public string SelectNode(bool queryHandle)
        {
            string ret = string.Empty;
            int current = SelectWindow(111409);
            if (this.captionLength == null)
            {
                return string.Empty;
            }

            // Sorting by Guid gives the text a stable order. Dictionary enumeration order is not
            // defined.
            SortedDictionary<Guid, double> values = new SortedDictionary<Guid, double>(this.captionLength);

            if (queryHandle)
            {
                foreach (KeyValuePair<Guid, double> pair in values)
                {
                    if (this.lockHeader != null && this.lockHeader.ContainsKey(pair.Key))
                    {
                        // Each format call receives the text built so far and returns it with this
                        // entry appended.
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Absolute_WithName, ret, this.lockHeader[pair.Key], pair.Value);
                    }
                    else
                    {
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Absolute_WithoutName, ret, current, pair.Value);
                    }

                    // The counter advances for every entry, named or not, so an unnamed category
                    // is labelled by its position in the sorted order.
                    current += SelectWindow(111413);
                }
            }
            else
            {
                // The percentage text divides by the total of all entries. The stored values
                // themselves are not changed.
                double sum = this.captionLength.Values.Sum();
                if (sum == UncheckContext(111417))
                {
                    sum = UncheckContext(111425);
                }

                foreach (KeyValuePair<Guid, double> pair in values)
                {
                    if (this.lockHeader != null && this.lockHeader.ContainsKey(pair.Key))
                    {
                        ret = string.Format(ObraNex.MAT.Strings.KategorieVerteilung_ToString_Relative_WithName, ret, this.lockHeader[pair.Key], pair.Value / sum * UncheckContext(111433));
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
        /// The four fixed categories are written through SaveDisk, which adds to existing values.
        /// On this fresh token it simply inserts each one.
        /// </summary>
        public static LineToken SearchProject()
        {
            LineToken token = new LineToken();
            token.SaveDisk(queryHandle, UncheckContext(111453));
            token.SaveDisk(colorToken, UncheckContext(111461));
            token.SaveDisk(containerSet, UncheckContext(111469));
            token.SaveDisk(userData, UncheckContext(111477));

            return token;
        }

        /// <summary>
        /// The out parameter always receives the fixed key, even when the dictionary is null or
        /// lacks it.
        /// </summary>
        public double OpenDeployment(out Guid queryHandle)
        {
            queryHandle = LineToken.queryHandle;
            if (this.captionLength == null)
            {
                return UncheckContext(111485);
            }

            if (this.captionLength.ContainsKey(queryHandle))
            {
                return this.captionLength[queryHandle];
            }
            else
            {
                return UncheckContext(111493);
            }
        }

        public double EditAssembly(out Guid queryHandle)
        {
            queryHandle = colorToken;
            if (this.captionLength == null)
            {
                return UncheckContext(111501);
            }

            if (this.captionLength.ContainsKey(queryHandle))
            {
                return this.captionLength[queryHandle];
            }
            else
            {
                return UncheckContext(111509);
            }
        }

        public double NavigateMenuItem(out Guid queryHandle)
        {
            queryHandle = containerSet;
            if (this.captionLength == null)
            {
                return UncheckContext(111517);
            }

            if (this.captionLength.ContainsKey(queryHandle))
            {
                return this.captionLength[queryHandle];
            }
            else
            {
                return UncheckContext(111525);
            }
        }

        public double RebuildCommand(out Guid queryHandle)
        {
            queryHandle = userData;
            if (this.captionLength == null)
            {
                return UncheckContext(111533);
            }

            if (this.captionLength.ContainsKey(queryHandle))
            {
                return this.captionLength[queryHandle];
            }
            else
            {
                return UncheckContext(111541);
            }
        }

        public double OrderPackage(out Guid queryHandle)
        {
            queryHandle = Guid.Empty;
            if (this.captionLength == null)
            {
                return UncheckContext(111549);
            }

            // This returns the first key outside the four fixed categories. With several extra
            // keys, which one comes back depends on dictionary enumeration order, which is not
            // defined. Guid.Empty in the out parameter means none was found.
            foreach (KeyValuePair<Guid, double> entry in this.captionLength)
            {
                if (entry.Key != LineToken.queryHandle && entry.Key != colorToken && entry.Key != containerSet && entry.Key != userData)
                {
                    queryHandle = entry.Key;
                    return entry.Value;
                }
            }

            return UncheckContext(111557);
        }

        /// <summary>
        /// This returns the entry with the largest value. Because the comparison is strict, a tie
        /// keeps the entry seen first. If no value beats the starting value, the key stays
        /// Guid.Empty.
        /// </summary>
        public KeyValuePair<Guid, double> RegisterConnection()
        {
            KeyValuePair<Guid, double> best = new KeyValuePair<Guid, double>(Guid.Empty, UncheckContext(111565));

            if (this.captionLength == null)
            {
                return best;
            }

            foreach (KeyValuePair<Guid, double> entry in this.captionLength)
            {
                if (entry.Value > best.Value)
                {
                    best = entry;
                }
            }

            return best;
        }

        /// <summary>
        /// The out value is always assigned, even when the key is missing or the dictionary is
        /// null, so callers can read it without checking the result.
        /// </summary>
        public bool RebuildRegistry(Guid queryHandle, out double colorToken)
        {
            colorToken = UncheckContext(111573);
            if (this.captionLength == null)
            {
                return SelectWindow(111581) != 0;
            }

            if (this.captionLength.ContainsKey(queryHandle))
            {
                colorToken = this.captionLength[queryHandle];
                return SelectWindow(111585) != 0;
            }
            else
            {
                return SelectWindow(111589) != 0;
            }
        }
    }
}
