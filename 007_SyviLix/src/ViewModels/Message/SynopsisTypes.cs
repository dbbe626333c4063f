using System.ComponentModel;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// The Description text is the display label for each tab. Messages is 0, so a default value
    /// selects private messages.
    /// </summary>
    public enum SynopsisTypes
    {
        /// <summary>
        /// 私信
        /// </summary>
        [Description("私信")]
        Messages,

        /// <summary>
        /// 建议反馈
        /// </summary>
        [Description("建议反馈")]
        SuggestFeedback,

        /// <summary>
        /// 我的动态
        /// </summary>
        [Description("我的动态")]
        MyDynamics,

        /// <summary>
        /// 优惠券
        /// </summary>
        [Description("优惠券")]
        Coupons,

        /// <summary>
        /// 购物车
        /// </summary>
        [Description("购物车")]
        MyShoppingCart,
    }
}
