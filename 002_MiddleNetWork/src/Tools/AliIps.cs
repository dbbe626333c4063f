/*
 * Carries one host's DNS lookup result, shaped so JSON fields map onto properties by name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MiddleNetWork.Tools
{
    public class AliIps
    {
        public String host { get; set; }
        public String client_ip { get; set; }
        public int type { get; set; }
        public int ttl { get; set; }
        /// <summary>
        /// Resolved addresses, kept as strings.
        /// </summary>
        public List<string> ips { get; set; }
        public int origin_ttl { get; set; }
    }
}
