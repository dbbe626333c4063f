namespace HttpServerLite
{
    /// <summary>
    /// Webserver settings.
    /// </summary>
    public class WebserverSettings
    {
        /// <summary>
        /// Listener IP or hostname.
        /// </summary>
        public string Hostname { get; set; } = "localhost";

        /// <summary>
        /// Listener port.
        /// </summary>
        public int Port { get; set; } = 8000;

        /// <summary>
        /// SSL settings.
        /// </summary>
        public SslSettings Ssl { get; set; } = new SslSettings();

        /// <summary>
        /// Trusted client address, logged on start.
        /// </summary>
        public string MaxTrustedIpAddress { get; set; } = null;

        /// <summary>
        /// Client address whose connections are rejected.
        /// </summary>
        public string BlacklistedIpAddress { get; set; } = null;

        /// <summary>
        /// Compute request durations from ticks at high resolution.
        /// </summary>
        public bool EnableHighResolutionTimestamps { get; set; } = false;

        public WebserverSettings()
        {
        }

        public WebserverSettings(string hostname, int port)
        {
            Hostname = hostname;
            Port = port;
        }

        public WebserverSettings(string hostname, int port, bool ssl, string pfxCertFilename, string pfxCertPassword)
        {
            Hostname = hostname;
            Port = port;
            Ssl.Enable = ssl;
            Ssl.PfxCertificateFile = pfxCertFilename;
            Ssl.PfxCertificatePassword = pfxCertPassword;
        }

        /// <summary>
        /// SSL settings.
        /// </summary>
        public class SslSettings
        {
            public bool Enable { get; set; } = false;
            public string PfxCertificateFile { get; set; } = null;
            public string PfxCertificatePassword { get; set; } = null;
        }
    }
}
