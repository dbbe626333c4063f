namespace SyviLix.Helper
{
    /// <summary>
    /// 反馈聊天消息
    /// </summary>
    public class FeedbackChatDeserialzieModel
    {
    }
}
