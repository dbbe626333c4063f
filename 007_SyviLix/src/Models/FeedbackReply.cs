using PelneZa.Enums;
using System;
using System.Collections.Generic;

namespace SyviLix.Models
{
    /// <summary>
    /// 一条反馈、反馈回复或平台审核结果
    /// </summary>
    public class FeedbackReply
    {
        public FeedbackUserType FeedbackUserType { get; set; }

        public DateTime LogDate { get; set; }

        public string Content { get; set; }

        public List<string> UserUploadImages { get; set; }
    }
}
