/*
 * Holds one favorited resource as read by Json.NET. The id, alias, image, type and name map to
 * JSON keys, either through JsonProperty or by their own names. Img324Url and IsChecked are kept
 * out of JSON and are left for the caller to fill.
 */
using Newtonsoft.Json;

namespace PelneZa
{
  public  class CollectTagDetails:NotifyBase
    {
       
        private int ll_id;
        [JsonProperty("ll_id")]
        public int LLID
        {
            get { return this.ll_id; }
            set
            {
                Set(ref ll_id, value);
            }
        }

        /// <summary>
        /// The raw res_img_324 value from JSON. Nothing in this class copies it into Img324Url.
        /// </summary>
        private string _res_img_324;
        public string res_img_324 {

            get {
                return _res_img_324;
            }
            set { Set(ref _res_img_324, value); }
        }

        /// <summary>
        /// 形象照
        /// </summary>
        [JsonIgnore]
        public string Img324Url { get; set; }

        public string detail_url_alias { get; set; }

        private string ll_id_alias;
        [JsonProperty("ll_id_alias")]
        public string LLIDAlias
        {
            get { return ll_id_alias; }
            set
            {
                Set(ref ll_id_alias, value);
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }

        private DataType res_type;
        [JsonProperty("res_type")]
        public DataType ResType
        {
            get { return res_type; }
            set { Set(ref res_type, value); }
        }

        public string res_name { get; set; }

    }
}
