namespace CloudRenderWindows
{
    /// <summary>
    /// 3x 任务行的本地状态文字
    /// </summary>
    public static class RenderWorkInfo
    {
        public const string SERVER_TASK_STATUS_WAIT = "wait";
    }
}
