using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Windows;
using PelneZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    /// <summary>
    /// 筛选图片视图模块
    /// </summary>
    public partial class ImageViewModel : List.OnlineResFunction
    {
        /// <summary>
        /// 加载一页列表数据（LoadFilteredListAsync 调用）；LoadListDataAsync 自行处理异常，故总是成功
        /// </summary>
        private async Task<bool> LoadListCore(ListParamInfo listParam, object waitHandle)
        {
            await LoadListDataAsync(listParam);
            return true;
        }

        /// <summary>
        /// Loads one page into Items; page 1 replaces the list, later pages append. Any exception
        /// is logged and swallowed, and the finally block always clears the loading flag and shows
        /// the empty-list tip.
        /// </summary>
        private async Task LoadListDataAsync(ListParamInfo listParam)
        {
            var totalNumRows = 0;
            var isFirstPage = listParam.PageIndex == 1;
            List<ThingInfo> thingInfos;
            try
            {
                try
                {
                    this.ListSearchType = ListSearchType.NotSearch;
                    if (!string.IsNullOrEmpty(listParam.Keyword))
                        this.ListSearchType = ListSearchType.SearchKeyword;
                    else if (!string.IsNullOrEmpty(listParam.SearchImage))
                        this.ListSearchType = ListSearchType.SearchImage;

                    this.NoDataTipViewModel.HideTip();

                    this.ListFilterInfo = listParam;

                    // An earlier page already marked the end, so nothing more is fetched; the
                    // finally block still runs.
                    if (Config.AppConfig == null || this.ListFilterInfo.IsDataEnd) return;

                    Global.GlobalVal.IsLoadingData = true;

                    if (IsDebug)
                        Global.GlobalVal.WriteDebugInfo(string.Format("Loading page {0}", listParam.PageIndex));

                    var isWaterfallLayout = GetListState().IsWaterfallLayout;
                    var isShowFileName = GetListState().IsShowFileName;
                    SetItemUniformSize(!isWaterfallLayout);

                    // The request is started before the first-page work so the fetch runs while
                    // local data reloads; it is awaited only afterwards.
                    var apiTask = ((IMyAddApi)this.API).GetResListAsync(listParam);

                    if (isFirstPage)
                    {
                        GetRootView().ScrollViewer?.ScrollToTop();
                        // ExecuteTask yields a task wrapping the LoadOriginalData task, so both
                        // levels are awaited to finish the reload itself.
                        await await NasUtil.ExecuteTask<Task>(LoadOriginalData);
                    }

                    var apiResult = await apiTask;

                    List<ResApiInfo> listP = null;
                    if (apiResult.IsSuccess && apiResult.data != null)
                    {
                        listP = apiResult.data.list;
                        totalNumRows = apiResult.data.total_num_rows;
                    }

                    if (listP == null) listP = new List<ResApiInfo>();

                    //下一页数据已经没有了
                    if (totalNumRows <= Items.Count + listP.Count)
                    {
                        listParam.IsDataEnd = true;
                    }

                    if (isFirstPage)
                    {
                        // Cleared only after the fetch returns, so the old page stays visible
                        // while loading.
                        Items.Clear();
                        TextAreaHeight = isShowFileName ? 24 : 0;
                    }

                    thingInfos = new List<ThingInfo>();
                    var isPicture = DataType == DataType.Photo || DataType == DataType.Cutout ||
                                    DataType == DataType.Png;

                    foreach (var resData in listP)
                    {
                        var thingInfo = new ThingInfo();
                        thingInfo.IsShowFileName = isShowFileName;
                        thingInfo.ResApiInfo = resData;
                        thingInfo.IsOnline = resData.is_online == 1;
                        if (listParam.ListType == ListType.MyCollect)
                        {
                            thingInfo.IsCollected = true;
                            thingInfo.CollectId = resData.id;
                        }

                        thingInfo.DataType = DataType;
                        thingInfo.SearchMode = listParam.SearchMode;
                        thingInfo.SourceId = resData.pic_id;
                        thingInfo.DownloadSize = resData.rar_size;
                        thingInfo.FileName = resData.caption;
                        thingInfo.IsFree = resData.free_tag == 1;
                        thingInfo.IsPicture = isPicture;

                        // A zero width or height would give no usable ratio, so AspectRatio is
                        // left unset and the item keeps its uniform size. For example, 300 by 200
                        // gives 1.5.
                        if (isWaterfallLayout && resData.res_img_flow_width > 0 && resData.res_img_flow_height > 0)
                        {
                            thingInfo.AspectRatio = (resData.res_img_flow_width * 1d / resData.res_img_flow_height);
                        }

                        thingInfo.LogoImage = resData.thumb;

                        // Version, download and VIP fields are read only for collected items.
                        if (thingInfo.IsCollected)
                        {
                            thingInfo.ServerResVersion = resData.res_ver;
                            thingInfo.RenderVersion = resData.run_ver;
                            thingInfo.IsOnlineResCannotDown = resData.is_cannot_download == 1;
                            thingInfo.IsVip = resData.vip_level == 3;
                        }

                        InitThingInfo(thingInfo);
                        thingInfos.Add(thingInfo);
                    }

                    if (thingInfos.Any())
                    {
                        CoreUtil.AddRange(Items, thingInfos);
                        // The database write runs off the UI thread but is awaited, so the flag
                        // stays set until caching finishes.
                        await Task.Run(() => HandleCacheListDataToDb(thingInfos, isFirstPage));
                    }

                    if (IsDebug)
                        Global.GlobalVal.WriteDebugInfo(string.Format("Loaded page {0}", listParam.PageIndex));

                    if (isFirstPage)
                    {
                        new DbBackUpUtil().StartHandleBackupDataBaseFile();
                    }

                    var api = new ListParamInfo(listParam.Key,
                            this.DataType)
                        { CollectClassId = listParam.CollectClassId };
                    // The total is stored only for a successful first page under the default
                    // filter, compared through a fresh ListParamInfo built from the same key, type
                    // and collect class.
                    var isDefaultFilter = listParam.GetFilterKey() == api.GetFilterKey();

                    GetListState().UpdateTotalNumRows(totalNumRows,
                        apiResult.IsSuccess & isFirstPage & isDefaultFilter);
                }
                catch (Exception ex)
                {
                    LogUtil.Logger.Error(ex);
                }
            }
            finally
            {
                Global.GlobalVal.IsLoadingData = false;
                //加载状态提示图
                if (!Items.Any()) this.NoDataTipViewModel.ShowTip(this.ListSearchType);
                if (isFirstPage) OldDataToNewDataTipViewModel.Show();
            }
        }
    }
}
