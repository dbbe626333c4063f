using DotNetBrowser.Browser;
using DotNetBrowser.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Windows.Controls;

namespace PelneZa.Browser.Chromium
{
    public partial class Kernel
    {
        /// <summary>
        /// 内核的浏览器
        /// </summary>
        public IBrowser LocalBrowser { get; private set; }

        /// <summary>
        /// 显示浏览器的视图
        /// </summary>
        public BrowserView LocalBrowserView { get; private set; }

        /// <summary>
        /// 模板中放视图的容器
        /// </summary>
        private ContentControl _browserContent;
    }

    /// <summary>
    /// 全进程的 Chromium 设置
    /// </summary>
    public static class CefManager
    {
        /// <summary>
        /// 硬件加速，由第一个内核决定
        /// </summary>
        public static bool? HardwareAccelerated { get; set; }
    }

    /// <summary>
    /// 请求拦截：附加的请求头
    /// </summary>
    public static class Interceptor
    {
        public static Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public static void ResetHeaders() => Headers.Clear();
    }

    /// <summary>
    /// 页面的右键菜单处理
    /// </summary>
    public class EasyContextMenuHandler
    {
    }

    /// <summary>
    /// 页面的对话框处理
    /// </summary>
    public class EasyDialogHandler
    {
    }
}

namespace PelneZa.Browser.Chromium.Modules
{
    public static class HttpHelper
    {
        /// <summary>
        /// HTTP 头转为 名 → 值（多值以逗号连接）
        /// </summary>
        public static IDictionary<string, string> ConvertHeaders(HttpHeaders headers)
        {
            var result = new Dictionary<string, string>();
            if (headers == null)
                return result;
            foreach (var header in headers)
                result[header.Key] = string.Join(",", header.Value);
            return result;
        }
    }
}
