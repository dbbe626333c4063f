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
        /// Returns a single ResDto when exactly one item has ResApiInfo, otherwise the whole list,
        /// which may be empty. Callers pass the result on as a plain object.
        /// </summary>
        private static object SelectResDtos(params ThingInfo[] thingInfos)
        {
            List<ResDto> resList = null;
            var results = thingInfos.Where(p => p.ResApiInfo != null)
                .Select(p => p.ResApiInfo.ToResDto()).ToList();
            resList = results;
            return resList.Count == 1 ? resList.First() as object : resList;
        }

        #region 详情页菜单
        public static void DoDownloadRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(v => v.ResApiInfo != null))
                return;
            // One video item in the selection cancels the download for every item.
            if (thingInfos.Any(v => v.IsVideoType))
            {
                CommonUI.ShowError("获取该资源下载信息时出现错误!");
                return;
            }

            CommonStaticProperty.Instance.CommonTaskDownloadResInfo(SelectResDtos(thingInfos), mnCommonDownload.CmdParameterDto.EnumInstallX.Default);
        }

        public static void DoLikeRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(v => v.ResApiInfo != null))
                return;
            CommonStaticProperty.Instance.OpenResListUrl(SelectResDtos(thingInfos), ThingInfo.RoutePath_Like);
        }

        public static void DoCompareRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(v => v.ResApiInfo != null))
                return;
            CommonStaticProperty.Instance.OpenResListUrl(SelectResDtos(thingInfos), ThingInfo.RoutePath_Compare);
        }

        public static async void DoCollectRes(params ThingInfo[] thingInfos)
        {
            // Unlike download, like and compare, which need any item to have ResApiInfo,
            // collecting needs all of them to have it. The error is not shown while IsLoading is
            // set.
            if (thingInfos.Any(v => v.ResApiInfo == null))
            {
                if (!IsLoading)
                    CommonUI.ShowError("获取该资源下载信息时出现错误!");
                return;
            }
            Execute.OnUIThread(() => CommonStaticProperty.Instance.OpenResListUrl(SelectResDtos(thingInfos), CommonUI.RoutePath_ResFavoritesTaskPage));
        }

        public static void DoGoToWebRes(params ThingInfo[] thingInfos)
        {
            // Only the first item is opened, so thingInfos must be non-empty and its first item
            // must have ResApiInfo.
            GlobalCache.OpenBrowserUrl(thingInfos.First().ResApiInfo.ThingUrl, OpenBrowserType.OpenWithSignin);
        }

        public static void DoShareRes(params ThingInfo[] thingInfos)
        {
            var list = thingInfos.Where(p => p.ResApiInfo != null).ToList();
            if (!list.Any())
            {
                CommonUI.ShowMessage("没有得到资源列表");
                return;
            }
            // Sharing uses only the first item that has ResApiInfo, and any others are ignored.
            var resInfo = list.First().ResApiInfo;
            Execute.OnUIThread(async () =>
             await CommonStaticProperty.Instance.DoSeedFileTask(resInfo.res_name, resInfo.res_size, resInfo.res_code, resInfo.labels, SeedFileType.Res, "", mnCommonDownload.CmdParameterDto.EnumInstallX.DocOnly));
        }
        #endregion

        /// <summary>
        /// 打开至资源网站进行下载
        /// </summary>
        /// <param name="thingInfos"></param>
        public void DoToWebsiteDownload(params ThingInfo[] thingInfos)
        {
            List<ThingInfo> list = thingInfos.Where(v => v.ResApiInfo != null).ToList();
            if (!list.Any()) return;
            CommonStaticProperty.Instance.OpenResListUrl(SelectResDtos(list.ToArray()));
        }

        public void RefreshResUrl(params ThingInfo[] thingInfos)
        {
            // Hides the menu before the links are rewritten.
            HideMenu(true);
            DoRefreshResUrl(thingInfos);
        }

        public void DoRefreshResUrl(params ThingInfo[] thingInfos)
        {
            var resArr = thingInfos;
            // Every item must have ResApiInfo with a non-null res_img_flow, because nothing is
            // filtered here.
            for (var i = 0; i < resArr.Length; i++)
            {
                var item = resArr[i];
                string url = item.ResApiInfo.res_img_flow;
                // Adds a random query parameter so the image link changes and gets fetched again.
                // The separator depends on an existing query: "a.png" becomes "a.png?_rm_=42", and
                // "a.png?x=1" becomes "a.png?x=1&_rm_=42".
                var newUrl = url + (url.Contains("?") ? "&" : "?") + "_rm_=" + new Random().Next(1, 10000);
                item.ResApiInfo.res_img_flow = newUrl;
            }
        }
        #region 设置置顶与星级
        public static async Task<bool> DoSetStar(ThingInfo thingInfo, int stars)
        {
            return await Task.Run(() =>
            {
                var state = false;
                if (thingInfo == null) return state;
                //若没有RID，则随便匹配一个有相同名称的资源即作为带有星星的
                var result = 0;
                if (thingInfo.ResApiInfo.rid == "0")
                {
                    // Removes the existing entry before saving, so each name keeps at most one
                    // cached entry.
                    var find = CommonStaticProperty.Instance.DoQuery<LocalResCacheEntity>("res_top_list", "res_name = @res_name", new { res_name = thingInfo.ResApiInfo.res_name });
                    CommonStaticProperty.Instance.DoRemove("res_top_list", find);
                    result = CommonStaticProperty.Instance.DoSave("res_top_list", thingInfo.ResApiInfo.ToResDto());
                    if (result > 0)
                        state = true;
                    return state;
                }
                else
                {
                    // The same remove-then-save order keeps one entry per rid. The method returns
                    // true only when DoSave reports more than zero.
                    var find = CommonStaticProperty.Instance.DoQuery<LocalResCacheEntity>("res_top_list", "rid = @rid", new { rid = thingInfo.ResApiInfo.rid });
                    CommonStaticProperty.Instance.DoRemove("res_top_list", find);
                    result = CommonStaticProperty.Instance.DoSave("res_top_list", thingInfo.ResApiInfo.ToResDto());
                    if (result > 0)
                        state = true;
                    return state;
                }
            });

        }
        #endregion
    }
}
