/*
 * Loads one page of image resources from the API into the shared Items collection, turning each
 * result into a ThingInfo. LoadListCore wraps LoadListDataAsync and reports true, since errors are
 * logged inside. On the first page the view scrolls to the top and local caches are rebuilt while
 * the API request runs, then Items is cleared before the new rows are added; later pages append.
 * The stored ListFilterInfo and its IsDataEnd flag decide whether further loads run, and the
 * finally block hides the progress bar whatever happens.
 */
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

        private async Task LoadListDataAsync(ListParamInfo listParam)
        {
            var totalNumRows = 0;
            // Computed before the try so the finally block can still use it when loading fails or
            // returns early.
            var isFirstPage = listParam.PageIndex == 1;
            List<ThingInfo> thingInfos;
            try
            {
                try
                {
                    // Keyword wins over SearchImage when both are set; the no-data tip later uses
                    // this type to pick its message.
                    this.ListSearchType = ListSearchType.NotSearch;
                    if (!string.IsNullOrEmpty(listParam.Keyword))
                        this.ListSearchType = ListSearchType.SearchKeyword;
                    else if (!string.IsNullOrEmpty(listParam.SearchImage))
                        this.ListSearchType = ListSearchType.SearchImage;

                    this.NoDataTipViewModel.HideTip();

                    // Stored before the end check, so the filter is updated even when no request
                    // is sent.
                    this.ListFilterInfo = listParam;

                    // Returning here still runs the finally block, which hides the progress bar
                    // and may show the no-data tip.
                    if (Application.Current == null || this.ListFilterInfo.IsDataEnd) return;

                    GlobalInfo.Tip.ShowProgressBar(true);

                    if (IsDebug)
                        GlobalInfo.Log.Debug(string.Format("Loading page {0}", listParam.PageIndex));

                    var isWaterfallLayout = GetContentViewModel().IsShowAdaptivePicture;
                    var isShowFileName = GetContentViewModel().IsShowResDetailInfo;

                    // The request starts before the first-page cache reload so both run at once;
                    // its result is awaited only after the reload.
                    var apiTask = Apis.MyAdd.MyAddApi.GetMyAddApi().GetResListAsync(listParam);

                    if (isFirstPage)
                    {
                        GetImageView()?.ScrollViewer?.ScrollToTop();
                        // ExecuteTask yields a task wrapping the InitListDataAsync task (the local
                        // caches), so both levels are awaited to finish the reload itself.
                        await await NasUtil.ExecuteTask<Task>(InitListDataAsync);
                    }

                    var apiResult = await apiTask;

                    List<ResApiInfo> listP = apiResult ?? new List<ResApiInfo>();
                    // Example: with 40 items already shown and 20 returned, the title gets 60.
                    totalNumRows = Items.Count + listP.Count;

                    //下一页数据已经没有了 (the API gives no total: an empty later page marks the end)
                    if (!listP.Any() && listParam.PageIndex > 1)
                    {
                        // listParam is the object stored in ListFilterInfo, so the next call stops
                        // at the end check without calling the API. An empty first page does not
                        // set this.
                        listParam.IsDataEnd = true;
                    }

                    if (isFirstPage)
                    {
                        Items.Clear();
                        // Reserves 24 units under each item for the file name when names are
                        // shown, otherwise none.
                        TextAreaHeight = isShowFileName ? 24 : 0;
                    }

                    thingInfos = new List<ThingInfo>();

                    foreach (var resData in listP)
                    {
                        // Fields as the old list's RequestListAsync maps them.
                        var thingInfo = new ThingInfo();
                        thingInfo.ResApiInfo = resData;
                        thingInfo.IsOnline = resData.res_source == 1;
                        thingInfo.DataType = DataType;
                        thingInfo.Keywords = listParam.Keyword;
                        thingInfo.ResName = resData.res_name;
                        thingInfo.ResSize = resData.rar_size;
                        thingInfo.Stars = resData.star_level;
                        thingInfo.IsSetTop = resData.is_top == 1;

                        // Set only in waterfall layout and when both sizes are positive, which
                        // also avoids dividing by zero; 800 by 600 gives about 1.333.
                        if (isWaterfallLayout && resData.res_img_flow_width > 0 && resData.res_img_flow_height > 0)
                        {
                            thingInfo.AspectRatio = (resData.res_img_flow_width * 1d / resData.res_img_flow_height);
                        }

                        thingInfo.CoverImageUrl = resData.res_img_flow;

                        // Online items (res_source 1) take alias, renderer version, VIP (pay_type
                        // 3) and deleted flags; the others get only the renderer version text.
                        if (thingInfo.IsOnline)
                        {
                            thingInfo.JalvoDorIdAlias = resData.ll_id_alias;
                            thingInfo.RenderVersion = resData.renderer_version;
                            thingInfo.IsShowVip = resData.pay_type == 3;
                            thingInfo.IsOnlineResCannotDown = resData.is_delete == 1;
                        }
                        else
                        {
                            thingInfo.MaxInfo = resData.renderer_version_text;
                        }

                        FillThingDetails(thingInfo);
                        thingInfos.Add(thingInfo);
                    }

                    if (thingInfos.Any())
                    {
                        // Rows are in Items before the background follow-up starts.
                        CoreUtil.AddRange(Items, thingInfos);
                        // The items' follow-up (covers, often-use flags, repeated image links) runs
                        // off the UI thread.
                        await Task.Run(() => AddInitialData(isFirstPage, thingInfos));
                    }

                    if (IsDebug)
                        GlobalInfo.Log.Debug(string.Format("Loaded page {0}", listParam.PageIndex));

                    if (isFirstPage)
                    {
                        // Database backup handling starts only when the first page is loaded.
                        new DbBackUpUtil().StartHandleBackupDataBaseFile();
                    }

                    // The API gives no total, so the title shows the items loaded so far and the
                    // stored totals (from GetResTotalAsync) are left as they are.
                    GetContentViewModel().RefreshTitle(totalNumRows, false);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so callers never see a failure.
                    GlobalInfo.Log.Error(ex);
                }
            }
            finally
            {
                GlobalInfo.Tip.ShowProgressBar(false);
                //加载状态提示图
                if (!Items.Any()) this.NoDataTipViewModel.ShowTip(this.ListSearchType);
                // Shown after each first-page load, whether it succeeded or not.
                if (isFirstPage) OldDataToNewDataTipViewModel.Show();
            }
        }
    }
}
