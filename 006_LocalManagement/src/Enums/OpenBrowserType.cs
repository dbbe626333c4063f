namespace LocalManagement.Enums
{
    /// <summary>
    /// Open is 0, so an unset value means the plain browser.
    /// </summary>
    public enum OpenBrowserType
    {
        /// <summary>
        /// 普通浏览器
        /// </summary>
        Open = 0,
        /// <summary>
        /// 防爬虫浏览器
        /// </summary>
        OpenWithSignin = 1,
        /// <summary>
        /// 系统浏览器
        /// </summary>
        OpenWhitSystemBrowser = 2,
    }
}
