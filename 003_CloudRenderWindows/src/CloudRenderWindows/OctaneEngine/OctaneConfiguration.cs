/*
 * Holds download settings as plain properties: part count, buffer size, retry count, rate limit,
 * proxy choice, and callbacks for completion, progress and per-part progress. Each setter stores
 * its value with no checks, so any range rules lie with the code that reads them.
 */
using System;
using System.Net;

namespace CloudRenderWindows.OctaneEngine
{
    public class OctaneConfiguration
    {
        private int parts;
        private int bufferSize;
        private bool showProgress;
        /// <summary>
        /// Each callback field may stay null, since nothing here invokes it or gives it a default
        /// until a caller sets it.
        /// </summary>
        private Action<bool, long> doneCallback;
        private Action<double> progressCallback;
        private Action<long> downloadingCallback;
        private int numRetries;
        /// <summary>
        /// Backs BytesPerSecond despite its name; the getter and setter pass the value through
        /// unchanged, with no kilobyte conversion.
        /// </summary>
        private int kilobytesPerSecond;
        private bool useProxy;
        /// <summary>
        /// Kept separate from useProxy, so setting one never changes the other.
        /// </summary>
        private IWebProxy proxy;
        public int Parts
        {
            get => parts;
            set
            {
                // No bound is enforced, so a value of zero or less reaches the code that reads it.
                parts = value;
            }
        }

        public int BufferSize
        {
            get => bufferSize;
            set
            {
                bufferSize = value;
            }
        }

        public bool ShowProgress
        {
            get => showProgress;
            set
            {
                showProgress = value;
            }
        }

        /// <summary>
        /// Called when the download has finished
        /// </summary>
        public Action<bool, long> DoneCallback
        {
            get => doneCallback; 
            set 
            {
                doneCallback = value;
            }
        }

        /// <summary>
        /// Called when the download progress has been updated
        /// </summary>
        public Action<double> ProgressCallback
        {
            get => progressCallback;
            set
            {
                progressCallback = value;
            }
        }

        /// <summary>
        /// Called when the download progress is received by a part
        /// </summary>
        public Action<long> DownloadingCallback
        {
            get => downloadingCallback;
            set
            {
                downloadingCallback = value;
            }
        }


        /// <summary>
        /// Retry if error occurs
        /// </summary>
        public int NumRetries
        {
            get => numRetries;
            set
            {
                numRetries = value;
            }
        }

        /// <summary>
        /// Bytes per second to download
        /// </summary>
        public int BytesPerSecond
        {
            get => kilobytesPerSecond;
            set
            {
                kilobytesPerSecond = value;
            }
        }

        /// <summary>
        /// use proxy or default
        /// </summary>
        public bool UseProxy
        {
            get => useProxy;
            set
            {
                useProxy = value;
            }
        }
        public IWebProxy Proxy
        {
            get => proxy;
            set 
            {
                proxy = value;
            }
        }
    }
}
