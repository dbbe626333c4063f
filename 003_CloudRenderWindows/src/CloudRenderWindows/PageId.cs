namespace CloudRenderWindows
{
    /// <summary>
    /// 页面标识，随窗口参数传给详情页（INPUT_PREV）
    /// </summary>
    public class PageId
    {
        public static PageId Instance { get; } = new PageId();

        public PageIds Pages { get; } = new PageIds();

        public class PageIds
        {
            public string RenderingProject => nameof(RenderingProject);
        }
    }
}
