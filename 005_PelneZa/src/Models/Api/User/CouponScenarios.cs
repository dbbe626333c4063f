namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 使用场景
    /// </summary>
    public enum CouponScenarios
    {
        #region 充值代金
        /// <summary>
        /// 购买会员
        /// </summary>
        PurchaseVIP = 1,

        /// <summary>
        /// 下载充值
        /// </summary>
        DownloadRecharge = 2,

        /// <summary>
        /// 渲染充值
        /// </summary>
        RenderRecharge = 3,

        /// <summary>
        /// 下载&渲染充值
        /// </summary>
        AllRecharge = 4,
        #endregion

        #region 礼品物品
        /// <summary>
        /// 商城单件购买
        /// </summary>
        MallSinglePurchase = 5,

        /// <summary>
        /// 学习充值
        /// </summary>
        Study = 6,

        /// <summary>
        /// 购买贵族
        /// </summary>
        PurchaseNoble = 7,

        /// <summary>
        /// 抽奖
        /// </summary>
        RaffleTickets = 8,
        #endregion

        #region 体验券
        /// <summary>
        /// VIP会员体验
        /// </summary>
        VIPExperience = 9,

        /// <summary>
        /// 渲染体验
        /// </summary>
        RenderExperience = 10,

        /// <summary>
        /// 下载体验
        /// </summary>
        DownloadedExperience = 11,

        /// <summary>
        /// 下载币体验
        /// </summary>
        DownloadConinsExperience = 12,

        /// <summary>
        /// 渲染积分体验
        /// </summary>
        RenderPointsExperience = 13,

        /// <summary>
        /// 渲染君贵族体验
        /// </summary>
        RederNobleExperience = 14,

        /// <summary>
        /// 全景君贵族体验
        /// </summary>
        PanoramaNobleExperience = 15,

        /// <summary>
        /// 学霸君贵族体验
        /// </summary>
        StudyNobleExperience = 16,
        /// <summary>
        /// 贵族体验
        /// </summary>
        NobleExperience = 17,
        #endregion

        /// <summary>
        /// 资产管理（账单）
        /// </summary>
        AssetManage = 18,

        /// <summary>
        /// 美化
        /// </summary>
        Beautify = 19,

        /// <summary>
        /// 续费
        /// </summary>
        续费 = 20,
    }
}
