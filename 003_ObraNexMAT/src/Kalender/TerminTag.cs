/*
 * Holds one calendar day and its ordered list of TerminEintrag entries, keyed by TerminOrderTime,
 * which getDate reads as seconds after midnight. Entries are added either in time order or at an
 * explicit position. reOrderTimes reassigns times to the movable entries at a fixed spacing and
 * then re-sorts the list. Only IsSelected raises change notifications through BindableBase.
 * getTerminByIndex and getTerminList wrap entries in KalenderTermin objects anchored at the day's
 * date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using MAT;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.Kalender
{
    public class TerminTag : BindableBase
    {
        private string _name;
        private DateTime _tagesDatum;
        /// <summary>
        /// These are the start time and spacing used by reOrderTimes; a spacing of zero or less
        /// falls back to 60.
        /// </summary>
        private int _defaultFirstTime = 0;
        private int _defaultTerminDuration = 0;
        private List<TerminEintrag> _termine = new List<TerminEintrag>();
        private bool _isSelected;


        public TerminTag() { }


        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public DateTime TagesDatum
        {
            // Both the getter and the setter drop the time of day, so _tagesDatum always holds a
            // midnight value.
            get { return _tagesDatum.Date; }
            set { _tagesDatum = value.Date; }
        }

        public int DefaultFirstTime
        {
            get { return _defaultFirstTime; }
            set { _defaultFirstTime = value; }
        }

        public int DefaultTerminDuration
        {
            get { return _defaultTerminDuration; }
            set { _defaultTerminDuration = value; }
        }

        public List<TerminEintrag> Termine
        {
            get { return _termine; }
            set { _termine = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetValue(ref _isSelected, value, nameof(this.IsSelected)); }
        }


        /// <summary>
        /// Inserts after every entry with a smaller or equal TerminOrderTime, so entries with the
        /// same time keep their arrival order. For example, times [0, 60, 60, 120] and a new 60 put
        /// the new entry at index 3. Returns that index, or -1 for a null entry; a null list is
        /// replaced with an empty one first.
        /// </summary>
        public int addTermin(TerminEintrag te)
        {
            if (_termine == null)
            {
                _termine = new List<TerminEintrag>();
            }
            if (te == null)
            {
                return -1;
            }

            int index = 0;
            while (index < _termine.Count && _termine[index].TerminOrderTime < te.TerminOrderTime)
            {
                index++;
            }

            if (index < _termine.Count)
            {
                _termine.Insert(index, te);
            }
            else
            {
                _termine.Add(te);
            }

            return index;
        }

        /// <summary>
        /// Fixed-time entries are refused with -1 and a null entry gives -2. The index is clamped:
        /// values of zero or less insert at 0, and anything at or past the end appends and returns
        /// the last index.
        /// </summary>
        public int addTermin(TerminEintrag te, int index)
        {
            if (_termine == null)
            {
                _termine = new List<TerminEintrag>();
            }
            if (te == null)
            {
                return -2;
            }
            if (te.FixerZeit)
            {
                return -1;
            }
            if (index <= 0)
            {
                _termine.Insert(0, te);
                return 0;
            }
            else if (index >= _termine.Count)
            {
                _termine.Add(te);
                return _termine.Count - 1;
            }
            _termine.Insert(index, te);
            return index;
        }

        public bool removeTermin(TerminEintrag te)
        {
            if (_termine == null || te == null)
            {
                return false;
            }

            return _termine.Remove(te);
        }

        public void reOrderTimes()
        {
            if (_defaultTerminDuration > 0)
            {
                reOrderTimes(_defaultTerminDuration);
            }
            else
            {
                reOrderTimes(60);
            }
        }

        /// <summary>
        /// Walks the list in its current order with a running time that starts at DefaultFirstTime.
        /// A fixed entry resets the running time to its own value, other entries take the running
        /// time, and each entry advances it by distanz. With start 0, spacing 60 and entries [A, B
        /// fixed at 300, C], A gets 0, B stays at 300 and C gets 360. List.Sort is not stable, so
        /// entries that end with equal times may swap. A list with fewer than two entries is left
        /// untouched.
        /// </summary>
        public void reOrderTimes(int distanz)
        {
            if (_termine == null || _termine.Count < 2)
            {
                return;
            }
            int time = _defaultFirstTime;
            foreach (TerminEintrag te in _termine)
            {
                if (te.FixerZeit)
                {
                    time = te.TerminOrderTime;
                }
                else
                {
                    te.TerminOrderTime = time;
                }
                time += distanz;
            }
            _termine.Sort((x, y) => x.TerminOrderTime.CompareTo(y.TerminOrderTime));
        }

        public int getTerminCount()
        {
            if (_termine == null)
            {
                return 0;
            }
            return _termine.Count;
        }

        public bool containsTermin(TerminEintrag te)
        {
            if (te == null)
            {
                return false;
            }

            // A null list is replaced with an empty one, so Termine is not null after this call.
            if (_termine == null)
            {
                _termine = new List<TerminEintrag>();
                return false;
            }
            return _termine.Contains(te);
        }

        /// <summary>
        /// A null entry yields the day itself at midnight. Otherwise TerminOrderTime is added as
        /// seconds, so 3600 gives 01:00.
        /// </summary>
        public DateTime getDate(TerminEintrag te)
        {
            if (te == null)
            {
                return TagesDatum;
            }
            return TagesDatum.AddSeconds(te.TerminOrderTime);
        }

        /// <summary>
        /// Returns null for an out-of-range index. The wrapper starts at the day's midnight, and
        /// syncTerminDatenToTermin is called only after TerminDaten is set.
        /// </summary>
        public KalenderTermin getTerminByIndex(int index)
        {
            KalenderTermin kt = null;
            if (index >= 0 && _termine != null && index < _termine.Count)
            {
                kt = new KalenderTermin();
                kt.Anfang = _tagesDatum;
                kt.TerminDaten = _termine[index];
                kt.syncTerminDatenToTermin();
            }
            return kt;
        }

        /// <summary>
        /// Null entries are skipped, so the result can be shorter than Termine.
        /// </summary>
        public List<KalenderTermin> getTerminList()
        {
            List<KalenderTermin> lst = new List<KalenderTermin>();
            if (_termine == null || _termine.Count < 1)
            {
                return lst;
            }
            KalenderTermin termin = null;
            foreach (TerminEintrag te in _termine)
            {
                if (te != null)
                {
                    termin = new KalenderTermin();
                    termin.Anfang = _tagesDatum;
                    termin.TerminDaten = te;
                    termin.syncTerminDatenToTermin();
                    lst.Add(termin);
                }
            }
            return lst;
        }
    }

}
