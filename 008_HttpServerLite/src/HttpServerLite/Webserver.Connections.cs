using System;
using System.IO;
using System.Threading.Tasks;
using CavemanTcp;

namespace HttpServerLite
{
    public partial class Webserver
    {
        private CavemanTcpServer _Server;

        private void StartServer()
        {
            _Server = new CavemanTcpServer(Settings.Hostname, Settings.Port, Settings.Ssl.Enable, Settings.Ssl.PfxCertificateFile, Settings.Ssl.PfxCertificatePassword);
            _Server.ClientConnected += ClientConnected;
            _Server.ClientDisconnected += ClientDisconnected;
            Events.ConnectionHandler = HandleConnection;
            _Server.Start();
            Events.HandleServerStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads one request, routes it (static, then content, then default) and sends the response; the
        /// connection is closed afterwards.
        /// </summary>
        private async Task HandleConnection(ClientConnectedEventArgs args)
        {
            DateTime start = DateTime.Now;
            Stream stream = _Server.GetStream(args.IpPort);
            if (stream == null) return;
            HttpContext ctx = null;
            try
            {
                ctx = new HttpContext(args.IpPort, stream);
                Statistics.IncrementRequestCounter();
                if (ctx.Request.Data != null) Statistics.IncrementReceivedPayloadBytes(ctx.Request.Data.Length);
                Events.HandleRequestReceived(this, new RequestEventArgs(ctx));

                Func<HttpContext, Task> route = Routes.Static.Match(ctx.Request.Method, ctx.Request.Path)
                    ?? Routes.Content.Match(ctx.Request.Path)
                    ?? Routes.Default;
                if (route == null)
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.ContentType = "text/html";
                    await ctx.Response.Send(Pages.Default404Page).ConfigureAwait(false);
                }
                else
                {
                    await route(ctx).ConfigureAwait(false);
                    if (!ctx.Response.ResponseSent) await ctx.Response.Send(new byte[0]).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Events.HandleException(this, new ExceptionEventArgs(args.IpPort, e));
                try
                {
                    if (ctx != null && !ctx.Response.ResponseSent)
                    {
                        ctx.Response.StatusCode = 500;
                        ctx.Response.ContentType = "text/html";
                        await ctx.Response.Send(Pages.Default500Page).ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                if (ctx != null && ctx.Response.ResponseSent)
                {
                    Statistics.IncrementSentPayloadBytes(ctx.Response.ContentLength);
                    Events.HandleResponseSent(this, new ResponseEventArgs(ctx, GetDuration(start)));
                }
                _Server.DisconnectClient(args.IpPort);
            }
        }
    }
}
