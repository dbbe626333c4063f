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
        /// The member's key in the list filter: no licence numbers are issued here, so it is the
        /// member's id as text ("0", no member, for the None entry).
        /// </summary>
        [JsonIgnore]
        public string LiceseKey => Id.ToString();

        /// <summary>
        /// Raised when the member is marked, so the list reloads.
        /// </summary>
        public event System.EventHandler Marked;
    }
}
