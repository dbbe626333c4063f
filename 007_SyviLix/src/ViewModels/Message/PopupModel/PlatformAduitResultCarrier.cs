using SyviLix.Models;
using System;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 弹窗所用的平台审核结果：卡片 ID、读到的数据和读取时间
    /// </summary>
    public class PlatformAduitResultCarrier : Carrier<FeedbackReply>
    {
        public PlatformAduitResultCarrier(int id, FeedbackReply data, DateTime time) : base(id, data, time)
        {
        }
    }
}
