using System;

namespace HttpServerLite
{
    /// <summary>
    /// Notifications and event data for server operation events.
    /// </summary>
    public partial class WebserverEvents
    {
        /// <summary>
        /// Method to invoke when sending log messages.
        /// </summary>
        public Action<string> Logger;

        #region Public-Events
         
        /// <summary>
        /// Fires when a connection is received.
        /// </summary>
        public event EventHandler ConnectionReceived = (sender, args) => { };

        /// <summary>
        /// Fires when an HTTP request is received.
        /// </summary>
        public event EventHandler<RequestEventArgs> RequestReceived = (sender, args) => { };

        /// <summary>
        /// Fires when an HTTP request is denied.
        /// </summary>
        public event EventHandler<RequestEventArgs> RequestDenied = (sender, args) => { };

        /// <summary>
        /// Fires when an HTTP response is sent.
        /// </summary>
        public event EventHandler<ResponseEventArgs> ResponseSent = (sender, args) => { };

        /// <summary>
        /// Fires when an exception is encountered.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> Exception = (sender, args) => { };

        /// <summary>
        /// Fires when the server process starts.
        /// </summary>
        public event EventHandler ServerStarted = (sender, args) => { };

        /// <summary>
        /// Fires when the server process stops.
        /// </summary>
        public event EventHandler ServerStopped = (sender, args) => { };

        /// <summary>
        /// Fires when the server is being disposed of.
        /// </summary>
        public event EventHandler ServerDisposing = (sender, args) => { };

        #endregion
         
        #region Internal-Events

        internal void HandleConnectionReceived(object sender, ConnectionEventArgs args)
        {
            InvokeEventHandler(() => ConnectionReceived?.Invoke(sender, args), nameof(ConnectionReceived), sender);
        }

        internal void HandleRequestReceived(object sender, RequestEventArgs args)
        {
            InvokeEventHandler(() => RequestReceived?.Invoke(sender, args), nameof(RequestReceived), sender);
        }

        internal void HandleRequestDenied(object sender, RequestEventArgs args)
        {
            InvokeEventHandler(() => RequestDenied?.Invoke(sender, args), nameof(RequestDenied), sender);
        }

        internal void HandleResponseSent(object sender, ResponseEventArgs args)
        {
            InvokeEventHandler(() => ResponseSent?.Invoke(sender, args), nameof(ResponseSent), sender);
        }

        internal void HandleException(object sender, ExceptionEventArgs args)
        {
            // Failures in Exception subscribers are only logged and never raised back into this
            // event, so a throwing handler cannot loop.
            InvokeEventHandler(() => Exception?.Invoke(sender, args), nameof(Exception), sender);
        }

        internal void HandleServerStarted(object sender, EventArgs args)
        {
            InvokeEventHandler(() => ServerStarted?.Invoke(sender, args), nameof(ServerStarted), sender);
        }

        internal void HandleServerStopped(object sender, EventArgs args)
        {
            InvokeEventHandler(() => ServerStopped?.Invoke(sender, args), nameof(ServerStopped), sender);
        }
         
        internal void HandleServerDisposing(object sender, EventArgs args)
        {
            InvokeEventHandler(() => ServerDisposing?.Invoke(sender, args), nameof(ServerDisposing), sender);
        }

        /// <summary>
        /// Subscribers run synchronously on the caller's thread, so a slow handler delays the
        /// server code that raised the event.
        /// </summary>
        private void InvokeEventHandler(Action action, string eventName, object sender)
        {
            if (action == null) return;

            try
            {
                // A throwing subscriber ends the multicast call, so subscribers after it in the
                // invocation list do not run for this event, and the exception is never rethrown
                // to the server.
                action.Invoke();
            }
            catch (System.Exception e)
            {
                // With no Logger set, the subscriber's exception is dropped silently. e.ToString()
                // carries the stack trace and is placed on its own line after the event name.
                Logger?.Invoke("[WebserverEvents] exception in event handler " + eventName + ": " + Environment.NewLine + e.ToString());
            }
        }

        #endregion
    }
}
