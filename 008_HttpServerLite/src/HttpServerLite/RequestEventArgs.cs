using System;

namespace HttpServerLite
{
    /// <summary>
    /// Request event arguments.
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        public HttpContext Context { get; }

        internal RequestEventArgs(HttpContext ctx)
        {
            Context = ctx;
        }
    }
}
