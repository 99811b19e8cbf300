/*
 * Wraps another stream, passing every member through and raising an event after each read or write
 * with the byte count, length and position reached.
 */
using System;
using System.IO;

namespace ObraNex.MAT.ViewModels
{
    public class ProgressStreamReportEventArgs : EventArgs
    {
        public ProgressStreamReportEventArgs(int bytesMoved, long streamLength, long streamPosition)
        {
            BytesMoved = bytesMoved;
            StreamLength = streamLength;
            StreamPosition = streamPosition;
        }

        public int BytesMoved { get; }
        public long StreamLength { get; }
        public long StreamPosition { get; }
    }

    /// <summary>A stream wrapper that reports every read and write with the position reached.</summary>
    public class ProgressStream : Stream
    {
        private readonly Stream _stream;

        public ProgressStream(Stream stream)
        {
            // Null is rejected once here, so every pass-through member can use _stream without
            // checks.
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public event ProgressStreamReportDelegate BytesRead;
        public event ProgressStreamReportDelegate BytesWritten;

        public override bool CanRead => _stream.CanRead;
        public override bool CanSeek => _stream.CanSeek;
        public override bool CanWrite => _stream.CanWrite;
        public override long Length => _stream.Length;
        public override long Position { get => _stream.Position; set => _stream.Position = value; }
        public override void Flush() => _stream.Flush();
        public override long Seek(long offset, SeekOrigin origin) => _stream.Seek(offset, origin);
        public override void SetLength(long value) => _stream.SetLength(value);

        public override int Read(byte[] buffer, int offset, int count)
        {
            // read may be less than count, and 0 at end of stream; the event still fires then,
            // with BytesMoved 0.
            int read = _stream.Read(buffer, offset, count);
            // Length and Position are only queried on seekable streams, which non-seekable ones
            // usually answer with NotSupportedException; -1 is reported instead.
            BytesRead?.Invoke(this, new ProgressStreamReportEventArgs(read, _stream.CanSeek ? _stream.Length : -1, _stream.CanSeek ? _stream.Position : -1));
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
            // Reports the requested count because Write returns nothing; a write that throws
            // raises no event.
            BytesWritten?.Invoke(this, new ProgressStreamReportEventArgs(count, _stream.CanSeek ? _stream.Length : -1, _stream.CanSeek ? _stream.Position : -1));
        }

        protected override void Dispose(bool disposing)
        {
            // The wrapper owns the inner stream, so disposing it disposes the wrapped stream too.
            if (disposing)
                _stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
