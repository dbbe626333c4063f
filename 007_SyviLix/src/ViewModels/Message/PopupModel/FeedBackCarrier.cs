using SyviLix.Models;
using System;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 弹窗所用的反馈（回复）：卡片 ID、读到的数据和读取时间
    /// </summary>
    public class FeedBackCarrier : Carrier<FeedbackReply>
    {
        public FeedBackCarrier(int id, FeedbackReply data, DateTime time) : base(id, data, time)
        {
        }
    }
}
