namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 3x 任务结果在存储上的状态（AliUcOssState）
    /// </summary>
    public enum Render3xAliyunStatus
    {
        UploadFailed = 1,
        TransformSuccess = 2
    }
}
