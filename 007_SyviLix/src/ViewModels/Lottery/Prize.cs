using Newtonsoft.Json;

namespace SyviLix.ViewModels.Lottery
{
    /// <summary>
    /// 奖品类
    /// </summary>
    public class Prize
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("prize_id")]
        public int Id { get; set; }

        /// <summary>
        /// 奖品名
        /// </summary>
        [JsonProperty("prize_name")]
        public string Name { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("draw_num")]
        public int Number { get; set; }
    }
}
