/*
 * Singleton, disposable configuration with a settable developer-mode flag and a read-only timeout,
 * reconnect count and app version.
 */
namespace PelneZa
{
    public interface IMgConfig : ISingleton, System.IDisposable
    {
        bool EnableDeveloperMode
        {
            get;
            set;
        }

        int HttpTimeout { get; }

        int ReconnectCount { get; }

        VersionModel AppVersionInfo { get; }
    }
}
