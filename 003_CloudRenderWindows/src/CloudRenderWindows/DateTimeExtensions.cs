using System;

namespace CloudRenderWindows
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// 距 1970-01-01 的秒数（与节点的 RenderStartTime 同一起点）
        /// </summary>
        public static double TimeSpan(this DateTime time)
        {
            return (time - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
        }
    }
}
