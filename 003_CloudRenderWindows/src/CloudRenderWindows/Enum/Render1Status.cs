namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 1.0 渲染任务状态（与服务器返回的 Status 数值一致）
    /// </summary>
    public enum Render1Status
    {
        Downloading = 56,
        Downloaded = 57,
        DownloadFail = 58,
        CreateFail = 59,
        Uploading = 60,
        Analyzing = 105,
        PlanRender = 115
    }
}
