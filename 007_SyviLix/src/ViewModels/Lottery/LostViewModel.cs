/*
 * Backs the losing screen of the lottery, with a single action to draw again. OneMoreTime follows
 * the same flow as the win screen. It checks the balance against LotteryData.Instance, sends a
 * draw request, pushes the balance through Notice, jumps to the prize screen for the returned id
 * and then closes.
 */
using System;
using System.Diagnostics;
using Caliburn.Micro;
using SyviLix.Views;
using PelneZa;
using PelneZa.SObject;

namespace SyviLix.ViewModels.Lottery
{
    public class LostViewModel : Screen
    {
        public LostViewModel()
        {
            Debug.WriteLine($"{DateTime.Now}抽奖未中奖界面");
        }

        /// <summary>
        /// 再来一次
        /// </summary>
        public void OneMoreTime()
        {
            // With Total below Price the request is never sent; this screen closes and the
            // insufficient screen opens.
            if (LotteryData.Instance.Balance.Total < LotteryData.Instance.Price)
            {
                TryCloseAsync();
                XamlGlobal.Insufficient();
            }
            else
            {
                // When Code is not 0, the method returns with nothing changed and the screen left
                // open.
                WebResult<LotteryReward> webResult = KuApi.Instance("Lottery").Add("lottery", "Activity", "cresult").Result<LotteryReward>();
                if (webResult.Code == 0)
                {
                    // 推送修改余额
                    Notice.Instance.Send(new
                    {
                        msg_type = "lottery_balance",
                        msg_content = webResult.Data.Balance
                    });
                    // The win screen's ids, except that 0 opens the free-draw screen here: each
                    // listed id updates the cached balance and opens its prize screen. Any other id
                    // just pushes the balance and closes.
                    switch (webResult.Data.Id)
                    {
                        // 免费一次
                        case 0:
                        case 1:
                        case 3:
                        case 5:
                        case 10:
                        case 12:
                            // The cached balance is replaced only for listed ids, so the next
                            // OneMoreTime check on either screen reads this draw's value.
                            LotteryData.Instance.Balance = webResult.Data.Balance;
                            XamlGlobal.FreeOne();
                            break;
                        case 2:
                        case 6:
                        case 9:
                            LotteryData.Instance.Balance = webResult.Data.Balance;
                            XamlGlobal.Integral();
                            break;
                        case 4:
                        case 7:
                        case 8:
                        case 11:
                            LotteryData.Instance.Balance = webResult.Data.Balance;
                            XamlGlobal.Experience();
                            break;
                        case 13:
                        case 14:
                            LotteryData.Instance.Balance = webResult.Data.Balance;
                            XamlGlobal.Pack();
                            break;
                    }
                    // Reached on every successful draw, including unlisted ids and after another
                    // screen has been opened.
                    TryCloseAsync();
                }
            }
        }
        
    }
}
