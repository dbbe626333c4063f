namespace SyviLix
{
    /// <summary>
    /// 后台应答的状态码
    /// </summary>
    public enum ErrorCode
    {
        OK = 0
    }
}
