/*
 * Backs the screen shown when the balance is too low to draw. Its Recharge action asks the global
 * service to show the recharge page.
 */
using System;
using Caliburn.Micro;
using System.Diagnostics;
using PelneZa;
using PelneZa.Enums;

namespace SyviLix.ViewModels.Lottery
{
    public class InsufficientViewModel : Screen
    {
        public InsufficientViewModel()
        {
            Debug.WriteLine($"{DateTime.Now}抽奖未中奖界面");
        }

        /// <summary>
        /// 充值按钮
        /// </summary>
        public void Recharge()
        {
            // Passes the common recharge type and normal page together as one tuple argument.
            GlobalInfo.Service.Invoke("ShowRecharge", Tuple.Create(RechargeTypeEnum.Common, RechargePageEnum.Normal));
        }

    }
}
