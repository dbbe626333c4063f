/*
 * Fetches the ad for the render page and handles deleting render-queue tasks. GetRenderAd posts a
 * request, stores the returned ad in AdInfo, then passes its ad and place ids to SetThreeAd to be
 * recorded. SetRenderQueueWork chooses which of two render view models deletes its task.
 */
using CloudRenderWindows.Model;
using CloudRenderWindows.Views;
using Caliburn.Micro;
using RalriLia.Shared;
using RalriLia.Shared.Model;
using PelneZa;
using PelneZa.Models.Api;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using PelneZa.Business;
using PelneZa.Business.Render;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 主程序视图，切换窗口默认下的视图样式
    /// </summary>
    public partial class MainViewModel : Screen, IApp
    {
        #region 业务执行方法
        /// <summary>
        /// 删除渲染队列中的任务
        /// </summary>
        /// <param name="obj"></param>
        async void SetRenderQueueWork(object obj)
        {
            // An argument whose text is empty goes to Render1VM; any other text goes to
            // Render3xVM.
            if (obj.ToString() == "")
                await Render1VM.DeleteTask();
            else
                await Render3xVM.DeleteTask();
        }

        /// <summary>
        /// 页面广告播放
        /// </summary>
        /// <returns></returns>
        public async Task GetRenderAd()
        {
            // The request carries "access_token" only when LoginInfo.IsThreeAD is set.
            var postData = new ValueParam<string>(ConfigVariable.LoginInfo.IsThreeAD ? "access_token" : "");

            var postResult = await GlobalInfo.Web.PostAsync<WebResult<RenderAdResult>>(RenderUrl.RenderAd, postData, true);
            // If the result, its data or its status check fails, return early, leaving AdInfo
            // unchanged and recording nothing.
            if (postResult == null || postResult.data == null || !postResult.IsOk) return;
            //拉取到广告
            AdInfo = postResult.data;
            SetThreeAd(AdInfo.ad_id, AdInfo.place_id);
        }

        /// <summary>
        /// 记下这次展示的广告
        /// </summary>
        private void SetThreeAd(int adId, int placeId)
        {
            // The record is tagged with the fixed label "RenderAD" and Type_3x.
            LYKDocToolsHelper.RenderDataUpdateAsync(adId, "RenderAD", placeId, LYKDocToolsHelper.Type_3x);
        }
        #endregion
    }
}
