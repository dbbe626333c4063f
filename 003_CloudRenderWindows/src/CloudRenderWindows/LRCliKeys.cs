namespace CloudRenderWindows
{
    /// <summary>
    /// 客户端服务名：有新的 1.0 / 3x 渲染任务进入待上传列表时调用
    /// </summary>
    public static class LRCliKeys
    {
        public const string Render1TaskKey = "Render1TaskKey";
        public const string Render3xTaskKey = "Render3xTaskKey";
    }
}
