using Newtonsoft.Json;

namespace PelneZa.Models
{
    /// <summary>
    /// 模型风格类
    /// </summary>
    public class ModelStyleResult
    {
        /// <summary>
        /// 风格ID
        /// </summary>
        [JsonProperty("style_id")]
        public int ID { get; set; }

        /// <summary>
        /// 风格名称
        /// </summary>
        [JsonProperty("style_name")]
        public string Name { get; set; }

        /// <summary>
        /// 是否已勾选
        /// 默认false
        /// </summary>
        [JsonIgnore]
        public bool IsCheck { get; set; }

    }
}
