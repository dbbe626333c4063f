using System.ComponentModel;

namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券状态
    /// </summary>
    public enum CouponsState
    {
        /// <summary>
        /// 未使用
        /// </summary>
        [Description("未使用")]
        NotUsed = 0,

        /// <summary>
        /// 已使用
        /// </summary>
        [Description("已使用")]
        Used = 1,

        /// <summary>
        /// 已过期
        /// </summary>
        [Description("已过期")]
        Expired = 2,

        /// <summary>
        /// 未完成
        /// </summary>
        [Description("未完成")]
        Continued = 3,

        /// <summary>
        /// 待领取
        /// </summary>
        [Description("待领取")]
        Claimed = 4,

        /// <summary>
        /// 已使用（同 <see cref="Used"/>）
        /// </summary>
        已使用 = Used,

        /// <summary>
        /// 正常使用：未使用、可用（同 <see cref="NotUsed"/>）
        /// </summary>
        正常使用 = NotUsed,
    }
}
