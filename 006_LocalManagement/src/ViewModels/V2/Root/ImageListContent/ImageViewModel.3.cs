#region using

using PelneZa;
using PelneZa.Models.DataBase;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    /// <summary>
    /// 图片内容模块窗体显示数据模型
    /// </summary>
    public partial class ImageViewModel :
        LocalManagement.ViewModels.V2.Root.ImageListContent.List.OnlineResFunction
    {
        /// <summary>
        /// 初始化列表数据
        /// </summary>
        public override async Task InitListDataAsync()
        {
            try
            {
                PelneZa.CoreUtil.InvokeOnUiThread(CallbackHolder.Shared.ClearImageCaches, true);
                // Both caches are emptied whatever the list type, so a type that loads only one
                // leaves the other empty.
                this.MyAddDataCacheDic.Clear();
                this.MyDownDataCacheDic.Clear();
                var loadMyAdd = false;
                var loadMyDown = false;
                // MyOftenUse fills both caches, MyCollect shares the MyDown path, and any other
                // type loads nothing.
                switch (GetListType2())
                {
                    case ListType.MyOftenUse:
                        loadMyAdd = true;
                        loadMyDown = true;
                        break;
                    case ListType.MyAdd:
                        loadMyAdd = true;
                        break;
                    case ListType.MyCollect:
                    case ListType.MyDown:
                        loadMyDown = true;
                        break;
                }

                if (loadMyAdd)
                {
                    #region 从数据库中加载数据

                    var LocalList = await MyAddDbUtil.GetAllLocalRes(false, DataType);
                    var LocalDataDic = new Dictionary<string, ThingInfo>();
                    foreach (var item in LocalList)
                    {
                        // Keyed by Id, so for a duplicate Id the last item wins.
                        LocalDataDic[item.ResDetailInfo.Id] = item;
                    }
                    CoreUtil.AddRange(this.MyAddDataCacheDic, LocalDataDic);

                    #endregion
                }

                if (loadMyDown)
                {
                    #region 从数据库中加载数据

                    var downloadCache = new DownloadCacheHolder();
                    downloadCache.ResInfoMap = new Dictionary<string, string>();
                    CoreUtil.ForEachEx(DownloadResUtil.GetDownloadResList(SingletonHolder19.Slot1), downloadCache.FillResInfo);
                    // Database entries are merged only when SingletonHolder19.Slot1 is true,
                    // SingletonHolder19.Slot2 is false and SingletonHolder30.Slot1 is set.
                    if (SingletonHolder19.Slot1 && !SingletonHolder19.Slot2 && SingletonHolder30.Slot1 != null)
                    {
                        var DownList = await PelneZa.CoreUtil.InvokeSqliteDbUtilAsync(new PersonSqlliteDB(), ClickCounter.CreateQuery(SingletonHolder30.Slot1));
                        CoreUtil.ForEachEx(DownList, downloadCache.AddResInfo);
                    }
                    CoreUtil.AddRange(this.MyDownDataCacheDic, downloadCache.ResInfoMap);

                    #endregion
                }
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown, so the caches may stay partly filled.
                Logger.AddExceptionLog(BinderFactory.Current, nameof(InitListDataAsync), e);
            }
        }

        public override async Task AddListDataAsync()
        {
            if (SessionHolder.Slot1 == null)
            {
                return;
            }
            // Stop once the last page is reached.
            if (this.ListFilterInfo.IsDataEnd)
            {
                return;
            }
            LocalManagement.Models.Api.ListParamInfo param = this.ListFilterInfo;
            int cPageIndex = param.PageIndex;
            // Moves to the next page before loading, e.g. page 3 becomes 4.
            param.PageIndex = cPageIndex + 1;
            await LoadListAsync(this.ListFilterInfo);
        }
    }
}
