using System;
using System.Diagnostics;

namespace PortableStorage
{
    /// <summary>
    /// Base class of storage entries
    /// </summary>
    public class StorageEntryBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Uri m_Uri;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long m_Size;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? m_Timestamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StreamAttributes m_Attributes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_IsDirectory;

        /// <summary>
        /// Gets or sets the uri of the entry
        /// </summary>
        public Uri Uri
        {
            get => m_Uri;
            set => m_Uri = value;
        }

        /// <summary>
        /// Gets or sets the name of the entry
        /// </summary>
        public string Name
        {
            get => m_Name;
            set => m_Name = value;
        }

        /// <summary>
        /// Gets or sets the size of the entry
        /// </summary>
        public long Size
        {
            get => m_Size;
            set => m_Size = value;
        }

        /// <summary>
        /// Gets or sets the last write time of the entry
        /// </summary>
        public DateTime? LastWriteTime
        {
            get => m_Timestamp;
            set => m_Timestamp = value;
        }

        /// <summary>
        /// Gets or sets the entry <see cref="StreamAttributes"/>
        /// </summary>
        public StreamAttributes Attributes
        {
            get => m_Attributes;
            set => m_Attributes = value;
        }

        /// <summary>
        /// Gets or sets a value that returns whether if the entry is a sub-storage or a file
        /// </summary>
        public bool IsStorage
        {
            get => m_IsDirectory;
            set => m_IsDirectory = value;
        }
    }
}
