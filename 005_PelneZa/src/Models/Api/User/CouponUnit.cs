using System.ComponentModel;

namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券单位
    /// </summary>
    public enum CouponUnit
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("")]
        Unkown = 0,

        /// <summary>
        /// 下载币
        /// </summary>
        [Description("下载币")]
        DonwloadCoins = 1,

        /// <summary>
        /// 渲染币
        /// </summary>
        [Description("渲染币")]
        RenderCoins = 2,

        /// <summary>
        /// 次
        /// </summary>
        [Description("次")]
        Times = 3,

        /// <summary>
        /// 天
        /// </summary>
        [Description("天")]
        Days = 4,

        /// <summary>
        /// 折
        /// </summary>
        [Description("折")]
        Discount = 5,

        /// <summary>
        /// 元
        /// </summary>
        [Description("元")]
        FullMinus = 6,

        /// <summary>
        /// 点
        /// </summary>
        [Description("点")]
        Points = 7,
    }
}
