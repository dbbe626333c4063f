/*
 * Describes one favorites folder as read from JSON: its name, its id and its resource type.
 */
using Newtonsoft.Json;

namespace PelneZa
{
  public  class CollectTagInfo:NotifyBase
    {        
        private string  tag_name;
        [JsonProperty("tag_name")]
        public string TagName
        {
            get { return tag_name; }
            set {  Set(ref tag_name, value); }
        }

        private int tag_id;
        [JsonProperty("tag_id")]
        public int TagId
        {
            get { return tag_id; }
            set {  Set(ref tag_id, value); }
        }

        /// <summary>
        /// The field is named res_type but is exposed as TagType, so the JSON key and the property
        /// name differ.
        /// </summary>
        private  DataType res_type;
        [JsonProperty("res_type")]
        public DataType TagType
        {
            get { return res_type; }
            set {  Set(ref res_type, value); }
        }
    }
}
