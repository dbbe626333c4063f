using PelneZa;
using PelneZa.Enums;
using System;

namespace SyviLix.ViewModels
{
    public partial class SummaryViewModel
    {
        /// <summary>
        /// 购买权限：打开客户端的会员购买页
        /// </summary>
        private void PurchasePermissionPopup()
        {
            GlobalInfo.Service.Invoke("ShowRecharge", Tuple.Create(RechargeTypeEnum.Member, RechargePageEnum.Buy));
        }
    }
}
