using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;

namespace OnlineManagement
{
    /// <summary>
    /// Helpers of the online module: usage counting (a plain stand-in that writes the event to
    /// the log), message-key comparison, and opening the local collection page of a type.
    /// </summary>
    public static class Util
    {
        public static void Statistics(string eventName)
        {
            GlobalInfo.Log.Info("statistics: " + eventName);
        }

        public static bool KeyEquals(string key, string other)
        {
            return string.Equals(key, other);
        }

        /// <summary>
        /// Asks the client (service "SetLocalPageType") to show the local page of the given type.
        /// </summary>
        public static Task DownCollectModelInfo(DataType dataType, LocalPageType pageType, object searchInfo, object param)
        {
            GlobalInfo.Service.Invoke("SetLocalPageType", dataType, pageType, searchInfo, param);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// What the user chose to see in the online module.
    /// </summary>
    public static class UseData
    {
        /// <summary>
        /// Show the picture banner rather than the default one.
        /// </summary>
        public static bool IsShowImageAd { get; set; }
    }
}
