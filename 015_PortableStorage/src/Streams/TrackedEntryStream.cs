/*
 * Wraps a stream belonging to a storage entry, passing reads, seeks, flushes and position changes
 * straight through, while keeping the entry's Size and LastWriteTime current after every write or
 * length change. Disposing or closing the wrapper disposes or closes the wrapped stream.
 */
using System;
using System.IO;
using PortableStorage;

namespace Streams
{
    internal class TrackedEntryStream : Stream
    {
        private readonly Stream m_Stream;
        private readonly StorageEntry m_StorageEntry;

        public TrackedEntryStream(Stream stream, StorageEntry entry)
        {
            m_Stream = stream;
            m_StorageEntry = entry;
        }

        public override bool CanRead => m_Stream.CanRead;

        public override bool CanSeek => m_Stream.CanSeek;

        public override int Read(byte[] buffer, int offset, int count)
        {
            return m_Stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return m_Stream.Seek(offset, origin);
        }

        public override void Flush()
        {
            m_Stream.Flush();
        }

        /// <summary>
        /// The wrapped stream is disposed whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_Stream.Dispose();
        }

        public override void Close()
        {
            m_Stream.Close();
        }

        public override void SetLength(long value)
        {
            m_Stream.SetLength(value);
            m_StorageEntry.Size = value;
            m_StorageEntry.LastWriteTime = DateTime.Now;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            m_Stream.Write(buffer, offset, count);
            // A seekable stream reports its true length, so overwriting earlier bytes does not
            // grow Size; otherwise the count is added, so writes of 10 then 5 bytes raise Size by
            // 15.
            if (m_Stream.CanSeek)
                m_StorageEntry.Size = m_Stream.Length;
            else
                m_StorageEntry.Size += count;
            m_StorageEntry.LastWriteTime = DateTime.Now;
        }

        public override bool CanWrite => m_Stream.CanWrite;

        public override long Length => m_Stream.Length;

        public override long Position
        {
            get => m_Stream.Position;
            set => m_Stream.Position = value;
        }
    }
}
