using PelneZa.Browser.Chromium;

namespace PelneZa.Browser.Controls
{
    public partial class EasyBrowserControl
    {
        private Kernel _localKernel;

        /// <summary>
        /// 控件的浏览器内核（首次使用时创建）
        /// </summary>
        private Kernel LocalKernel => _localKernel ?? (_localKernel = new Kernel(new DotNetBrowser.Browser.Browser()));
    }
}
