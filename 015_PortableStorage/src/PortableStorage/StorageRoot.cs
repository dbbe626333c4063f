using System;

namespace PortableStorage
{
    /// <summary>
    /// Root storage instance
    /// </summary>
    public class StorageRoot : Storage, IDisposable
    {
        /// <summary>
        /// Initializes new instance of <see cref="StorageRoot"/> class
        /// </summary>
        /// <param name="provider">Storage provider</param>
        /// <param name="options">Storage initialization option</param>
        public StorageRoot(PortableStorage.Providers.IStorageProvider provider, StorageOptions options) : base(provider, options)
        {
        }

        /// <summary>
        /// Override this method to dispose managed/unmanaged resources from implemented class
        /// </summary>
        /// <param name="disposing">Value that indicates whether if disposing or not</param>
        protected virtual void Dispose(bool disposing)
        {
            // Close runs only on the disposing path, so a call with disposing false closes
            // nothing. Every Dispose call reaches Close again.
            if (disposing)
            {
                Close();
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
