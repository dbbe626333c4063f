using System;

namespace HttpServerLite
{
    /// <summary>
    /// Response event arguments.
    /// </summary>
    public class ResponseEventArgs : EventArgs
    {
        public HttpContext Context { get; }

        /// <summary>
        /// Milliseconds from the connection to the response.
        /// </summary>
        public double TotalMs { get; }

        internal ResponseEventArgs(HttpContext ctx, double totalMs)
        {
            Context = ctx;
            TotalMs = totalMs;
        }
    }
}
