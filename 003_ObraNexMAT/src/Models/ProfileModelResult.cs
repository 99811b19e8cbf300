/*
 * Holds one profile result as a plain mutable record: which kind of statistic it is, the test and
 * action it came from with their counts, its numeric value and a parameter index. Every property
 * reads and writes its own backing field without checks or derived values, so callers keep the
 * counts, value and index consistent.
 */
namespace ObraNex.MAT.Models
{
    using ObraNex.Data.ORM;

    public class ProfileModelResult
    {
        /// <summary>
        /// The upper-case names are aliases sharing the lower-case values (min 0 through current
        /// 4), so LAST equals reference and AVG equals mean; ToString on such a value may return
        /// either name.
        /// </summary>
        public enum ResultTypeEnum { min, max, mean, reference, current, MIN = min, MAX = max, AVG = mean, LAST = reference, CURRENT = current }

        private ResultTypeEnum _resultType;

        private MldTest _test;

        private int _nrTests;

        private MldAction _action;

        private int _nrActions;

        private int _nrValidActions;

        private double _value;

        private int _paramIndex;

        /// <summary>
        /// Leaves ResultType at min, Test and Action null, and all counts, Value and ParamIndex at
        /// zero.
        /// </summary>
        public ProfileModelResult()
        {
        }

        public ResultTypeEnum ResultType
        {
            get
            {
                return this._resultType;
            }
            set
            {
                this._resultType = value;
            }
        }

        public MldTest Test
        {
            get
            {
                return this._test;
            }
            set
            {
                this._test = value;
            }
        }

        public int NrTests
        {
            get
            {
                return this._nrTests;
            }
            set
            {
                this._nrTests = value;
            }
        }

        public MldAction Action
        {
            get
            {
                return this._action;
            }
            set
            {
                this._action = value;
            }
        }

        public int NrActions
        {
            get
            {
                return this._nrActions;
            }
            set
            {
                this._nrActions = value;
            }
        }

        public int NrValidActions
        {
            get
            {
                return this._nrValidActions;
            }
            set
            {
                this._nrValidActions = value;
            }
        }

        public double Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public int ParamIndex
        {
            get
            {
                return this._paramIndex;
            }
            set
            {
                this._paramIndex = value;
            }
        }
    }
}
