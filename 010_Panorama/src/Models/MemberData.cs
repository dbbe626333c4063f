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

        /// <summary>
        /// The member's account id, matched against the signed-in user.
        /// </summary>
        [JsonProperty("jid")]
        public string Jid { get; set; }

        /// <summary>
        /// The member's licence number.
        /// </summary>
        [JsonProperty("license_key")]
        public string LiceseKey { get; set; }

        /// <summary>
        /// Raised when the member is marked, so the list reloads.
        /// </summary>
        public event System.EventHandler Marked;
    }
}
