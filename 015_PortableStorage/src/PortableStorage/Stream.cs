using System;

namespace PortableStorage
{
  /// <summary>
  ///   Specifies the access mode for working with a stream.
  /// </summary>
  public enum StreamAccess
  {
    /// <summary>
    ///   Specifies that the stream has read-only access.
    /// </summary>
    Read = 1,

    /// <summary>
    ///   Specifies that the stream has write-only access.
    /// </summary>
    Write = 2,

    /// <summary>
    ///   Specifies that the stream has both read and write access.
    /// </summary>
    ReadWrite = 4
  }

  /// <summary>
  ///   Defines FileStream specific attributes.
  /// </summary>
  [Flags]
  public enum StreamAttributes
  {
    /// <summary>
    ///   The file is hidden, and thus is not included in an ordinary directory listing.
    /// </summary>
    Hidden = 1,

    /// <summary>
    ///   The file is part of or used exclusively by the operating system.
    /// </summary>
    System = 2,
  }

  /// <summary>
  ///   Specifies how the operating system should open a stream.
  /// </summary>
  public enum StreamMode
  {
    /// <summary>
    ///   Opens the file if it exists and seeks to the end of the file, or creates a new file.
    /// </summary>
    /// <remarks>
    ///   Can only be used in conjunction with access <see cref="StreamAccess.Write"/>.
    ///   Attempting to seek to a position before the end of the file will throw an <see cref="System.IO.IOException"/> and any
    ///   attempt to read fails and throws a <see cref="NotSupportedException"/>.
    /// </remarks>
    Append = 0,

    /// <summary>
    ///   Specifies that the operating system should open an existing stream.
    /// </summary>
    Open = 1,

    /// <summary>
    ///   Specifies that the operating system should open a stream and truncate the file if it already exists.
    /// </summary>
    Truncate = 2
  }

  /// <summary>
  ///   Contains constants for controlling the kind of access other FileStream objects can have to the
  ///   same stream.
  /// </summary>
  public enum StreamShare
  {
    /// <summary>
    ///   Declines sharing of the current stream. Any request to open the stream (by this process or another process) will
    ///   fail until the stream is closed.
    /// </summary>
    None = 0,

    /// <summary>
    ///   Allows subsequent opening of the stream for reading. If this flag is not specified, any request to open the stream
    ///   for reading (by this process or another process) will fail until the stream is closed.
    ///   However, even if this flag is specified, additional permissions might still be needed to access the stream.
    /// </summary>
    Read = 1,

    /// <summary>
    ///   Allows subsequent opening of the stream for writing. If this flag is not specified, any request to open the stream
    ///   for writing (by this process or another process) will fail until the stream is closed.
    ///   However, even if this flag is specified, additional permissions might still be needed to access the stream.
    /// </summary>
    Write = 2,

    /// <summary>
    ///   Allows subsequent opening of the stream for reading or writing. If this flag is not specified, any request to open
    ///   the stream for reading or writing (by this process or another process) will fail until the stream is closed.
    ///   However, even if this flag is specified, additional permissions might still be needed to access the stream.
    /// </summary>
    ReadWrite = 4,
  }
}
