using SyviLix.ViewModels.Message;

namespace SyviLix.ViewModels
{
    /// <summary>
    /// 主界面模型：持有优惠券列表
    /// </summary>
    public class MainModel
    {
        public static MainModel Instance { get; set; }

        /// <summary>
        /// 优惠券列表
        /// </summary>
        public CouponsViewModel Coupon { get; set; }
    }
}
