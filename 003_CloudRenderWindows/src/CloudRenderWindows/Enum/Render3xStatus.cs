namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 3x 渲染任务状态（与服务器返回的 Status 数值一致）
    /// </summary>
    public enum Render3xStatus
    {
        PlanRender = 101,
        Comlete = 102,
        BeingComplete = 103,
        VisitorDontDown = 104,
        Rendering = 200,
        PushTask = 201,
        Returning = 202,
        ProduceSuccess = 300,
        DownloadFailed = 301,
        DownFailed = 1001,
        Downloaded = 1002,
        DownloadCompleted = 1003,
        Downloading = 1009,
        DownloadFail = 1020,
        Sorting = 3001,
        UploadFail = 3002,
        Uploading = 3010,
        transforming = 3011,
        RenderFinishTransitData = 3012,
        TransformError = 3013,
        uploadError = 3014
    }
}
