using System;
using System.Collections;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 推送的卡片
    /// </summary>
    public class CardEventHeapArgs : EventArgs
    {
        public IList Items { get; set; }
    }
}
