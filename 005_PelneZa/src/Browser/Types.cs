namespace PelneZa.Browser
{
    /// <summary>
    /// 浏览器内核的种类
    /// </summary>
    public enum Types
    {
        DotNetBrowser,
        InternetExplorer
    }
}
