/*
 * Holds the lottery configuration and user state read from JSON. One shared copy lives in
 * Instance; the draw screens read price and balance from it and write back each draw's balance.
 */
using PelneZa;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SyviLix.ViewModels.Lottery
{
    /// <summary>
    /// Instance must be assigned before any OneMoreTime runs, since those methods read
    /// Instance.Balance and Instance.Price directly. Len reads Ordinarys.Count, so it needs
    /// ordinary_prize_list to be present in the JSON.
    /// </summary>
    public class LotteryData
    {
        /// <summary>
        /// 当前抽奖数据
        /// </summary>
        internal static LotteryData Instance { get; set; }

        /// <summary>
        /// 普通奖
        /// </summary>
        [JsonProperty("ordinary_prize_list")]
        public List<Prize> Ordinarys { get; set; }
        
        /// <summary>
        /// 保底奖
        /// </summary>
        [JsonProperty("guaranteed_prize_list")]
        public List<Prize> Guaranteeds { get; set; }

        /// <summary>
        /// 转盘格数（普通奖的个数）
        /// </summary>
        [JsonIgnore]
        public int Len => Ordinarys.Count;
        
        /// <summary>
        /// 抽奖价格
        /// </summary>
        [JsonProperty("lottery_price")]
        public int Price { get; set; }
        
        /// <summary>
        /// 今日抽奖总次数
        /// </summary>
        [JsonProperty("today_lottery_count")]
        public int TodayCount { get; set; }
        
        /// <summary>
        /// 规则
        /// </summary>
        [JsonProperty("lottery_rule")]
        public List<string> Rule { get; set; }
        
        /// <summary>
        /// 余额信息
        /// </summary>
        [JsonProperty("user_balance")]
        public Balance Balance { get; set; }

        /// <summary>
        /// 上下广告列表
        /// </summary>
        [JsonProperty("ad_list")]
        public List<MediaAdvertising> Ads { get; set; }
    }
}
