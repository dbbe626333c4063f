// Stand-in for the Alipay payment package (a billing service, not in the tree): only the member the code calls.
namespace SyviLix.Packages.Alipay.Shared
{
    /// <summary>
    /// 支付方式
    /// </summary>
    public enum AliPaymentType
    {
        /// <summary>
        /// 应用内支付
        /// </summary>
        InAppPayment
    }
}
