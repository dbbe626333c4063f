/*
 * Hosts the embedded HTTP/HTTPS server. The constructors fill in settings, events, routes, pages
 * and statistics, and the settings-only constructor also registers routes by reflecting over
 * public static methods that carry StaticRoute or ContentRoute attributes. Start logs the
 * listening address and schedules StartServer on the thread pool under a fresh cancellation token,
 * while Stop and Dispose only dispose _Server. Each connecting client is checked against the
 * configured blacklist before its connection is handed to Events on another task, and disconnects
 * are forwarded to Events. GetDuration turns the time elapsed since a start stamp into
 * milliseconds.
 */
using CavemanTcp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace HttpServerLite
{
    /// <summary>
    /// A lightweight embedded HTTP and HTTPS server.
    /// </summary>
    public partial class Webserver : IDisposable
    {
        #region Public-Members

        /// <summary>
        /// Indicate if the server is actively listening for connections.
        /// </summary>
        public bool IsListening
        {
            get
            {
                // Reports false until _Server exists, so callers can poll it before Start without
                // a null check.
                if (_Server != null) return _Server.IsListening;
                return false;
            }
        }
        
        /// <summary>
        /// Enumerate current connections.
        /// </summary>
        public IEnumerable<string> Connections
        {
            get
            {
                // Returns null rather than an empty sequence when there is no _Server, so callers
                // that enumerate it must check for null first.
                if (_Server != null)
                {
                    return _Server.Clients;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Webserver settings.
        /// </summary>
        public WebserverSettings Settings { get; set; } = null;

        /// <summary>
        /// Webserver events.
        /// </summary>
        public WebserverEvents Events { get; set; } = null;

        /// <summary>
        /// Webserver routes.
        /// </summary>
        public WebserverRoutes Routes { get; set; } = null;

        /// <summary>
        /// Webserver pages.
        /// </summary>
        public WebserverPages Pages { get; set; } = null;

        /// <summary>
        /// Webserver statistics.
        /// </summary>
        public WebserverStatistics Statistics { get; }
         
        #endregion

        #region Private-Members

        /// <summary>
        /// Prefix placed in front of log messages written through Events.Logger.
        /// </summary>
        private string _Header = "[Webserver] ";
        /// <summary>
        /// Assembly that called the constructor; InitializeRoutes scans it for route methods and
        /// falls back to it when there is no entry assembly.
        /// </summary>
        private Assembly _Assembly;
         
        /// <summary>
        /// Replaced on every Start; its token is passed to the task that runs StartServer and to
        /// each connection handler task.
        /// </summary>
        private CancellationTokenSource _TokenSource;
        private CancellationToken _Token;

        #endregion

        #region Constructors-and-Factories

        /// <summary>
        /// Do not use.
        /// </summary>
        public Webserver()
        {
        }

        /// <summary>
        /// Instantiate the object with only a default route directive.
        /// </summary>
        /// <param name="defaultRoute">Route invoked in the absence of another route match.</param>
        public Webserver(Func<HttpContext, Task> defaultRoute)
        {
            // Only the default route is set here; InitializeRoutes is not called, so attribute
            // routes are not registered by this constructor.
            if (defaultRoute == null) throw new ArgumentNullException(nameof(defaultRoute));

            // GetCallingAssembly is evaluated inside the constructor, so it names the assembly
            // whose code called new Webserver(...).
            _Assembly = Assembly.GetCallingAssembly();
            Settings = new WebserverSettings();
            Events = new WebserverEvents();
            Routes = new WebserverRoutes(defaultRoute);
            Pages = new WebserverPages();
            Statistics = new WebserverStatistics();
        }

        /// <summary>
        /// Instantiate the object using the supplied settings.
        /// </summary>
        /// <param name="settings">Webserver settings.</param>
        public Webserver(WebserverSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));

            _Assembly = Assembly.GetCallingAssembly();
            Settings = settings;
            Events = new WebserverEvents();
            Routes = new WebserverRoutes();
            Pages = new WebserverPages();
            Statistics = new WebserverStatistics();

            // Runs after Routes exists because it adds entries to Routes.Static and
            // Routes.Content; a duplicate or wrongly typed route method makes the constructor
            // throw.
            InitializeRoutes();
        }

        /// <summary>
        /// Instantiate the object.
        /// </summary>
        public Webserver(string hostname, int port, Func<HttpContext, Task> defaultRoute)
        {
            if (String.IsNullOrEmpty(hostname)) throw new ArgumentNullException(nameof(hostname));
            // Accepts every port from 0 through 65535 inclusive.
            if (port < 0 || port > 65535) throw new ArgumentOutOfRangeException(nameof(port));
            if (defaultRoute == null) throw new ArgumentNullException(nameof(defaultRoute));

            _Assembly = Assembly.GetCallingAssembly();
            Settings = new WebserverSettings(hostname, port);
            Events = new WebserverEvents();
            Routes = new WebserverRoutes(defaultRoute);
            Pages = new WebserverPages();
            Statistics = new WebserverStatistics();
        }

        /// <summary>
        /// Instantiate the object.
        /// </summary>
        /// <param name="hostname">Listener IP or hostname.</param>
        /// <param name="port">Listener port.</param>
        /// <param name="ssl">Enable or disable SSL.</param>
        /// <param name="pfxCertFilename">The filename of the PFX certificate file for SSL.</param>
        /// <param name="pfxCertPassword">The password for the PFX certificate file for SSL.</param>
        /// <param name="defaultRoute">Default route.</param>
        public Webserver(string hostname, int port, bool ssl, string pfxCertFilename, string pfxCertPassword, Func<HttpContext, Task> defaultRoute)
        {
            // Unlike the other overloads, the arguments go straight to WebserverSettings and
            // WebserverRoutes with no checks here.
            _Assembly = Assembly.GetCallingAssembly();
            Settings = new WebserverSettings(hostname, port, ssl, pfxCertFilename, pfxCertPassword);
            Events = new WebserverEvents();
            Routes = new WebserverRoutes(defaultRoute);
            Pages = new WebserverPages();
            Statistics = new WebserverStatistics();
        }
        
        #endregion

        #region Public-Methods

        /// <summary>
        /// Stops the server and then disposes of resources used by the object. 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Start the web server listening for connections.
        /// </summary>
        public void Start()
        {
            // A second Start while listening only logs and returns, so no second token source or
            // server task is created.
            if (_Server != null && _Server.IsListening)
            {
                Events.Logger?.Invoke("WebserverBase already running; ignoring request to Start()");
                return;
            }

            // Trusted and blacklisted addresses are only logged here; the blacklist is enforced
            // per connection in ClientConnected.
            if (!String.IsNullOrEmpty(Settings.MaxTrustedIpAddress))
            {
                Events.Logger?.Invoke(_Header + "Trusted client addresses: " + Settings.MaxTrustedIpAddress);
            }

            if (!String.IsNullOrEmpty(Settings.BlacklistedIpAddress))
            {
                Events.Logger?.Invoke(_Header + "Blacklist addresses: " + Settings.BlacklistedIpAddress);
            }

            Events.Logger?.Invoke(_Header + "Starting server on: http" + (Settings.Ssl.Enable ? "s" : "") + "://" + Settings.Hostname + ":" + Settings.Port);

            _TokenSource = new CancellationTokenSource();
            _Token = _TokenSource.Token;
            
            // Returns at once, and listening begins when StartServer runs on the pool thread, so
            // IsListening may still be false right after Start.
            Task.Run(() => StartServer(), _Token);
        }

        /// <summary>
        /// Stops the server from listening; in-flight requests should continue to be processed.
        /// </summary>
        public void Stop()
        {
            // Disposing _Server is the whole stop action; the token source is not cancelled here.
            if (_Server != null)
            {
                _Server.Dispose();
            }
        }

        #endregion

        #region Private-Methods

        /// <summary>
        /// Stops the server and disposes of resources used by the object.
        /// </summary>
        /// <param name="disposing">Indicate if resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; both paths just stop the server.
            Stop();
        }

        /// <summary>
        /// Gathers every public static method from three assemblies: this library, the assembly
        /// that constructed the server, and the entry assembly, or the constructing one again when
        /// there is no entry assembly.
        /// </summary>
        private void InitializeRoutes()
        {
            // Registering Routes
            IEnumerable<MethodInfo> mis1 = Assembly
                .GetExecutingAssembly()
                .GetTypes()
                .SelectMany(x => x.GetMethods(BindingFlags.Static | BindingFlags.Public));

            IEnumerable<MethodInfo> mis2 = _Assembly
                .GetTypes()
                .SelectMany(x => x.GetMethods(BindingFlags.Static | BindingFlags.Public));

            IEnumerable<MethodInfo> mis3 = (Assembly.GetEntryAssembly() ?? _Assembly)
                .GetTypes()
                .SelectMany(x => x.GetMethods(BindingFlags.Static | BindingFlags.Public));

            // The same assembly can appear in more than one of the three sets, for example when
            // the caller is the entry assembly, so methods can repeat; the Distinct calls below
            // drop repeated attribute-method pairs.
            IEnumerable<MethodInfo> mis = mis1.Concat(mis2).Concat(mis3);

            #region Statics

            // -> Static Routes
            IEnumerable<MethodInfo> staticMethodInfos = mis
                .Where(x => x.IsDefined(typeof(StaticRouteAttribute), false) && x.IsStatic);

            // Pairs each StaticRouteAttribute with its method, one pair per attribute when a
            // method carries several, and binds the method as Func<HttpContext, Task>;
            // CreateDelegate throws ArgumentException if the signature does not match.
            Dictionary<StaticRouteAttribute, Func<HttpContext, Task>> staticAttrs = staticMethodInfos
                .SelectMany(
                    x => x
                        .GetCustomAttributes<StaticRouteAttribute>(),
                    (methodInfo, methodAttr) =>
                        Tuple.Create(methodAttr, methodInfo))
                .Distinct()
                .ToDictionary(
                    x => x.Item1,
                    x => (Func<HttpContext, Task>)x.Item2.CreateDelegate(typeof(Func<HttpContext, Task>)));


            foreach (var pair in staticAttrs)
            {
                // AddStatic returning false means that HTTP method and path are already taken,
                // which is reported as a FormatException naming the attribute.
                if (!Routes.Static.AddStatic(pair.Key.Method, pair.Key.Path, pair.Value))
                    throw new FormatException($"The {nameof(StaticRouteAttribute)} uses the same {nameof(pair.Key.Method)} and {nameof(pair.Key.Path)} but defined multiple times");
            }

            #endregion

            #region Content

            // -> Content Routes
            IEnumerable<MethodInfo> contentMethodInfos = mis
                .Where(x => x.IsDefined(typeof(ContentRouteAttribute), false) && x.IsStatic);

            // Same pairing and binding for ContentRouteAttribute.
            Dictionary<ContentRouteAttribute, Func<HttpContext, Task>> contentAttrs = contentMethodInfos
                .SelectMany(
                    x => x
                        .GetCustomAttributes<ContentRouteAttribute>(),
                    (methodInfo, methodAttr) =>
                        Tuple.Create(methodAttr, methodInfo))
                .Distinct()
                .ToDictionary(
                    x => x.Item1,
                    x => (Func<HttpContext, Task>)x.Item2.CreateDelegate(typeof(Func<HttpContext, Task>)));


            foreach (var pair in contentAttrs)
            {
                // Content routes are added by path alone, so a collision depends only on the path,
                // not on any HTTP method.
                if (!Routes.Content.Add(pair.Key.Path, pair.Value))
                    throw new FormatException($"The {nameof(ContentRouteAttribute)} uses the same {nameof(pair.Key.Path)} but defined multiple times");
            }

            #endregion
        }

        /// <summary>
        /// Declared async void because it is an event handler; exceptions thrown after the await
        /// are not returned to the code that raised the event.
        /// </summary>
        private async void ClientConnected(object sender, ClientConnectedEventArgs args)
        {
            #region Check-for-Blacklisted-IP-Address

            if (!String.IsNullOrEmpty(Settings.BlacklistedIpAddress))
            {
                string ipPort = args.IpPort;

                IpMatcher.Matcher ipBlacklist = new IpMatcher.Matcher();
                ipBlacklist.Add(Settings.BlacklistedIpAddress, "255.255.255.255");

                if (ipBlacklist.MatchExists(ipPort.Split(':').FirstOrDefault()))
                {
                    Events.Logger?.Invoke(_Header + "Connection from " + ipPort + " rejected (blacklisted)");
                    // Disconnects and returns before ConnectionReceived fires, so a rejected
                    // client never reaches request handling.
                    _Server.DisconnectClient(args.IpPort);
                    return;
                }
            }

            #endregion
            
            Events.HandleConnectionReceived(this, new ConnectionEventArgs(args.IpPort));

            // HandleConnection runs on a pool thread under the token from the latest Start,
            // leaving the server's event thread free for other clients.
            await Task.Run(() => Events.HandleConnection(args), _Token).ConfigureAwait(false);
        }

        private void ClientDisconnected(object sender, ClientDisconnectedEventArgs args)
        {
            Events.ConnectionDisconnected(args.IpPort);
        }

        private double GetDuration(DateTime start)
        {
            // Uses local wall-clock time, so the start stamp passed in must also come from
            // DateTime.Now for the difference to be meaningful.
            TimeSpan total = DateTime.Now - start;
            // Both branches yield milliseconds: 15,000 ticks becomes 1,500,000 ns divided by
            // 1,000,000, or 15,000 divided by 10,000 ticks per millisecond, giving 1.5 either way.
            if (Settings.EnableHighResolutionTimestamps)
                return ((double)(total.Ticks * 100) / 1000000);
            else
                return ((double)total.Ticks / TimeSpan.TicksPerMillisecond);
        }
        
        #endregion

    }
}
