using System;

namespace HttpServerLite
{
    /// <summary>
    /// Exception event arguments.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Client address as ip:port.
        /// </summary>
        public string IpPort { get; }

        public Exception Exception { get; }

        internal ExceptionEventArgs(string ipPort, Exception e)
        {
            IpPort = ipPort;
            Exception = e;
        }
    }
}
