using System.Collections.Generic;

namespace PelneZa
{
    /// <summary>
    /// 活动的一个营销内容：若干页面（written from 007 MarketingService.DoCampaign, its only reader）
    /// </summary>
    public class Campaign
    {
        public List<CampaignPage> Pages { get; set; } = new List<CampaignPage>();
    }

    /// <summary>
    /// 营销内容的一页：若干元素
    /// </summary>
    public class CampaignPage
    {
        public List<CampaignElement> Elements { get; set; } = new List<CampaignElement>();
    }

    /// <summary>
    /// 页面上的一个元素；视频元素带视频地址
    /// </summary>
    public class CampaignElement
    {
        public ElementType Type { get; set; }

        public string VideoUrl { get; set; }
    }

    /// <summary>
    /// 营销页面元素的类型
    /// </summary>
    public enum ElementType
    {
        Video
    }
}
