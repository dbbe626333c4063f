using PelneZa;

namespace CloudRenderWindows
{
    /// <summary>
    /// Stand-in for the ad display service: third-party ads are off (see ConfigVariable), so the render-ticket ad of
    /// a placement is only written to the client log.
    /// </summary>
    public static class GlobalHelpers
    {
        public static void ShowTicketAd(int placeId)
        {
            GlobalInfo.Log.Info($"ticket ad for placement {placeId} not shown: third-party ads are off");
        }
    }
}
