/*
 * Loads a resource's detail page from the web in stages and fills the view model's state from the
 * results. FreshView clears the images and fetches the detail using a cached id/type query. It
 * then fetches dynamic info and then statistics, sets image-search visibility by resource type,
 * links any matching local resource, and finally runs OldResRefTab on a background task. A failed
 * detail or dynamic request stops the chain at that point, so none of the later stages run.
 */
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
        private DetailQuery _detailQuery;

        /// <summary>
        /// The query of the detail request: the resource and its type, as "id=..&type=..".
        /// </summary>
        private DetailQuery GetDetailQuery()
        {
            // Built once and then cached; the id and type fall back from the online info to the
            // old info and then to 0 and DataType.None, so a page with neither info still yields a
            // query with id 0.
            if (_detailQuery == null)
                _detailQuery = new DetailQuery { ResId = OnlineResDetailInfo?.LLID ?? OldResDetailInfo?.LLID ?? 0, DataType = OnlineResDetailInfo?.ResType ?? OldResDetailInfo?.ResType ?? DataType.None };
            return _detailQuery;
        }

        private class DetailQuery
        {
            public int ResId { get; set; }
            public DataType DataType { get; set; }
            /// <summary>
            /// The type goes into the query as its integer value.
            /// </summary>
            public string Query => $"id={ResId}&type={(int)DataType}";
        }

        private async Task FreshView()
        {
            ImageItems.Clear();

            // The query travels in the URL, and the request body is null.
            var res = await GlobalInfo.Web.PostAsync<WebResult<OnlineResDetailDto>>(ResUrl.DetailUrl + '?' + GetDetailQuery().Query, null, true);
            if (res is null)
            {
                GlobalInfo.Tip.ShowCenterTip("请求失败");
                return;
            }

            if (res.IsOk == false)
            {
                GlobalInfo.Tip.ShowCenterTip($"{res.msg}");
                return;
            }

            OnlineResDetailInfo = res.data;

            CoreUtil.AddRange(ImageItems, res.data.imgs);
            SelImageItem = ImageItems.FirstOrDefault();

            //加载动态数据
            WebResult<DetailDynamicInfo> dres = await GlobalInfo.Web.PostAsync<WebResult<DetailDynamicInfo>>(ResUrl.DetailDynamicInfo,
                new { resId = OnlineResDetailInfo.LLID }, true);
            // A missing or failed dynamic result returns silently, unlike the detail request, and
            // skips statistics, local linking and OldResRefTab.
            if (dres is null)
            {
                return;
            }

            if (dres.IsOk == false)
            {
                return;
            }

            DynamicDetailInfo = dres.data;
            // The current user's own resource is shown as followed; the ids are compared as
            // strings.
            if (GlobalInfo.UserInfo?.userId == OnlineResDetailInfo.AuthorId.ToString())
            {
                DynamicDetailInfo.is_fans = true;
            }

            OnlineResDetailInfo.IsLove = DynamicDetailInfo.is_like;
            OnlineResDetailInfo.LLIDAlias = DynamicDetailInfo.ll_id_alias;

            // Query is read before the cached id and type are overwritten, so it holds the values
            // the detail request used, while later GetDetailQuery calls see the loaded ones.
            OnlineResDetailInfo.Query = GetDetailQuery().Query;
            GetDetailQuery().DataType = OnlineResDetailInfo.ResType;
            GetDetailQuery().ResId = OnlineResDetailInfo.LLID;

            //加载统计数据
            var exRes = await GlobalInfo.Web.PostAsync<WebResult<List<ResExInfoDto>>>(ResUrl.LikeCountUrl,
                new { resId = OnlineResDetailInfo.LLID }, true);
            if (exRes != null && exRes.IsOk)
            {
                // Only the first entry of the statistics list is read.
                OnlineResDetailInfo.DownloadCount = exRes.data[0].down_count;
                OnlineResDetailInfo.LoveCount = exRes.data[0].like_count;
                OnlineResDetailInfo.is_collect = exRes.data[0].is_collect;
            }

            var dataType = OnlineResDetailInfo.ResType;
            if (dataType == DataType.Image || dataType == DataType.Comic || dataType == DataType.Album)
            {
                VisImageSearch = Visibility.Visible;
            }
            else
            {
                VisImageSearch = Visibility.Collapsed;
            }

            //关联本地资源
            var LLResLocalDb = GalnotraBase.GetLLB(false).FirstOrDefault(lr => lr.LLID == OnlineResDetailInfo.LLID);

            // A match in the local database wins; otherwise the path comes from idStrLst, keyed by
            // the id as a string.
            if (LLResLocalDb != null || LleUtil.idStrLst.ContainsKey(OnlineResDetailInfo.LLID.ToString()))
            {
                string localUrl = LLResLocalDb != null
                    ? LLResLocalDb.ResUrl
                    : LleUtil.idStrLst[OnlineResDetailInfo.LLID.ToString()];
                OnlineResDetailInfo.ResType = (DataType)3;
                OnlineResDetailInfo.ResPath = localUrl;
            }

            // OldResRefTab runs on the thread pool and is awaited, so FreshView completes only
            // after it.
            await Task.Run(() => OldResRefTab());
        }
    }
}
