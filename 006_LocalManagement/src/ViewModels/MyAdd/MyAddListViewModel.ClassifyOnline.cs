/*
 * Handles clicks on the local and online classify trees, per-item actions in the resource list,
 * and download-manager events for this list view model. A tree click runs the same steps each
 * time: record the behaviour, check classify permission, reset filters with ResetFilters, then
 * request a list whose ListParamInfo carries exactly one classify id. Item actions wrap the single
 * item in a one-element array and hand it to RightMenuViewModel. Download events are subscribed in
 * InitOnlineResDownloadEvent. Each handler copies its arguments into a small helper object and
 * posts that helper's method to taskScheduler, so InitOnlineResDownloadEvent must run first, on
 * the thread that should receive the updates.
 */
using LocalManagement.Utils;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Enums;
using LocalManagement.ViewModels.MyAdd.Filter;
using System;
using System.Threading;
using System.Threading.Tasks;
using static DownloadManagement.DownloadOperation;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.Download;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 资源页面框架
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 显示加载页面
        /// </summary>
        private void ResetFilters(bool isOnline, bool keepKeyword, bool resetAll = false)
        {
            // Empties the current list before any filter is touched, so stale results never sit
            // under reset filters.
            ClearThingList(Items);

            // This is a hard cast, so the filter view model must be a FilterViewModel. Each
            // component below is reset through ?., so a missing component is skipped rather than
            // throwing.
            FilterViewModel filterViewModel = (FilterViewModel) GetFilterViewModel(GetAppViewModel());

            //主动恢复各个搜索组件的值到最初值
            ((FileViewModel) GetFileViewModel(filterViewModel))?.ResetValue();
            filterViewModel.RendererViewModel?.ResetValue();
            ((StyleViewModel) GetStyleViewModel(filterViewModel))?.ResetValue();
            filterViewModel.TagViewModel?.ResetValue();
            ((StarViewModel) GetStarViewModel(filterViewModel))?.ResetValue();
            filterViewModel.SortViewModel?.ResetValue();

            // Hides both the download and the my-add views whichever mode follows, so the list
            // becomes the visible page.
            SetIsShowDownload(GetAppViewModel(), false);
            SetIsShowMyAdd(GetAppViewModel(), false);

            // There are three exclusive modes. resetAll clears the keyword and the local and
            // download state in both trees. keepKeyword only clears the active highlight in both
            // trees. Otherwise the keyword is cleared and only the other tree's highlight is
            // reset.
            if (resetAll)
            {
                filterViewModel.SearchKeyword = "";
                CoreUtil.ForEachEx(GetAppViewModel().LocalClassifyViewModel.Items, item => item.ResetLocalState());
                CoreUtil.ForEachEx(((DownloadClassifyViewModel) GetAppViewModel().DownloadClassifyViewModel).Items,
                    item => item.ResetDownloadState());
                return;
            }

            if (keepKeyword)
            {
                CoreUtil.ForEachEx(((LocalClassifyViewModel) GetAppViewModel().LocalClassifyViewModel).Items,
                    item => item.ResetTreeNodeActive());
                CoreUtil.ForEachEx(((DownloadClassifyViewModel) GetAppViewModel().DownloadClassifyViewModel).Items,
                    item => item.ResetTreeNodeActive());
                return;
            }

            filterViewModel.SearchKeyword = "";

            // For example, ShowOnlineClassifyResList passes isOnline=true, so only the local
            // tree's active node is cleared. The node just clicked in the download tree keeps its
            // highlight.
            if (isOnline)
            {
                CoreUtil.ForEachEx(((LocalClassifyViewModel) GetAppViewModel().LocalClassifyViewModel).Items,
                    item => item.ResetTreeNodeActive());
            }
            else
            {
                CoreUtil.ForEachEx(GetAppViewModel().DownloadClassifyViewModel.Items,
                    item => item.ResetTreeNodeActive());
            }
        }

        //===========================================================================相关查询
        public void ShowLocalClassifyResList(TreeNode classifyNode)
        {
            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.ClickClassify));
            // The node id is converted to int for the permission check. When permission is denied,
            // the method returns before ResetFilters, so the current list and filters stay as they
            // were.
            if (!PermissionUtil.IsCanUseClassify(false, this.DataType, Convert.ToInt32(classifyNode.Id), true))
            {
                return;
            }

            ResetFilters(false, false);
            // The local tree fills LocalClassId, while ShowLocalClassifySelfResList fills
            // CurrentLocalClassId for the same kind of node. The two requests differ only in that
            // field.
            var param = new ListParamInfo(this.DataType)
            {
                LocalClassId = classifyNode.Id
            };
            this.RequestListAsync(param);
        }


        /// <summary>
        /// This differs from ShowLocalClassifyResList in that no behaviour is recorded and the node
        /// id goes into CurrentLocalClassId.
        /// </summary>
        public void ShowLocalClassifySelfResList(TreeNode classifyNode)
        {
            if (!PermissionUtil.IsCanUseClassify(false, this.DataType, Convert.ToInt32(classifyNode.Id), true))
            {
                return;
            }

            ResetFilters(false, false);
            var param = new ListParamInfo(this.DataType)
            {
                CurrentLocalClassId = classifyNode.Id
            };
            this.RequestListAsync(param);
        }


        /// <summary>
        /// The permission check uses the online flag here, and ResetFilters(true, false) leaves the
        /// download tree's highlight in place.
        /// </summary>
        public void ShowOnlineClassifyResList(TreeNode classifyNode)
        {
            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.ClickClassify));
            if (!PermissionUtil.IsCanUseClassify(true, this.DataType, Convert.ToInt32(classifyNode.Id), true))
            {
                return;
            }

            ResetFilters(true, false);
            var param = new ListParamInfo(this.DataType)
            {
                DownClassId = classifyNode.Id
            };
            this.RequestListAsync(param);
        }

        //============================================================================资源操作

        /// <summary>
        /// 复制流流号
        /// </summary>
        /// <param name="thingInfo"></param>
        public void CopyJalvoDorId(ThingInfo thingInfo)
        {
            // Only a non-empty alias id triggers the loading message. Otherwise nothing happens.
            if (StringUtil.IsNotEmpty((string) GetAliasId(thingInfo)))
            {
                ShowLoading("加载中,请稍后");
            }
        }

        /// <summary>
        /// 立即下载
        /// </summary>
        /// <param name="thingInfo"></param>
        public void DownloadRes(ThingInfo thingInfo)
        {
            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.ResListViewDownload));
            RightMenuViewModel.DoDownloadRes(new[] {thingInfo});
        }

        /// <summary>
        /// 喜欢资源
        /// </summary>
        /// <param name="thingInfo"></param>
        public void LikeRes(ThingInfo thingInfo)
        {
            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.ResListViewLike));
            RightMenuViewModel.DoLikeRes(new[] {thingInfo});
        }

        /// <summary>
        /// 对比资源
        /// </summary>
        /// <param name="thingInfo"></param>
        public void CompareRes(ThingInfo thingInfo)
        {
            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.ResListViewCompare));
            RightMenuViewModel.DoCompareRes(new[] {thingInfo});
        }

        /// <summary>
        /// 收藏资源
        /// </summary>
        /// <param name="thingInfo"></param>
        public void CollectRes(ThingInfo thingInfo)
        {
            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.ResListViewCollect));
            RightMenuViewModel.DoCollectRes(new[] {thingInfo});
        }

        /// <summary>
        /// 重新下载
        /// </summary>
        /// <param name="thingInfo"></param>
        public void DownloadAgain(ThingInfo thingInfo)
        {
            // The status is reset to 0 before the download is re-queued, so the item leaves its
            // previous state before RightMenuViewModel processes it.
            SetStatus(thingInfo, 0);
            RightMenuViewModel.DoDownloadRes(new[] {thingInfo});
        }

        /// <summary>
        /// 去网站下载
        /// </summary>
        /// <param name="thingInfo"></param>
        public void ToWebsiteDownload(ThingInfo thingInfo)
        {
            SetStatus(thingInfo, 0);
            this.RightMenuViewModel.DoToWebsiteDownload(new[] {thingInfo});
        }

        /// <summary>
        /// 稍后处理
        /// </summary>
        /// <param name="thingInfo"></param>
        public void LaterProcess(ThingInfo thingInfo)
        {
            // This writes Status directly instead of going through SetStatus as DownloadAgain and
            // ToWebsiteDownload do.
            thingInfo.Status = 0;
        }
        
        // =======================================================================下载事件处理

        public void InitOnlineResDownloadEvent()
        {
            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context. The handlers below depend on this scheduler
            // to run their updates on that thread.
            this.taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            OnDownloadError += new DownloadError(this.ReportDownloadError);
            OnDownloadStateUpdated += new DownloadStateUpdated(this.OnDownloadStateChanged);
            OnDownloadUpdated += new DownloadUpdated(this.OnDownloadProgress);
            OnDoDecompress += new DoDecompress(this.BeginItemTask);
            OnDownloadComplete += new DownloadComplete(this.BeginServerDownload);
        }

        /// <summary>
        /// Of the arguments, only who and the exception's message are used. DownloadMessage is null
        /// when no exception is supplied.
        /// </summary>
        private void ReportDownloadError(int who, string message, Exception exception, string complete)
        {
            ErrorReportContext context = new ErrorReportContext();
            context.Owner = this;
            context.LlId = who;
            // The state object passed to StartNew snapshots LlId and DownloadMessage at event
            // time. FindFirstItem then runs on the captured scheduler.
            context.DownloadMessage = exception?.Message;

            //1.通知界面更新
            Task.Factory.StartNew(context.FindFirstItem, new {context.LlId, context.DownloadMessage},
                CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }


        private void OnDownloadEventIgnored(int who, string message)
        {
        }

        private void OnDownloadStateChanged(int who, DownloadManagement.State state)
        {
            // The defaults are Status -1 and DownloadWait false. Any state not matched below is
            // posted with those values.
            DownloadWaitUpdater updater = new DownloadWaitUpdater();
            updater.Owner = this;
            updater.LlId = who;
            updater.Status = -1;
            updater.DownloadWait = false;

            //处理界面的输出信息
            if (state == DownloadManagement.State.Normal)
            {
                // Normal gives Status 1 with no wait, while Committed gives Status 1 with
                // DownloadWait true. For example, a Committed event for id 5 posts {5, 1, true}.
                updater.Status = 1;
            }
            else if (state == DownloadManagement.State.Committed)
            {
                updater.Status = 1;
                updater.DownloadWait = true;
            }
            else if ((int) state == 9999)
            {
                // A raw state value of 9999 is compared as an int, not through a named member, and
                // it maps to Status 4.
                updater.Status = 4;
            }

            Task.Factory.StartNew(updater.ApplyDownloadWait,
                new {updater.LlId, updater.Status, updater.DownloadWait},
                CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// The percent is passed through unchanged as PercentSource. downTotal arrives already
        /// formatted as text.
        /// </summary>
        private void OnDownloadProgress(int id, float percent, string downTotal, float speed)
        {
            ProgressLookup lookup = new ProgressLookup();
            lookup.Owner = this;
            lookup.LlId = id;
            lookup.Speed = speed;
            lookup.PercentSource = percent;
            lookup.DownTotalText = downTotal;

            // Speed, text and percent are captured into the state object, so the UI update uses
            // the values from this event even if later events arrive first.
            Task.Factory.StartNew(lookup.FindProgressItem,
                new {lookup.LlId, lookup.Speed, lookup.DownTotalText, lookup.PercentSource},
                CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }
    }
}
