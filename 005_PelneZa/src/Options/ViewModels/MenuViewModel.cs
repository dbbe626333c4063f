using System.Windows;
using Caliburn.Micro;
using Newtonsoft.Json;
using log = NLog.LogManager;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    ///     选项菜单
    /// </summary>
    public class MenuViewModel : Screen
    {
        private bool _isSilver;

        /// <summary>
        /// Always reads true, so anything bound to it treats the enterprise option as available.
        /// </summary>
        public bool Enterprise
        {
            // Fixed value: the getter ignores every assignment and never consults other fields.
            get => true;
            // Assignments, including two-way binding writes, are discarded and raise no property
            // change notification, so the view keeps showing true. A real backing value would also
            // need a NotifyOfPropertyChange call here for the view to refresh.
            set { }
        }

        
        /// <summary>
        /// 菜单初始化
        /// </summary>
        public MenuViewModel()
        {
        }

        /// <summary>
        /// 在窗口中打开设置页，viewModel 为页面的数据上下文（按名称绑定并附加到页面）
        /// </summary>
        internal static void ShowPage(FrameworkElement page, object viewModel = null)
        {
            if (viewModel != null)
                ViewModelBinder.Bind(viewModel, page);
            var window = new Window { Content = page, SizeToContent = SizeToContent.WidthAndHeight, Owner = GlobalInfo.MainWindow?.IsLoaded == true ? GlobalInfo.MainWindow : null };
            if (viewModel != null)
            {
                ScreenExtensions.TryActivateAsync(viewModel);
                window.Closed += (s, e) => ScreenExtensions.TryDeactivateAsync(viewModel, true);
            }
            window.Show();
        }

        /// <summary>
        /// 超级仓库设置
        /// </summary>
        public void ShowStorageSettings()
        {
            ShowPage(new PelneZa.Views.Setting.StorageView(), new StorageSettingsViewModel());
        }

        /// <summary>
        /// 企业仓库设置
        /// </summary>
        public void ShowEnterpriseStorageSettings()
        {
            GlobalInfo.WindowManager.ShowWindowAsync(new EnterpriseStorageSettingsViewModel());
        }


        /// <summary>
        /// 中转站
        /// </summary>
        public void ShowTransfer()
        {
            ShowPage(new Views.EnterpriseTransferStorageView(), new EnterpriseTransferStorageViewModel());
        }

        /// <summary>
        /// 缓存目录
        /// </summary>
        public void ShowCache()
        {
            ShowPage(new Views.CacheView());
        }

        /// <summary>
        /// 快捷键
        /// </summary>
        public void ShowShortcutKey()
        {
            // The options' own keys: kept with the options and read by the modules.
            ShowPage(new PelneZa.Views.Setting.ShortcutKeyView(), IoC.Get<IOptionsService>().Options.ShortcutKeys);
        }

        /// <summary>
        /// 客户端设置
        /// </summary>
        public void ShowClientSettings()
        {
            GlobalInfo.WindowManager.ShowWindowAsync(new ClientSettingsViewModel());
        }

        /// <summary>
        /// 右击菜单
        /// </summary>
        public void ShowRightClickMenuSettings()
        {
            GlobalInfo.WindowManager.ShowWindowAsync(new RightClickMenuSettingsViewModel());
        }

        /// <summary>
        /// 皮肤设置
        /// </summary>
        public void ShowSkinSettings()
        {
            
        }

        /// <summary>
        /// 系统设置
        /// </summary>
        public void ShowSystemSettings()
        {
            ShowPage(new PelneZa.Views.Setting.SystemView(), new SystemSettingsViewModel());
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        public void ShowUpdate()
        {
            // The host's update check keeps the server's answer in GlobalInfo.FrameworVersion, which the page lists.
            GlobalInfo.Service.Invoke("【MENU】CHECK_UPDATE");
            GlobalInfo.WindowManager.ShowWindowAsync(new UpdateViewModel());
        }

        /// <summary>
        /// 联系客服
        /// </summary>
        public void ShowCustomerService()
        {
            GlobalInfo.Service.Invoke("【MENU】CUSTOMER_SERVICE");
        }

        /// <summary>
        /// 意见反馈
        /// </summary>
        public void ShowSuggestions()
        {
            GlobalInfo.Service.Invoke("【MENU】SUGGESTIONS");
        }

        /// <summary>
        /// 帮助
        /// </summary>
        public void ShowHelp()
        {
            
        }

        /// <summary>
        /// 关于我们
        /// </summary>
        public void AboutUs()
        {
           
        }
    }
}
