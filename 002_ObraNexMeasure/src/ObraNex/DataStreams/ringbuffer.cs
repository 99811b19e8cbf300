/*
 * Fixed-size circular store addressed by absolute stream positions. _first and _last bound the
 * half-open range of positions that can still be read, and a position's slot is the position
 * modulo Length, corrected for negatives. Writers append single values or blocks, which advance
 * _last and push _first forward once the range would reach Length. Readers fetch by position or
 * block, or step through slots with getNext. The insert and get methods lock on the instance while
 * touching the array.
 */
using System;

namespace ObraNex.DataStreams
{
    public class RingBuffer<T>
    {
        private T[] buffer;
        private long _length;
        /// <summary>
        /// _first is the oldest readable position, and _last is one past the newest written
        /// position.
        /// </summary>
        private long _first;
        private long _last;
        /// <summary>
        /// Number of values inserted since construction or the last StartPos; it is not capped at
        /// Length.
        /// </summary>
        private long _count;

        private long _insertpos;
        /// <summary>
        /// Slot index for getNext; it starts at 0, is set only by StartPos and is advanced by
        /// getNext.
        /// </summary>
        private long _readpos;

        private long _ID;
        /// <summary>
        /// A static field of a generic class is shared by all RingBuffer instances with the same T,
        /// so each such buffer takes the next number as its ID.
        /// </summary>
        private static long _IDCounter = 1;

        public RingBuffer()
            : this(100)
        {
        }

        public RingBuffer(long Length)
        {
            if (Length < 1)
            {
                throw new System.ArgumentOutOfRangeException("Length");
            }
            buffer = new T[Length];
            _length = Length;
            _first = 0;
            _last = 0;
            _insertpos = 0;
            _count = 0;
            _ID = _IDCounter++;
        }

        public long ID
        {
            get { return _ID; }
        }

        /// <summary>
        /// Größe des Puffers
        /// </summary>
        public long Length
        {
            get
            {
                return _length;
            }
        }

        /// <summary>
        /// erster Sample im Puffer
        /// </summary>
        public long First
        {
            get
            {
                return _first;
            }
        }

        /// <summary>
        /// letzter Sample im Puffer
        /// </summary>
        public long Last
        {
            get
            {
                return _last;
            }
        }

        /// <summary>
        /// Anzahl Werte im Puffer
        /// </summary>
        public long Count
        {
            get
            {
                return _count;
            }
        }

        /// <summary>
        /// Start im Datenstrom
        /// </summary>
        public long StartPos
        {
            get { return _first; }

            set
            {
                // Restarts the buffer empty at stream position value; insertion and reading
                // continue from that position's slot. For value -3 and Length 4, -3 % 4 is -3 in
                // C#, so 4 is added and the slot is 1.
                lock (this)
                {
                    _first = value;
                    _last = _first;

                    _count = 0;

                    _insertpos = value % _length;
                    if (_insertpos < 0)
                    {
                        _insertpos += _length;
                    }

                    _readpos = _first % _length;
                    if (_readpos < 0)
                    {
                        _readpos += _length;
                    }
                }
            }
        }

        /// <summary>
        /// Wert in Daten einfügen
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool insertData(T Data)
        {
            lock (this)
            {
                buffer[_insertpos] = Data;

                _insertpos = (_insertpos + 1) % _length;
                _count += 1;
                _last += 1;

                // Keeps the readable span below Length. With Length 4, inserting five values from
                // position 0 gives _last 5 and _first 2, so positions 2 to 4 are readable.
                if (_last - _first >= _length)
                {
                    _first = _last - (_length - 1);
                }
            }

            return true;
        }

        /// <summary>
        /// Block von Werten hinzufügen
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool insertDataBlock(T[] Data)
        {
            lock (this)
            {
                int j;
                for (j = 0; j < Data.Length; j++)
                {
                    buffer[_insertpos] = Data[j];

                    _insertpos = (_insertpos + 1) % _length;
                    _count += 1;
                    _last += 1;
                }

                // The span is trimmed once after the whole block; a block longer than Length wraps
                // around, and its later values overwrite its earlier ones.
                if (_last - _first >= _length)
                {
                    _first = _last - (_length - 1);
                }
            }

            return true;
        }

        /// <summary>
        /// teilBlock von Werten hinzufügen
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool insertDataBlock(T[] Data, long n)
        {
            // n is capped at the array length; n <= 0 leaves the buffer unchanged but still
            // returns true.
            if (n >= Data.Length)
            {
                n = Data.Length;
            }

            if (n <= 0)
            {
                return true;
            }

            lock (this)
            {
                int j;
                for (j = 0; j < n; j++)
                {
                    buffer[_insertpos] = Data[j];

                    _insertpos = (_insertpos + 1) % _length;
                    _count += 1;
                    _last += 1;
                }

                if (_last - _first >= _length)
                {
                    _first = _last - (_length - 1);
                }
            }

            return true;
        }

        /// <summary>
        /// nächsten Wert holen
        /// </summary>
        /// <returns></returns>
        public T getNext()
        {
            T ret;
            
            lock (this)
            {
                // Reads the slot at _readpos without comparing it to _first or _last, so once it
                // wraps it cycles through the array regardless of what was written.
                ret = buffer[_readpos];

                _readpos = (_readpos + 1) % _length;
            }

            return ret;
        }

        /// <summary>
        /// ersten Wert holen
        /// </summary>
        /// <returns></returns>
        public T getFirst()
        {
            T ret;

            // Maps _first to its slot; the slot is computed before the lock is taken.
            long pos = _first % _length;
            if (pos < 0)
            {
                pos += _length;
            }

            lock (this)
            {
                ret = buffer[pos];
            }

            return ret;
        }

        /// <summary>
        /// letzten Wert holen
        /// </summary>
        /// <returns></returns>
        public T getLast()
        {
            T ret;

            // _last is exclusive, so the newest value sits at _last - 1; on an empty buffer this
            // reads whatever that slot holds, default(T) if it was never written.
            long pos = (_last - 1) % _length;
            if (pos < 0)
            {
                pos += _length;
            }

            lock (this)
            {
                ret = buffer[pos];
            }

            return ret;
        }

        /// <summary>
        /// Wert an gewünschter Position holen, Position min..max 
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="daten"></param>
        /// <returns></returns>
        public bool getDataAt(long Pos, out T daten)
        {
            long pos;
            bool ret = false;
            daten = default(T);
            lock (this)
            {
                // Valid positions run from _first up to but not including _last.
                if (Pos < _first ||  Pos >= _last)
                {
                    ret = false;
                }
                else
                {
                    // As in StartPos, a negative Pos inside the range is corrected to its slot
                    // by adding Length.
                    pos = Pos % _length;
                    if (pos < 0)
                    {
                        pos += _length;
                    }
                    daten = buffer[pos];
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Daten von - bis aus dem Ringpuffer holen
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="Data"></param>
        /// <returns>gibt false zurück wenn nicht alle Daten verfügbar sind</returns>
        public bool getDataBlock(long von, long bis, out T[] Data)
        {
            bool ret = false;
            Data = null;
            long pos, i;
            long length = bis - von;
            if (length <= 0)
            {
                return false;
            }

            // Data is allocated before the range check. A false return for a range that cannot be
            // read therefore still hands back a default-filled array of bis - von elements; only
            // length <= 0 gives null.
            Data = new T[length];

            

            lock (this)
            {
                // The whole block [von, bis) must lie inside the readable range; a request that is
                // only partly covered reads nothing.
                if (von >= _first && bis <= _last)
                {                    
                    for (i = 0; i < length; i++)
                    {
                        pos = (von + i) % _length;
                        if (pos < 0)
                        {
                            pos += _length;
                        }
                        Data[i] = buffer[pos];
                    }
                    ret = true;
                }
            }

            return ret;
        }

    }
}
