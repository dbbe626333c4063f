/*
 * Shows the home menu entries that are not already in the shared static menu list, as a closable
 * screen. The configured shortcut key closes it. Clicking an entry closes the screen first and
 * then publishes an "UpdateCurrentPage" message through the event aggregator, so the main view
 * switches to that menu.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using PelneZa.Options.ViewModels;

namespace FirstPage.ViewModels
{
    public class MenuManageViewModel : Caliburn.Micro.Screen
    {
        #region 构造函数
        public MenuManageViewModel(List<HomeMenuInfo> allMenus)
        {
            MoreMenuLst = new ObservableCollection<HomeMenuInfo>();

            foreach (var item in allMenus)
            {
                // Filters by Id against the shared list. For example, with shared Ids {1,2} and
                // incoming Ids {1,3}, only 3 is listed. Repeated absent Ids in allMenus are each
                // added.
                if (!CommonStaticProperty.Instance.MoreMenuLst.Any(o => o.Id == item.Id))
                {
                    MoreMenuLst.Add(item);
                }
            }
        }
        #endregion
        #region 键盘事件
        public void KeyDown(object sender, KeyEventArgs e)
        {
            //  获取快捷键
            var shortcut = IoC.Get<IOptionsService>()
                                .Configuration
                                .MoreMenuShow;

            // The callback runs only when the pressed key matches the configured shortcut. Setting
            // Handled stops the key from being processed further.
            KeyboardShortcutHandler.HandleKeyDown(sender, e, shortcut.ShortcutKey, () =>
                {
                    TryCloseAsync();
                    e.Handled = true;
                });
        }
        #endregion
        #region 属性
        ObservableCollection<HomeMenuInfo> _moreMenuLst;
        public ObservableCollection<HomeMenuInfo> MoreMenuLst
        {
            get => _moreMenuLst;
            // Set raises a property-change notification, so a bound view picks up a replaced
            // collection.
            set => Set(ref _moreMenuLst, value);
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// 更多应用列表项点击处理程序
        /// </summary>
        /// <param name="menu">被点击的菜单项</param>
        public async void MenuClick(object menu)
        {
            var curMenu = menu as HomeMenuInfo;
            // A null argument or one that is not a HomeMenuInfo is ignored without logging.
            if (curMenu is null)
            {
                return;
            }

            GlobalInfo.Log.Info(string.Format("更多应用菜单点击: {0}", curMenu.Id));
            //  关闭“更多应用列表”界面
            await TryCloseAsync();

            //  通知主界面切换当前显示的页面
            IEventAggregator _events = IoC.Get<IEventAggregator>();
            // The message carries only the clicked Id, an empty ControlName and the Plugin data
            // type.
            Result<MainShowMenuControlInfo> res = new Result<MainShowMenuControlInfo>("UpdateCurrentPage",
                new MainShowMenuControlInfo()
                {
                    MenuId = curMenu.Id,
                    ControlName = "",
                    DataType = DataType.Plugin,
                });
            await _events.PublishOnUIThreadAsync(res);
        }
        #endregion
    }
}
