/*
 * Fills the view model's list caches and pages through its list. InitListDataAsync empties both
 * caches, then loads local resources into MyAddDataCacheDic only for the MyOftenUse and MyAdd list
 * types. AddListDataAsync advances the filter's page index and reloads the list with that filter.
 */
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
        public async Task InitListDataAsync()
        {
            try
            {
                // Both caches are emptied first, so switching list type never keeps entries left
                // over from the previous type.
                this.MyAddDataCacheDic.Clear();
                this.MyDownDataCacheDic.Clear();
                var loadMyAdd = false;
                // MyOftenUse and MyAdd fill the local cache; MyCollect and MyDown use the
                // download cache (see below), and any other type loads nothing.
                switch (GetListType())
                {
                    case ListType.MyOftenUse:
                        loadMyAdd = true;
                        break;
                    case ListType.MyAdd:
                        loadMyAdd = true;
                        break;
                    case ListType.MyCollect:
                    case ListType.MyDown:
                        break;
                }

                if (loadMyAdd)
                {
                    #region 从数据库中加载数据

                    // Loads the local resources filtered by this view model's DataType.
                    var LocalList = await MyAddDbUtil.GetAllLocalRes(false, DataType);
                    var LocalDataDic = new Dictionary<string, ThingInfo>();
                    foreach (var item in LocalList)
                    {
                        // The indexer is used rather than Add, so a duplicate ResDetailInfo.Id
                        // keeps the last item instead of throwing.
                        LocalDataDic[item.ResDetailInfo.Id] = item;
                    }
                    CoreUtil.AddRange(this.MyAddDataCacheDic, LocalDataDic);

                    #endregion
                }

                // MyDown/MyCollect: no list of downloaded copies is kept in this product, so
                // MyDownDataCacheDic stays empty (as in the old list's LoadDictionariesAsync).
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so callers never see an exception, and the
                // caches may be left empty.
                GlobalInfo.Log.Error(e);
            }
        }

        public async Task AddListDataAsync()
        {
            // With no filter there is no page to advance, so nothing loads.
            if (this.ListFilterInfo == null)
            {
                return;
            }
            // Once the filter reports the end of the data, further calls do nothing.
            if (this.ListFilterInfo.IsDataEnd)
            {
                return;
            }
            LocalManagement.Models.Api.ListParamInfo param = this.ListFilterInfo;
            int cPageIndex = param.PageIndex;
            // Moves to the next page before loading, e.g. PageIndex 2 becomes 3.
            param.PageIndex = cPageIndex + 1;
            await LoadListAsync(this.ListFilterInfo);
        }
    }
}
