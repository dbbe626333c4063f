/*
 * Holds one tag's numeric id and name, which Newtonsoft.Json maps from the "tag_id" and "tag_name"
 * fields; setters just store values.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace PelneZa.Model
{
    public class TagInfoResult : NotifyBase
    {
        private int _TagId;
        private string _TagName;

        [JsonProperty("tag_id")]
        public int TagId { get => _TagId; set => _TagId = value; }
        [JsonProperty("tag_name")]
        public string TagName { get => _TagName; set => _TagName = value; }
    }
}
