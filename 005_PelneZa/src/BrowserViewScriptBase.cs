using Caliburn.Micro;

namespace PelneZa
{
    /// <summary>
    /// 浏览器页面中 JS 可调用的脚本对象的基类
    /// </summary>
    public class BrowserViewScriptBase
    {
        /// <summary>
        /// 打开页面的视图模型
        /// </summary>
        public Screen ViewModel { get; set; }
    }
}
