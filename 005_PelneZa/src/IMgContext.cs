using System;

namespace PelneZa
{
    /// <summary>
    /// 程序上下文
    /// </summary>
    public interface IMgContext : ISingleton, IDisposable
    {
        /// <summary>
        /// 刷新用户的信息
        /// </summary>
        /// <param name="userInfo"></param>
        void RefreshUserInfo(SigninData userInfo);

        /// <summary>
        /// 增加用户登录成功的事件
        /// </summary>
        /// <param name="action"></param>
        void AddLoginedEventHandler(Action action);

        /// <summary>
        /// 移除用户登录成功的事件
        /// </summary>
        /// <param name="action"></param>
        void RemoveLoginedEventHandler(Action action);

        /// <summary>
        /// 增加用户退出登录的事件
        /// </summary>
        /// <param name="action"></param>
        void AddLoggedoutEventHandler(Action action);

        /// <summary>
        /// 移除用户退出登录的事件
        /// </summary>
        /// <param name="action"></param>
        void RemoveLoggedoutEventHandler(Action action);

        /// <summary>
        /// 增加用户软件模式改变的事件
        /// </summary>
        /// <param name="action"></param>
        void AddSoftwareModeEventHandler(Action action);

        /// <summary>
        /// 移除用户软件模式改变的事件
        /// </summary>
        /// <param name="action"></param>
        void RemoveSoftwareModeEventHandler(Action action);

        /// <summary>
        /// 改变软件模式
        /// </summary>
        void ChangeSoftwareMode();

        /// <summary>
        /// 增加定时刷新数据的事件
        /// </summary>
        /// <param name="action"></param>
        void AddRefreshDataEventHandler(Action action);

        /// <summary>
        /// 移除定时刷新数据的事件
        /// </summary>
        /// <param name="action"></param>
        void RemoveRefreshDataEventHandler(Action action);

        /// <summary>
        /// 增加NAS连接改变的事件
        /// </summary>
        /// <param name="action"></param>
        void NASConnectionsChangedEventHandler(Action action);

        /// <summary>
        /// NAS连接改变
        /// </summary>
        void NASConnectionsChanged();

        /// <summary>
        /// 增加快捷键的事件
        /// </summary>
        /// <param name="action"></param>
        void AddShortcutKeyEventHandler(Action<string> action);

        /// <summary>
        /// 快捷键事件
        /// </summary>
        /// <param name="key"></param>
        void ShortcutKeyEvent(string key);
    }
}
