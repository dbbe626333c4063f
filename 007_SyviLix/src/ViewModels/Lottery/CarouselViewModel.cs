/*
 * Drives a prize wheel screen: Loaded fetches the wheel data from the "turntable/get" endpoint and
 * fills the prize lists, and TurntableLoaded then takes the two wheel canvases and a tip
 * storyboard from the view and maps each wheel slot to a prize id. Lottery sends a random index to
 * "turntable/buyun", finds the slot of the returned prize on the active wheel, and spins that
 * wheel by a computed number of 36-degree steps. The Lottering flag is shared across these calls:
 * it stays set from the request until the spin animation completes. TurntableLoaded needs
 * lotteryData, so Loaded must have finished before it runs.
 */
using SyviLix.Controls;
using SyviLix.Services;
using SyviLix.Views.Lottery;
using PelneZa;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Cursors = System.Windows.Input.Cursors;

namespace SyviLix.ViewModels.Lottery
{
    /// <summary>
    /// 轮盘转盘
    /// </summary>
    public class CarouselViewModel : Caliburn.Micro.Screen
    {
        /// <summary>
        /// Set at the start of a draw and cleared when the spin completes, or when the request
        /// fails or throws, so repeated clicks during a spin are ignored.
        /// </summary>
        private bool Lottering;
        private LotteryData lotteryData;
        /// <summary>
        /// Zero-based wheel slot index mapped to the Id of the prize in that slot, in the order the
        /// server sent the prizes.
        /// </summary>
        private Dictionary<int, int> OrdinaryAnimations;
        private Dictionary<int, int> GuaranteedAnimations;
        private Canvas OrdinaryTurntable;
        private Canvas GuaranteedTurntable;
        private System.Windows.Media.Animation.Storyboard StoryboardTips;
        private ObservableCollection<char> _surplusCollections;
        private string _tips;
        private string _rewardTips;
        private bool _guaranteed;
        private int _price;
        private ObservableCollection<Prize> _ordinaryPrizes;
        private ObservableCollection<Prize> _guaranteedPrizes;
        /// <summary>
        /// Holds the most recently constructed instance; each new view model overwrites it.
        /// </summary>
        private static CarouselViewModel instance;

        /// <summary>
        /// 剩余奖池字母
        /// </summary>
        public ObservableCollection<char> SurplusCollections { get => _surplusCollections; set => Set(ref _surplusCollections, value); }

        /// <summary>
        /// 资格
        /// </summary>
        public string Tips { get => _tips; set => Set(ref _tips, value); }

        /// <summary>
        /// 中将提示
        /// </summary>
        public string RewardTips { get => _rewardTips; set => Set(ref _rewardTips, value); }

        /// <summary>
        /// 是否已入场
        /// </summary>
        public bool Guaranteed { get => _guaranteed; set => Set(ref _guaranteed, value); }

        /// <summary>
        /// 价钱
        /// </summary>
        public int Price { get => _price; set => Set(ref _price, value); }

        /// <summary>
        /// 普通奖品
        /// </summary>
        public ObservableCollection<Prize> OrdinaryPrizes { get => _ordinaryPrizes; set => Set(ref _ordinaryPrizes, value); }

        /// <summary>
        /// 至尊奖品
        /// </summary>
        public ObservableCollection<Prize> GuaranteedPrizes { get => _guaranteedPrizes; set => Set(ref _guaranteedPrizes, value); }

        /// <summary>
        /// 初始化
        /// </summary>
        public CarouselViewModel()
        {
            // Each construction replaces the static reference, so it points to the newest screen.
            instance = this;
        }

        /// <summary>
        /// 页面加载后
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            (view as CarouselViews).Loaded += delegate { (view as CarouselViews).Cursor = Cursors.None; };
            // The Loaded handler hides the mouse cursor over the whole view once the view has
            // finished loading.
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        public async void Loaded()
        {
            var result = await XApp.WebSend(this, "turntable/get");
            if (!result.IsOk)
            {
                // On a failed request the tips text is cleared, and the previous prize lists and
                // lotteryData are kept.
                Tips = null;
                return;
            }
            var carousel = (JsonConvert.DeserializeObject<LotteryData>(result.Data));
            // The result is also stored in the static LotteryData.Instance, so other code reading
            // that property sees the same object.
            lotteryData = LotteryData.Instance = carousel;
            Tips = "今日免费抽奖资格有" + carousel.TodayCount + "次";
            OrdinaryPrizes = new ObservableCollection<Prize>(carousel.Ordinarys);
            GuaranteedPrizes = new ObservableCollection<Prize>(carousel.Guaranteeds);
        }

        /// <summary>
        /// 转盘加载
        /// </summary>
        public void TurntableLoaded(Canvas ordinary, Canvas guaranteed, Storyboard rewardTips)
        {
            Lottering = false;
            OrdinaryTurntable = ordinary;
            GuaranteedTurntable = guaranteed;
            StoryboardTips = rewardTips;

            // Select's second argument is the position, so slot 0 maps to the first prize's Id;
            // positions never repeat, so ToDictionary cannot hit a duplicate key.
            OrdinaryAnimations = lotteryData.Ordinarys.Select((a, b) =>
            {
                return new { Key = b, Value = a.Id };
            }).ToDictionary(a => a.Key, a => a.Value);

            GuaranteedAnimations = lotteryData.Guaranteeds.Select((a, b) =>
            {
                return new { Key = b, Value = a.Id };
            }).ToDictionary(a => a.Key, a => a.Value);
        }

        /// <summary>
        /// 显示余额
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void ShowBalance(Balance a, int b)
        {
            // Only a flag value of 1 shows the balance; any other value does nothing.
            if (b == 1)
            {
                XApp.ShowBalance(a);
            }
        }

        /// <summary>
        /// 执行抽奖
        /// </summary>
        public async void Lottery()
        {
            if (Lottering)
            {
                return;
            }
            Lottering = true;
            try
            {
                // The index is in the range 0 to Len-1 and is sent to the server, and it is also
                // the starting point for the spin distance.
                int random = new Random().Next(0, lotteryData.Len);
                var result = await XApp.WebSend(this, "turntable/buyun", new Dictionary<string, dynamic>
                {
                    { "index",random }
                });
                if (result.IsOk)
                {
                    var reward = JsonConvert.DeserializeObject<LotteryReward>(result.Data);
                    int rewardid = reward.Id;
                    var Animations = !Guaranteed ? OrdinaryAnimations : GuaranteedAnimations;
                    // GetAnimationsId returns the slot key plus one, and one more is added here.
                    // For example, a reward in slot 4 gives 6; with Len 10 and random 2,
                    // RandomNumber(2, 6) returns 4 steps.
                    int AnimationValue = RandomNumber(random, GetAnimationsId(Animations, rewardid) + 1);
                    // ShowReward is async void and is not awaited, so the reward text is set while
                    // the wheel starts turning, and errors inside it are not caught by this try
                    // block.
                    ShowReward(reward);
                    AddKeyFrameAnimation(!Guaranteed ? OrdinaryTurntable : GuaranteedTurntable, AnimationValue, () =>
                    {
                            // The free-draw count is decreased only after the animation completes,
                            // which is also the point where another draw becomes possible.
                            Tips = "今日免费抽奖资格有" + --lotteryData.TodayCount + "次";
                            Lottering = false;
                            GlobalInfo.Log.Info("奖品索引" + random);
                            GlobalInfo.Log.Info("轮盘索引" + AnimationValue);
                    });

                }
                else
                {
                    Lottering = false;
                    // A failed draw reloads the wheel data, which refreshes the tips and the prize
                    // lists.
                    Loaded();
                }
            }
            catch (Exception ex)
            {
                Lottering = false;
                GlobalInfo.Log.Error(ex);
            }
        }

        /// <summary>
        /// 设置奖品
        /// </summary>
        /// <param name="data"></param>
        private async void ShowReward(LotteryReward data)
        {
            // The reward is looked up only among the ordinary prizes, even when the guaranteed
            // wheel is active.
            var prize = lotteryData.Ordinarys.Where(a => a.Id == data.Id).FirstOrDefault();
            if (prize == null)
            {
                GlobalInfo.Log.Error("找不到对应的奖品");
                return;
            }
            RewardTips = prize.Name + "x" + data.Reward;
            // The winner message waits one second after the reward text is set, and is shown only
            // for prizes whose Number is not zero.
            await Task.Delay(1000);
            if (prize.Number != 0)
            {
                XApp.Message(this, "有" + data.Reward + "人中奖", MessageType.Success);
            }
        }

        /// <summary>
        /// 转盘动画
        /// </summary>
        /// <param name="main"></param>
        /// <param name="index"></param>
        /// <param name="callback"></param>
        private void AddKeyFrameAnimation(Canvas main, int index, Action callback)
        {

            // Starts the reward-tip storyboard that the view passed into TurntableLoaded, at the
            // same moment as the spin.
            StoryboardTips.Begin();

            var storyboard = new Storyboard();
            var animation = new DoubleAnimationUsingKeyFrames();
            animation.KeyFrames.Add(new SplineDoubleKeyFrame(
               360, KeyTime.FromPercent(0.8)));
            // The angle reaches 360 at 80% of the time and then ends at 360 + 36·index; for
            // example, index 4 ends at 504 degrees.
            animation.KeyFrames.Add(new SplineDoubleKeyFrame(
                360 - index * -36, KeyTime.FromPercent(1)));
            storyboard.Children.Add(animation);
            storyboard.Duration = animation.Duration;
            Storyboard.SetTarget(animation, main);
            // The canvas must have a TransformGroup as its RenderTransform, with a rotation
            // transform at position 1, or the storyboard cannot resolve this path.
            Storyboard.SetTargetProperty(animation, new System.Windows.PropertyPath(Canvas.RenderTransformProperty.Name + ".TransformGroup.Children[1].Angle"));
            storyboard.Completed += (s, e) => callback();
            storyboard.Begin();
        }

        /// <summary>
        /// 随机奖品
        /// </summary>
        /// <returns></returns>
        private int RandomNumber(int one, int two)
        {
            // Turns a start slot and a target value into a forward step count. For example, with
            // Len 10, one 3 and two 7, it returns 4; if two equals Len, it returns 1.
            if (one <= two)
            {
                if (two == lotteryData.Len)
                {
                    return 1;
                }
                else
                {
                    return two - one;
                }
            }

            if (two == 0)
            {
                return lotteryData.Len - one;
            }

            int value = 0;

            // The count wraps around the end of the wheel. For example, with Len 10, one 8 and two
            // 5, the result is 2 + 5 = 7.
            value = (lotteryData.Len - one) + two;

            if (value > lotteryData.Len)
            {
                if (value != lotteryData.Len)
                {
                    return value - lotteryData.Len;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// 获取key
        /// </summary>
        /// <param name="AnimationsList"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        private int GetAnimationsId(Dictionary<int, int> AnimationsList, int Id)
        {
            // A linear search by prize Id that returns the one-based slot position; if the Id is
            // not found, it falls back to 1.
            foreach (var animation in AnimationsList)
            {
                if (animation.Value == Id)
                {
                    return animation.Key + 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 记录
        /// </summary>
        public void Records()
        {
            // Navigates to the draw records view, passing this screen as the origin.
            RouterService.Router.Go<CarouselRecordsViews>(this);
        }

        /// <summary>
        /// 规则
        /// </summary>
        public void Regulations()
        {
            RouterService.Router.Go<CarouselRegulationViews>(this);
        }

    }

}
