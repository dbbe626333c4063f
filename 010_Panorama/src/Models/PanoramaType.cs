using System.Collections.Generic;
using Newtonsoft.Json;

namespace Panorama.Models
{
    /// <summary>
    /// A panorama category: its id and name from the server, or a code/name/value dictionary.
    /// </summary>
    public class PanoramaType
    {
        public const string CODE = "code";
        public const string NAME = "name";
        public const string VALUE = "value";

        public PanoramaType()
        {
        }

        public PanoramaType(Dictionary<string, string> values)
        {
            values.TryGetValue(CODE, out var code);
            values.TryGetValue(NAME, out var name);
            values.TryGetValue(VALUE, out var value);
            int.TryParse(code, out var id);
            Id = id;
            Name = name;
            Value = value;
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        string value;

        /// <summary>
        /// The category's value in the list filter: the one the code/name/value form gives, else the
        /// id as text (a category loaded from the server).
        /// </summary>
        [JsonIgnore]
        public string Value
        {
            get => value ?? Id.ToString();
            set => this.value = value;
        }
    }
}
