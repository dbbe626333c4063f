using System.Threading;

namespace PelneZa
{
    /// <summary>
    /// 营销活动：打开活动页、客户端页面和推送
    /// </summary>
    public interface IMarketingService
    {
        SemaphoreSlim PushSemaphore { get; set; }

        void DoCampaign(Activity data, string windowId);

        void ClientPage(string value);

        void MarketingPush(string data);

        void ReleasePushSemaphore();
    }
}
