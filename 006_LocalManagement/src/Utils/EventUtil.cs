using System;
using System.Collections.Generic;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 模块内事件键
    /// </summary>
    public enum EventKey
    {
        /// <summary>
        /// 刷新数据
        /// </summary>
        RefreshData,
    }

    /// <summary>
    /// 模块内事件的订阅
    /// </summary>
    public static class EventUtil
    {
        private static readonly Dictionary<EventKey, Action> Events = new Dictionary<EventKey, Action>();

        /// <summary>
        /// 订阅或取消订阅事件
        /// </summary>
        /// <param name="key">事件键</param>
        /// <param name="action">处理方法</param>
        /// <param name="isAdd">true 订阅，false 取消订阅</param>
        public static void AddEvent(EventKey key, Action action, bool isAdd = true)
        {
            lock (Events)
            {
                Events.TryGetValue(key, out var handlers);
                Events[key] = isAdd ? handlers + action : handlers - action;
            }
        }
    }
}
