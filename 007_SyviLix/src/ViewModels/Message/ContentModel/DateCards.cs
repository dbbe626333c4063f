using System;
using Caliburn.Micro;
using PelneZa;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 时间
    /// </summary>
    public class DateCards : IChildCards
    {
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="timestamp"></param>
        public DateCards(long timestamp)
        {
            // Conversion of the raw timestamp is left to ToDateTime; this card keeps no record of
            // the original value.
            DateTime = DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="dateTime"></param>
        public DateCards(DateTime dateTime)
        {
            // The value is stored as given, so its Kind and time zone are whatever the caller
            // passed.
            DateTime = dateTime;
        }

    }
}
