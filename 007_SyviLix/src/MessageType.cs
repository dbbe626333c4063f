namespace SyviLix
{
    /// <summary>
    /// 提示消息的类型
    /// </summary>
    public enum MessageType
    {
        Success
    }
}
