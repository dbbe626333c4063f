/*
 * Backs the win screen of the lottery: it shows the multiple and points of a prize and lets the
 * user draw again. OneMoreTime checks the shared LotteryData.Instance balance against the price
 * and requests a new draw. It then pushes the new balance through Notice, opens the prize screen
 * that matches the returned prize id and closes itself.
 */
using System;
using System.Diagnostics;
using Caliburn.Micro;
using PelneZa;
using PelneZa.SObject;

namespace SyviLix.ViewModels.Lottery
{
    public class JackpotViewModel : Screen
    {
        private double _multiplicative;
        private int _reward;

        /// <summary>
        /// 中奖倍数
        /// </summary>
        public double Multiplicative
        {
            get => _multiplicative;
            set
            {
                _multiplicative = value;
                NotifyOfPropertyChange(() => Multiplicative);
            }
        }
        
        /// <summary>
        /// 中奖积分
        /// </summary>
        public int Reward
        {
            get => _reward;
            set
            {
                _reward = value;
                NotifyOfPropertyChange(() => Reward);
            }
        }
        
        public JackpotViewModel()
        {
            Debug.WriteLine($"{DateTime.Now}抽奖中奖界面");
        }

        /// <summary>
        /// 再来一次
        /// </summary>
        public void OneMoreTime()
        {
            // Precondition check against the cached data. For example, a Total of 5 with a Price
            // of 10 closes this screen and opens the insufficient-balance screen without sending
            // any request.
            if (LotteryData.Instance.Balance.Total < LotteryData.Instance.Price)
            {
                TryCloseAsync();
                XamlGlobal.Insufficient();
            }
            else
            {
                // The request is awaited synchronously through Result before going on. When Code
                // is not 0, nothing is updated and this screen stays open.
                WebResult<LotteryReward> webResult = KuApi.Instance("Lottery")
                    .Add("lottery", "Activity", "cresult")
                    .Result<LotteryReward>();
                if (webResult.Code == 0)
                {
                    // The new draw's numbers overwrite those of the previous win on this view
                    // model before any screen change.
                    Reward = webResult.Data.Reward;
                    Multiplicative = webResult.Data.Multiple;
                    // 推送修改余额
                    Notice.Instance.Send(new
                    {
                        msg_type = "lottery_balance",
                        msg_content = webResult.Data.Balance
                    });
                    // Ids 1, 3, 5, 10 and 12 open FreeOne; 2, 6 and 9 open Integral; 4, 7, 8 and
                    // 11 open Experience; 13, 14 and 0 open Pack. Any other id leaves the cached
                    // balance as it was, even though the pushed notice already carries the new
                    // one, and only closes.
                    switch (webResult.Data.Id)
                    {
                        // 免费一次
                        case 1:
                        case 3:
                        case 5:
                        case 10:
                        case 12:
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
                        case 0:
                            LotteryData.Instance.Balance = webResult.Data.Balance;
                            XamlGlobal.Pack();
                            break;
                    }
                    // Reached after every successful draw, whether or not the id opened another
                    // screen.
                    TryCloseAsync();
                }
            }
        }
    }
}
