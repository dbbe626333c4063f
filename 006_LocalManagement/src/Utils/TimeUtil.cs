using System;

namespace LocalManagement
{
    public static class TimeUtil
    {
        /// <summary>
        /// The current local time as text in the culture-independent form yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public static string CurrentTimeInternational()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
