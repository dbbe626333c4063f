/*
 * Holds one probed address and its delay. GetIpByUrl orders these by DelayTime, smallest first.
 */
using System;

namespace MiddleNetWork.Tools
{
    public class TcpServerFettle
    {
        public DateTime CreateTime { get; set; }
        public string Ip { get; set; }
        public long DelayTime { get; set; }
    }




}
