namespace CloudRenderWindows
{
    /// <summary>
    /// 渲染传输程序的配置：clientKey 由部署时设置，这里不带任何密钥
    /// </summary>
    public static class SystemConfig
    {
        public static string clientKey { get; set; } = string.Empty;
    }
}
