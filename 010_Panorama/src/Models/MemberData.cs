using Newtonsoft.Json;

namespace Panorama.Models
{
    /// <summary>
    /// Maps the service's member JSON keys to an id and display name.
    /// </summary>
    public class MemberData
    {
        public MemberData()
        {
        }

        [JsonProperty("user_id")]
        public int Id { get; set; }

        [JsonProperty("real_name")]
        public string Name { get; set; }
    }
}
