using System;

namespace PelneZa.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// 毫秒时间戳（距 1970-01-01 UTC）转本地时间
        /// </summary>
        public static DateTime LongTimestampToDateTime(long timestamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime;
        }
    }
}
