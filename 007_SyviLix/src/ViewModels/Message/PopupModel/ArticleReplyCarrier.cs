using SyviLix.Models;
using System;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 弹窗所用的文章评论的回复：卡片 ID、读到的数据和读取时间
    /// </summary>
    public class ArticleReplyCarrier
    {
        public ArticleReplyCarrier(int id, ArticleReply data, DateTime time)
        {
            Id = id;
            Data = data;
            Time = time;
        }

        public int Id { get; }

        public ArticleReply Data { get; }

        public DateTime Time { get; }
    }
}
