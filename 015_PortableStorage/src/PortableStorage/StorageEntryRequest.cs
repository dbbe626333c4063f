using System.Diagnostics;

namespace PortableStorage
{
    /// <summary>
    /// Storage entry operation request
    /// </summary>
    public class StorageEntryRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Storage m_Storage;
        /// <summary>
        /// Stored as given; nothing here checks that it is non-null or that it names an entry
        /// inside Storage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_UriPath;

        /// <summary>
        /// Gets or sets <see cref="Storage"/> object
        /// </summary>
        public Storage Storage
        {
            get => m_Storage;
            set => m_Storage = value;
        }

        /// <summary>
        /// Gets or sets uri path of the <see cref="StorageEntry"/>
        /// </summary>
        public string Path
        {
            get => m_UriPath;
            set => m_UriPath = value;
        }
    }
}
