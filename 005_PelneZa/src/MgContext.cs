using System;
using System.Collections.Generic;

namespace PelneZa
{
    /// <summary>
    /// 程序上下文：登录、退出、软件模式、定时刷新、NAS 连接和快捷键的事件
    /// </summary>
    public class MgContext : Singleton<MgContext>, IMgContext
    {
        private readonly List<Action> _logined = new List<Action>();
        private readonly List<Action> _loggedout = new List<Action>();
        private readonly List<Action> _softwareMode = new List<Action>();
        private readonly List<Action> _refreshData = new List<Action>();
        private readonly List<Action> _nasConnections = new List<Action>();
        private readonly List<Action<string>> _shortcutKey = new List<Action<string>>();

        /// <summary>
        /// 刷新用户的信息：有用户时触发登录成功的事件，否则触发退出登录的事件
        /// </summary>
        public void RefreshUserInfo(SigninData userInfo)
        {
            if (userInfo != null)
                Raise(_logined);
            else
                Raise(_loggedout);
        }

        public void AddLoginedEventHandler(Action action) => _logined.Add(action);

        public void RemoveLoginedEventHandler(Action action) => _logined.Remove(action);

        public void AddLoggedoutEventHandler(Action action) => _loggedout.Add(action);

        public void RemoveLoggedoutEventHandler(Action action) => _loggedout.Remove(action);

        public void AddSoftwareModeEventHandler(Action action) => _softwareMode.Add(action);

        public void RemoveSoftwareModeEventHandler(Action action) => _softwareMode.Remove(action);

        public void ChangeSoftwareMode() => Raise(_softwareMode);

        public void AddRefreshDataEventHandler(Action action) => _refreshData.Add(action);

        public void RemoveRefreshDataEventHandler(Action action) => _refreshData.Remove(action);

        /// <summary>
        /// 定时刷新数据
        /// </summary>
        public void RefreshData() => Raise(_refreshData);

        public void NASConnectionsChangedEventHandler(Action action) => _nasConnections.Add(action);

        public void NASConnectionsChanged() => Raise(_nasConnections);

        public void AddShortcutKeyEventHandler(Action<string> action) => _shortcutKey.Add(action);

        public void ShortcutKeyEvent(string key)
        {
            foreach (var action in _shortcutKey.ToArray())
            {
                try
                {
                    action(key);
                }
                catch (Exception e)
                {
                    GlobalInfo.Log.Error(e);
                }
            }
        }

        private static void Raise(List<Action> actions)
        {
            foreach (var action in actions.ToArray())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    GlobalInfo.Log.Error(e);
                }
            }
        }
    }
}
