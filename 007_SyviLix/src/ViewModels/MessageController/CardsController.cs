using System;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 卡片推送
    /// </summary>
    public class CardsController
    {
        /// <summary>
        /// 推送一组卡片（如购物车通知）
        /// </summary>
        public event EventHandler<CardEventHeapArgs> PushCardEventHeap;
    }
}
