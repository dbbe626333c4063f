/*
 * Holds the bindable state and commands for one row of the render-task list. Each property raises
 * change notification through Set, so the bound view refreshes when a value changes. The row wraps
 * a Task3xInfo. SetRenderAmount and SetTimeOutTip derive display text from it and must run after
 * TaskInfo is assigned, because both read it without a null check. Commands are built on first
 * access and route to row methods that open the task folder, copy the task id, or open a detail
 * window that receives this row.
 */
using Caliburn.Micro;
using CloudRenderWindows.Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using PelneZa;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 渲染列表行视图模型
    /// </summary>
    public partial class Render3xRow : NotifyBase
    {
        #region 成员变量
        private bool isSelected;
        private Task3xInfo taskInfo;
        private string renderAmount;
        private bool visFeeInfo;
        private double uploadProgress;
        private double downloadProgress;
        private string strTimeOverTip;
        private bool blnTimeOverTipColor;
        /// <summary>
        /// Each command backing field stays null until its property is first read, then holds that
        /// one cached instance for later bindings.
        /// </summary>
        private RelayCommand feeClickCommand;
        private RelayCommand delete2Command;
        private RelayCommand appointSubmitCommand;
        private RelayCommand uploadCommand;
        private RelayCommand customerCommand;
        private RelayCommand abandonCommand;
        private RelayCommand lookCommand;

        public double PanelWidth
        {
            get => panelWidth;
            set => Set(ref panelWidth, value);
        } 

        public bool IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }

        /// <summary>
        /// 任务信息
        /// </summary>
        public Task3xInfo TaskInfo
        {
            get => taskInfo;
            set
            {
                Set(ref taskInfo, value);
            }
        }

        /// <summary>
        /// 收费显示相关
        /// </summary>
        public string RenderAmount
        {
            get => renderAmount;
            set => Set(ref renderAmount, value);
        }

        public Model.RenderPayInfo RenderPayInfoDto
        {
            get => payInfo;
            set { Set(ref payInfo, value); }
        }

        /// <summary>
        /// 设置渲染金额
        /// </summary>
        public void SetRenderAmount()
        {
            // A null or empty CostDetails clears both the parsed fee object and its text, so a
            // previous amount is not left on screen.
            if (string.IsNullOrEmpty(TaskInfo.CostDetails))
            {
                RenderPayInfoDto = null;
                RenderAmount = "";
                return;
            }
            // CostDetails holds JSON for RenderPayInfo. If it parses to null, RenderAmount keeps
            // its previous value, and a null amount shows as empty text.
            RenderPayInfoDto = JsonConvert.DeserializeObject<Model.RenderPayInfo>(TaskInfo.CostDetails);
            if (RenderPayInfoDto != null)
                RenderAmount = RenderPayInfoDto.amount ?? "";
        }


        public bool VisFeeInfo
        {
            get => visFeeInfo;
            set => Set(ref visFeeInfo, value);
        }

        public double UploadProgress
        {
            get => uploadProgress;
            set => Set(ref uploadProgress, value);
        }

        public double DownloadProgress
        {
            get => downloadProgress;
            set => Set(ref downloadProgress, value);

        }

        /// <summary>
        /// 设置超时提示
        /// </summary>
        public void SetTimeOutTip()
        {
            // Only tasks with Status 200 get a tip. For any other status, StrTimeOverTip and the
            // colour flag are left as they were.
            if (TaskInfo.Status != 200)
                return;
            // rate starts at the full allowance and is lowered to the smallest remainder among the
            // node tasks. OverTime must have a value, or reading Value throws.
            double rate = TaskInfo.OverTime.Value;
            var now = DateTime.Now.TimeSpan();
            foreach (var nodeTask in TaskInfo.NodeTaskLst)
            {
                // Nodes that have not started, or are in state 203, are skipped and never affect
                // the minimum.
                if (nodeTask.RenderStartTime == null)
                    continue;
                if (nodeTask.TaskState == 203)
                    continue;
                // Converts the start time to seconds since the Unix epoch, the scale that now is
                // measured on. Reading Value is safe because null start times were skipped above.
                TimeSpan? ts = nodeTask.RenderStartTime - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var usedInTime = ts.Value.TotalSeconds;
                // Elapsed seconds become hours rounded to two places, and that is taken from the
                // allowance. For example, OverTime 5 and 9000 elapsed seconds give 5 - 2.5 = 2.5.
                double remain = (TaskInfo.OverTime.Value - ((now - usedInTime) / 3600d).Round(2)).Round(2);
                if (remain < rate)
                    rate = remain;
            }

            // A negative remainder is shown as 0.01 instead of going below zero, and any result
            // under 1 sets the highlight flag. For example, -0.3 becomes 0.01 and turns the flag
            // on.
            if (rate < 0d)
                rate = 0.01d;
            if (rate < 1d)
                BlnTimeOverTipColor = true;
            StrTimeOverTip = $"超时{rate}%";
        }

        public string StrTimeOverTip
        {
            get => strTimeOverTip;
            set => Set(ref strTimeOverTip, value);
        }

        public bool BlnTimeOverTipColor
        {
            get => blnTimeOverTipColor;
            set => Set(ref blnTimeOverTipColor, value);

        }

        #endregion

        #region 构造函数
        #endregion

        #region 命令
        /// <summary>
        /// 点击命令
        /// </summary>
        public RelayCommand DetailPageCommand => openDetailCommand ??= new RelayCommand(OpenDetailPage);

        /// <summary>
        /// 费用情况提示
        /// </summary>
        public RelayCommand FeeClick => feeClickCommand ??= new RelayCommand(ToggleFeeInfo);

        /// <summary>
        /// 删除记录
        /// </summary>
        public RelayCommand DeleteCommand => deleteCommand ??= new RelayCommand(b => Cancel());

        /// <summary>
        /// 删除记录
        /// </summary>
        public RelayCommand Delete2Command => delete2Command ??= new RelayCommand(b => Cancel());

        public RelayCommand DownloadCommand => downloadCommand ??= new RelayCommand(b => RenderComplete());


        /// <summary>
        /// 预约提交
        /// </summary>
        public RelayCommand AppointSubmitCommand => appointSubmitCommand ??= new RelayCommand(b => SubmitButon_Click(b, null));

        public RelayCommand UploadCommand => uploadCommand ??= new RelayCommand(EnqueueUpload);

        public RelayCommand CustomerCommand => customerCommand ??= new RelayCommand(b =>
        {
           
        });

        #endregion

        #region Events
        #endregion

        #region 方法
        public RelayCommand AbandonCommand => abandonCommand ??= new RelayCommand(b => DeleteUpload());

        public RelayCommand RenderPayCommand => payCommand ??= new RelayCommand(b => Start());

        /// <summary>
        /// 前往审图
        /// </summary>
        public RelayCommand LookCommand => lookCommand ??= new RelayCommand(Look);

        /// <summary>
        /// 复制任务ID
        /// </summary>
        public RelayCommand CopyTaskIdCmd => copyTaskIdCommand ??= new RelayCommand(CopyTaskId);

        /// <summary>
        /// 获取渲染费用
        /// </summary>
        private void Look(object b)
        {
            // Only tasks already downloaded have a local folder; otherwise the click does nothing.
            var task = RenderSettingInfo.Renders.FirstOrDefault(o => o.TaskId == TaskInfo.TaskId);
            if (task == null)
            {
                return;
            }
            if (System.IO.Directory.Exists(task.TaskSavePath))
            {
                // UseShellExecute hands the folder path to the shell to open, rather than trying
                // to start it as an executable.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(task.TaskSavePath) { UseShellExecute = true });
                return;
            }
            // Reached when a render entry exists but its saved path is no longer on disk; the
            // missing path is shown to the user.
            GlobalInfo.Tip.ShowCenterTip("目录不存在：" + task.TaskSavePath);
        }

        private void CopyTaskId(object b)
        {
            // TaskId is converted to text for the clipboard, and the confirmation tip is shown
            // only after SetText returns.
            Clipboard.SetText(TaskInfo.TaskId.ToString());
            GlobalInfo.Tip.ShowCenterTip("复制成功");
        }

        private async Task GetRenderFeeAsync()
        {
            await Task.Delay(100);
            
        }

        private void OpenDetailPage(object b)
        {
            // Statuses 101, 3002, 2, 3010 and 3011 never open a detail window; every other status
            // does.
            if (TaskInfo.Status == 101)
                return;

            if(TaskInfo.Status == 3002)
                return;

            if (TaskInfo.Status == 2)
                return;
            if (TaskInfo.Status == 3010)
                return;

            if (TaskInfo.Status == 3011)
                return;

            // The flag is raised before the window is requested, so it is already set while the
            // window opens.
            IsOpenDetail = true;
            // The window manager receives these settings as name-value pairs covering the new
            // window's size, activation, owner and tool-window style.
            Dictionary<string, object> p = new Dictionary<string, object>();
            p.Add("width", 800);
            p.Add("height", 1400);
            p.Add("showActivate", true);
            p.Add("owner", "winLyMain");
            p.Add("WindowStyle", WindowStyle.ToolWindow);
            // The detail view model receives this row itself, so it works on the same TaskInfo.
            // The returned task is not awaited, so any failure in showing the window is not
            // observed here.
            GlobalInfo.WindowManager.ShowWindowAsync(new Render3xDetailViewModel(this), null, p);
        }
        #endregion
    }
}
