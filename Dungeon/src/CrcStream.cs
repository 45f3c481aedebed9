/*
 * Wraps a stream so that a checksum of all traffic can be read at any time: every Read and Write
 * goes to the inner stream and the same bytes are fed to one of two running CRC-32s, one per
 * direction. Position setting, Seek and SetLength throw, and CanSeek reports false, so each
 * checksum covers the bytes in the order they passed through.
 */
using System;
using System.IO;
using System.IO.Hashing;

namespace Dungeon
{
    /// <summary>
    /// Passes reads and writes through to the inner stream, keeping a CRC-32 of the bytes read and
    /// one of the bytes written. Disposing it disposes the inner stream.
    /// </summary>
    public class CrcStream : Stream
    {
        readonly Stream _inner;
        readonly Crc32 _readCrc = new Crc32();
        readonly Crc32 _writeCrc = new Crc32();

        public CrcStream(Stream inner)
        {
            _inner = inner;
        }

        /// <summary>
        /// Reading these does not reset the running hash, so they can be checked midway and again
        /// later.
        /// </summary>
        public uint ReadCrc { get { return _readCrc.GetCurrentHashAsUInt32(); } }
        public uint WriteCrc { get { return _writeCrc.GetCurrentHashAsUInt32(); } }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = _inner.Read(buffer, offset, count);
            // Only the count the inner stream actually returned is hashed; a short read adds just
            // those bytes and a 0 at end of stream adds nothing, so ReadCrc after the last Read is
            // the CRC of exactly the bytes consumed.
            _readCrc.Append(new ReadOnlySpan<byte>(buffer, offset, read));
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _inner.Write(buffer, offset, count);
            _writeCrc.Append(new ReadOnlySpan<byte>(buffer, offset, count));
        }

        public override bool CanRead { get { return _inner.CanRead; } }
        public override bool CanWrite { get { return _inner.CanWrite; } }
        public override bool CanSeek { get { return false; } }
        public override long Length { get { return _inner.Length; } }
        public override long Position { get { return _inner.Position; } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
        public override void Flush() { _inner.Flush(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
