using Caliburn.Micro;
using PelneZa;
using SyviLix.ViewModels.Lottery;

namespace SyviLix
{
    /// <summary>
    /// 打开抽奖相关的窗口
    /// </summary>
    public static class XamlGlobal
    {
        /// <summary>
        /// 广告页
        /// </summary>
        public static void Commercial() => Show(new CommercialViewModel());

        /// <summary>
        /// 在浏览器中打开活动页
        /// </summary>
        public static void HomepageActivity(string link) => IoC.Get<IBrowserService>().Open(link);

        /// <summary>
        /// 余额不足
        /// </summary>
        public static void Insufficient() => Show(new InsufficientViewModel());

        /// <summary>
        /// 中奖：免费一次；这些奖品没有各自的窗口，都打开中奖窗口（可再来一次）
        /// </summary>
        public static void FreeOne() => Show(new JackpotViewModel());

        /// <summary>
        /// 中奖：积分
        /// </summary>
        public static void Integral() => Show(new JackpotViewModel());

        /// <summary>
        /// 中奖：体验
        /// </summary>
        public static void Experience() => Show(new JackpotViewModel());

        /// <summary>
        /// 中奖：礼包
        /// </summary>
        public static void Pack() => Show(new JackpotViewModel());

        private static void Show(Screen screen)
        {
            _ = GlobalInfo.WindowManager.ShowWindowAsync(screen);
        }
    }
}
