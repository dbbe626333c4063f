using System;

namespace SyviLix.Models
{
    /// <summary>
    /// 一条活动评论的回复
    /// </summary>
    public class ActivityReply
    {
        public DateTime DateTime { get; set; }
    }
}
