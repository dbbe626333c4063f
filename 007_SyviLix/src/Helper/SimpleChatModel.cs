namespace SyviLix.Helper
{
    /// <summary>
    /// 普通聊天消息
    /// </summary>
    public class SimpleChatModel
    {
        public int id { get; set; }

        /// <summary>
        /// 发送者ID
        /// </summary>
        public string sender_id { get; set; }

        public SimpleChatExtra extra { get; set; }
    }
}
