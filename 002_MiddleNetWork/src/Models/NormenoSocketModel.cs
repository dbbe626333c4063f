/*
 * Plain data record: string id, integer type and event codes, long time value, and string payload.
 */
using System;

namespace MiddleNetWork.Models
{
    public class NormenoSocketModel
    {
        public string Id { get; set; }
        public int Type { get; set; }
        public int Event { get; set; }
        public long Time { get; set; }
        public string Data { get; set; }

    }
}
