using PelneZa;

namespace FirstPage
{
    /// <summary>
    /// Stand-in for the usage-statistics service: reports and events go to the log only.
    /// </summary>
    public static class StatService
    {
        public static void Report(int type, string json)
        {
            GlobalInfo.Log.Info($"[stat] {type} {json}");
        }

        public static void OnEvent(string eventName)
        {
            GlobalInfo.Log.Info($"[stat] event {eventName}");
        }
    }
}
