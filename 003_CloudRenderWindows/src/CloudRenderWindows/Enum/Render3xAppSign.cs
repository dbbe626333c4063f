namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 3x 请求的客户端标识（cft_AppSign）
    /// </summary>
    public enum Render3xAppSign
    {
        RalriLiaClient = 1
    }
}
