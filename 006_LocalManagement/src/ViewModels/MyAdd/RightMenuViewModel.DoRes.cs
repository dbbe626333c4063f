/*
 * Right-menu actions on selected resource items. Most of them keep only the ResDto entries of the
 * selection, package them with BuildResDtos, and hand the result to the shared
 * CommonStaticProperty.Instance, which runs the download, like, compare, collect or
 * website-download step. The other actions open the resource's page in the browser, build share
 * text for the clipboard dialog, rebuild cover image URLs, or pass pinning and star ratings to the
 * set-top and set-star view models.
 */
using Caliburn.Micro;
using DownloadManagement.ViewModels;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.ComicData;
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MsgBox = LocalManagement.MsgBoxEx;
using LocalManagement.Services;
using Application = System.Windows.Application;
using DownloadManagement.Views;
using DownloadManagement.Views.DownloadWins;
using Microsoft.Win32;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Returns a single ResDto when exactly one item qualifies, otherwise a List&lt;ResDto&gt;
        /// (empty when none do), so receivers must accept either shape; for example, two ResDto and
        /// one other ThingInfo yield a two-element list.
        /// </summary>
        static Object BuildResDtos(params ThingInfo[] thingInfos)
        {
            List<ResDto> resDtos = thingInfos.Where(o => o is ResDto).Select(a => a as ResDto).ToList();
            if (resDtos.Count == 1)
                return resDtos.First();
            return resDtos;
        }

        /// <summary>
        /// 下载资源
        /// </summary>
        /// <param name="thingInfos"></param>
        public static void DoDownloadRes(params ThingInfo[] thingInfos)
        {
            // Nothing happens when the selection holds no resources.
            if (!thingInfos.Any(o => o is ResDto)) return;
            // One item with CanDownload false cancels the whole batch, so no partial download
            // starts.
            if (thingInfos.Any(o => o is ResDto resDto && !resDto.CanDownload))
            {
                MsgBox.OpenAsyncEmpty("部分资源暂不支持下载");
                return;
            }
            CommonStaticProperty.Instance.DoDownload(BuildResDtos(thingInfos));
        }


        /// <summary>
        /// 喜欢的资源
        /// </summary>
        /// <param name="thingInfos"></param>
        public static void DoLikeRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o is ResDto)) return;
            CommonStaticProperty.Instance.DoLike(BuildResDtos(thingInfos));
        }
        /// <summary>
        /// 对比资源
        /// </summary>
        /// <param name="thingInfos"></param>
        public static void DoCompareRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o is ResDto)) return;
            CommonStaticProperty.Instance.DoCompare(BuildResDtos(thingInfos));
        }

        /// <summary>
        /// 收藏资源
        /// </summary>
        /// <param name="thingInfos"></param>
        public static void DoCollectRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o is ResDto)) return;
            CommonStaticProperty.Instance.DoCollect(BuildResDtos(thingInfos));
        }
        /// <summary>
        /// 跳转到浏览器
        /// </summary>
        /// <param name="thingInfos"></param>
        public static void DoGoToWebRes(params ThingInfo[] thingInfos)
        {
            // Only a single selected item is opened; a multi-selection returns silently.
            if (thingInfos.Count() > 1) return;
            string androidUrl = thingInfos.First().ResApiInfo.androidUrl;
            IoC.Get<IBrowserService>().OpenAsync(androidUrl);
        }

        /// <summary>
        /// 分享资源
        /// </summary>
        /// <param name="thingInfos"></param>
        public static void DoShareRes(params ThingInfo[] thingInfos)
        {
            var resInfos = thingInfos.Where(o => o is ResDto).ToList();
            // With several resources selected, a notice is shown and the first resource is still
            // shared.
            if (resInfos.Count > 1)
                MsgBox.OpenAsyncEmpty("只能分享一个资源");
            if (!resInfos.Any()) return;
            ResApiInfo resApiInfo = resInfos.First().ResApiInfo;
            // Share text is the name, the tags and type, and the android link, each on its own
            // line.
            string shareContent = $"{resApiInfo.Name}\n资源标签：{resApiInfo.TagStr},{resApiInfo.Type}\n资源链接:{resApiInfo.androidUrl}\n获取资源请关注微信公众号：示例资源站";
            MsgBox.OpenAsyncEmpty("分享出去的文本请发给你的朋友们吧", "复制到剪贴板", null, MsgBox.OpenCopy, shareContent);
        }

        /// <summary>
        /// 通过指定网站下载
        /// </summary>
        /// <param name="thingInfos"></param>
        public void DoToWebsiteDownload(params ThingInfo[] thingInfos)
        {
            // Comic works are dropped first, and BuildResDtos then keeps only ResDto, so the call
            // can receive an empty list.
            var thingInfosValues = thingInfos.Where(o => o is not ComicWorkInfo).ToList();
            if (thingInfosValues.Any())
            {
                CommonStaticProperty.Instance.DoWebsiteDownload(BuildResDtos(thingInfosValues.ToArray()));
            }
        }

        public void RefreshResUrl(params ThingInfo[] thingInfos)
        {
            ThingInfo[] thingInfo = thingInfos;
            // The menu is hidden before the loop, so it closes even when every item is skipped.
            HideMenu();
            for (int i = 0; i < thingInfo.Length; i++)
            {
                ThingInfo item = thingInfo[i];
                var url = item.ResApiInfo.imgUrl;
                string? resId = null;
                // The identifier is the part of the image URL before any query string, and items
                // whose URL is null or yields an empty identifier are left unchanged.
                if (url != null)
                    resId = url.Split('?').FirstOrDefault();
                if (string.IsNullOrEmpty(resId))
                    continue;
                item.CoverImageUrl = string.Format("RalriLia_id", resId, new Random().Next(1, 10000));
            }
        }

        public static async Task<bool> DoSetTopRes(ThingInfo thingInfo)
        {
            return await LocalResourcesSetTopViewModel.SetTopRes(thingInfo);
        }
        /// <summary>
        /// Async void, so callers cannot await the save or observe its failures.
        /// </summary>
        public static async void DoCancelSetTopRes(ThingInfo thingInfo)
        {
            // The flag is cleared in memory before UpdateThingInfo persists the item.
            thingInfo.IsSetTop = false;
            await CommonStaticProperty.Instance.UpdateThingInfo(thingInfo);
        }

        /// <summary>
        /// Delegates to LocalResourcesSetStarViewModel.SetTopRes with the chosen star count and
        /// returns its boolean result.
        /// </summary>
        public static async Task<bool> DoSetStar(ThingInfo thingInfo, int stars)
        {
            return await LocalResourcesSetStarViewModel.SetTopRes(thingInfo, stars);
        }
    }
}
