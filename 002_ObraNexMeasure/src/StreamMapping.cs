/*
 * Holds one pair of stream indices, From and To, which the constructor sets and which can be
 * changed afterwards.
 */
using System.Linq;

namespace ObraNex.Measure
{
    class StreamMapping
    {
        private int _from;
        private int _to;

        public StreamMapping(int from, int to)
        {
            _from = from;
            _to = to;
        }

        public int From
        {
            get { return _from; }
            set { _from = value; }
        }

        public int To
        {
            get { return _to; }
            set { _to = value; }
        }
    }
}
