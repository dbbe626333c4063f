namespace PelneZa.Models.Api
{
    public class Emoji
    {
        /// <summary>
        /// JSON keys title and url map to Name and Source.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("title")]
        public string Name { get; set; }
        [Newtonsoft.Json.JsonProperty("url")]
        public string Source { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public string Value { get; set; }
    }
}
