using DotNetBrowser.Browser;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa
{
    /// <summary>
    /// 浏览器服务接口
    /// </summary>
    public interface IBrowserService
    {
        /// <summary>
        /// 打开浏览器
        /// </summary>
        /// <param name="url">指定打开网址</param>
        /// <param name="script">指定打开的URL网址后需要执行的JS脚本</param>
        void Open(string url, object script = null);


        /// <summary>
        /// 需要提示登录的情况下打开Web地址
        /// </summary>
        void OpenWithSignin(string url, object script = null);

        /// <summary>
        /// 在Popup窗口打开
        /// </summary>
        /// <param name="browser">指定浏览器</param>
        void OpenWithPopup(IBrowser browser);

        /// <summary>
        /// 打开Web窗口
        /// </summary>
        /// <param name="url">指定打开网址</param>
        Task<bool> OpenWithDialog(string title, string url, double width, double height, object script = null);

        /// <summary>
        /// 在系统默认的浏览器中打开网址
        /// </summary>
        /// <param name="url"></param>
        void OpenWhitSystemBrowser(string url, bool cycle = false);
    }
}
