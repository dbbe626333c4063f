using SyviLix.Enums;
using System;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 客户端自己发出的通知
    /// </summary>
    public class LocalNotice
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public NoticeState State { get; set; }

        public DateTime Time { get; set; }
    }
}
