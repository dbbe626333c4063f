namespace PelneZa.Enums
{
    /// <summary>
    /// 发送请求的客户端
    /// </summary>
    public enum ClientType
    {
        /// <summary>
        /// Windows 客户端
        /// </summary>
        WindowsLYK4
    }
}
