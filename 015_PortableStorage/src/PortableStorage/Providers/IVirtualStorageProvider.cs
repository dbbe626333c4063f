using System;
using System.IO;

namespace PortableStorage.Providers
{
  /// <summary>
  ///   Defines the interface to the ByteSourceProvider for creating and accessing storages stored as byte
  ///   streams.
  /// </summary>
  public interface IVirtualStorageProvider
  {
    /// <summary>
    ///   Creates a storage from the <paramref name="streamUri" /> object using a specified stream, specified
    ///   URI object, and a specified name.
    /// </summary>
    /// <param name="stream">
    ///   The byte content to build the storage from.
    /// </param>
    /// <param name="streamUri">
    ///   The unique ID of the stream.
    /// </param>
    /// <param name="streamName">
    ///   The name of the stream.
    /// </param>
    /// <returns>
    ///   A <see cref="IStorageProvider" /> object that specifies the storage provider to use to access the storage.
    /// </returns>
    IStorageProvider CreateStorageProvider( Stream stream, Uri streamUri, string streamName );
  }
}
