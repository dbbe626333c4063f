/*
 * Keeps a task screen's state in step with the shared floating tip view model and the main view
 * model's loading indicator. The constructor binds to the tip reached through the cached main view
 * model and points the tip's open and cancel actions back at this screen. Progress goes through
 * UpdateExecutingMsg and then UpdateCompleteMsg, which set SuccessState and send messages to the
 * tip only while IsRepresentGlobalTask marks the task as running in the background. Closing passes
 * through CanCloseAsync, which asks for confirmation while executing unless CancelDoing already
 * asked, or moves the task to the background when the close-button flag is set.
 */
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.ViewModels;
using System.Collections.Generic;
using System.Threading;
using PelneZa.Enums;
using Caliburn.Micro;
using LocalManagement.ViewModels.MyAdd.Tip;
using LocalManagement.ViewModels.V2;

namespace LocalManagement.Implements
{
    public class ScreenTaskEx : ScreenEx
    {
        private readonly DataType _dataType;
        private readonly Dictionary<string, object> _setting;
        /// <summary>
        /// Not owned by this screen: it is the root's single tip, so binding here replaces whatever
        /// actions an earlier task screen set on it.
        /// </summary>
        private TaskTipViewModel _taskTipViewModel;
        private MainViewModel _mainViewModel;

        public ScreenTaskEx(DataType dataType, Dictionary<string, object> setting)
        {
            this._dataType = dataType;
            this._setting = setting;
            InitDrawer();
        }

        /// <summary>
        /// 此任务代表的数据类型
        /// </summary>
        private DataType DataType => this._dataType;
        /// <summary>
        /// 任务相关设置
        /// </summary>
        private Dictionary<string, object> _Setting => this._setting;

        /// <summary>
        /// 任务提示界面
        /// </summary>
        private TaskTipViewModel TaskTipViewModel
        {
            get => _taskTipViewModel;
            set
            {
                _taskTipViewModel = value;
            }
        }

        /// <summary>
        /// 主界面
        /// </summary>
        private MainViewModel MainViewModel
        {
            get => _mainViewModel;
            set
            {
                _mainViewModel = value;
            }
        }

        /// <summary>
        /// 是否是代表全局任务
        /// </summary>
        private bool IsRepresentGlobalTask { get; set; }

        /// <summary>
        /// 任务的当前执行状态
        /// </summary>
        public SuccessState SuccessState { get; set; }

        /// <summary>
        /// 是否是通过关闭按钮点击的取消
        /// 自定义关闭事件-表面已取消成功，实则通过 IsCloseBtnContinueBackgroundDoing 已放置到后台继续做
        /// </summary>
        public bool IsCloseBtnContinueBackgroundDoing { get; set; } = false;

        /// <summary>
        /// Set by CancelDoing after the user has confirmed, so the TryClose that follows does not
        /// show the confirmation a second time.
        /// </summary>
        private bool _needSkipCheckCanClose;

        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default)
        {
            // The flag stays set once raised, so later closes of this instance also skip every
            // check below.
            if (_needSkipCheckCanClose)
            {
                return base.CanCloseAsync(cancellationToken);
            }
            else if (!IsRepresentGlobalTask && !IsCloseBtnContinueBackgroundDoing && SuccessState == SuccessState.Executing)
            {
                //当前任务还在执行中
                if (!GlobalInfo.Tip.ShowDialog(ResourceHost.StringTable.paDV34NEFW(48496), ResourceHost.StringTable.paDV34NEFW(22120), ResourceHost.StringTable.paDV34NEFW(22128), ResourceHost.StringTable.paDV34NEFW(22136), WindowUtil.GetMainWindow()))
                    return Task.FromResult(false);

                // Declining the dialog returns false and keeps the window open; accepting marks
                // the task cancelled, so later calls to UpdateExecutingMsg and UpdateCompleteMsg
                // only hide the tip.
                SuccessState = SuccessState.Cancel;

                //关闭悬浮窗
                TaskTipViewModel?.Hide(true);
            }

            //返回 TRUE,前台关闭成功，但实际会因 IsCloseBtnContinueBackgroundDoing 来控制后台继续做

            if (IsCloseBtnContinueBackgroundDoing)
            {
                // The close still succeeds, but marking the task as background makes later
                // progress updates go to the floating tip instead of hiding it.
                IsRepresentGlobalTask = true;

                TaskTipViewModel?.ShowMsg();
            }

            // Example: executing, not background, close-button flag false, user confirms, so the
            // state becomes Cancel, the tip is hidden and the close goes ahead.
            return base.CanCloseAsync(cancellationToken);
        }

        /// <summary>
        /// 放置到后台做
        /// </summary>
        public virtual void GoToBackgroundDoing()
        {
            // Must be set before TryClose so that CanCloseAsync skips the confirmation for a
            // running task.
            this.IsRepresentGlobalTask = true;

            //显示 提示消息
            if (TaskTipViewModel != null)
            {
                TaskTipViewModel.ShowMsg();
            }

            // SuccessState is left unchanged, so later updates keep reporting to the tip.
            TryClose();
        }

        /// <summary>
        /// 取消当前正在执行的任务
        /// </summary>
        public virtual void CancelDoing()
        {
            // Does nothing unless the task is executing; a declined dialog also leaves the state
            // and the window unchanged.
            if (SuccessState == SuccessState.Executing)
            {
                //当前任务还在执行中
                if (!GlobalInfo.Tip.ShowDialog((string)GetString(48496), (string)GetString(22120), (string)GetString(22128), (string)GetString(22136), WindowUtil.GetMainWindow()))
                {
                    return;
                }

                _needSkipCheckCanClose = true;

                SuccessState = SuccessState.Cancel;

                //关闭悬浮窗
                TaskTipViewModel?.Hide(true);

                // TryClose reaches CanCloseAsync, which returns the base result at once because
                // the skip flag is now set.
                TryClose();
            }
        }

        /// <summary>
        /// 更新执行提示
        /// 悬浮提示 并 更新主界面的消息
        /// </summary>
        /// <param name="msg"></param>
        public void UpdateExecutingMsg(string msg)
        {
            // Once cancelled, every update only hides the loading indicator and the tip, and the
            // state stays Cancel.
            if (SuccessState == SuccessState.Cancel)
            {
                var mainViewModel = this.MainViewModel;
                if (mainViewModel != null)
                {
                    mainViewModel.HideLoading();
                }

                TaskTipViewModel?.Hide(false);
                return;
            }

            {
                //不是取消状态时，更新其消息
                var mainViewModel = this.MainViewModel;
                if (mainViewModel != null)
                {
                    mainViewModel.ShowLoading(msg);
                }
            }

            // Any state other than Cancel, including Success from an earlier run, goes back to
            // Executing here.
            SuccessState = SuccessState.Executing;

            var taskTipViewModel = this.TaskTipViewModel;
            if (taskTipViewModel == null)
            {
                return;
            }

            // The tip shows progress only for background tasks; while the window is open the tip
            // is hidden and the main view's loading text carries the message.
            if (IsRepresentGlobalTask)
            {
                taskTipViewModel.UpdateExecutingMsg(msg);
            }
            else
            {
                taskTipViewModel.Hide(false);
            }
        }

        /// <summary>
        /// 任务执行完毕的提示
        /// </summary>
        /// <param name="msg"></param>
        public void UpdateCompleteMsg(string msg)
        {
            // Loading is hidden first in every case, cancelled or not.
            var mainViewModel = this.MainViewModel;
            if (mainViewModel != null)
            {
                mainViewModel.HideLoading();
            }

            if (SuccessState == SuccessState.Cancel)
            {
                TaskTipViewModel?.Hide(false);
                return;
            }

            // Only a task that was not cancelled is marked successful.
            SuccessState = SuccessState.Success;

            var taskTipViewModel = this.TaskTipViewModel;
            if (taskTipViewModel == null)
            {
                return;
            }

            if (IsRepresentGlobalTask)
            {
                taskTipViewModel.UpdateCompleteMsg(msg);
            }
            else
            {
                taskTipViewModel.Hide(false);
            }
        }

        /// <summary>
        /// 初始化 任务提示界面ViewModel 及绑定其事件
        /// </summary>
        private void InitDrawer()
        {
            // When this is null, no tip is bound and every tip and main-window update is skipped;
            // the tip is also skipped while the V2 root has not been shown and made it.
            var mainViewModel = GlobalCache.GetMainViewModel();
            // The as casts give null instead of throwing when the root is not the V2
            // RootViewModel.
            var taskTip = (mainViewModel?.RootViewModel as RootViewModel)?.TaskTipViewModel as TaskTipViewModel;
            if (taskTip != null)
            {
                TaskTipViewModel = taskTip;
                TaskTipViewModel.Hide(true);
                // Points the tip's callbacks at this instance, so the tip opens or cancels
                // whichever task screen was constructed last.
                TaskTipViewModel.OpenExecutingTaskAction = OpenExecutingTask;
                TaskTipViewModel.OpenCompleteTaskAction = OpenCompleteTask;
                TaskTipViewModel.CancelTaskAction = CancelTask;
            }
            this.MainViewModel = mainViewModel;
        }

        /// <summary>
        /// 打开执行中任务
        /// </summary>
        public void OpenExecutingTask()
        {
            // Leaving background mode before reopening makes later updates hide the tip again.
            this.IsRepresentGlobalTask = false;

            if (TaskTipViewModel != null)
            {
                TaskTipViewModel.Hide(false);
            }

            // Reopens this same screen instance, passing the stored settings as window settings.
            IoC.Get<IWindowManager>().ShowWindowAsync(this, null, _Setting);
        }

        /// <summary>
        /// 打开完成的任务结果
        /// </summary>
        public void OpenCompleteTask()
        {
            // Same path as OpenExecutingTask; the task's state is not touched.
            IsRepresentGlobalTask = false;

            if (TaskTipViewModel != null)
            {
                TaskTipViewModel.Hide(false);
            }

            IoC.Get<IWindowManager>().ShowWindowAsync(this, null, _Setting);
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public void CancelTask()
        {
            // Only changes the state: unlike CancelDoing it asks nothing and closes nothing, and
            // later updates see Cancel and hide the tip.
            SuccessState = SuccessState.Cancel;
        }

        /// <summary>
        /// 判断当前标签页是否还有未完成的任务
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static bool IsHaveBackgroundTaskInCurrentTab(DataType dataType)
        {
            var mainViewModel = GlobalCache.GetMainViewModel();

            if (mainViewModel == null)
                return false;

            var taskTip = ((RootViewModel)mainViewModel.RootViewModel).TaskTipViewModel;
            // b is true only when a tip exists and reports executing; info is its current message,
            // or null without a tip.
            var (b, info) = (taskTip != null && taskTip.IsExecuting, taskTip?.ExecutingMsg);
            if (b)
            {
                // The notice wraps the executing message between two string-table entries.
                mainViewModel.ShowMessage(string.Concat((string)GetString(48570), info, ResourceHost.StringTable.paDV34NEFW(48592)));
            }

            return b;
        }

        /// <summary>
        /// Shortcut for string-table lookups by index.
        /// </summary>
        internal static object GetString(int index)
        {
            return ResourceHost.StringTable.paDV34NEFW(index);
        }
    }
}
