/*
 * A list card holding a local date, built either from a Unix timestamp in milliseconds or from a
 * DateTime taken as is.
 */
using System;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class DateCard:ICard
    {
        public DateTime DateTime { get; set; }

        public DateCard(long timestamp)
        {
            DateTime = DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime;
        }

        public DateCard(DateTime dateTime)
        {
            DateTime = dateTime;
        }
    }
}
