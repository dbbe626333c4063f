using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa
{
    /// <summary>
    /// 消息提示：提示写入日志，对话框用系统消息框
    /// </summary>
    public class MgTip : Singleton<MgTip>, IMgTip
    {
        private readonly Dictionary<string, string> _replaceMsg = new Dictionary<string, string>();

        private string Replace(string message)
        {
            if (message != null && _replaceMsg.TryGetValue(message, out var value))
                return value;
            return message;
        }

        public void ShowBottomLeftTip(string message) => GlobalInfo.Log.Info(Replace(message));

        public void ShowCenterTip(string message, object owner = null) => GlobalInfo.Log.Info(Replace(message));

        public void ShowCenterTopTip(string message) => GlobalInfo.Log.Info(Replace(message));

        public bool ShowDialog(string message, string title = "提示", string determineText = "确定", string cancelText = "取消", object owner = null)
        {
            var owerWindow = owner as Window ?? GlobalInfo.MainWindow;
            var result = owerWindow != null
                ? MessageBox.Show(owerWindow, Replace(message), title, MessageBoxButton.OKCancel)
                : MessageBox.Show(Replace(message), title, MessageBoxButton.OKCancel);
            return result == MessageBoxResult.OK;
        }

        public void ShowProgressBar(bool isShow)
        {
        }

        public void AddReplaceMsg(string key, string value) => _replaceMsg[key] = value;

        /// <summary>
        /// 已经登录（有用户标识）时为 true
        /// </summary>
        public Task<bool> EnsureLogin() => Task.FromResult(!string.IsNullOrEmpty(GlobalInfo.UserToken));
    }
}
