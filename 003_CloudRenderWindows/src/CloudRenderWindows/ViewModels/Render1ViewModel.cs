/*
 * Keeps one shared, observable list of render task rows for the render page and keeps it in step
 * with the server and with local upload and download progress. When the view loads it posts a
 * search whose new items are appended as rows, with their thumbnails fetched in the background. It
 * then starts a loop that re-reads in-render rows from the server every 30 seconds. Transfer
 * callbacks and the pending-upload list insert or update rows, and DeleteTask removes selected
 * finished rows once the server confirms. Changes to the collection and to row properties are
 * marshalled through the UI dispatcher, because most callers run on background threads.
 */
namespace CloudRenderWindows.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using Caliburn.Micro;
    using CloudRenderWindows.Enum;
    using CloudRenderWindows.Transfer;
    using RalriLia.Shared;
    using PelneZa;
    using PelneZa.Business.Render;
    using PelneZa.Models.Dto;
    using Newtonsoft.Json;
    using PelneZa.Models.DataBase;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.IO;
    using Utils;

    public class Render1ViewModel : Screen
    {
        /// <summary>
        /// Only keyword is sent by SearchData; the search filter fields are public so the view or
        /// other code can set them before a search.
        /// </summary>
        public string keyword = "";
        public string searchTime = "全部";
        public int pageIndex = 1;

        public string filterStr = "";
        public string searchUserId = "";
        private static Render1ViewModel _instance;
        /// <summary>
        /// Built on first access; the constructor is private, so every caller shares this one list
        /// of rows.
        /// </summary>
        public static Render1ViewModel Instance
        {
            get
            {
                if (_instance == null)  _instance = new Render1ViewModel();
                return _instance;
            }
        }

        /// <summary>
        /// The polling loop in RefData checks this only before each 30-second wait, so a cancel
        /// takes effect after the round in progress.
        /// </summary>
        public CancellationTokenSource tokenSource = new CancellationTokenSource();

        public long Servertime;
        /// <summary>
        /// Captured when the singleton is built, so the first use of Instance needs a running WPF
        /// Application.
        /// </summary>
        public Dispatcher dispatcher=System.Windows.Application.Current.Dispatcher;

        private ObservableCollection<Render1Row> taskInfos;
        private bool noData;
        private Visibility visNoData;

        private Render1ViewModel()
        {
            taskInfos = new ObservableCollection<Render1Row>();
        }


        #region 清除任务

        /// <summary>
        /// 清除状态不为60/105的任务
        /// </summary>
        public void ClearTask()
        {
            // The matching rows are copied with ToList before any removal, because removing from
            // an ObservableCollection while it is being enumerated throws.
            CoreUtil.ForEachEx(TaskInfos.Where(o => o.TaskInfo.Status != 60 && o.TaskInfo.Status != 105).ToList(), (Render1Row b) =>
            {
                TaskInfos.Remove(b);
            });
        }

        #endregion

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The user id is set before searching, and polling starts after the first search is
            // issued. With no signed-in user (an offline start) it stays empty; RefData then skips
            // its rounds.
            this.searchUserId = GlobalInfo.UserInfo?.UserId.ToString() ?? "";
            SearchData();
            RefData();
        }

        #region 任务列表/是否为空

        public ObservableCollection<Render1Row> TaskInfos
        {
            get { return taskInfos; }
            set { Set(ref taskInfos, value); }
        }

        #endregion
       
        #region 获取数据

        public async void SearchData()
        {
            try
            {
                // task_ids holds the comma-joined ids of rows owned by the current user. With no
                // signed-in user the UserId access throws, and the empty catch ends the call
                // silently.
                var para = new
                {
                    keyword = keyword,
                    task_ids = string.Join(",", TaskInfos.Where(o => o.TaskInfo.user_id.ToString() == GlobalInfo.UserInfo.UserId).Select(o => o.TaskInfo.TaskID))
                };
                var paraurl = RenderUrl.TasksInfoUrl;
                var dt = await GlobalInfo.Web.PostAsync<PelneZa.WebResult<Render1Result>>(paraurl, para);
                // When the call returns nothing or a failed result, no rows change; only NoData is
                // recomputed from the current count.
                if (dt == null)
                {
                    NoData = TaskInfos.Count == 0;
                    return;
                }
                if (!dt.IsOk || dt.data?.items == null)
                {
                    NoData = TaskInfos.Count == 0;
                    return;
                }
                // Thumbnails start downloading before the rows exist; each is written onto the
                // Render1Info object that the new row wraps.
                DownloadImg(dt.data.items);
                // Merge rule: ids already listed are skipped, so this never overwrites a row and
                // only appends new ones. Rows {5,7} with a reply of {7,9} gain only 9, at the end.
                dispatcher.Invoke(() =>
                {
                    foreach (Render1Info info in dt.data.items)
                    {
                        if (TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == info.TaskID) != null)
                            continue;
                        TaskInfos.Add(new Render1Row(info));
                    }
                    NoData = TaskInfos.Count == 0;
                });
            }
            catch (System.Exception ex)
            {
                ;
            }
        }


        public bool NoData
        {
            get { return noData; }
            set
            {
                if (noData != value)
                {
                    Set(ref noData, value);
                }
            }
        }


        #endregion

        #region 任务下载

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="renders"></param>
        public void DownloadImg(List<Render1Info> renders)
        {
            // Each item with an image URL gets its own background job, so downloads run in
            // parallel and finish in any order.
            foreach (var render1 in renders)
            {
                var render = render1;
                if (!string.IsNullOrEmpty(render.TaskImgUrl))
                {
                    GlobalInfo._taskEx.Run(async () =>
                    {
                        // The cache file name is derived from the URL, so a second search for the
                        // same image finds the file and skips the download.
                        var path = Helper.GetImageCachePath(render.TaskImgUrl, ".jpg");
                        if (!File.Exists(path))
                        {
                            Helper.DownloadFile(render.TaskImgUrl, path);
                        }

                        // The image is loaded and assigned through the dispatcher so the object is
                        // created and set on the UI thread.
                        dispatcher.Invoke(() =>
                        {
                            render.TaskImgUrlBitmap = Helper.GetImageFromFile(path);
                        });
                    });
                }
            }
        }
        #endregion

        #region 执行、取消任务

        public void InsertOrUpdateTask(PelneZa.Business.Render.UploadRenderInfo uploadRenderDto, Render1Status status, double prog, string speed, long taskId, int waitNum = 0)
        {
            // With neither a DTO nor an id there is no row to find or create.
            if (uploadRenderDto == null && taskId == 0)
            {
                return;
            }

            Render1Row render = null;
            // The DTO's TaskId takes priority over taskId for the lookup, which runs before
            // switching to the UI thread.
            if (uploadRenderDto == null)
            {
                render = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == taskId);
            }
            else
            {
                render = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == uploadRenderDto.TaskId);
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // An unknown task goes to TaskInsert, which drops it when no DTO was given, so
                // id-only progress for an unlisted task is ignored.
                if (render == null)
                {
                    TaskInsert(uploadRenderDto, status, prog);
                    return;
                }

                // 更新
                if (taskId == 0)
                {
                    render.TaskInfo.SceneName = uploadRenderDto.SceneName;
                    render.TaskInfo.RenderCamera = uploadRenderDto.RenderCamera;
                }

                // Zero means no queue count was reported, and the previous WaitingCount is kept.
                if (waitNum != 0)
                {
                    render.TaskInfo.WaitingCount = waitNum;
                }

                render.TaskInfo.Status = (int)status;
                render.UploadProgress = prog;
                // Only the text before "- 剩余" is kept, for example "2MB/s - 剩余 10s" becomes "2MB/s
                // ". A speed without that marker is kept whole.
                render.Speed = speed.Split(new string[] { "- 剩余" }, StringSplitOptions.None)[0];
            });
        }

        public void TaskInsert(PelneZa.Business.Render.UploadRenderInfo uploadRenderDto, Render1Status status, double prog)
        {
            if (uploadRenderDto == null)
            {
                return;
            }

            // A duplicate id is ignored, so repeated progress callbacks cannot add a second row.
            if (TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == uploadRenderDto.TaskId) != null)
            {
                return;
            }

            Render1Info info = new Render1Info();
            info.TaskID = uploadRenderDto.TaskId;
            info.SceneName = uploadRenderDto.SceneName;
            info.RenderCamera = uploadRenderDto.RenderCamera;
            info.Status = (int)status;
            Render1Row render = new Render1Row(info);
            render.UploadProgress = prog;

            // Personal accounts list only non-team tasks and enterprise accounts list only team
            // tasks. A task that fails this rule is built but never added.
            if (!GlobalInfo.IsEnterprise)
            {
                if (!uploadRenderDto.IsTeamTask)
                {
                    TaskInfos.Insert(0, render);
                }
            }
            else if (uploadRenderDto.IsTeamTask)
            {
                TaskInfos.Insert(0, render);
            }

            // Only VisNoData is changed here; NoData keeps its last value.
            if (TaskInfos.Any())
            {
                VisNoData = Visibility.Collapsed;
            }
        }

        #region 添加新任务

        int progress;
        /// <summary>
        /// 页面加载进度（0–100）
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set { Set(ref progress, value); }
        }

        /// <summary>
        /// 把待上传列表中还没显示的任务加到列表
        /// </summary>
        public void RefreshTaskQueue()
        {
            // Walks a copy of the pending-upload list and adds only tasks that have no row yet.
            // AddTask itself does no duplicate check.
            foreach (var info in RenderData.UploadRender1Lst.ToList())
            {
                if (TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == info.TaskId) == null)
                {
                    AddTask(info);
                }
            }
        }

        /// <summary>
        /// 添加新任务
        /// </summary>
        /// <param name="renderInfo">上传的内容数据</param>
        public void AddTask(PelneZa.Business.Render.UploadRenderInfo renderInfo)
        {
            // Item1 of the stored local info becomes output_file_name and Item2 becomes
            // storage_url. Both are written back onto the caller's renderInfo object.
            var data = CloudRenderWindows.Transfer.RayFilesTransmit.GetTaskLocalInfo(renderInfo.TaskId);
            if (data != null)
            {
                renderInfo.storage_url = data.Item2;
                renderInfo.output_file_name = data.Item1;
            }

            var newInfo = new Render1Info();
            newInfo.TaskID = renderInfo.TaskId;
            newInfo.SceneName = renderInfo.SceneName;
            newInfo.RenderCamera = renderInfo.RenderCamera;
            // Queued uploads start with status 60, one of the two statuses that ClearTask keeps.
            newInfo.Status = 60;
            Render1Row row = new Render1Row(newInfo);

            // Same account rule as TaskInsert: personal accounts get non-team tasks and enterprise
            // accounts get team tasks.
            if (!GlobalInfo.IsEnterprise)
            {
                if (!renderInfo.IsTeamTask)
                {
                    dispatcher.Invoke(() =>
                    {
                        TaskInfos.Insert(0, row);
                    });
                }
            }
            else if (renderInfo.IsTeamTask)
            {
                dispatcher.Invoke(() =>
                {
                    TaskInfos.Insert(0, row);
                });
            }
        }
        #endregion

        #region 下载上传

        /// <summary>
        /// 下载进度更新
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="status"></param>
        /// <param name="prog"></param>
        /// <param name="speed"></param>
        public void DownloadUpdataTask(long taskId, Render1Status status, double prog, string speed = "")
        {
            // The lookup runs off the UI thread; an id with no row is ignored. The default empty
            // speed stays empty after the split.
            Render1Row row = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == taskId);
            if (row == null)
            {
                return;
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                row.TaskInfo.Status = (int)status;
                row.DownloadProgress = prog;
                row.DownloadSpeed = speed.Split(new string[] { "- 剩余" }, StringSplitOptions.None)[0];
            });
        }

        #endregion

        #endregion

        #region 查询任务

        /// <summary>
        /// Each call starts another independent loop that shares tokenSource; OnViewLoaded calls it
        /// every time the view loads.
        /// </summary>
        public void RefData()
        {
            Task.Run(async () =>
            {
                while (!tokenSource.IsCancellationRequested)
                {
                    // 30秒刷新一次
                    await Task.Delay(30000);

                    // Rounds are skipped, not ended, while there is no user or no row, so polling
                    // resumes once either appears.
                    if (GlobalInfo.UserInfo == null || TaskInfos == null || !TaskInfos.Any())
                    {
                        continue;
                    }

                    // Only rows with status 115 or 120 are sent; rows in other states are never
                    // refreshed by this loop.
                    var taskList = TaskInfos.Where(o => o.TaskInfo.Status == 115 || o.TaskInfo.Status == 120).ToList();
                    if (!taskList.Any())
                    {
                        continue;
                    }

                    var para = new
                    {
                        token = GlobalInfo.UserToken,
                        task_ids = string.Join(",", taskList.Select(o => o.TaskInfo.TaskID))
                    };
                    var dt = await GlobalInfo.Web.PostAsync<PelneZa.WebResult<Render1Result>>(RenderUrl.QueryTasksInRenderUrl, para, false);
                    if (dt == null || !dt.IsOk)
                    {
                        continue;
                    }

                    // Each returned item replaces the matching row's TaskInfo whole and then
                    // reloads the row's image. Items with no matching row are ignored.
                    foreach (var t in dt.data.items)
                    {
                        Render1Info task1 = t;
                        Render1Row render = TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == task1.TaskID);
                        if (render != null)
                        {
                            dispatcher.Invoke(() =>
                            {
                                render.TaskInfo = task1;
                                render.RefImage();
                            });
                        }
                    }
                }
            });
        }


        #endregion

        #region 删除任务

        /// <summary>
        /// 删除任务
        /// </summary>
        public async Task DeleteTask()
        {
            // rows is a deferred query, so the selection is read again each time it is enumerated,
            // including after the confirmation await.
            var rows = TaskInfos.Where(o => o.IsSelected);
            if (!rows.Any())
            {
                GlobalInfo.Tip.ShowCenterTip("请选择要删除的任务");
                return;
            }

            // A single selected row whose status is not in this finished set blocks the whole
            // delete.
            if (rows.Where(o => o.TaskInfo.Status != 62 && o.TaskInfo.Status != 64 && o.TaskInfo.Status != 65
                && o.TaskInfo.Status != 105 && o.TaskInfo.Status != 125 && o.TaskInfo.Status != 126
                && o.TaskInfo.Status != 130 && o.TaskInfo.Status != 135).Any())
            {
                GlobalInfo.Tip.ShowCenterTip("暂不支持删除处理中任务");
                return;
            }

            // Rows owned by another user need the DeleteOtherTask permission. Without it the
            // method returns here without showing its own message.
            if (rows.Any(o => o.TaskInfo.user_id.ToString() != GlobalInfo.UserInfo.UserId)
                && !GlobalInfo.IsHaveCompanyPermission(Permissions.DeleteOtherTask, false, true))
            {
                return;
            }

            var actBln = await GlobalInfo.MsgConfirm("确认删除所有已完成/已取消/已失败任务(暂不支持删除处理中任务)？", "温馨提示");
            if (actBln == false) return;

            var para = new { token = GlobalInfo.UserToken, task_ids = string.Join(",", rows.Select(o => o.TaskInfo.TaskID)) };

            var url = RenderUrl.DeleteTaskUrl;
            // Rows are removed only after the server reports success; ToList copies them first so
            // removal does not disturb the query.
            var task = await GlobalInfo.Web.PostAsync<PelneZa.WebResult>(url, para, false);
            if (task != null && task.IsOk)
            {
                rows.ToList().ForEach(o => TaskInfos.Remove(o));
                GlobalInfo.Tip.ShowCenterTip("删除任务成功");
            }

            // Recomputed on every path past the confirmation, including a failed request.
            NoData = TaskInfos.Count == 0;
        }

        #endregion

        #region 任务列表是否为空

        /// <summary>
        /// A separate flag from NoData. In this class only TaskInsert sets it, and only to
        /// Collapsed.
        /// </summary>
        public Visibility VisNoData
        {
            get { return visNoData; }
            set { Set(ref visNoData, value); }
        }

        #endregion

    }

}
