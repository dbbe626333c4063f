namespace PelneZa.Properties
{
    /// <summary>
    /// 程序集资源
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 默认的配置文档（XmlConfigUtil 读取）
        /// </summary>
        internal static string Settings => "<Settings />";
    }
}
