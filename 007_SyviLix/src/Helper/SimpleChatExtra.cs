using System.Collections.Generic;

namespace SyviLix.Helper
{
    /// <summary>
    /// 聊天消息的 extra 对象：键为其字段名
    /// </summary>
    public class SimpleChatExtra : Dictionary<string, object>
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public object msg_type => TryGetValue("msg_type", out var value) ? value : null;

        /// <summary>
        /// 回复内容
        /// </summary>
        public string resp_content => TryGetValue("resp_content", out var value) ? value?.ToString() : null;
    }
}
