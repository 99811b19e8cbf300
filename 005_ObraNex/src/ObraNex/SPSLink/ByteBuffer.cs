using System;

namespace ObraNex.SPSLink
{
    /// <summary>
    /// Thread-safe byte FIFO between the USB reader and readBlock. It holds up to size unread
    /// bytes; a block that does not fit is refused with -1. The last bytes read stay untouched by
    /// later inserts, so rewind can give back up to one frame (512 bytes).
    /// </summary>
    public class ByteBuffer
    {
        const int RewindReserve = 512;
        readonly byte[] _data;
        readonly object _lock = new object();
        int _readPos = 0;
        int _count = 0;

        public ByteBuffer(int size)
        {
            _data = new byte[size + RewindReserve];
        }

        public int Count
        {
            get { lock (_lock) { return _count; } }
        }

        public void emptyBuffer()
        {
            lock (_lock)
            {
                _readPos = 0;
                _count = 0;
            }
        }

        public int insertBlock(byte[] data, int length)
        {
            lock (_lock)
            {
                if (_count + length > _data.Length - RewindReserve)
                {
                    return -1;
                }
                int writePos = (_readPos + _count) % _data.Length;
                int first = Math.Min(length, _data.Length - writePos);
                Buffer.BlockCopy(data, 0, _data, writePos, first);
                Buffer.BlockCopy(data, first, _data, 0, length - first);
                _count += length;
                return length;
            }
        }

        public bool getNextByte(out byte b)
        {
            lock (_lock)
            {
                b = 0;
                if (_count == 0)
                {
                    return false;
                }
                b = _data[_readPos];
                _readPos = (_readPos + 1) % _data.Length;
                _count--;
                return true;
            }
        }

        /// <summary>
        /// Returns null when fewer than n bytes are buffered.
        /// </summary>
        public byte[] getBlock(int n)
        {
            lock (_lock)
            {
                if (n < 0 || n > _count)
                {
                    return null;
                }
                byte[] block = new byte[n];
                int first = Math.Min(n, _data.Length - _readPos);
                Buffer.BlockCopy(_data, _readPos, block, 0, first);
                Buffer.BlockCopy(_data, 0, block, first, n - first);
                _readPos = (_readPos + n) % _data.Length;
                _count -= n;
                return block;
            }
        }

        /// <summary>
        /// Gives back the last n bytes read, so they are read again.
        /// </summary>
        public void rewind(int n)
        {
            lock (_lock)
            {
                n = Math.Min(n, _data.Length - _count);
                _readPos = (_readPos - n + _data.Length) % _data.Length;
                _count += n;
            }
        }
    }
}
