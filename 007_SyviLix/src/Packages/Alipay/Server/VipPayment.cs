// Stand-in for the Alipay payment package (a billing service, not in the tree): no order is placed and
// every payment answers unpaid.
using System.Threading.Tasks;
using SyviLix.Packages.Alipay.Shared;

namespace SyviLix.Packages.Alipay.Server
{
    public static class VipPayment
    {
        /// <summary>
        /// 下单并显示支付界面，返回是否已支付：总是未支付
        /// </summary>
        public static Task<bool> OrderAndPayView(AliPaymentType type, double price)
        {
            return Task.FromResult(false);
        }
    }
}
