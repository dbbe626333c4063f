/*
 * Advertisement data record deserialized by Newtonsoft.Json, carrying an identifier, a placement,
 * content and a link.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalriLia.Shared.Model
{
    public class AdInfoDto
    {
        public AdInfoDto()
        {
        }

        [JsonProperty("ad_id")]
        public int AdId { get; set; }
        /// <summary>
        /// With no JsonProperty attribute, these three properties bind to JSON keys that match
        /// their own names.
        /// </summary>
        public int place_id { get; set; }
        public string ad_content { get; set; }
        public string ad_link { get; set; }
    }
}
