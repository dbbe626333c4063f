/*
 * Holds the state of a task tip: two exclusive flags, each with a message for a running or a
 * finished task, plus three callbacks that the host assigns. The update methods switch the tip
 * into one state and clear the other message. The open and cancel methods run their callback if it
 * is set and then hide the tip. A normal hide clears only the flags, so ShowMsg can raise them
 * again from the kept messages. Hiding with isCancel also clears the messages and callbacks, so a
 * later ShowMsg raises nothing.
 */
using System;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Tip
{
    public class TaskTipViewModel : ScreenEx
    {
        #region 字段

        /// <summary>
        ///     查看进行中任务 Action
        /// </summary>
        private Action _openExecutingTaskAction;

        /// <summary>
        ///     查看完成任务 Action
        /// </summary>
        private Action _openCompleteTaskAction;

        /// <summary>
        ///     查看取消任务 Action
        /// </summary>
        private Action _cancelTaskAction;

        /// <summary>
        ///     是否处于执行状态
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        ///     进行中消息
        /// </summary>
        private string _executingMsg;

        /// <summary>
        ///     是否处于完成状态
        /// </summary>
        private bool _isComplete;

        /// <summary>
        ///     完成消息
        /// </summary>
        private string _completeMsg;

        #endregion

        #region 属性

        /// <summary>
        ///     查看进行中任务 Action
        /// </summary>
        public Action OpenExecutingTaskAction
        {
            // Unlike the flag and message properties, the callback properties store the value
            // directly without going through Set.
            get => _openExecutingTaskAction;
            set => _openExecutingTaskAction = value;
        }

        /// <summary>
        ///     查看完成任务 Action
        /// </summary>
        public Action OpenCompleteTaskAction
        {
            get => _openCompleteTaskAction;
            set => _openCompleteTaskAction = value;
        }

        /// <summary>
        ///     查看取消任务 Action
        /// </summary>
        public Action CancelTaskAction
        {
            get => _cancelTaskAction;
            set => _cancelTaskAction = value;
        }

        /// <summary>
        ///     是否处于执行状态
        /// </summary>
        public bool IsExecuting
        {
            get => _isExecuting;
            set => this.Set(ref _isExecuting, value);
        }

        /// <summary>
        ///     进行中消息
        /// </summary>
        public string ExecutingMsg { get => _executingMsg; set => this.Set(ref _executingMsg, value); }

        /// <summary>
        ///     是否处于完成状态
        /// </summary>
        public bool IsComplete { get => _isComplete; set => this.Set(ref _isComplete, value); }

        /// <summary>
        ///     完成消息
        /// </summary>
        public string CompleteMsg { get => _completeMsg; set => this.Set(ref _completeMsg, value); }

        #endregion

        #region 方法

        /// <summary>
        ///     查看进行中任务
        /// </summary>
        public void OpenExecutingTask()
        {
            // Copying to a local before the null check means the delegate that is invoked is the
            // same one that was checked, even if the property is reassigned meanwhile.
            var action = OpenExecutingTaskAction;
            if (action != null)
            {
                action();
            }

            // Hide runs with isCancel false, so the messages and all three callbacks survive and
            // the tip can be shown again by ShowMsg.
            Hide();
        }

        /// <summary>
        ///     查看完成任务
        /// </summary>
        public void OpenCompleteTask()
        {
            var action = OpenCompleteTaskAction;
            if (action != null)
            {
                action();
            }

            Hide();
        }

        /// <summary>
        ///     取消任务
        /// </summary>
        public void CancelTask()
        {
            var action = CancelTaskAction;
            if (action != null)
            {
                action();
            }

            // Cancelling also uses the default Hide, which clears the flags but keeps the
            // callbacks; only Hide(true) drops them.
            Hide();
        }

        /// <summary>
        ///     更新进行中消息
        /// </summary>
        /// <param name="msg"></param>
        public void UpdateExecutingMsg(string msg)
        {
            // Setting one flag and clearing the other keeps the two states exclusive; emptying the
            // completed message stops a later ShowMsg from raising IsComplete as well.
            this.IsExecuting = true;
            this.IsComplete = false;
            this.ExecutingMsg = msg;
            this.CompleteMsg = "";
        }

        /// <summary>
        ///     更新完成消息
        /// </summary>
        /// <param name="msg"></param>
        public void UpdateCompleteMsg(string msg)
        {
            // Mirrors UpdateExecutingMsg: after UpdateExecutingMsg("a") then
            // UpdateCompleteMsg("b"), ExecutingMsg is "" and CompleteMsg is "b", so ShowMsg raises
            // only IsComplete.
            this.IsExecuting = false;
            this.IsComplete = true;
            this.ExecutingMsg = "";
            this.CompleteMsg = msg;
        }

        /// <summary>
        ///     隐藏
        /// </summary>
        public void Hide(bool isCancel = false)
        {
            // The flags are always cleared; the messages and callbacks are cleared only when
            // isCancel is true.
            this.IsExecuting = false;
            this.IsComplete = false;
            if (isCancel)
            {
                this.ExecutingMsg = "";
                this.CompleteMsg = "";
                this.OpenExecutingTaskAction = null;
                this.OpenCompleteTaskAction = null;
                this.CancelTaskAction = null;
            }
        }

        /// <summary>
        ///     展示消息
        /// </summary>
        public void ShowMsg()
        {
            // Each flag is raised on its own from its message; after either update method only one
            // message is non-empty, so only one flag rises.
            if (ExecutingMsg != "")
            {
                this.IsExecuting = true;
            }

            if (CompleteMsg != "")
            {
                this.IsComplete = true;
            }
        }

        #endregion
    }
}
