/*
 * Starts the tool from four command-line arguments given by a launching process. App_Startup
 * checks the argument count, applies the skin and picks one of three views from the first
 * argument. It then finds the 3ds Max process whose id is the second argument, and shuts the app
 * down if any of these checks fails. What it learns goes into GlobalInfo: the enterprise flag, the
 * 3ds Max main window handle, the open type, the version read from the window title and this
 * process's id. Two handlers show unhandled exceptions in a message box.
 */
#pragma warning disable CS1591

namespace SoldaLix
{
    using SoldaLix.Enums;
    using SoldaLix.Utils;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Main builds App and calls Run, which raises Startup; the StartupUri set in the
            // handler decides which window Run then opens.
            Startup += App_Startup;
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            GlobalInfo.ClearLog();

            GlobalInfo.Log($">>> 启动参数 => {string.Join(",", e.Args)}");

            // Argument layout: [0] view selector, [1] 3ds Max process id, [2] open type, [3]
            // enterprise flag.
            if (e.Args.Length != 4)
            {
                // Shutdown followed by return leaves StartupUri unset, so no window is opened.
                Current.Shutdown();
                return;
            }

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            GlobalInfo.Log(">>> 启动参数校验通过");

            Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // ObreDor passes its theme flag "1" or "0" here; only "1" turns the enterprise edition on.
            bool isEnterprise = e.Args[3].Equals("1");

            GlobalInfo.Log($">>> 是否为企业版 => {isEnterprise}");

            SetSkin(isEnterprise);
            GlobalInfo.Log(">>> 样式加载完成");

            GlobalInfo.IsEnterprise = isEnterprise;

            // Only "1", "2" and "7" map to a view; any other selector shuts the app down before
            // the process search.
            if (e.Args[0] == "1")
            {
                StartupUri = new System.Uri("Views/SaveModelView.xaml", System.UriKind.RelativeOrAbsolute);
            }
            else if (e.Args[0] == "2")
            {
                StartupUri = new System.Uri("Views/SaveMatView.xaml", System.UriKind.RelativeOrAbsolute);
            }
            else if (e.Args[0] == "7")
            {
                StartupUri = new System.Uri("Views/SaveLightView.xaml", System.UriKind.RelativeOrAbsolute);
            }
            else
            {
                Current.Shutdown();
                return;
            }

            GlobalInfo.Log(">>> 开始查找3dsMax进程");

            IntPtr maxMainWindowHandle = IntPtr.Zero;
            // 枚举当前所有的max进程
            Process[] p = Process.GetProcessesByName("3dsmax");
            for (int i = 0; i < p.Length; i++)
            {
                // Ids are compared as text, so "1234" matches process 1234 but "01234" does not.
                if (p[i].Id.ToString() == e.Args[1])
                {
                    GlobalInfo.Log(">>> 命中3dsMax进程");
                    maxMainWindowHandle = p[i].MainWindowHandle;
                    break;
                }
            }

            GlobalInfo.Log($">>> 3dsMax progress max main window handle => {maxMainWindowHandle}");

            // Zero means either no matching 3dsmax process, or a match whose MainWindowHandle is
            // zero because it has no main window.
            if (maxMainWindowHandle == IntPtr.Zero)
            {
                Current.Shutdown();
                return;
            }

            GlobalInfo.MaxIntPtr = maxMainWindowHandle;
            // int.Parse throws FormatException if the third argument is not an integer.
            GlobalInfo.OpenType = int.Parse(e.Args[2]);
            // The version is parsed from the title text of the 3ds Max main window found above.
            GlobalInfo.MaxVersion = MaxUtil.GetMaxVersionByTitle(Win32Api.GetWindowTitle(maxMainWindowHandle));
            GlobalInfo.CurProcessId = Process.GetCurrentProcess().Id.ToString();

            GlobalInfo.Log($">>> 打开方式 => {GlobalInfo.OpenType}");
            GlobalInfo.Log($">>> Max版本 => {GlobalInfo.MaxVersion}");
            GlobalInfo.Log($">>> 当前原始工程的进程ID => {GlobalInfo.CurProcessId}");
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject can be a non-Exception object, in which case nothing is shown.
                if (e.ExceptionObject is Exception ex)
                {
                    Win32Api.MessageBox(0, $"消息 : {ex.Message}\r\n\r\n类型 : {ex.GetType()}", "自定义的异常处理界面", 0);
                }
            }
            catch (Exception ex)
            {
                GlobalInfo.Log("获取异常信息异常", ex);
                Win32Api.MessageBox(0, "读取程序崩溃错误详情失败", "自定义的异常处理界面", 0);
                Current.Shutdown();
            }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Handled is set before the message box, so the dispatcher exception stays handled
                // and the app keeps running even if showing the box fails.
                e.Handled = true;

                if (e.Exception != null)
                {
                    Win32Api.MessageBox(0, $"消息 : {e.Exception.Message}\r\n\r\n类型 : {e.Exception.GetType()}", "自定义的异常处理界面", 0);
                }
            }
            catch (Exception ex)
            {
                GlobalInfo.Log("获取异常信息异常", ex);
                Win32Api.MessageBox(0, "读取程序崩溃错误详情失败", "自定义的异常处理界面", 0);
                Current.Shutdown();
            }
        }

        private void SetSkin(bool c)
        {
            try
            {
                Collection<ResourceDictionary> mergedDictionaries = Application.Current.Resources.MergedDictionaries;

                // The Skin_2 dictionary is removed only when exactly two dictionaries are merged
                // and the enterprise flag is true.
                if (mergedDictionaries.Count == 2 && c)
                {
                    Uri fallbackThemeUri = new Uri("Skins/Skin_2.xaml", UriKind.Relative);
                    ResourceDictionary oldDictionary = mergedDictionaries.FirstOrDefault(t => t.Source == fallbackThemeUri);
                    if (oldDictionary != null)
                    {
                        mergedDictionaries.Remove(oldDictionary);
                    }
                }

                // Skin_1 is added whenever no merged dictionary has that Source, whatever the
                // flag.
                Uri activeThemeUri = new Uri("Skins/Skin_1.xaml", UriKind.Relative);
                if (mergedDictionaries.FirstOrDefault(t => t.Source == activeThemeUri) == null)
                {
                    ResourceDictionary dictionary = (ResourceDictionary)Application.LoadComponent(activeThemeUri);
                    // Recording the URI lets the Source lookup above find this dictionary on a
                    // later call, so a second copy is not added.
                    dictionary.Source = activeThemeUri;
                    mergedDictionaries.Add(dictionary);
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and startup carries on with whatever dictionaries
                // are already merged.
                GlobalInfo.Log("处理样式异常", ex);
            }
        }
    }
}

#pragma warning restore CS1591
