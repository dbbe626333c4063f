namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券分类
    /// </summary>
    public enum CouponCategory
    {
        /// <summary>
        /// 充值代金
        /// </summary>
        Vouchers = 1,

        /// <summary>
        /// VIP礼品
        /// </summary>
        GiftCertificates = 2,

        /// <summary>
        /// 体验券
        /// </summary>
        Experience = 3,
    }
}
