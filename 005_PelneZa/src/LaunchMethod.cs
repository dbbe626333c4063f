namespace PelneZa
{
    /// <summary>
    /// 程序的启动方式
    /// </summary>
    public enum LaunchMethod
    {
        /// <summary>正常启动</summary>
        Normal,
        /// <summary>远程桌面</summary>
        RemoteDesktop
    }
}
