/*
 * Wraps a list of DownloadDataResult entries under a property named data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelneZa
{
    public class Downloads
    {
        public List<DownloadDataResult> data { get; set; }
    }
}
