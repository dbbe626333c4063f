using System;
using System.Collections.Concurrent;

namespace PelneZa.Utils
{
    public class TimeHelper
    {
        /// <summary>
        /// Formats a millisecond total as hours, minutes and seconds, skipping zero parts; 3723000
        /// gives "1小时2分钟3秒". Returns null when no whole second is present, so below 1000 or
        /// negative input.
        /// </summary>
        public static string GetTime(int totalTime)
        {
            int hours = totalTime / (1000 * 60 * 60);
            int minutes = totalTime / (1000 * 60) % 60;
            int seconds = totalTime / 1000 % 60;

            string s = null;
            if (hours > 0)
            {
                s = hours + "小时";
            }

            if (minutes > 0)
            {
                s = s + minutes + "分钟";
            }

            if (seconds > 0)
            {
                s = s + seconds + "秒";
            }
            return s;
        }
        public static DateTime FromUnixTime(long unixTime)
        {
            // The epoch DateTime has Kind Unspecified, so the result carries no UTC marking.
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(unixTime);
        }

        public static long ToUnixTime(DateTime date)
        {
            TimeSpan ts = date - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Floor rounds times before the epoch down; 0.5 seconds before gives -1.
            return (long)Math.Floor(ts.TotalSeconds);
        }
        public static long ToUnixMsec(DateTime date)
        {
            TimeSpan ts = date - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (long)Math.Floor(ts.TotalMilliseconds);
        }
    }
}
