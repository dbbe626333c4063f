namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// 传输日志的统一文字
    /// </summary>
    public static class FormatLog
    {
        public static string Exception(string action)
        {
            return action + " failed";
        }
    }
}
