using Newtonsoft.Json;

namespace PelneZa.Models
{
    /// <summary>
    /// 模型风格类
    /// </summary>
    public class ModelStyleResult : NotifyBase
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
        public bool IsCheck { get => _isCheck; set => Set(ref _isCheck, value); }
        private bool _isCheck;

        /// <summary>
        /// 风格包（压缩包）地址
        /// </summary>
        [JsonProperty("poster")]
        public string Poster { get; set; }

    }
}
