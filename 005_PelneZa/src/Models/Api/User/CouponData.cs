using System;
using System.Collections.Generic;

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

        /// <summary>
        ///     优惠卷ID（用户优惠券列表 /api/v1/user/coupons 的字段）
        /// </summary>
        public int id { get; set; }

        /// <summary>
        ///     订单金额门槛；签到奖励券的面值
        /// </summary>
        public double amount { get; set; }

        /// <summary>
        ///     优惠值：kind 为 1 时为元，否则为折扣的十倍（85 即 8.5 折）
        /// </summary>
        public double value { get; set; }

        /// <summary>
        ///     优惠类型：1 满减，其他为折扣
        /// </summary>
        public int kind { get; set; }

        /// <summary>
        ///     到期时间
        /// </summary>
        public DateTime deadline { get; set; }

        /// <summary>
        ///     发放时间
        /// </summary>
        public DateTime createAt { get; set; }

        /// <summary>
        ///     适用场景
        /// </summary>
        public List<CouponScenario> scenariosList { get; set; }

        /// <summary>
        ///     状态
        /// </summary>
        public CouponsState status { get; set; }

        /// <summary>
        ///     状态说明
        /// </summary>
        public string statusDescription { get; set; }

        /// <summary>
        ///     来源
        /// </summary>
        public CouponSource source { get; set; }

        /// <summary>
        ///     发放原因（签到奖励的说明）
        /// </summary>
        public string reason { get; set; }

        /// <summary>
        ///     券种（会员券的名称）
        /// </summary>
        public string molds { get; set; }
    }
}
