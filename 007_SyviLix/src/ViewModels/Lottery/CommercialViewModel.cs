/*
 * Backs the advertisement screen of the lottery. It holds two ad records and two image controls
 * for the upper and lower slots, and each setter raises a change notification so bound view
 * elements refresh. When the view loads, the title's bottom margin grows in single-screen mode. A
 * click on either slot opens the commercial view only while SecondDisplay is true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using PelneZa;
using PelneZa.SObject;
using Application = System.Windows.Application;

namespace SyviLix.ViewModels.Lottery
{
    public class CommercialViewModel : Screen
    {
        /// <summary>
        /// Bottom margin for the title. It stays all zero unless OnViewLoaded sets 200 in
        /// single-screen mode.
        /// </summary>
        private Thickness _titleMargin;
        private MediaAdvertising _firstMediaAd;
        private MediaAdvertising _secondMediaAd;
        private Image _firstAd;
        private Image _secondAd;
        /// <summary>
        /// Gate for both click handlers: while false, clicks on either ad slot do nothing. Nothing
        /// in this class sets it, so a caller must set it to true to make the ads clickable.
        /// </summary>
        private bool _secondDisplay;

        /// <summary>
        /// 标题底部margin
        /// </summary>
        public Thickness TitleMargin
        {
            get => _titleMargin;
            set
            {
                _titleMargin = value;
                NotifyOfPropertyChange(() => TitleMargin);
            }
        }
        
        /// <summary>
        /// 广告,上
        /// </summary>
        public MediaAdvertising FirstMediaAd
        {
            get => _firstMediaAd;
            set
            {
                _firstMediaAd = value;
                NotifyOfPropertyChange(() => FirstMediaAd);
            }
        }
        
        /// <summary>
        /// 广告,下
        /// </summary>
        public MediaAdvertising SecondMediaAd
        {
            get => _secondMediaAd;
            set
            {
                _secondMediaAd = value;
                NotifyOfPropertyChange(() => SecondMediaAd);
            }
        }
        
        /// <summary>
        /// 广告展示,上
        /// </summary>
        public Image FirstAd
        {
            get => _firstAd;
            set
            {
                _firstAd = value;
                NotifyOfPropertyChange(() => FirstAd);
            }
        }
        
        /// <summary>
        /// 广告展示,下
        /// </summary>
        public Image SecondAd
        {
            get => _secondAd;
            set
            {
                _secondAd = value;
                NotifyOfPropertyChange(() => SecondAd);
            }
        }
        
        public bool SecondDisplay
        {
            get => _secondDisplay;
            set
            {
                _secondDisplay = value;
                NotifyOfPropertyChange(() => SecondDisplay);
            }
        }
        
        public CommercialViewModel()
        {
        }

        /// <summary>
        /// Runs after the view is loaded, so the new margin reaches a title element that already
        /// exists. When Function._singleScreen is false, the margin keeps its default, a zero
        /// Thickness.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (Function._singleScreen)
                TitleMargin = new Thickness(0, 0, 0, 200);
        }

        /// <summary>
        /// 第一个广告点击,上
        /// </summary>
        /// <param name="args"></param>
        public void FirstMediaAdClick(MouseEventArgs args)
        {
            // Both slots call the same XamlGlobal.Commercial here, so the upper and lower ads open
            // the same view.
            if (SecondDisplay)
            {
                XamlGlobal.Commercial();
            }
        }

        /// <summary>
        /// 第二个广告点击!打开页面
        /// </summary>
        /// <param name="args"></param>
        public void SecondMediaAdClick(MouseEventArgs args)
        {
            if (SecondDisplay)
            {
                XamlGlobal.Commercial();
            }
        }

        private async void HitAdvertising(MediaAdvertising mediaAd)
        {
            WebResult<Activity> result =
                await AdHelper.HitScreenAdvertising(GlobalInfo.UserToken, mediaAd.Id);

            if (result.Code == 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (Equals(mediaAd, SecondMediaAd))
                        XamlGlobal.HomepageActivity(result.Data.AdLinkUrl);
                    else XamlGlobal.Commercial();
                });
            }
        }
    }
}
