namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券来源
    /// </summary>
    public enum CouponSource
    {
        /// <summary>
        /// 签到奖励
        /// </summary>
        签到奖励,

        /// <summary>
        /// 会员
        /// </summary>
        membership,
    }
}
