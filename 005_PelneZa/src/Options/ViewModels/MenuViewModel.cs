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
        /// 超级仓库设置
        /// </summary>
        public void ShowStorageSettings()
        {
            
        }

        /// <summary>
        /// 企业仓库设置
        /// </summary>
        public void ShowEnterpriseStorageSettings()
        {
            
        }


        /// <summary>
        /// 中转站
        /// </summary>
        public void ShowTransfer()
        {
            
        }

        /// <summary>
        /// 缓存目录
        /// </summary>
        public void ShowCache()
        {
            
        }

        /// <summary>
        /// 快捷键
        /// </summary>
        public void ShowShortcutKey()
        {
           
        }

        /// <summary>
        /// 客户端设置
        /// </summary>
        public void ShowClientSettings()
        {
            
        }

        /// <summary>
        /// 右击菜单
        /// </summary>
        public void ShowRightClickMenuSettings()
        {
            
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
            
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        public void ShowUpdate()
        {
            
        }

        /// <summary>
        /// 联系客服
        /// </summary>
        public void ShowCustomerService()
        {
            
        }

        /// <summary>
        /// 意见反馈
        /// </summary>
        public void ShowSuggestions()
        {
            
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
