/*
 * Loads a text announcement from the general API once the view has loaded, and acts on a click
 * according to the announcement's LinkType. OnViewLoaded starts LoadAnnouncement without awaiting
 * it, so Announcement stays null until that request returns. AdsClick branches on LinkType. 0
 * opens the link through the shell. 1 looks up an activity and opens its URL in the built-in
 * browser after login checks. 2 only closes. 3 shows the options screen. CloseAnnouncement clears
 * Display and asks the conductor to close this screen.
 */
using Caliburn.Micro;
using KuWebHelper;
using PelneZa;
using PelneZa.Implements.Api.GeneralApi;
using PelneZa.Utils;
using System;
using System.Diagnostics;
using System.Windows;

namespace SyviLix.ViewModels
{
    public class AnnouncementViewModel : Screen
    {
        public Advertising Announcement
        {
            get;
            set;
        } = null;
        public bool Display
        {
            get;
            set;
        } = true;

        public bool HasClose
        {
            get;
            set;
        } = true;
        public bool HasAnnounce
        {
            get;
            set;
        } = true;

        public AnnouncementViewModel()
        {
          
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // LoadAnnouncement is async void, so this returns before the request finishes and the
            // view first loads with no announcement.
            LoadAnnouncement();
        }
        /// <summary>
        /// Any failed, unsuccessful or empty result leaves Announcement null and swallows the exception,
        /// so start-up never breaks.
        /// </summary>
        private async void LoadAnnouncement()
        {
            try
            {
                WebResult<Advertising> Advertising = await LykApi.GetGeneralApi().TopTextAd();
                if (Advertising != null && Advertising.IsOk && Advertising.Data != null)
                {
                    Announcement = Advertising.Data;
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        public async void AdsClick()
        {
            // LinkType 2 closes at once without opening anything.
            if (Announcement.LinkType == 2)
            {
                CloseAnnouncement();
                return;
            }
            // These checks are separate ifs, so at most one branch runs for a given LinkType; any
            // value outside 0 to 3 falls straight through to the close at the end.
            if (Announcement.LinkType == 0)
            {
                Process.Start(new ProcessStartInfo(Announcement.Link) { UseShellExecute = true });
            }
            if (Announcement.LinkType == 1)
            {
                WebResult<Activity> Website = await LykApi.GetGeneralApi().ActivityAd(Announcement.ActivityId);
                // An unsuccessful activity lookup is treated as not signed in.
                if(!Website.IsOk)
                {
                    MessageBox.Show("出于安全考虑，当前用户必须登录以后才可以使用内置浏览器访问。\n" +
                    "1:请先登录账号"
                   );
                    return;
                }
                // This check runs even after the activity lookup succeeded, so a missing local
                // user still stops here with a prompt to sign in again.
                if (GlobalInfo.UserInfo == null)
                {
                    MessageBox.Show("当前用户信息过期，请重新登录账号");
                    return;
                }
                // Sign-in check; false blocks the built-in browser.
                bool One = await GlobalInfo.Tip.EnsureLogin();
                if (One==false)
                {
                    MessageBox.Show("账号状态异常，禁止登录内置浏览器，请及时联系官方处理。");
                    return;
                }
                // The browser service is resolved from the container on each click, and the
                // activity's WebUrl is opened with sign-in.
                IoC.Get<IBrowserService>().OpenWithSignin(Website.Data.WebUrl);
            }
            if (Announcement.LinkType == 3)
            {
                await IoC.Get<ShellViewModel>().ShowOptions();
            }
            // Types 0 and 3, and type 1 when every check passes, end here; the early returns in
            // type 1 leave the announcement open.
            CloseAnnouncement();
            return;
        }

        public void CloseAnnouncement()
        {
            Display = false;
            // The close is not awaited; Display is set to false before it is requested.
            TryCloseAsync();
        }
    }
}
