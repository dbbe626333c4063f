using System;
using System.Threading.Tasks;
using CavemanTcp;

namespace HttpServerLite
{
    public partial class WebserverEvents
    {
        /// <summary>
        /// Handles one connection; set by the Webserver when it starts.
        /// </summary>
        internal Func<ClientConnectedEventArgs, Task> ConnectionHandler;

        internal Task HandleConnection(ClientConnectedEventArgs args)
        {
            return ConnectionHandler(args);
        }

        internal void ConnectionDisconnected(string ipPort)
        {
            Logger?.Invoke("[WebserverEvents] connection closed: " + ipPort);
        }
    }
}
