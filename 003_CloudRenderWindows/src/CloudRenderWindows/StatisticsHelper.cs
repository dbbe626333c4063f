using PelneZa;

namespace CloudRenderWindows
{
    /// <summary>
    /// Stand-in for the usage-statistics service: each report is only written to the client log.
    /// </summary>
    public static class StatisticsHelper
    {
        public static void Report(int type, string content)
        {
            GlobalInfo.Log.Info($"statistics report {type}: {content}");
        }

        public static void Record(int type, string content)
        {
            GlobalInfo.Log.Info($"statistics record {type}: {content}");
        }
    }
}
