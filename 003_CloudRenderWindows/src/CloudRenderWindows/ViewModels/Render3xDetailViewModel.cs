/*
 * A detail view model for one render task row. When its view loads, it rebuilds the list of type 1
 * subtask nodes and downloads each node's thumbnail bytes in background work. It also downloads
 * the first type 0 (main) node's image the same way and sizes the image and panel from the subtask
 * count and the final picture size. A resubmit command posts a re-render request for the selected
 * subtask after a status-dependent confirmation, then updates the local node, render list and
 * status. Other members toggle a time display and open a customer page in the system browser.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Net;
using System.Net.Http;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CloudRenderWindows.Model;
using Caliburn.Micro;
using Microsoft.Win32;
using PelneZa;
using System.Threading;
using System.Threading.Tasks;
using PelneZa.Models.DataBase;
using System.Windows.Threading;
using RalriLia.Shared;
using System.Linq;
using RalriLia.Shared.Render;
using RalriLia.Shared.Model;
using System.Diagnostics;

namespace CloudRenderWindows.ViewModels
{
    public class Render3xDetailViewModel : RenderDetailViewModel
    {
        CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Falls back to this class's assembly when there is no entry assembly; used to build the
        /// "c4-Major.Minor.Build.Revision" version string sent with resubmits.
        /// </summary>
        static readonly Version ClientVersion = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(Render3xDetailViewModel).Assembly).GetName().Version;

        /// <summary>
        /// The base class receives only the task id; the row goes through the TaskInfo setter so a
        /// change notification is raised.
        /// </summary>
        public Render3xDetailViewModel(Render3xRow row) : base(row.TaskInfo.TaskId)
        {
            TaskInfo = row;
        }
        Render3xRow task;
        /// <summary>
        /// 每个任务对象
        /// </summary>
        public Render3xRow TaskInfo
        {
            get { return task; }
            set { Set(ref task, value); }
        }

        /// <summary>
        /// 重新计算父窗体大小
        /// </summary>
        private void ResetWindowSize()
        {
            // Returns without touching sizes when there is no row, no node list, or no type 1
            // node.
            if (TaskInfo == null)
                return;
            if (TaskInfo.TaskInfo.NodeTaskLst == null)
                return;
            //单个
            if (TaskInfo.TaskInfo.NodeTaskLst.All(o => o.NodeTaskType != 1))
                return;

            //关联
            List<NodeTaskInfo> successInfo = TaskInfo.TaskInfo.NodeTaskLst.Where(o => o.NodeTaskType == 1).ToList();
            double defaultWidth = 700;
            double defaultHeight = 320;
            double imgWidth = 0;
            double imgHeight = 0;

            int successCount = successInfo.Count();
            // The grid divisor is the square root of the subtask count: 1, 4, 9, 16, 25 or 36
            // subtasks give 1 to 6 tiles per side over the 700x320 area. Any other count leaves
            // both tile sizes at 0.
            switch (successCount)
            {
                case 0:
                case 1:
                    imgWidth = defaultWidth;
                    imgHeight = defaultHeight;
                    break;
                case 4:
                    imgWidth = Math.Round(defaultWidth / 2d, 1);
                    imgHeight = Math.Round(defaultHeight / 2d, 1);
                    break;
                case 9:
                    imgWidth = Math.Round(defaultWidth / 3d, 1);
                    imgHeight = Math.Round(defaultHeight / 3d, 1);
                    break;
                case 16:
                    imgWidth = Math.Round(defaultWidth / 4d, 1);
                    imgHeight = Math.Round(defaultHeight / 4d, 1);
                    break;
                case 25:
                    imgWidth = Math.Round(defaultWidth / 5d, 1);
                    imgHeight = Math.Round(defaultHeight / 5d, 1);
                    break;
                case 36:
                    imgWidth = Math.Round(defaultWidth / 6d, 1);
                    imgHeight = Math.Round(defaultHeight / 6d, 1);
                    break;
            }

            // Without a known final picture size, the tile keeps the plain grid size and the panel
            // size is left unchanged.
            if (!TaskInfo.TaskInfo.FinalPicWidth.HasValue || !TaskInfo.TaskInfo.FinalPicHeight.HasValue)
            {
                ImgWidth = imgWidth;
                ImgHeight = imgHeight;
                return;
            }

            // Scale factors are rounded to 6 decimals. With 4 subtasks (tile 350x160) and a
            // 1920x1080 picture, widthrate 0.182292 exceeds heightrate 0.148148, so the else
            // branch gives ImgWidth ≈ 284.4, ImgHeight 160, PanelWidth 1920*0.296296+15 ≈ 583.9
            // and PanelHeight 320.
            double widthrate = Math.Round(imgWidth / TaskInfo.TaskInfo.FinalPicWidth.Value, 6);
            double heightrate = Math.Round(imgHeight / TaskInfo.TaskInfo.FinalPicHeight.Value, 6);
            double panelWidthRate = Math.Round(defaultWidth * 1d / TaskInfo.TaskInfo.FinalPicWidth.Value, 6);
            double panelHeightRate = Math.Round(defaultHeight * 1d / TaskInfo.TaskInfo.FinalPicHeight.Value, 6);
            // The smaller ratio wins so the scaled picture fits inside the tile on both axes. The
            // panel keeps that axis at its default and scales the other one, plus 15.
            if (widthrate < heightrate)
            {
                ImgWidth = imgWidth;
                ImgHeight = TaskInfo.TaskInfo.FinalPicHeight.Value * widthrate;
                PanelWidth = defaultWidth;
                PanelHeight = TaskInfo.TaskInfo.FinalPicHeight.Value * panelWidthRate + 15d;
            }
            else
            {
                ImgWidth = TaskInfo.TaskInfo.FinalPicWidth.Value * heightrate;
                ImgHeight = imgHeight;
                PanelWidth = TaskInfo.TaskInfo.FinalPicWidth.Value * panelHeightRate + 15d;
                PanelHeight = defaultHeight;
            }
        }

        /// <summary>
        /// Data is rebuilt each time the view loads, after the base handling.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            InitData();
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // A task listed before it has nodes (no RenderTasks) has nothing to show.
            if (this.TaskInfo.TaskInfo.NodeTaskLst == null)
                return;
            // TaskNodes is rebuilt on every call, from type 1 nodes only.
            this.TaskInfo.TaskInfo.TaskNodes = new ObservableCollection<NodeTaskInfo>(this.TaskInfo.TaskInfo.NodeTaskLst.Where(o => o.NodeTaskType == 1).ToList());

            foreach (NodeTaskInfo n in this.TaskInfo.TaskInfo.TaskNodes)
            {
                if (n == null)
                    continue;
                if (string.IsNullOrEmpty(n.NodeSmallImgUrl))
                    continue;
                // Relative paths get the application base directory prepended. A path already
                // starting with it is left alone, so repeated loads don't prefix it twice.
                if (n.NodeSmallImgUrl.StartsWith("http://") == false && n.NodeSmallImgUrl.StartsWith(AppDomain.CurrentDomain.BaseDirectory) == false)
                {
                    n.NodeSmallImgUrl = AppDomain.CurrentDomain.BaseDirectory + n.NodeSmallImgUrl;
                }

                // Each thumbnail download runs separately in the background. A non-OK response
                // leaves NodeSmallImgByte as it was.
                GlobalInfo._taskEx.Run(() =>
                {
                    Utils.HttpResult result;
                    Utils.HttpItem item = new Utils.HttpItem();
                    // The random t query value makes each request URL differ, so a cached copy is
                    // not reused.
                    item.URL = $"{n.NodeSmallImgUrl}?t={new Random().Next(1, 100000)}";
                    item.Timeout = 1000;
                    item.ResultType = Utils.ResultType.Byte;
                    result = new Utils.HttpHelper().GetHtml(item);
                    if (result.StatusCode != HttpStatusCode.OK)
                        return;
                    n.NodeSmallImgByte = result.ResultByte;
                });
            }

            // Only the first type 0 node is used as the main node.
            NodeTaskInfo mainNode = TaskInfo.TaskInfo.NodeTaskLst.FirstOrDefault(o => o.NodeTaskType == 0);
            if (mainNode != null)
            {
                GlobalInfo._taskEx.Run(() =>
                {
                    HttpResultHolder:
                    ;
                    Utils.HttpResult pth;
                    Utils.HttpItem fs = new Utils.HttpItem();
                    if (mainNode.NodeSmallImgUrl.StartsWith("http://") == false && mainNode.NodeSmallImgUrl.StartsWith(AppDomain.CurrentDomain.BaseDirectory) == false)
                    {
                        mainNode.NodeSmallImgUrl = AppDomain.CurrentDomain.BaseDirectory + mainNode.NodeSmallImgUrl;
                    }
                    fs.URL = $"{mainNode.NodeSmallImgUrl}?t={new Random().Next(1, 100000)}";
                    fs.Timeout = 1000;
                    fs.ResultType = Utils.ResultType.Byte;
                    pth = new Utils.HttpHelper().GetHtml(fs);
                    if (pth.StatusCode != HttpStatusCode.OK)
                        return;
                    // The byte array is turned into a BitmapImage through the property setter, so
                    // bound views are notified.
                    this.OAUrlBitmap = Helper.ByteArrayToImage(pth.ResultByte);
                });
            }
            // Runs right away, without waiting for the background downloads.
            ResetWindowSize();
        }

        NodeTaskInfo currentNodeTask;
        /// <summary>
        /// 当前选中的任务节点
        /// </summary>
        public NodeTaskInfo CurrentNodeTask
        {
            get { return currentNodeTask; }
            set { Set(ref currentNodeTask, value); }
        }

        /// <summary>
        /// 关闭时回调
        /// </summary>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (close)
            {
                // Cancellation applies only on a real close.
                cancellationTokenSource?.Cancel();
            }

            // Cleared on every deactivation, close or not.
            TaskInfo.IsOpenDetail = false;
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        BitmapImage _OAUrlBitmap = null;
        public BitmapImage OAUrlBitmap
        {
            get
            {
                return _OAUrlBitmap;
            }
            set
            {
                Set(ref _OAUrlBitmap, value);

            }
        }

        RelayCommand reSubmitCmd = null;
        public RelayCommand ReSubmitCmd
        {
            get
            {
                // The command is created once on first access and reused.
                return reSubmitCmd ?? (reSubmitCmd = new RelayCommand(async b =>
                {
                    if (CurrentNodeTask == null)
                    {
                        GlobalInfo.Log.Debug("CurrentNodeTask==null");
                        return;
                    }
                    // A type 0 node is the main node and cannot be resubmitted.
                    if (CurrentNodeTask.NodeTaskType == 0)
                        return;

                    int count = TaskInfo.TaskInfo.NodeTaskLst.Count(o => o.NodeTaskType == 1);
                    int freeCount = TaskInfo.TaskInfo.NodeTaskLst.Count(o => o.NodeTaskType == 1 && o.FreeRenderState == 0);
                    BucketPortInfo bucket = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(o => IsTaskBucket(o));

                    int status = TaskInfo.TaskInfo.Status;
                    // With status 200 and every subtask free (FreeRenderState 0), one prompt is
                    // shown. With status 200 and none free, or status 1001, 1002 or 103, a subtask
                    // prompt is shown. Other cases, such as status 200 with 2 of 4 free, submit
                    // without asking.
                    if (status == 200 && count == freeCount)
                    {
                        if (!await GlobalInfo.MsgConfirm("确定要重新渲染吗?", "提示"))
                            return;
                    }
                    else if ((status == 200 && freeCount == 0) || status == 1002 || status == 1001 || status == 103)
                    {
                        if (!await GlobalInfo.MsgConfirm("确定要重新渲染该子任务吗?", "提示"))
                            return;
                    }

                    // Posts the task id, the selected subtask's TaskNumber and the client version
                    // string.
                    RalriLia.Shared.Model.Render3xResultDto result = await GlobalInfo.Web.RenderAsyncEx<RalriLia.Shared.Model.Render3xResultDto>(
                    Render3xUrl.ReRenderUserSubTaskUrl, new
                    {
                        TaskId = TaskInfo.TaskInfo.TaskId,
                        SubTaskIndex=CurrentNodeTask.TaskNumber,
                        Version=$"c4-{ClientVersion.Major}.{ClientVersion.Minor}.{ClientVersion.Build}.{ClientVersion.Revision}"
                    }
                     , HttpMethod.Post);
                    // A null or failed result is only logged; local state stays unchanged.
                    if (result == null)
                    {
                        GlobalInfo.Log.Debug("result==null");
                        return;
                    }
                    if (!result.ApiResult)
                    {
                        GlobalInfo.Log.Debug(result.Message);
                        return;
                    }

                    // Every node, including the main node, is marked FreeRenderState 1.
                    foreach (NodeTaskInfo n in TaskInfo.TaskInfo.NodeTaskLst)
                    {
                        n.FreeRenderState = 1;
                    }
                    // The first render setting entry with this task's id is removed.
                    LLRender render = RenderSettingInfo.Renders.FirstOrDefault(IsTaskRender);
                    if (render != null)
                    {
                        RenderSettingInfo.Renders.Remove(render);
                    }
                    // The local status becomes 101 without waiting for the server to report it.
                    TaskInfo.TaskInfo.Status = 101;
                    GlobalInfo.Log.Debug("提交渲染成功");
                }));
            }
        }

        /// <summary>
        /// 判断提交任务所在的bucket  
        /// </summary>
        private bool IsTaskBucket(BucketPortInfo b)
        {
            // A bucket matches only when both its Suffix equals the task's OssDomain and its
            // Bucket equals OssBucket; a null entry never matches.
            if (b != null)
            {
                if (b.Suffix == TaskInfo.TaskInfo.OssDomain)
                    return b.Bucket == TaskInfo.TaskInfo.OssBucket;

            }
            return false;
        }
        /// <summary>
        /// Flips the flag and sets the button text to the opposite action. TimeText stays null
        /// until the first call.
        /// </summary>
        public void ShowTime()
        {
            IsShowTime = !IsShowTime;
            if (IsShowTime)
                TimeText = "隐藏时间";
            else
                TimeText = "显示时间";
        }
        bool _isShowTime = false;
        public bool IsShowTime
        {
            get { return _isShowTime; }
            set { Set(ref _isShowTime, value); }
        }
        string timeText;
        public string TimeText
        {
            get { return timeText; }
            set { Set(ref timeText, value); }
        }
        public void Customer()
        {
            // The browser service is resolved from the Caliburn.Micro IoC container at each call.
            IBrowserService browserService = IoC.Get<IBrowserService>();
            browserService.OpenWhitSystemBrowser(PelneZa.Implements.Api.WebUrl.qqCustomer);
        }

        /// <summary>
        /// Render entries are matched to this task by TaskId alone.
        /// </summary>
        private bool IsTaskRender(PelneZa.Models.DataBase.LLRender b)
        {
            return b.TaskId == TaskInfo.TaskInfo.TaskId;
        }
    }
}
