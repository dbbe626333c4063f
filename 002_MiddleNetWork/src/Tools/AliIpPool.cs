/*
 * Holds one candidate IP address, an IsTest flag that defaults to true and a list of location
 * strings. DnsManager probes only entries whose IsTest is true.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using MiddleNetWork.Util;

namespace MiddleNetWork.Tools
{
    /// <summary>
    /// 阿里云域名记录
    /// </summary>
    public class AliIpPool
    {
        private string _IP;

        public string IP { get => _IP; set => _IP = value; }

        private bool _IsTest = true;

        public bool IsTest { get => _IsTest; set => _IsTest = value; }

        public List<string> Locations { get; set; } = new List<string>();
    }
}
