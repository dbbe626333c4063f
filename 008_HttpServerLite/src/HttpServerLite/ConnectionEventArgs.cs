using System;

namespace HttpServerLite
{
    /// <summary>
    /// Connection event arguments.
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Client address as ip:port.
        /// </summary>
        public string IpPort { get; }

        internal ConnectionEventArgs(string ipPort)
        {
            IpPort = ipPort;
        }
    }
}
