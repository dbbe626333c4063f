/*
 * Pairs an ll_id number with a url string for one download entry.
 */
using Newtonsoft.Json;

namespace PelneZa
{
    public class DownloadDataResult
    {
        public int ll_id { get; set; }

        public string url { get; set; }
    }
}
