using Caliburn.Micro;
using PelneZa;
using System;
using System.Threading.Tasks;

namespace SyviLix.ViewModels.Upgrade
{
    /// <summary>
    /// 新版弹框：升级过程中的忙碌提示、通知与确认（通过 <see cref="GlobalInfo.Tip"/>，在界面线程上）
    /// </summary>
    public class NewVersionViewModel : Screen
    {
        /// <summary>
        /// 显示 message 与进度条，执行 action，结束后隐藏进度条
        /// </summary>
        public async Task BusyAction(string message, Func<Task> action)
        {
            Execute.OnUIThread(() =>
            {
                GlobalInfo.Tip.ShowBottomLeftTip(message);
                GlobalInfo.Tip.ShowProgressBar(true);
            });
            try
            {
                await action();
            }
            finally
            {
                Execute.OnUIThread(() => GlobalInfo.Tip.ShowProgressBar(false));
            }
        }

        /// <summary>
        /// 没有 okText 时只提示（结果为 null）；否则询问，确定为 true，取消为 false
        /// </summary>
        public Task<bool?> ShowMessageAsync(string title, string message, string cancelText = null, string okText = null)
        {
            bool? confirmed = null;
            if (string.IsNullOrEmpty(okText))
                Execute.OnUIThread(() => GlobalInfo.Tip.ShowCenterTip(title + "：" + message));
            else
                Execute.OnUIThread(() => confirmed = GlobalInfo.Tip.ShowDialog(message, title, okText, string.IsNullOrEmpty(cancelText) ? "取消" : cancelText));
            return Task.FromResult(confirmed);
        }
    }
}
