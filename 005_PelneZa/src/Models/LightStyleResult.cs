/*
 * One light style option: its id and name map to JSON, while the check state is kept out of JSON
 * and set through the base Set helper.
 */
using Newtonsoft.Json;

namespace PelneZa.Models
{
    public class LightStyleResult : NotifyBase
    {
        [JsonProperty("id")]
        public int ID { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonIgnore]
        public bool IsCheck { get => _isCheck; set => Set(ref _isCheck, value); }
        private bool _isCheck;
    }
}
