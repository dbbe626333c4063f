/*
 * Keeps a bindable list of cloud render tasks in step with a web service and with local upload and
 * download progress. The only instance comes from Instance, and the constructor captures the
 * creating thread's dispatcher. When the view loads, SearchData waits for LineInfo, fetches one
 * page, maps each server status through SetShowStatus and appends new rows. RefData then starts a
 * loop that re-queries some rows every 30 seconds until tokenSource is cancelled.
 * InsertOrUpdateTask, DownloadUpdataTask, RefreshTaskQueue and TaskInsert apply progress changes
 * through that dispatcher, and rows are matched by TaskId throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Caliburn.Micro;
using CloudRenderWindows.Model;
using RalriLia.Shared;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Threading;
using PelneZa;
using PelneZa.Utils;
using System.Threading.Tasks;
using PelneZa.Models.DataBase;
using System.Windows.Threading;
using CloudRenderWindows.Transfer;
using CloudRenderWindows.Enum;
using RalriLia.Shared.Model;
using PelneZa.Business.Render;

namespace CloudRenderWindows.ViewModels
{
    public class Render3xViewModel : Screen
    {
        /// <summary>
        /// Created on first read of Instance; the constructor is private, so this field holds the
        /// only instance.
        /// </summary>
        static Render3xViewModel instance = null;
        public static Render3xViewModel Instance
        {
            get
            {
                if (instance == null)
                    instance = new Render3xViewModel();
                return instance;
            }
        }
        /// <summary>
        /// The refresh loop checks this only between iterations and its 30-second delay takes no
        /// token, so cancelling stops it after the current wait and pass finish.
        /// </summary>
        public CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Every change made from background work, such as preview bitmaps, polled status and
        /// progress, is marshalled to the UI through this dispatcher.
        /// </summary>
        public Dispatcher dispatcher;
        Dictionary<string, BucketPortInfo> lineInfo;
        /// <summary>
        /// SearchData waits until this is assigned, and DeleteTask and the refresh loop read its
        /// Values directly, so it must be set before they run.
        /// </summary>
        public Dictionary<string, BucketPortInfo> LineInfo
        {
            get { return lineInfo; }
            set { lineInfo = value; }
        }

        ObservableCollection<Render3xRow> taskInfos;
        public ObservableCollection<Render3xRow> TaskInfos
        {
            get { return taskInfos; }
            // Set raises the change notification, so a bound view follows a replaced collection.
            set { Set(ref taskInfos, value, "TaskInfos"); }
        }
        /// <summary>
        /// keyword, searchTime, pageIndex, filterStr, feeStatus and searchUserId are the filters
        /// SearchParam sends with each page request.
        /// </summary>
        public string keyword = "";
        public string searchTime = "今天";
        public int pageIndex = 1;
        public string filterStr = "";
        public string feeStatus = "";
        public int searchUserId;
        private Render3xViewModel()
        {
            // FromThread returns the dispatcher of the constructing thread, so the first read of
            // Instance must happen on the UI thread for the later Invoke calls to reach it.
            dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            taskInfos = new ObservableCollection<Render3xRow>();
            InitData();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Neither call is awaited: the first page load and the start of the 30-second refresh
            // loop run concurrently.
            SearchData();
            RefData();
        }

        public async void InitData()
        {
        }

        /// <summary>
        /// 清除任务
        /// </summary>
        public void ClearTask()
        {
            // ToList copies the matches before removal, because removing from the
            // ObservableCollection while enumerating the query would throw. Rows with status 3010,
            // 2, 3001 or 3002 are kept.
            TaskInfos.Where(o => o.TaskInfo.Status != 3010 && o.TaskInfo.Status != 2 && o.TaskInfo.Status != 3001 && o.TaskInfo.Status != 3002).ToList().ForEach(RemoveRow);
        }

        private void RemoveRow(Render3xRow row)
        {
            TaskInfos.Remove(row);
        }

        /// <summary>
        /// 查询任务列表
        /// </summary>
        public async void SearchData()
        {
            // Polls every 300 ms until LineInfo has been assigned from outside.
            while (LineInfo == null)
            {
                await Task.Delay(300);
            }
            BucketPortInfo line = LineInfo.Values.FirstOrDefault(o => o != null);
            var param = SearchParam();

            Render3xResultDto<NewTasks> result = await GlobalInfo.Web.RenderGetResponseAsync<Render3xResultDto<NewTasks>>(RalriLia.Shared.Render.Render3xUrl.GetRenderListUrl, (object)param);
            // A null or failed response leaves both the rows and NoData as they were.
            if (result == null || !result.ApiResult)
                return;

            // Preview downloads start on background tasks before the rows exist. Each bitmap is
            // attached to its Task3xInfo object once its download completes.
            DownloadImg(result.Data.Tasks);
            // Server time serves as now for the 15-minute age check in SetShowStatus, so that
            // check uses the server clock rather than the local one.
            DateTime now = TimeHelper.FromUnixTime(await GlobalInfo.Web.GetServerTimeAsync());
            foreach (Task3xInfo info in result.Data.Tasks)
            {
                // Tasks already listed are skipped, for example rows that TaskInsert added during
                // upload.
                if (TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskId == info.TaskId) != null)
                    continue;
                // The label change happens before status mapping, so it relies only on the raw
                // server values.
                if (info.AliUcOssState == 1 && info.Status == 0)
                {
                    info.SceneName = "Upload failed";
                }
                info.Status = SetShowStatus(info.Status, info.TaskFee, info.TaskId, info.AliUcOssState, info.EndTime, now);
                // A finished task owned by the current user that has never been downloaded is
                // shown as 1009 and queued for download once, when it is first listed.
                if (info.Status == 103 && info.DownTimes == 0 && info.UserId.ToString() == PelneZa.GlobalInfo.UserInfo.UserId)
                {
                    info.Status = 1009;
                    RenderDownloadInfo r = new RenderDownloadInfo()
                    {
                        TaskId = info.TaskId,
                        OssBucket = info.OssBucket,
                        Domain = info.OssDomain,
                        SceneName = info.SceneName,
                        SmallImgUrl = info.SmallPic == null ? "" : info.SmallPic,
                        ServerFilePath = info.ServerOutPutFilePath,
                        DownloadPath = info.ClientOutPutFilePath,
                        aliStatus = info.AliUcOssState
                    };
                    CloudRenderWindows.Transfer.LLTaskRender.AddDownload(r);
                }
                TaskInfos.Add(new Render3xRow(info));
                // Yield lets the UI render between rows while this continuation keeps running on
                // the UI thread.
                await Dispatcher.Yield();
            }

            // Only a first-page load sets NoData, so an empty later page does not mark the whole
            // list empty.
            if (pageIndex == 1)
            {
                if (TaskInfos.Count == 0)
                    NoData = true;
                else
                    NoData = false;
            }
        }

        /// <summary>
        /// 任务列表的查询参数
        /// </summary>
        public object SearchParam()
        {
            // A personal user has every permission but no company: the team search needs one.
            bool team = PelneZa.GlobalInfo.CompanyInfo != null && PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.ManageTeamTask, false, false);
            // In team mode the chosen searchUserId and the company id are sent. Otherwise the
            // request carries the user's own id and an empty companyId, and pages are always 30
            // tasks.
            return new
            {
                searchTime = searchTime,
                filterStr = filterStr,
                keyword = keyword,
                pageIndex = pageIndex,
                pageSize = 30,
                feeStatus = feeStatus,
                searchUserId = team ? searchUserId.ToString() : PelneZa.GlobalInfo.UserInfo.UserId,
                companyId = team ? PelneZa.GlobalInfo.CompanyInfo.company_id.ToString() : ""
            };
        }

        bool noData = false;
        /// <summary>
        /// 是否有数据
        /// </summary>
        public bool NoData
        {
            get
            {
                return noData;
            }
            set
            {
                Set(ref noData, value, "NoData");

            }
        }

        public async Task DeleteTask()
        {
            // This query is lazy and is re-evaluated at each use, including the loop after the
            // confirmation await, so it reflects the selection at that moment.
            IEnumerable<Render3xRow> selectObjs = TaskInfos.Where(o => o.IsSelected);
            if (!selectObjs.Any())
            {
                GlobalInfo.Tip.ShowCenterTip("请至少选择一行");
                return;
            }
            // One selected row outside the allowed statuses blocks the whole deletion.
            if (selectObjs.Where(o => o.TaskInfo.Status != 1002 && o.TaskInfo.Status != 1 && o.TaskInfo.Status != 102 && o.TaskInfo.Status != 103
                && o.TaskInfo.Status != 202 && o.TaskInfo.Status != 2 && o.TaskInfo.Status != 1020 && o.TaskInfo.Status != 1001).Any())
            {
                GlobalInfo.Tip.ShowCenterTip("The selected tasks cannot be deleted now");
                return;
            }
            // Deleting another user's task needs the DeleteOtherTask permission. If the check
            // fails, the method stops without its own tip.
            if (selectObjs.Any(o => o.TaskInfo.UserId.ToString() != PelneZa.GlobalInfo.UserInfo.UserId))
            {
                if (!GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.DeleteOtherTask, false, true))
                    return;
            }
            var result = await GlobalInfo.MsgConfirm("提示：删除的任务无法恢复。\n是否继续？", "删除");
            if (!result)
                return;

            List<long> results = new List<long>();
            foreach (Render3xRow r in selectObjs)
            {
                var deleteParam = new
                {
                    userId = PelneZa.GlobalInfo.UserInfo.UserId,
                    taskId = r.TaskInfo.TaskId
                };
                BucketPortInfo line = LineInfo.Values.FirstOrDefault();
                // Deletes are sent one at a time. A failed or null response just leaves that id
                // out of results.
                RalriLia.Shared.Model.Render3xResultDto deleteResult = await GlobalInfo.Web.RenderAsyncEx<RalriLia.Shared.Model.Render3xResultDto>(RalriLia.Shared.Render.Render3xUrl.DeleteTaskUrl, (object)deleteParam, HttpMethod.Delete);
                if (deleteResult != null && deleteResult.ApiResult)
                    results.Add(r.TaskInfo.TaskId);
            }
            // If every request failed, the list is left unchanged. Otherwise only the rows whose
            // delete succeeded are removed below.
            if (!results.Any())
                return;

            foreach (long taskId in results)
            {
                // Rows are looked up again by id because the collection may have changed during
                // the awaited requests.
                Render3xRow row = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskId == taskId);
                if (row != null)
                {
                    TaskInfos.Remove(row);
                }
                await Dispatcher.Yield();
            }
            // Instance is this same object, because the constructor is private.
            if (Render3xViewModel.Instance.TaskInfos.Count == 0)
                Render3xViewModel.Instance.NoData = true;
            else
                Render3xViewModel.Instance.NoData = false;
            GlobalInfo.Tip.ShowCenterTip("Deleted");
        }

        /// <summary>
        /// 任务下载预览图下载
        /// </summary>
        /// <param name="renders"></param>
        public void DownloadImg(List<Task3xInfo> renders)
        {
            foreach (var render in renders)
            {
                // Tasks without a preview URL get no bitmap.
                if (!string.IsNullOrEmpty(render.SmallPic))
                {
                    PelneZa.GlobalInfo._taskEx.Run(delegate
                    {
                        string name = render.SmallPic.Split('/')[render.SmallPic.Split('/').Length - 1];
                        // A cached file from an earlier run is reused, so each preview URL is
                        // downloaded only when its cache file is missing.
                        string path = Helper.GetImageCachePath(render.SmallPic, ".jpg");
                        if (!File.Exists(path))
                        {
                            Helper.DownloadFile(render.SmallPic, path);
                        }
                        // The BitmapImage is created on the UI thread so that the bound view can
                        // use it.
                        dispatcher.Invoke(() =>
                        {
                            render.TaskImgUrlBitmap = new System.Windows.Media.Imaging.BitmapImage(new Uri(path));
                        });

                    });
                }
            }
        }


        /// <summary>
        /// 设置显示的状态
        /// </summary>
        /// <returns></returns>
        public int SetShowStatus(int status, int taskFee, long taskId, int aliyunStatus,DateTime? dt,DateTime now)
        {

            // The checks run in order and the first match wins. Rendering and PushTask map to
            // Returning whatever the fee.
            if (status == (int)Render3xStatus.Rendering || status == (int)Render3xStatus.PushTask)
            {
                return (int)Render3xStatus.Returning;
            }
            if (taskFee == (int)Render3xFee.Charged)
            {
                // A charged task that produced or failed to download is resolved in this order:
                // transform success, listed in RenderSettingInfo.Renders, listed in
                // downloadFail3Infos, then age.
                if (status == (int)Render3xStatus.ProduceSuccess || status == (int)Render3xStatus.DownloadFailed)
                {
                    if (aliyunStatus == (int)Render3xAliyunStatus.TransformSuccess)
                    {
                        return (int)Render3xStatus.transforming;
                    } 
                    if (RenderSettingInfo.Renders.FirstOrDefault(o => o.TaskId == taskId) != null)
                    {
                        return (int)Render3xStatus.DownFailed;
                    }
                    if (RenderData.downloadFail3Infos.FirstOrDefault(o => o.TaskId == taskId) != null)
                    {
                        return (int)Render3xStatus.Downloading;
                    }
                    // Age counts from EndTime to server time. An EndTime 20 minutes back gives 20
                    // > 15, which yields TransformError; 10 minutes gives BeingComplete. A null
                    // EndTime skips this check.
                    if (dt.HasValue) 
                    {
                        TimeSpan ts = now - dt.Value;
                        if (ts.TotalMinutes > 15) 
                        {
                            return (int)Render3xStatus.TransformError;
                        }
                    }
                    return (int)Render3xStatus.BeingComplete;
                }
            }
            if (taskFee == (int)Render3xFee.Visitor)
            {
                if (status == (int)Render3xStatus.ProduceSuccess || status == (int)Render3xStatus.DownloadFailed)
                {
                    return (int)Render3xStatus.VisitorDontDown;
                }
            }
            // Charged tasks in other statuses fall through to the general checks below.
            if (taskFee == (int)Render3xFee.Unchanged)
            {
                if (status == (int)Render3xStatus.ProduceSuccess || status == (int)Render3xStatus.DownloadFailed)
                {
                    return 200;
                }
            }

            // Any fee value not handled above still maps DownloadCompleted, ProduceSuccess and
            // DownloadFailed to 200.
            if (status == (int)Render3xStatus.DownloadCompleted || status == (int)Render3xStatus.ProduceSuccess || status == (int)Render3xStatus.DownloadFailed)
            {
                return 200;
            }

            // A completed task whose storage upload failed is shown as uploadError. Every other
            // status is returned unchanged.
            if (aliyunStatus == (int)Render3xAliyunStatus.UploadFailed && status == (int)Render3xStatus.Comlete)
            {
                return (int)Render3xStatus.uploadError;
            }
            return status;
        }



        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefData()
        {
            // The loop runs on a thread-pool thread, and its row updates go back through
            // dispatcher.Invoke.
            Task.Run(RefreshTasks);
        }

        private async Task RefreshTasks()
        {
            while (!tokenSource.IsCancellationRequested)
            {
                // The wait comes first, so the first refresh runs 30 seconds after start.
                await Task.Delay(30000);
                if (PelneZa.GlobalInfo.UserInfo == null)
                    continue;
                if (TaskInfos == null || !TaskInfos.Any())
                    continue;
                // Only rows with status 101, 200, 3011 or 3012 are re-queried, plus those with 102
                // or 1 whose TaskFee is 0.
                List<Render3xRow> refreshRows = TaskInfos.Where(o => o.TaskInfo.Status == 101 || o.TaskInfo.Status == 200 || o.TaskInfo.Status == 3011 || o.TaskInfo.Status == 3012
                    || ((o.TaskInfo.Status == 102 || o.TaskInfo.Status == 1) && o.TaskInfo.TaskFee == 0)).ToList();
                if (!refreshRows.Any())
                    continue;

                var param = new
                {
                    taskIds = string.Join(",", refreshRows.Select(o => o.TaskInfo.TaskId))
                };
                BucketPortInfo line = LineInfo.Values.FirstOrDefault(o => o != null);
                Render3xResultDto<List<Task3xInfo>> result = await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto<List<Task3xInfo>>>(RalriLia.Shared.Render.Render3xUrl.RefTaskListUrl, (object)param, HttpMethod.Post);
                if (result == null || !result.ApiResult)
                    continue;

                DateTime now = TimeHelper.FromUnixTime(await GlobalInfo.Web.GetServerTimeAsync());
                foreach (Task3xInfo info in result.Data)
                {
                    var currentTask = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskId == info.TaskId);
                    // Returned tasks that are no longer listed are ignored.
                    if (currentTask == null)
                        continue;
                    if (info.AliUcOssState == 1 && info.Status == 0)
                    {
                        info.SceneName = "Upload failed";
                    }
                    info.Status = SetShowStatus(info.Status, info.TaskFee, info.TaskId, info.AliUcOssState, info.EndTime, now);
                    // Invoke is synchronous, so each row is updated on the UI thread before the
                    // next result is handled.
                    dispatcher.Invoke(() =>
                    {
                        if (info.Status == 103 && info.DownTimes == 0 && info.UserId.ToString() == PelneZa.GlobalInfo.UserInfo.UserId)
                        {
                            currentTask.TaskInfo.Status = 1009;
                            RenderDownloadInfo r = new RenderDownloadInfo()
                            {
                                TaskId = info.TaskId,
                                OssBucket = info.OssBucket,
                                Domain = info.OssDomain,
                                SceneName = info.SceneName,
                                SmallImgUrl = info.SmallPic == null ? "" : info.SmallPic,
                                ServerFilePath = info.ServerOutPutFilePath,
                                DownloadPath = info.ClientOutPutFilePath,
                                aliStatus = info.AliUcOssState
                            };
                            CloudRenderWindows.Transfer.LLTaskRender.AddDownload(r);
                        }
                        // The row object keeps its place in the collection; only its TaskInfo is
                        // swapped for the server copy before the image is refreshed.
                        currentTask.TaskInfo = info;
                        currentTask.RefImage();
                    });
                }
            }
        }

        /// <summary>
        /// 点击发布做一个临时的任务显示
        /// </summary>
        /// <param name="uploadRenderDto"></param>
        public void InsertOrUpdateTask(UploadRenderInfo uploadRenderDto, Render3xStatus status, double prog,long taskId = 0)
        {
                // Either an upload record or a task id is needed to find or create a row.
                if (uploadRenderDto == null && taskId == 0)
                    return;
                var taskInfo = TaskInfos.FirstOrDefault(o=>o.TaskInfo.TaskId == taskId);
        
                if (uploadRenderDto!=null)
                {
                    // When both are given, the upload record's TaskId decides which row is
                    // updated.
                    taskInfo = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskId == uploadRenderDto.TaskId);
                }
                dispatcher.Invoke(() =>
                {
                    if (taskInfo != null)
                    {
                        
                        // taskId 0 implies uploadRenderDto is non-null, by the first check, so its
                        // fields can be copied here.
                        if (taskId == 0)
                        {
                            taskInfo.TaskInfo.SceneName = uploadRenderDto.pname;
                            taskInfo.TaskInfo.RenderCamera = uploadRenderDto.Pcamera;
                            taskInfo.TaskInfo.OssBucket = uploadRenderDto.oss;
                            taskInfo.TaskInfo.OssDomain = uploadRenderDto.download_oss_host;
                        }
                        taskInfo.TaskInfo.Status = (int)status;
                        taskInfo.UploadProgress = prog;
                    }
                    else
                    {
                        // Without a matching row, a new one is created. TaskInsert ignores a null
                        // record, so an unknown taskId without one changes nothing.
                        TaskInsert(uploadRenderDto, status, prog);
                    }
                });  
        }
        /// <summary>
        /// 更新要下载的任务  需要后台返回任务的id
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="status"></param>
        /// <param name="prog"></param>
        public void DownloadUpdataTask(long taskId, Render3xStatus status, double prog)
        {
            // Unknown ids are ignored. The lookup runs on the caller's thread, and only the field
            // updates go through the dispatcher.
            var taskInfo = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskId == taskId);
            if (taskInfo == null)
                return;
            dispatcher.Invoke(() =>
               {

                   taskInfo.TaskInfo.Status = (int)status;
                   taskInfo.DownloadProgress = prog;
               });
        }

        /// <summary>
        /// 把待上传列表中还没显示的任务加到列表
        /// </summary>
        public void RefreshTaskQueue()
        {
            // ToList takes a snapshot, so changes to the pending upload list do not disturb this
            // loop. Records already shown are skipped by TaskInsert's id check.
            foreach (var info in RenderData.UploadRender3xLst.ToList())
            {
                dispatcher.Invoke(() => TaskInsert(info, Render3xStatus.Uploading, 0));
            }
        }

        public void TaskInsert(UploadRenderInfo uploadRenderDto, Render3xStatus status, double prog)
        {
                if (uploadRenderDto == null)
                {
                    return;
                }
                // Duplicate ids are rejected, so repeated calls for the same upload add one row.
                if (Render3xViewModel.Instance.TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskId == uploadRenderDto.TaskId) != null)
                {
                    return;
                }
                // Only the fields the upload record knows are filled. The refresh loop or a later
                // search supplies the rest.
                Task3xInfo ti = new Task3xInfo();
                ti.TaskId = uploadRenderDto.TaskId;
                ti.SceneName = uploadRenderDto.pname;
                ti.RenderCamera = uploadRenderDto.Pcamera;
                ti.OssBucket = uploadRenderDto.oss;
                ti.OssDomain = uploadRenderDto.download_oss_host;
                ti.Status = (int)status;
                Render3xRow r = new Render3xRow(ti);
                r.UploadProgress = prog;
                // The row goes to the top only when exactly one of the two is true. For example, a
                // ManageTeamTask holder with a non-sub task is shown, while a user without that
                // permission and a non-sub task is not.
                if (PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.ManageTeamTask, false, false) != uploadRenderDto.IsSubTask)
                {
                    TaskInfos.Insert(0, r);
                }
                // NoData is updated even when no row was inserted.
                if (TaskInfos.Count == 0)
                    NoData = true;
                else
                    NoData = false;
        }
    }
}
