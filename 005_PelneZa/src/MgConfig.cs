namespace PelneZa
{
    /// <summary>
    /// 配置：开发者模式、HTTP 超时（秒，0 为默认）、重连次数和版本信息
    /// </summary>
    public class MgConfig : Singleton<MgConfig>, IMgConfig
    {
        public bool EnableDeveloperMode { get; set; }

        public int HttpTimeout => 0;

        public int ReconnectCount => 0;

        public VersionModel AppVersionInfo => null;
    }
}
