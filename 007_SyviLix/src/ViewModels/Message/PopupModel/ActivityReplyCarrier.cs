using SyviLix.Models;
using System;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 弹窗所用的活动评论的回复：卡片 ID、读到的数据和读取时间
    /// </summary>
    public class ActivityReplyCarrier : Carrier<ActivityReply>
    {
        public ActivityReplyCarrier(int id, ActivityReply data, DateTime time) : base(id, data, time)
        {
        }
    }
}
