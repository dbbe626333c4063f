/*
 * Loads one page of resource records for the list view and turns each into a display item.
 * RequestListAsync starts the API request; on the first page it also scrolls to the top, clears
 * Items and loads local dictionaries while that request is pending. It then maps each record into
 * a ThingInfo whose visibility flags come from the habit settings, appends the results to Items
 * and renders them. A later page that returns nothing marks the parameter as ended, so subsequent
 * calls with it return early.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Filter;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.Views.MyAdd;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 列表视图模块
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 加载列表
        /// </summary>
        public async Task RequestListAsync(ListParamInfo listParam)
        {
            // Computed before the try block so the finally block can still use it.
            var isFirstPage = listParam.PageIndex == 1;
            List<ThingInfo> items;
            try
            {
                IsNoData = false;
                //列表请求模型
                currentListParam = listParam;
                // Returning here still runs the finally block, so the progress bar is hidden and
                // IsNoData is set when Items is empty.
                if (Application.Current == null)
                    return;
                //已加载全部
                if (currentListParam.IsDataEnd)
                    return;
                GlobalInfo.Tip.ShowProgressBar(true);
                if (IsDebug)
                    GlobalInfo.Log.Debug("LoadData start, PageIndex: " + listParam.PageIndex);
                // With no filter view model available, a new HabitViewModel for the current
                // DataType supplies the display settings.
                var habitViewModel = GetAppViewModel().FilterViewModel?.HabitViewModel ?? new HabitViewModel(DataType);
                var isHabitsStepDone = habitViewModel.IsShowDate;
                var isThingsStepDone = habitViewModel.IsShowMaxVersion && DataType != DataType.My && DataType != DataType.Debris;
                var isListStepDone = habitViewModel.IsShowSize;
                var isMappingStepDone = habitViewModel.IsShowStar;
                var isFilterStepDone = habitViewModel.IsShowSetTop;
                var isSaveStepDone = habitViewModel.IsShowOnlineResJalvoDorId;
                var isCompleteStepDone = habitViewModel.IsShowOnlineResFunBtn;
                GlobalCache.IsFixedSize = !habitViewModel.IsShowAdaptivePicture;
                //接口数据
                var pendingHabitTask = MyAddApi.GetMyAddApi().GetResListAsync(listParam);
                if (isFirstPage)
                {
                    listView?.ScrollViewer?.ScrollToTop();
                    // The double await unwraps a task whose result is itself a task. The resulting
                    // pair is passed to ApplyLocalResState for every record.
                    loadedData = await await NasUtil.ExecuteTask(LoadDictionariesAsync);
                }
                var res = await pendingHabitTask;
                // Only pages after the first set IsDataEnd, so an empty first page can be
                // requested again.
                if (!res.Any() && listParam.PageIndex > 1)
                    listParam.IsDataEnd = true;
                items = new List<ThingInfo>();
                if (isFirstPage)
                    Items.Clear();
                foreach (var item in res)
                {
                    var d = new ThingInfo();
                    d.ResApiInfo = item;
                    d.IsOnline = item.res_source == 1;
                    d.DataType = (DataType)item.res_type;
                    d.Keywords = listParam.Keyword;
                    d.ResName = item.res_name;
                    d.ResSize = item.rar_size;
                    d.Stars = item.star_level;
                    d.IsSetTop = item.is_top == 1;
                    if (habitViewModel.IsShowAdaptivePicture)
                    {
                        if (item.res_img_flow_width > 0 && item.res_img_flow_height > 0)
                        {
                            // PerCentum is width divided by height; for example, 640 by 480 gives
                            // about 1.333. A zero or negative dimension leaves both values unset.
                            d.PerCentum = item.res_img_flow_width * 1d / item.res_img_flow_height;
                            d.AspectRatio = d.PerCentum;
                        }
                    }
                    else
                    {
                        // Without adaptive pictures every item uses the fixed ratio 1.28, which
                        // matches GlobalCache.IsFixedSize set above.
                        d.AspectRatio = 1.28;
                    }
                    d.CoverImageUrl = item.res_img_flow;
                    // Records with res_source 1 show the alias and function buttons according to
                    // the settings. Other records show the date and the max-version text instead.
                    if (d.IsOnline)
                    {
                        d.JalvoDorIdAlias = item.ll_id_alias;
                        d.RenderVersion = item.renderer_version;
                        d.IsShowVip = item.pay_type == 3;
                        d.IsShowExquisite = item.pay_type == 2;
                        d.IsOnlineResCannotDown = item.is_delete == 1;
                        d.IsShowFolderIcon = false;
                        d.IsShowRarIcon = false;
                        d.IsShowMaxInfo = false;
                        d.IsShowJalvoDorId = isSaveStepDone;
                        d.IsShowOnlineFunBtn = isCompleteStepDone;
                        d.IsShowDate = false;
                    }
                    else
                    {
                        d.IsShowMaxInfo = isThingsStepDone && DataType != DataType.My && DataType != DataType.Debris;
                        d.MaxInfo = item.renderer_version_text;
                        d.IsShowJalvoDorId = false;
                        d.IsShowOnlineFunBtn = false;
                        d.IsShowDate = isHabitsStepDone;
                    }
                    d.IsShowSize = isListStepDone;
                    // Stars stay hidden for a star level of zero even when the setting is on.
                    d.IsShowStars = isMappingStepDone && d.Stars > 0;
                    d.IsShowSetTop = isFilterStepDone;
                    ApplyLocalResState(d, loadedData.Item1, loadedData.Item2);
                    items.Add(d);
                }
                if (items.Any())
                {
                    // The new page is appended to Items before ShowItems runs on a thread-pool
                    // thread.
                    CoreUtil.AddRange(Items, items);
                    await Task.Run(() => ShowItems(items, isFirstPage));
                }
                if (IsDebug)
                    GlobalInfo.Log.Debug("LoadData end, PageIndex: " + listParam.PageIndex);
                if (isFirstPage)
                    new DbBackUpUtil().StartHandleBackupDataBaseFile();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the finally block still resets the
                // progress bar and empty state.
                GlobalInfo.Log.Error(ex);
            }
            finally
            {
                GlobalInfo.Tip.ShowProgressBar(false);
                if (!Items.Any())
                    IsNoData = true;
                // The tip is shown after every first-page call, including ones that failed or
                // returned early.
                if (isFirstPage)
                    OldDataToNewDataTipViewModel.Show();
            }
        }
    }
}
