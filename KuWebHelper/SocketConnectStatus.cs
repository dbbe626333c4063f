namespace KuWebHelper
{
    /// <summary>
    /// 长连接状态
    /// </summary>
    public enum SocketConnectStatus
    {
        DisConnect = 0,
        Connect = 1
    }
}
