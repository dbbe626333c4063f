using PelneZa;

namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// 传输日志：写入客户端日志
    /// </summary>
    public static class LogInit
    {
        public static void Init()
        {
            GlobalInfo.Log.Info("3x transfer started");
        }
    }
}
