using Caliburn.Micro;
using SyviLix.Implements;
using SyviLix.ViewModels;
using System.Collections.Generic;

namespace SyviLix
{
    /// <summary>
    /// 程序的主界面与已安装的插件
    /// </summary>
    public class ActivityManager
    {
        public ShellViewModel MainWindowViewModel => IoC.Get<ShellViewModel>();

        public List<PluginInfo> Plugins => IoC.Get<IUpgradeService>().Plugins;
    }
}
