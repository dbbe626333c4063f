namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠卷数据
    /// </summary>
    public class CouponData
    {
        /// <summary>
        ///  优惠卷唯一ID
        /// </summary>
        public int coupon_id { get; set; }

        /// <summary>
        ///     优惠卷名称
        /// </summary>
        public string coupon_title { get; set; }

        /// <summary>
        ///     优惠卷说明
        /// </summary>
        public string coupon_info { get; set; }

        /// <summary>
        ///     使用条件
        /// </summary>
        public string use_limit_price { get; set; }

        /// <summary>
        ///     限制会员等级
        /// </summary>
        public int use_limit_vip { get; set; }

        /// <summary>
        ///     优惠卷类型
        /// </summary>
        public CouponType coupon_type { get; set; }

        /// <summary>
        ///     使用场景
        /// </summary>
        public CouponScenarios use_type { get; set; }

        /// <summary>
        ///     优惠分类
        /// </summary>
        public CouponCategory coupon_category { get; set; }

        /// <summary>
        ///     单位类型
        /// </summary>
        public CouponUnit unit_type { get; set; }

        /// <summary>
        ///     单位名称
        /// </summary>
        public string coupon_unit { get; set; }

        /// <summary>
        ///     优惠卷状态
        /// </summary>
        public CouponsState  coupon_status { get; set; }

        /// <summary>
        ///     优惠价格
        /// </summary>
        public double coupon_price { get; set; }

        /// <summary>
        ///     优惠卷使用开始时间戳
        /// </summary>
        public int coupon_start_time { get; set; }

        /// <summary>
        ///     优惠卷使用结束时间戳
        /// </summary>
        public int coupon_end_time { get; set; }

        /// <summary>
        ///     指定页面跳转链接
        /// </summary>
        public string link_url { get; set; }

    }
}
