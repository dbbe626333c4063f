/*
 * Shows a media advertisement and routes clicks on it. Loaded fetches the current banner into the
 * ad field. MediaAdClick needs that field: it confirms the banner through a detail request, then
 * loads the linked activity. It then either opens the activity's web page with sign-in, or
 * switches the menu to the home page and hides the view by clearing Display. A successful open
 * clears ad and cancels the shared advertising token source, so a later click goes straight to the
 * home page.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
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
            // On a failed request ad is left unchanged, so it stays null until a load succeeds.
            var result = await GlobalInfo.Web.GetAsync<WebResult<MediaAdvertising>>("app/banner/current", null);

            if (result.IsOk)
            {
                ad = result.Data;
            }
        }

        public async void MediaAdClick(MouseEventArgs args)
        {
            if (ad is null)
            {
                GlobalInfo.Service.Invoke("【MENU】SCREEN", AppType.HomePage);
                Display = false;
                return;
            }

            // The null-conditional check plus == true makes a null response count as a failure,
            // the same as IsOk being false.
            var ret = (await GlobalInfo.Web.GetAsync<WebResult>($"app/banner/{ad.Banner.Id}?detail", null))?.IsOk == true;
            if (ret)
            {
                var webres = await GlobalInfo.Web.GetAsync<WebResult<Activity>>($"app/activities/{ad.ActivityId}", null);
                if (webres.IsOk)
                {
                    // Activity-type ads react only when the right button is released, and a
                    // pressed right button does nothing here. Other ad types treat a pressed right
                    // button as a request to go home.
                    if (ad.MediaAdvertisingType == MediaAdvertisingType.活动)
                    {
                        if (args.RightButton == System.Windows.Input.MouseButtonState.Released)
                        {
                            IoC.Get<IBrowserService>().OpenWithSignin(webres.Data.WebUrl);
                            ad = null;
                            GlobalComponents.MediaAdvertisingTokenSource.Cancel();
                        }
                    }
                    else
                    {
                        if (args.RightButton == System.Windows.Input.MouseButtonState.Released)
                        {
                            IoC.Get<IBrowserService>().OpenWithSignin(webres.Data.WebUrl);
                            ad = null;
                            GlobalComponents.MediaAdvertisingTokenSource.Cancel();
                        }
                        else if (args.RightButton == MouseButtonState.Pressed)
                        {
                            GlobalInfo.Service.Invoke("【MENU】SCREEN", AppType.HomePage);
                            Display = false;
                        }
                    }
                }
                else
                {
                    GlobalInfo.Service.Invoke("【MENU】SCREEN", AppType.HomePage);
                    Display = false;
                }
            }
            else
            {
                GlobalInfo.Service.Invoke("【MENU】SCREEN", AppType.HomePage);
                Display = false;
            }

            // Reached on every path except the early return for a missing ad.
            GlobalInfo.Log.Debug("广告点击");
        }
    }
}
