using PelneZa;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 用户行为记录（埋点）。Stand-in for the usage-tracking service: the behaviour id is only
    /// written to the debug log, nothing is sent anywhere.
    /// </summary>
    public static class BehaviorHelper
    {
        /// <summary>
        /// 记录一次用户行为
        /// </summary>
        /// <param name="behaviorUid">行为标识</param>
        public static void Record(string behaviorUid)
        {
            GlobalInfo.Log.Debug("Behavior: " + behaviorUid);
        }
    }
}
