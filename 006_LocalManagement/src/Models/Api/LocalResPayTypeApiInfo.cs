namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 下载资源时，支付信息
    /// </summary>
    public class LocalResPayTypeApiInfo
    {
        /// <summary>
        /// 支付类型
        /// </summary>
        public int pay_type { get; set; }


        /// <summary>
        /// 支付类型名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 当前余额
        /// </summary>
        public int pay_balance { get; set; }

        /// <summary>
        /// 是否能支付
        /// </summary>
        public int can_pay { get; set; }

        /// <summary>
        /// 支付总额
        /// </summary>
        public double pay_total { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string describe { get; set; }
    }
}
