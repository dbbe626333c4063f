namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券类型
    /// </summary>
    public enum CouponType
    {
        /// <summary>
        /// VIP充值代金券
        /// </summary>
        VIPRechargeVoucher = 0,

        /// <summary>
        /// 整点送抽奖券抽奖券
        /// </summary>
        RaffleTickets = 1,

        /// <summary>
        /// 整点送积分
        /// </summary>
        FullHouseGiftPoints = 2,

        /// <summary>
        /// 下载优惠券
        /// </summary>
        SlipCoinsCashCoupons = 3,

        /// <summary>
        /// 渲染优惠券
        /// </summary>
        RenderCoinsCashCoupons = 4,

        /// <summary>
        /// 整点送优惠券
        /// </summary>
        FullHouseCashCoupons = 5,

        /// <summary>
        /// 客户端下载优惠券
        /// </summary>
        ClientSlipCoinsCashCoupons = 6,

        /// <summary>
        /// 商城单品优惠券
        /// </summary>
        MallGoodsCoupons = 7,

        /// <summary>
        /// 商城大金满折优惠券
        /// </summary>
        MallFullDiscountCoupons = 8,

        /// <summary>
        /// 免单卷
        /// </summary>
        FreeRenderCoupons = 9,

        /// <summary>
        /// 渲染积分优惠券
        /// </summary>
        RenderPointsCoupons = 10,

        /// <summary>
        /// VIP赠送积分优惠券
        /// </summary>
        VIPGiftPointsCoupons = 11,

        /// <summary>
        /// 充值渲染币赠送优惠券
        /// </summary>
        RenderChargedGiveCoupons = 12,

        /// <summary>
        /// 充值下载币赠送优惠券
        /// </summary>
        SlipChargeGiveCoupons = 13,

        /// <summary>
        /// 优惠学习图文优惠券
        /// </summary>
        StudyDiscountConpons = 14,

        /// <summary>
        /// 新优惠券
        /// </summary>
        NewConpons = 99
    }
}
