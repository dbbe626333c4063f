namespace CloudRenderWindows
{
    /// <summary>
    /// 渲染帮助与价格页在网站（ApiAddress.WebUrl）下的路径
    /// </summary>
    public static class WebUrlHelper
    {
        public static string RenderHelp = "help/render";
        public static string RenderPrice = "render/price";
    }
}
