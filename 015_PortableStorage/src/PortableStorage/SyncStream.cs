/*
 * Lets several callers share one underlying stream, each through its own SyncStream with an
 * independent cursor. Every operation locks on the wrapped stream object, so all wrappers over the
 * same stream serialize against each other. Seek and Position only move the private cursor, while
 * Read and Write first move the shared stream to that cursor and then copy its resulting position
 * back.
 */
using System;
using System.IO;

namespace PortableStorage;

public class SyncStream : Stream
{
    private readonly Stream stream;
    private readonly object streamLock;
    /// <summary>
    /// This wrapper's own cursor, kept apart from the shared stream's Position, which other
    /// wrappers may change between calls.
    /// </summary>
    private long position;

    public SyncStream(
        Stream stream,
        bool keepCurrentPosition = false
    )
    {
        this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
        // Locking on the wrapped stream rather than a private object makes separate wrappers over
        // one stream exclude each other.
        this.streamLock = stream;

        // With keepCurrentPosition the cursor starts where the stream is now; otherwise it starts
        // at 0.
        position = keepCurrentPosition ? this.stream.Position : 0L;
    }

    public override bool CanRead => stream.CanRead;

    public override bool CanSeek => stream.CanSeek;

    public override bool CanWrite => stream.CanWrite;

    public override long Length
    {
        get
        {
            long length;
            lock (streamLock)
            {
                length = stream.Length;
            }
            return length;
        }
    }

    public override void Flush()
    {
        lock (streamLock)
        {
            stream.Flush();
        }
    }

    public override void SetLength(long value)
    {
        lock (streamLock)
        {
            stream.SetLength(value);
        }
    }

    public override long Position
    {
        get
        {
            long pos;
            lock (streamLock)
            {
                pos = position;
            }
            return pos;
        }
        set
        {
            lock (streamLock)
            {
                // Setting the current value succeeds even on a non-seekable stream; any other
                // value requires CanSeek.
                if (position == value)
                    return;

                if (!CanSeek)
                    throw new NotSupportedException();

                position = value;
            }
        }
    }

    public override long Seek(
        long offset,
        SeekOrigin origin
    )
    {
        long pos;
        lock (streamLock)
        {
            long newPosition;
            switch (origin)
            {
                case SeekOrigin.Begin:
                    newPosition = offset;
                    break;

                case SeekOrigin.Current:
                    // For example, position 10 with offset -4 gives 6.
                    newPosition = offset + position;
                    break;

                case SeekOrigin.End:
                    // Length takes the same lock again, which is allowed because the lock is
                    // reentrant; length 100 with offset -5 gives 95.
                    newPosition = offset + Length;
                    break;

                default:
                    throw new NotSupportedException();
            }

            if (position != newPosition)
            {
                if (!CanSeek)
                    throw new NotSupportedException();

                position = newPosition;
            }

            pos = position;
        }
        return pos;
    }

    public override int Read(
        byte[] buffer,
        int offset,
        int count
    )
    {
        int read;
        lock (streamLock)
        {
            // The shared stream is moved back to this wrapper's cursor because another wrapper may
            // have moved it.
            stream.Position = position;

            read = stream.Read(buffer, offset, count);

            // Copying the stream's position back advances the cursor by the number of bytes
            // actually read.
            position = stream.Position;
        }
        return read;
    }

    public override void Write(
        byte[] buffer,
        int offset,
        int count
    )
    {
        lock (streamLock)
        {
            // As in Read, the write starts at this wrapper's cursor, and the cursor then follows
            // the stream.
            stream.Position = position;

            stream.Write(buffer, offset, count);

            position = stream.Position;
        }
    }
}
