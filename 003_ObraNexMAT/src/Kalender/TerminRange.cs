/*
 * Models a span of calendar days as a list of TerminTag objects, one per day, and routes entries
 * to the right day by their whole-day offset from the start date. StartDate is kept at midnight
 * and EndDate at the last tick of its day, so the bounds checks include every moment of both end
 * days. initWeek builds the day list once both dates are set. addRangeAtEnd extends that list, and
 * getTerminList flattens all entries in day order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Kalender
{
    public class TerminRange
    {
        private DateTime _startDate;
        private DateTime _endDate;
        private string _name;
        private List<TerminTag> _tageList = new List<TerminTag>();

        public TerminRange() { }

        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // Drops the time of day, so 14:30 on a day becomes 00:00 of that day.
                _startDate = value;
                TimeSpan ts = _startDate.TimeOfDay;
                _startDate = _startDate - ts;
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                // Moves to the next midnight and steps back one tick, so 14:30 on a day becomes
                // 23:59:59.9999999 of that same day.
                _endDate = value;
                TimeSpan ts = _endDate.TimeOfDay;
                _endDate = _endDate.AddDays(1) - ts + TimeSpan.FromTicks(-1);
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<TerminTag> TageList
        {
            get { return _tageList; }
            set { _tageList = value; }
        }

        public void initWeek()
        {
            _tageList = new List<TerminTag>();
            // Because the end sits one tick before a midnight, Days is one less than the number of
            // calendar days, which the increment below makes up. For example, an end six days
            // after the start gives Days 6 and seven tags.
            TimeSpan ts = _endDate - _startDate;
            int days = ts.Days;
            if (days <= 0)
            {
                days = 1;
            }
            days++;

            int i = 0;
            DateTime start = _startDate;
            TerminTag tt = null;
            for (i = 0; i < days; i++)
            {
                tt = new TerminTag();
                tt.TagesDatum = start;
                // The name uses the current culture's abbreviated weekday and full month names.
                tt.Name = start.ToString("ddd, dd. MMMM");
                _tageList.Add(tt);
                start = start.AddDays(1);
            }
        }

        public bool addRangeAtEnd(TerminRange tr)
        {
            if (tr == null)
            {
                return false;
            }
            if (tr.TageList == null || tr.TageList.Count < 1)
            {
                return false;
            }
            if (_tageList == null)
            {
                _tageList = new List<TerminTag>();
            }
            _tageList.AddRange(tr.TageList);
            // The end is recomputed as the start date plus the new tag count, and the EndDate
            // setter then moves it to the last tick of that day.
            EndDate = _startDate.AddDays(_tageList.Count);
            return true;
        }

        public bool addTermin(TerminEintrag te, DateTime date)
        {
            if (te == null)
            {
                return false;
            }
            // Both bounds are inclusive because of the normalised dates. The day index is the
            // number of whole days since the start, so a date two days and ten hours after
            // StartDate goes to _tageList[2].
            if (_startDate > date || _endDate < date)
            {
                return false;
            }
            TimeSpan ts = date - _startDate;
            int diff = ts.Days;
            if (_tageList == null || _tageList.Count <= diff)
            {
                return false;
            }
            // The inner call only rejects a null entry, which is excluded above, so the method
            // returns true once the day exists.
            int index = _tageList[diff].addTermin(te);
            return true;
        }

        /// <summary>
        /// Removes the entry from every day that holds it, only the first occurrence per day, and
        /// returns true if any day had it.
        /// </summary>
        public bool removeTermin(TerminEintrag te)
        {
            if (te == null)
            {
                return false;
            }
            if (_tageList == null || _tageList.Count == 0)
            {
                return false;
            }

            bool ok = false;
            foreach (TerminTag tt in _tageList)
            {
                if (tt != null)
                {
                    if (tt.removeTermin(te))
                    {
                        ok = true;
                    }
                }
            }

            return ok;
        }

        public bool removeTermin(TerminEintrag te, DateTime date)
        {
            if (te == null)
            {
                return false;
            }
            if (_startDate > date || _endDate < date)
            {
                return false;
            }
            TimeSpan ts = date - _startDate;
            int diff = ts.Days;
            if (_tageList == null || _tageList.Count <= diff)
            {
                return false;
            }

            return _tageList[diff].removeTermin(te);
        }

        /// <summary>
        /// Days without entries are skipped, and each day's entries keep their list order.
        /// </summary>
        public List<KalenderTermin> getTerminList()
        {
            List<KalenderTermin> lst = new List<KalenderTermin>();
            if (_tageList == null || _tageList.Count < 1)
            {
                return lst;
            }
            foreach (TerminTag tt in _tageList)
            {
                if (tt != null)
                {
                    if (tt.getTerminCount() > 0)
                    {
                        lst.AddRange(tt.getTerminList());
                    }
                }
            }
            return lst;
        }
    }
}
