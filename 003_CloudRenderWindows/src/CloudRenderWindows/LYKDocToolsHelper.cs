using System.Threading.Tasks;
using PelneZa;

namespace CloudRenderWindows
{
    /// <summary>
    /// Stand-in for the ad-statistics service: each ad show or click is only written to the client log.
    /// </summary>
    public static class LYKDocToolsHelper
    {
        public const int Type_3x = 3;

        public static Task RenderDataUpdateAsync(int adId, string place, int count, int type)
        {
            GlobalInfo.Log.Info($"ad statistics {place}: ad {adId}, {count}, type {type}");
            return Task.CompletedTask;
        }
    }
}
