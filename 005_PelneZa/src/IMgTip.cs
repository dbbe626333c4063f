using System;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 消息提示管理
    /// </summary>
    public interface IMgTip: ISingleton, IDisposable
    {
        /// <summary>
        /// 左下角提示
        /// </summary>
        /// <param name="message"></param>
        void ShowBottomLeftTip(string message);

        /// <summary>
        /// 显示在IPanel中央一句话信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="owner"></param>
        void ShowCenterTip(string message, object owner = null);

        /// <summary>
        /// 显示在顶部提示
        /// </summary>
        /// <param name="message"></param>
        void ShowCenterTopTip(string message);

        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <param name="determineText"></param>
        /// <param name="cancelText"></param>
        /// <param name="owner"></param>
        /// <returns>取消还是确定</returns>
        bool ShowDialog(string message, string title = "提示", string determineText = "确定", string cancelText = "取消", object owner = null);

        /// <summary>
        /// 显示进度条
        /// </summary>
        void ShowProgressBar(bool isShow);

        /// <summary>
        /// 增加替换的消息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void AddReplaceMsg(string key, string value);

        /// <summary>
        /// 确保已经登录，否则显示登录窗口
        /// </summary>
        /// <returns></returns>
        Task<bool> EnsureLogin();
    }
}
