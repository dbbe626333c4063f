/*
 * Wraps the per-host DNS results held in a JSON dns array.
 */
using MiddleNetWork.Tools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;

namespace MiddleNetWork.Tools
{
    public class GetNDS
    {
        public List<AliIps> dns { get; set; }
    }
}
