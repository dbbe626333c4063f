/*
 * Menu actions for resource items. Most actions keep only the online items, turn them through
 * SelectResDtos into one resource or a list, and pass that to a shared command on
 * CommonStaticProperty.Instance. Because each command is invoked with ?., an unset command does
 * nothing. Opening the web page and refreshing URLs skip the online filter, and setting stars is
 * passed to SetStarAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// The online resources among the items: the one ResDto itself when there is exactly one,
        /// otherwise a list of them (as the old menu's BuildResDtos).
        /// </summary>
        private static object SelectResDtos(params ThingInfo[] thingInfos)
        {
            List<ResDto> resList = thingInfos.Where(p => p.IsOnline).Select(p => p.GetOnlineResDto()).ToList();
            // A single online item yields its ResDto itself, and zero or several yield a
            // List<ResDto>. For example, three online items out of five give a list of three.
            return resList.Count == 1 ? resList.First() as object : resList;
        }

        #region 详情页菜单
        public static void DoDownloadRes(params ThingInfo[] thingInfos)
        {
            // If no item is online, the method returns silently, whereas DoShareRes shows a tip in
            // that case.
            if (!thingInfos.Any(v => v.IsOnline))
                return;
            CommonStaticProperty.Instance.ShowDownloadDialog(SelectResDtos(thingInfos));
        }

        public static void DoLikeRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(v => v.IsOnline))
                return;
            CommonStaticProperty.Instance.LoveResCommand?.Execute(SelectResDtos(thingInfos));
        }

        public static void DoCompareRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(v => v.IsOnline))
                return;
            CommonStaticProperty.Instance.CompareResCommand?.Execute(SelectResDtos(thingInfos));
        }

        public static void DoCollectRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(v => v.IsOnline))
                return;
            // Unlike the other commands, the collect command is marshalled onto the UI thread
            // through Caliburn.Micro's Execute.OnUIThread.
            Execute.OnUIThread(() => CommonStaticProperty.Instance.CollectResCommand?.Execute(SelectResDtos(thingInfos)));
        }

        public static void DoGoToWebRes(params ThingInfo[] thingInfos)
        {
            // Only the first item's web_res_url is opened, whether or not that item is online.
            GlobalCache.OpenBrowserUrl(thingInfos.First().ResApiInfo.web_res_url, OpenBrowserType.OpenWithSignin);
        }

        public static void DoShareRes(params ThingInfo[] thingInfos)
        {
            var list = thingInfos.Where(p => p.IsOnline).ToList();
            if (!list.Any())
            {
                GlobalInfo.Tip.ShowCenterTip("没有得到资源列表");
                return;
            }
            // Sharing uses only the first online item: its page link is copied (005's copy-info
            // command).
            CommonStaticProperty.Instance.CopyInfoCmd?.Execute(list.First().GetOnlineResDto());
        }
        #endregion

        /// <summary>
        /// 打开至资源网站进行下载
        /// </summary>
        /// <param name="thingInfos"></param>
        public void DoToWebsiteDownload(params ThingInfo[] thingInfos)
        {
            List<ThingInfo> list = thingInfos.Where(v => v.IsOnline).ToList();
            if (!list.Any()) return;
            CommonStaticProperty.Instance.ToWebsiteDownloadCmd?.Execute(SelectResDtos(list.ToArray()));
        }

        public void RefreshResUrl(params ThingInfo[] thingInfos)
        {
            // The menu is hidden before the URLs are rewritten.
            HideMenu(true);
            DoRefreshResUrl(thingInfos);
        }

        public void DoRefreshResUrl(params ThingInfo[] thingInfos)
        {
            var resArr = thingInfos;
            for (var i = 0; i < resArr.Length; i++)
            {
                var item = resArr[i];
                string url = item.ResApiInfo.res_img_flow;
                // A query parameter is appended, using & if the URL already has a query and ? if
                // not. For example, "a.png" becomes "a.png?_rm_=42" and "a.png?x=1" becomes
                // "a.png?x=1&_rm_=42". The value is 1 to 9999, and each refresh appends another
                // parameter.
                var newUrl = url + (url.Contains("?") ? "&" : "?") + "_rm_=" + new Random().Next(1, 10000);
                item.ResApiInfo.res_img_flow = newUrl;
            }
        }
        #region 设置置顶与星级
        public static async Task<bool> DoSetStar(ThingInfo thingInfo, int stars)
        {
            // The star menu's SetStarAsync saves the rating through the API (and the local row).
            return await SetStarAsync(thingInfo, stars);
        }
        #endregion
    }
}
