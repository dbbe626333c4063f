using System.Windows;

namespace SyviLix.ViewModels.Upgrade
{
    /// <summary>
    /// 启动与重启程序
    /// </summary>
    internal static class Process
    {
        /// <summary>
        /// 启动一个新的本程序并退出当前的
        /// </summary>
        public static void RestartApp()
        {
            System.Diagnostics.Process.Start(System.Reflection.Assembly.GetEntryAssembly().Location);
            Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
        }

        public static void StartApp(string exe, string arguments)
        {
            System.Diagnostics.Process.Start(exe, arguments);
        }
    }
}
