/*
 * Updates a page of resource items after loading. One batch request finds which resources report
 * online status 0, and online items are flagged from that set. Offline items get a cover flag and
 * an add date. When their local resource id is in the given dictionary, they also get refreshed
 * info and panorama handling under a shared task token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Messages;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Views;
using LocalManagement.Views.MyAdd;
using Newtonsoft.Json;
using Constants = LocalManagement.Utils.Constants;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// Runs as async void, so callers cannot await it. Any exception, including a failed
        /// request, is caught and logged, and it ends the refresh for the remaining items.
        /// </summary>
        private async void RefreshOnlineResourceState(List<ThingInfo> thingInfos, Dictionary<string, ThingInfo> localResDic, bool isFirstPage)
        {
            try
            {
                // A first page starts a new token, while later pages reuse the stored one so their
                // panorama work joins the same task.
                var taskToken = isFirstPage ? Guid.NewGuid().ToString() : PanoramaUtil.PanoramaTaskToken;
                PanoramaUtil.PanoramaTaskToken = taskToken;
                var resIds = new List<int>();
                //查询线上资源状态
                var scenes = string.Join(",", thingInfos.Where(it => !it.IsAddImgType && it.ResApiInfo!=null).Select(it => it.ResApiInfo.res_scene));
                if (!string.IsNullOrEmpty(scenes))
                {
                    var onlineResInfos = await AppConfigs.MXApi
                            .PostAsync<WebResult<List<ResExInfoDto>>>(MXColud.Api.Tool.QueryResOnlineStatus,
                                new { res_scene = scenes }, true);

                    if (onlineResInfos.IsOk)
                    {
                        // Only entries whose res_status is 0 contribute ids to the set checked
                        // below.
                        resIds.AddRange(onlineResInfos.data.Where(it => it.res_status == 0).Select(it => it.ll_id));
                    }
                }

                foreach (var it in thingInfos)
                {
                    var resApiInfo = it.ResApiInfo;
                    if (it.IsOnline)
                    {
                        if (resIds.Contains(resApiInfo.ll_id))
                        {
                            it.IsLikeOnlineRes = true;
                        }
                        continue;
                    }

                    if (resApiInfo == null)
                    {
                        continue;
                    }

                    it.IsShowDefaultCover = await GlobalCache.PictureIsDefaultCover(resApiInfo.res_img_flow);
                    // The local add time is shown at minute precision, for example 2000-01-02
                    // 03:04.
                    it.ResAddDate = resApiInfo.local_add_time.ConvertToDateTime().ToString("yyyy-MM-dd HH:mm");

                    if (string.IsNullOrEmpty(resApiInfo.local_res_id))
                    {
                        continue;
                    }

                    if (localResDic.ContainsKey(resApiInfo.local_res_id))
                    {
                        it.RefreshMaxInfo();
                        //处理全景相关逻辑
                        PanoramaUtil.HandlePanorama(it, taskToken);
                    }
                }
            }
            catch (Exception ex)
            {
                XLogSys.Print.Error(ex);
            }
        }
    }
}
