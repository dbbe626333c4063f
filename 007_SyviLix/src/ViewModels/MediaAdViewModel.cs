using Caliburn.Micro;
using SyviLix.Services.ContentServer;
using SyviLix.Services.Navigation;
using SyviLix.ViewModels.Pages;
using PelneZa;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyviLix.ViewModels
{
    /// <summary>
    /// 多媒体广告
    /// </summary>
    public class MediaAdViewModel : Screen
    {
        /// <summary>
        /// 广告
        /// </summary>
        MediaAdvertising ad;

        public bool Display { get; set; } = true;

        /// <summary>
        /// 加载中
        /// </summary>
        public Image Content { get; set; } = null;

        public MediaAdViewModel()
        {

        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        public async void Loaded()
        {
            // On failure ad keeps its previous value; while it is null, a click only goes home.
            var result = await GlobalComponents.WebHelper.RequestJsonAsync<WebResult<MediaAdvertising>>(new WebAccessRequest("app/banner/current"));

            if (result.IsSuccessful)
            {
                ad = result.Target;
            }
        }

        public async void MediaAdClick(MouseEventArgs args)
        {
            // With no ad loaded, go home and hide the banner; this return skips the click log
            // below.
            if (ad is null)
            {
                GlobalComponents.PageNavigation.Jump(Caches.Globals.GlobalConfig.IndexSwitchView.Home);
                Display = false;
                return;
            }

            // The banner detail request must succeed before the activity is fetched; any failed
            // step goes home and hides the banner.
            var ret = await GlobalComponents.WebHelper.GetAsync(new WebAccessRequest($"app/banner/{ad.Banner.Id}?detail"));
            if (ret)
            {
                var webres = await GlobalComponents.WebHelper.RequestJsonAsync<WebResult<Activity>>(new WebAccessRequest($"app/activities/{ad.ActivityId}"));
                if (webres.IsSuccessful)
                {
                    // For activity ads only a released right button navigates, and a pressed one
                    // does nothing; other ad types go home on a pressed right button.
                    if (ad.MediaAdvertisingType == SyviLix.Enums.MediaAdvertisingType.活动)
                    {
                        if (args.RightButton == System.Windows.Input.MouseButtonState.Released)
                        {
                            GlobalComponents.PageNavigation.Jump(Caches.Globals.GlobalConfig.IndexSwitchView.Activity, ViewModelParameters.Create(nameof(ActivityDetailViewModel.Activity), webres.Target));
                            // Clearing ad sends any later click down the go-home path; Cancel then
                            // signals the shared MediaAdvertisingTokenSource.
                            ad = null;
                            GlobalComponents.MediaAdvertisingTokenSource.Cancel();
                        }
                    }
                    else
                    {
                        if (args.RightButton == System.Windows.Input.MouseButtonState.Released)
                        {
                            GlobalComponents.PageNavigation.Jump(Caches.Globals.GlobalConfig.IndexSwitchView.Activity, ViewModelParameters.Create(nameof(ActivityDetailViewModel.Activity), webres.Target));
                            ad = null;
                            GlobalComponents.MediaAdvertisingTokenSource.Cancel();
                        }
                        else if (args.RightButton == MouseButtonState.Pressed)
                        {
                            GlobalComponents.PageNavigation.Jump(Caches.Globals.GlobalConfig.IndexSwitchView.Home);
                            Display = false;
                        }
                    }
                }
                else
                {
                    GlobalComponents.PageNavigation.Jump(Caches.Globals.GlobalConfig.IndexSwitchView.Home);
                    Display = false;
                }
            }
            else
            {
                GlobalComponents.PageNavigation.Jump(Caches.Globals.GlobalConfig.IndexSwitchView.Home);
                Display = false;
            }

            // Reached on every path except the null-ad return.
            GlobalComponents.Logger.Debug("广告点击");
        }
    }
}
