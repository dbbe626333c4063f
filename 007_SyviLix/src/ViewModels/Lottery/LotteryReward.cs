using Newtonsoft.Json;
using PelneZa;

namespace SyviLix.ViewModels.Lottery
{
    /// <summary>
    /// Result of one draw. Id selects which prize screen opens, and Balance replaces
    /// LotteryData.Instance.Balance only for the ids those switches list. Missing int fields
    /// deserialize as 0, and 0 is itself a handled prize id.
    /// </summary>
    public class LotteryReward
    {
        /// <summary>
        /// 中奖id
        /// </summary>
        [JsonProperty("prize_id")]
        public int Id { get; set; }

        /// <summary>
        /// 兑换数量
        /// </summary>
        [JsonProperty("draw_num")]
        public int Reward { get; set; }

        /// <summary>
        /// 中奖价值
        /// </summary>
        [JsonProperty("prize_value")]
        public int Value { get; set; }

        /// <summary>
        /// 奖品类型是否是还要摇奖
        /// </summary>
        [JsonProperty("is_winner")]
        public bool Winner { get; set; }
        
        /// <summary>
        /// 是否是优惠卷
        /// </summary>
        [JsonProperty("use_coupon")]
        public bool Coupon { get; set; }
        
        /// <summary>
        /// 今日已中抽奖次数
        /// </summary>
        [JsonProperty("today_lottery_count")]
        public int TodayCount { get; set; }
        
        /// <summary>
        /// 余额信息
        /// </summary>
        [JsonProperty("user_balance")]
        public Balance Balance { get; set; }
        
        /// <summary>
        /// 倍数
        /// </summary>
        [JsonProperty("prize_ratio")]
        public double Multiple { get; set; }
    }
}
