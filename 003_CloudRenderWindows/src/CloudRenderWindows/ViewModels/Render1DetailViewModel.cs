/*
 * Shows one render task's progress: the task is fetched from the server and its parts (frame_type
 * 5) are laid out as a grid over a panel of at most 700 by 320. Each part's image and the first
 * frame_type 2 image are then downloaded in the background. Loading the view runs InitData and
 * starts a loop that reloads every 30 seconds while is_render is 1. InitData fills renderInfo and
 * Nodes before calling SetImageSize, InitImage and InitOA, which all read them. The command
 * resubmits every part, and one CancellationTokenSource is shared by the reload loop and the close
 * handler.
 */
using Caliburn.Micro;
using CloudRenderWindows.Enum;
using RalriLia.Shared;
using PelneZa;
using PelneZa.Models.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Utils;

namespace CloudRenderWindows.ViewModels
{
    public class Render1DetailViewModel : RenderDetailViewModel
    {
        /// <summary>
        /// Latest task data from the server, replaced on each successful InitData; SetImageSize,
        /// InitOA and the reload loop read it.
        /// </summary>
        public TaskRender renderInfo;

        public ObservableCollection<ChildTaskInfo> Nodes { set => Set(ref nodes, value); get => nodes; }

        private ObservableCollection<ChildTaskInfo> nodes;
        private double renderInfoWidth;
        /// <summary>
        /// Task id, sent with every request and used to find this task's entries on resubmit.
        /// </summary>
        private long id;
        /// <summary>
        /// Cancelled when the view closes; the reload loop checks it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Backing fields are set directly, so the view first shows the time "00:00" with no change
        /// notification.
        /// </summary>
        public Render1DetailViewModel(long id) : base(id)
        {
            cancellationTokenSource = new CancellationTokenSource();
            isShowTime = true;
            timeText = "00:00";
            this.id = id;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void RefData()
        {
            // Runs off the UI thread: each pass waits 30 s, then reloads through the Dispatcher
            // only while is_render is 1. Any other value ends the loop, and while renderInfo is
            // still null it keeps waiting. Cancellation is checked only after the wait, so the
            // loop can last up to 30 s after close.
            Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(30000);
                    if (renderInfo != null)
                    {
                        if (renderInfo.is_render == 1)
                        {
                            await Application.Current.Dispatcher.Invoke(async () => await InitData());
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// 第一次加载
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // InitData is not awaited, so polling starts before the first load ends.
            InitData();
            RefData();
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Only a real close stops polling; a deactivation that keeps the view alive leaves it
            // running.
            if (close)
            {
                cancellationTokenSource.Cancel();
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public async Task InitData()
        {
            var include = new
            {
                token = GlobalInfo.UserInfo.token,
                id
            };
            // A null or failed result leaves renderInfo, Nodes and all images unchanged.
            WebResult<TaskRender> d = await GlobalInfo.Web.PostAsync<WebResult<TaskRender>>(RenderUrl.TaskProcessUrl, include, false);
            if (d != null && d.IsOk)
            {
                renderInfo = d.data;
                // 服务器任务清单排序
                Nodes = new ObservableCollection<ChildTaskInfo>(d.data.imgs.Where(o => o.frame_type == 5).OrderBy(o => o.index));
                // Layout comes before the image loads, and Nodes must already hold the new list,
                // since SetImageSize counts it and writes each part's rectangle.
                SetImageSize();
                InitImage();
                InitOA();
            }
        }

        /// <summary>
        /// Fits the task's aspect ratio into 700 by 320 using the smaller scale. For 1920 by 1080,
        /// scale is 0.364583 and scaleHeight 0.296296, so height is 320 and width is about 568.89.
        /// With 4 parts each tile is (568.89 − 0.89) / 2 = 284 wide and 160 high, as the remainder
        /// is dropped before dividing.
        /// </summary>
        public override void SetImageSize()
        {
            double width = 0;
            double height = 0;
            double fixWidth = 700;
            double fixHeight = 320;
            double scale = Math.Round(fixWidth / renderInfo.width, 6);
            double scaleHeight = Math.Round(fixHeight / renderInfo.height, 6);
            if (scale >= scaleHeight)
            {
                width = renderInfo.width * scaleHeight;
                height = fixHeight;
            }
            else
            {
                width = fixWidth;
                height = renderInfo.height * scale;
            }

            PanelHeight = height;
            PanelWidth = width;
            // Single frames and square grids of 4, 9, 16, 25 and 36 parts get their own column count.
            int columns = 0;
            // An empty list also takes the single-frame branch, so one tile fills the panel.
            int nodesCount = Nodes.Count;
            // 只有一帧
            if (nodesCount <= 1)
            {
                ImgWidth = width;
                ImgHeight = height;
                columns = 1;
            }
            else if (nodesCount == 4)
            {
                ImgWidth = (width - width % 2) / 2;
                ImgHeight = (height - height % 2) / 2;
                columns = 2;
            }
            else if (nodesCount == 9)
            {
                ImgWidth = (width - width % 3) / 3;
                ImgHeight = (height - height % 3) / 3;
                columns = 3;
            }
            else if (nodesCount == 16)
            {
                ImgWidth = (width - width % 4) / 4;
                ImgHeight = (height - height % 4) / 4;
                columns = 4;
            }
            else if (nodesCount == 25)
            {
                ImgWidth = (width - width % 5) / 5;
                ImgHeight = (height - height % 5) / 5;
                columns = 5;
            }
            else if (nodesCount == 36)
            {
                ImgWidth = (width - width % 6) / 6;
                ImgHeight = (height - height % 6) / 6;
                columns = 6;
            }
            else
            {
                // Any other count gets the smallest square grid that holds every part.
                columns = (int)Math.Ceiling(Math.Sqrt(nodesCount));
                ImgWidth = (width - width % columns) / columns;
                ImgHeight = (height - height % columns) / columns;
            }
            // Part labels are kept 10 narrower than a tile.
            RenderInfoWidth = ImgWidth - 10;
            using (var t = Nodes.GetEnumerator())
            {
                while (t.MoveNext())
                {
                    // Each part's index picks its column (index % columns) and row (index /
                    // columns); the rectangle string is x,y,width,height, and the margin puts the
                    // label 20 above the tile's bottom.
                    t.Current.ImgRectDetail = $@"{t.Current.index % columns * ImgWidth},{t.Current.index / columns * ImgHeight},{ImgWidth},{ImgHeight}";
                    t.Current.Margin = new Thickness(t.Current.index % columns * ImgWidth, t.Current.index / columns * ImgHeight + ImgHeight - 20, 0, 0);
                }
            }
        }

        public double RenderInfoWidth
        {
            get => renderInfoWidth;
            set => Set(ref renderInfoWidth, value);
        }

        /// <summary>
        /// 获取任务图像
        /// </summary>
        public void InitImage()
        {
            // Nodes is null until a load succeeds.
            if (Nodes == null) return;
            using var t = Nodes.GetEnumerator();
            while (t.MoveNext())
            {
                // Each part is captured in its own variable, so every background job sets the
                // bitmap on the right part.
                var fpI = t.Current;
                if (!string.IsNullOrEmpty(fpI.url))
                {
                    GlobalInfo._taskEx.Run(() =>
                    {
                        // A random number from 1 to 99999 is added as the query, so each load asks
                        // for a new URL; requests time out after 3 s.
                        HttpItem item = new HttpItem()
                        {
                            URL = string.Format("{0}?{1}", fpI.url, new Random().Next(1, 100000)),
                            Timeout = 3000,
                            ResultType = ResultType.Byte,
                            Allowautoredirect = true
                        };

                        HttpResult res = new HttpHelper().GetHtml(item);

                        // On any other status the part keeps its previous bitmap.
                        if (res.StatusCode == HttpStatusCode.OK)//接口获取成功 
                        {
                            fpI.TaskChildImgUrlBitmap = Helper.ByteArrayToImage(res.ResultByte);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 获取任务检测图（AO）
        /// </summary>
        public void InitOA()
        {
            // Only the first frame_type 2 image is used; none, or an empty url, means no download.
            var fpOA = renderInfo.imgs.FirstOrDefault(b => b.frame_type == 2);
            if (fpOA != null && !string.IsNullOrEmpty(fpOA.url))
            {
                GlobalInfo._taskEx.Run(() =>
                {
                    // Same request as for parts, but with a 1 s timeout.
                    HttpItem item = new HttpItem()
                    {
                        URL = string.Format("{0}?{1}", fpOA.url, new Random().Next(1, 100000)),
                        Timeout = 1000,
                        ResultType = ResultType.Byte,
                        Allowautoredirect = true
                    };

                    HttpResult res = new HttpHelper().GetHtml(item);

                    if (res.StatusCode == System.Net.HttpStatusCode.OK)//接口获取成功 
                    {
                        OAUrlBitmap = Helper.ByteArrayToImage(res.ResultByte);
                    }
                });
            }

        }

        private BitmapImage oAUrlBitmap;
        public BitmapImage OAUrlBitmap
        {
            get => oAUrlBitmap;
            set => Set(ref oAUrlBitmap, value);
        }

        RelayCommand reSubmitCmd;
        public RelayCommand ReSubmitCmd
        {
            get
            {
                // Built once on first read and then reused.
                return reSubmitCmd ?? (reSubmitCmd = new RelayCommand(async (value) =>
                {
                    // Nodes stays null until a load succeeds: with no frames there is nothing to
                    // resubmit.
                    if (Nodes == null)
                    {
                        return;
                    }
                    // Stops unless the user confirms in the dialog.
                    if (!await GlobalInfo.MsgConfirm("确定要重新提交该任务吗？", "重新提交"))
                    {
                        return;
                    }

                    // type 1 with every part's Id joined by commas resubmits all parts of this
                    // task at once.
                    var param = new
                    {
                        token = GlobalInfo.UserInfo.token,
                        id,
                        child_ids = string.Join(",", Nodes.Select(o => o.Id)),
                        type = 1
                    };
                    WebResult webResult = await GlobalInfo.Web.PostAsync<WebResult>(RalriLia.Shared.RenderUrl.RestartFrameUrl, param, false);
                    if (webResult == null)
                    {
                        // With no response nothing is shown to the user.
                        return;
                    }
                    if (webResult.IsOk)
                    {
                        // On success this task's saved render settings are removed and it goes
                        // back in the main list as PlanRender.
                        var m = RenderSettingInfo.Renders.FirstOrDefault(b => b.TaskId == this.id);
                        if (m != null)
                        {
                            RenderSettingInfo.Renders.Remove(m);
                        }
                        Render1ViewModel.Instance.InsertOrUpdateTask(null, Render1Status.PlanRender, 0, "", this.id, 0);
                    }
                    else
                    {
                        // The server's message is shown as the reason.
                        GlobalInfo.Tip.ShowCenterTip(webResult.msg);
                    }
                }));
            }
        }

        /// <summary>
        /// 切换时间显示
        /// </summary>
        public void ShowTime()
        {
            // Toggling clears the text when hidden and resets it to "00:00" when shown.
            IsShowTime = !IsShowTime;
            if (IsShowTime)
            {
                TimeText = "00:00";
            }
            else
            {
                TimeText = null;
            }
        }

        bool isShowTime;
        public bool IsShowTime { get => isShowTime; set => Set(ref isShowTime, value); }

        string timeText;

        public string TimeText
        {
            set => Set(ref timeText, value);
            get => timeText;
        }

        /// <summary>
        /// 客服
        /// </summary>
        public void Customer()
        {
            // Opens a fixed address in the system browser through the IBrowserService resolved
            // from Caliburn's IoC container.
            Caliburn.Micro.IoC.Get<IBrowserService>().OpenWhitSystemBrowser("https://im.qq.com/amember");
        }

    }
}
