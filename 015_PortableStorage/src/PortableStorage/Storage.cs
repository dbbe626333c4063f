using System;
using System.Diagnostics;
using PortableStorage.Providers;

namespace PortableStorage
{
    /// <summary>
    /// Storage over a <see cref="IStorageProvider"/>
    /// </summary>
    public class Storage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IStorageProvider m_Provider;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StorageOptions m_Options;

        /// <summary>
        /// Initializes new instance of <see cref="Storage"/> class
        /// </summary>
        /// <param name="provider">Storage provider</param>
        /// <param name="options">Storage initialization option</param>
        public Storage(IStorageProvider provider, StorageOptions options)
        {
            m_Provider = provider;
            m_Options = options;
        }

        /// <summary>
        /// Closes the storage and releases its provider
        /// </summary>
        public void Close()
        {
            (m_Provider as IDisposable)?.Dispose();
            m_Provider = null;
        }
    }
}
