using SyviLix.Models;
using System;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 弹窗所用的文章评论的回复：卡片 ID、读到的数据和读取时间
    /// </summary>
    public class ArticleReplyCarrier : Carrier<ArticleReply>
    {
        public ArticleReplyCarrier(int id, ArticleReply data, DateTime time) : base(id, data, time)
        {
        }
    }
}
