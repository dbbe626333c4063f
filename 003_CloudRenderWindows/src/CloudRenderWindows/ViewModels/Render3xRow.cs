/*
 * Holds the display state for one render task row. It copies the task's node list into a bindable
 * node collection and sizes the thumbnail grid and preview panel from two inputs: the count of
 * nodes with TaskState 0 and the final picture size. It then starts thumbnail loading for each
 * node. The constructor runs InitRowInfo once, and RefImage is the repeated refresh. RefImage
 * builds nodes only if none exist yet, and for some statuses it fetches fresh task details in the
 * background through RefreshAsync, which replaces the whole TaskInfo on the UI thread but keeps
 * the locally known status.
 */
using CloudRenderWindows.Model;
using CloudRenderWindows.Views;
using PelneZa;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CloudRenderWindows.ViewModels
{
    public partial class Render3xRow:NotifyBase
    {
        /// <summary>
        /// Read by RefImage: while true, nodes and thumbnails are refreshed whatever the task
        /// status.
        /// </summary>
        bool isOpenDetail;
        public bool IsOpenDetail
        {
            get { return isOpenDetail; }
            // Writes the field directly, without the Set call that the size properties use.
            set { isOpenDetail = value; }
        }
        double imgWidth;
        /// <summary>
        /// Width of one thumbnail cell in the node grid, written by CalcImageSize.
        /// </summary>
        public double ImgWidth
        {
            get { return imgWidth; }
            set
            {
                Set(ref imgWidth, value);
            }
        }
        double imgHeight;
        public double ImgHeight
        {
            get { return imgHeight; }
            set
            {
                Set(ref imgHeight, value);
            }
        }

        /// <summary>
        /// Height of the preview panel; CalcImageSize changes it only when the task has both final
        /// picture dimensions.
        /// </summary>
        public double PanelHeight
        {
            get { return panelHeight; }
            set
            {
                Set(ref panelHeight, value);
            }
        }

        double panelWidth;
        double panelHeight;

        bool isShowTimeOutTip;

        Task3xInfo lastTaskInfo;

        string taskStatus;

        RenderPayInfo payInfo;

        bool isGetPayInfo;

        double renderProgressWidth;
        double wholeTaskProgress;

        string wholeTaskTag;

        bool isHadFinish;

        RelayCommand openDetailCommand;
        RelayCommand closeDetailCommand;
        RelayCommand pauseCommand;
        RelayCommand continueCommand;
        RelayCommand stopCommand;
        RelayCommand deleteCommand;
        RelayCommand restartCommand;
        RelayCommand downloadCommand;
        RelayCommand openFolderCommand;
        RelayCommand payCommand;
        RelayCommand copyTaskIdCommand;
        RelayCommand refreshCommand;

        public Render3xRow(Task3xInfo task)
        {
            // TaskInfo must be assigned before InitRowInfo, which reads it at once.
            taskStatus = RenderWorkInfo.SERVER_TASK_STATUS_WAIT;
            TaskInfo = task;
            InitRowInfo();
        }
        /// <summary>
        /// 初始化任务条目信息
        /// </summary>
        public void InitRowInfo()
        {
            SetRenderAmount();
            // Only statuses 200, 202, 102 and 1 get a node grid. Any other status, or a null or
            // empty node list, stops after SetRenderAmount and leaves TaskNodes as it was.
            if (TaskInfo.Status != 200 && TaskInfo.Status != 202 && TaskInfo.Status != 102 && TaskInfo.Status != 1)
            {
                return;
            }
            if (TaskInfo.NodeTaskLst == null)
            {
                return;
            }
            if (TaskInfo.NodeTaskLst.Count == 0)
            {
                return;
            }
            //筛选出节点任务信息
            TaskInfo.TaskNodes = new System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo>(
                    from i in TaskInfo.NodeTaskLst
                    select i);
            // Both steps below need the nodes built above: the grid size counts them and InitImage
            // iterates TaskNodes.
            CalcImageSize();
            InitImage();
            SetTimeOutTip();
        }
        public void InitImage()
        {
            // TaskNodes must already be non-null; InitRowInfo and RefImage both build it before
            // calling this.
            foreach (var item in TaskInfo.TaskNodes)
            {
                if (item == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.NodeSmallImgUrl))
                {
                    continue;
                }
                // Nodes with a nonzero TaskState fetch their first thumbnail on the calling
                // thread. Every node with a URL, whatever its state, also queues the second fetch
                // on the shared task runner, so the loop returns before those fetches finish.
                if (item.TaskState != 0)
                {
                    Get3xNodeSmallImgUrl(item);
                }
                GlobalInfo._taskEx.Run(() =>
                {
                    Get3xNode2SmallImgUrl(item);

                });
            }
        }

        public void RefImage()
        {
            SetRenderAmount();
            // Nodes are rebuilt when they have not been built yet, either for status 200 or while
            // the detail view is open. In that case the grid size is also worked out here. A task
            // listed with no nodes (no RenderTasks) has none to build, as in InitRowInfo.
            if ((TaskInfo.Status == 200 || IsOpenDetail) && TaskInfo.NodeTaskLst != null)
            {
                if (TaskInfo.TaskNodes == null)
                {
                    TaskInfo.TaskNodes = new System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo>(
                            from i in TaskInfo.NodeTaskLst
                            select i);
                    CalcImageSize();
                }
                SetTimeOutTip();
                foreach (var item in TaskInfo.TaskNodes)
                {
                    if (null == item)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(item.NodeSmallImgUrl))
                    {
                        continue;
                    }
                    // Takes the URL from the NodeTaskLst entry with the same TaskNumber, or null
                    // if none matches. The emptiness check above tested the old value.
                    item.NodeSmallImgUrl = TaskInfo.NodeTaskLst.FirstOrDefault(x => x.TaskNumber == item.TaskNumber)?.NodeSmallImgUrl;
                    if (item.TaskState != 0)
                    {
                        Get3xNodeSmallImgUrl(item);
                    }
                    GlobalInfo._taskEx.Run(() =>
                    {
                        Get3xNode2SmallImgUrl(item);
                    });
                }
            }
            // These statuses queue RefreshAsync in the background, whether or not the node work
            // above ran.
            if (TaskInfo.Status == 103 || TaskInfo.Status == 104 || TaskInfo.Status == 1009 ||
                TaskInfo.Status == 1002 || TaskInfo.Status == 1001)
            {
                GlobalInfo._taskEx.Run(RefreshAsync);
            }
        }

        void CalcImageSize()
        {
            if (TaskInfo == null) return;
            if (TaskInfo.NodeTaskLst == null) return;
            // Only nodes with TaskState 0 decide the grid, and the method stops early when
            // there are none, so the sizes keep their previous values in that case.
            if (TaskInfo.NodeTaskLst.Count(x => x.TaskState == 0) == 0) return;
            var allRenderItems = TaskInfo.NodeTaskLst.Where(x => x.TaskState == 0).ToList();
            var maxPanelWidth = 254d;
            var maxPanelHeight = 200d;
            var imgWidth = 0d;
            var imgHeight = 0d;
            var renderItemCount = allRenderItems.Count();
            // Grid steps: one node or fewer fills the whole 254 by 200 panel. Counts of 4, 9, 16,
            // 25 and 36 divide both sides by 2 to 6, rounded to one decimal; for example, 9 nodes
            // give 84.7 by 66.7. Any other count leaves both sizes at 0.
            if (renderItemCount <= 1)
            {
                imgWidth = maxPanelWidth;
                imgHeight = maxPanelHeight;
            }
            else if (renderItemCount == 4)
            {
                imgWidth = Math.Round(maxPanelWidth / 2d, 1);
                imgHeight = Math.Round(maxPanelHeight / 2d, 1);
            }
            else if (renderItemCount == 9)
            {
                imgWidth = Math.Round(maxPanelWidth / 3d, 1);
                imgHeight = Math.Round(maxPanelHeight / 3d, 1);
            }
            else if (renderItemCount == 16)
            {
                imgWidth = Math.Round(maxPanelWidth / 4d, 1);
                imgHeight = Math.Round(maxPanelHeight / 4d, 1);
            }
            else if (renderItemCount == 25)
            {
                imgWidth = Math.Round(maxPanelWidth / 5d, 1);
                imgHeight = Math.Round(maxPanelHeight / 5d, 1);
            }
            else if (renderItemCount == 36)
            {
                imgWidth = Math.Round(maxPanelWidth / 6d, 1);
                imgHeight = Math.Round(maxPanelHeight / 6d, 1);
            }

            // Without a final picture size the cell size is used unscaled and the panel size is
            // left unchanged.
            if (!TaskInfo.FinalPicWidth.HasValue || !TaskInfo.FinalPicHeight.HasValue)
            {
                ImgWidth = imgWidth;
                ImgHeight = imgHeight;
                return;
            }

            // The smaller of the two ratios decides which side fits exactly. Example with 4 nodes
            // and a 1920 by 1080 picture: the cell is 127 by 100, widthRatio 0.066146 is below
            // heightRatio 0.092593, so ImgHeight = 1080 × 0.066146 = 71.43768. PanelWidth stays
            // 254, and PanelHeight = 1080 × 0.132292 + 1 = 143.87536.
            var widthRatio = Math.Round(imgWidth / TaskInfo.FinalPicWidth.Value, 6);
            var heightRatio = Math.Round(imgHeight / TaskInfo.FinalPicHeight.Value, 6);
            var panelWidthRatio = Math.Round(maxPanelWidth * 1d / TaskInfo.FinalPicWidth.Value, 6);
            var panelHeightRatio = Math.Round(maxPanelHeight * 1d / TaskInfo.FinalPicHeight.Value, 6);

            // 宽度一致的情况下，计算高度
            if (widthRatio < heightRatio)
            {
                ImgWidth = imgWidth;
                ImgHeight = TaskInfo.FinalPicHeight.Value * widthRatio;
                PanelWidth = maxPanelWidth;
                PanelHeight = TaskInfo.FinalPicHeight.Value * panelWidthRatio + 1d;
                return;
            }
            // 高度一致的情况下，计算宽度
            ImgWidth = TaskInfo.FinalPicWidth.Value * heightRatio;
            ImgHeight = imgHeight;
            // Here the height fits exactly: the panel keeps the 200 height, and its width follows
            // the picture's aspect, plus 1.
            PanelWidth = TaskInfo.FinalPicWidth.Value * panelHeightRatio + 1d;
            PanelHeight = maxPanelHeight;
        }

        /// <summary>
        /// 重新读取本任务的详情（节点、费用等），保留本地显示的状态
        /// </summary>
        private async Task RefreshAsync()
        {
            // Sends this one task id as a string under taskIds; the reply is searched for the
            // entry with the same TaskId.
            var param = new { taskIds = TaskInfo.TaskId.ToString() };
            var result = await GlobalInfo.Web.RenderAsyncEx<RalriLia.Shared.Model.Render3xResultDto<System.Collections.Generic.List<Task3xInfo>>>(
                RalriLia.Shared.Render.Render3xUrl.RefTaskListUrl, param, System.Net.Http.HttpMethod.Post);
            var info = result?.Data?.FirstOrDefault(o => o.TaskId == TaskInfo.TaskId);
            // A failed call, missing data or no matching entry leaves TaskInfo untouched.
            if (info == null)
                return;
            // The fetched status is replaced with the local one, so only the other details change.
            // The assignment goes through the dispatcher because RefImage runs this method on the
            // background task runner.
            info.Status = TaskInfo.Status;
            System.Windows.Application.Current.Dispatcher.Invoke(() => TaskInfo = info);
        }
    }
}
