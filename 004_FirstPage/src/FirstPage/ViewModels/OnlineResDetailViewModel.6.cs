using RalriLia.Shared.Render;
using Caliburn.Micro;
using FirstPage.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.MemoryMappedFiles;
using System.Threading.Tasks;
using System.Windows;
using PelneZa;
using PelneZa.Models;
using System.Linq;
using PelneZa.Models.DataBase;
using DownloadManagement;
using RalriLia.Shared;

namespace FirstPage.ViewModels
{
    public partial class OnlineResDetailViewModel : Screen
    {
        /// <summary>
        /// Reloads the detail page. Each request must succeed before the next runs; if a later one
        /// fails, the fields set by the earlier steps stay on screen.
        /// </summary>
        private async Task FreshView()
        {
            // Cleared before the request so a failed load never shows the previous resource's
            // images.
            ImageItems.Clear();

            var res = await HttpClients.PostAsync<WebResult<OnlineResDetailDto>>(ResUrl.DetailUrl + '?' + GetDetailQuery().Query, null, true);
            if (res is null)
            {
                Utils.GlobalMessage("请求失败");
                return;
            }

            if (res.IsOk == false)
            {
                Utils.GlobalMessage($"{res.msg}");
                return;
            }

            OnlineResDetailInfo = res.data;

            CoreUtil.AddRange(ImageItems, res.data.images);
            SelImageItem = ImageItems.FirstOrDefault();

            //加载动态数据
            WebResult<DetailDynamicInfo> dres = await HttpClients.PostAsync<WebResult<DetailDynamicInfo>>(ResUrl.DetailDynamicInfo,
                new { resId = OnlineResDetailInfo.res_id }, true);
            // A failed dynamic-info request ends the refresh quietly, so like, fan, count, search
            // and local-path updates are all skipped.
            if (dres is null)
            {
                return;
            }

            if (dres.IsOk == false)
            {
                return;
            }

            DynamicDetailInfo = dres.data;
            // A viewer looking at their own resource is always treated as a fan.
            if (GlobalData.UserInfo.user_id == OnlineResDetailInfo.user_id)
            {
                DynamicDetailInfo.is_fans = true;
            }

            OnlineResDetailInfo.is_like = DynamicDetailInfo.is_like;
            OnlineResDetailInfo.ll_id_alias = DynamicDetailInfo.ll_id_alias;

            // Query is read before DataType and ResId are written back, so it holds the query that
            // fetched this page.
            OnlineResDetailInfo.Query = GetDetailQuery().Query;
            GetDetailQuery().DataType = OnlineResDetailInfo.DataType;
            GetDetailQuery().ResId = OnlineResDetailInfo.res_id;

            //加载统计数据
            var exRes = await HttpClients.PostAsync<WebResult<List<ResExInfoDto>>>(ResUrl.LikeCountUrl,
                new { resId = OnlineResDetailInfo.res_id }, true);
            if (exRes != null && exRes.IsOk)
            {
                // Only the first entry is read; the shown code does not check that the list is
                // non-empty.
                OnlineResDetailInfo.down_count = exRes.data[0].down_count;
                OnlineResDetailInfo.likeCount = exRes.data[0].likeCount;
                OnlineResDetailInfo.is_collect = exRes.data[0].is_collect;
            }

            var dataType = OnlineResDetailInfo.DataType;
            if (dataType == DataType.Image || dataType == DataType.Comic || dataType == DataType.Album)
            {
                VisImageSearch = Visibility.Visible;
            }
            else
            {
                VisImageSearch = Visibility.Collapsed;
            }

            //关联本地资源
            var LLResLocalDb = LLResHelp.GetLLResList(false).FirstOrDefault(lr => lr.LLResID == HxzHelp.GetResIdAldById(OnlineResDetailInfo.res_id));

            // The local database match wins over the path table when both have the resource.
            if (LLResLocalDb != null || GlobalData.LocalResPaths.ContainsKey(OnlineResDetailInfo.res_id.ToString()))
            {
                string localUrl = LLResLocalDb != null
                    ? LLResLocalDb.ResUrl
                    : GlobalData.LocalResPaths[OnlineResDetailInfo.res_id.ToString()];
                OnlineResDetailInfo.ResType = 3;
                OnlineResDetailInfo.LocalUrl = localUrl;
            }

            // Runs on a worker thread after all awaits, so the UI thread is not held while the
            // follow-up step runs.
            await Task.Run(() => RefreshRelatedInfo());
        }
    }
}
