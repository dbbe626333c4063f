/*
 * Holds one tag id, mapped by Newtonsoft.Json to the JSON key tag_id.
 */
using Newtonsoft.Json;

namespace PelneZa
{
    public class CollectTagId
    {
        [JsonProperty("tag_id")]
        public int TagId { get; set; }
    }
}
