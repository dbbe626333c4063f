namespace PelneZa.ViewModels
{
    /// <summary>
    /// 详情页合集列表显示的资源类别（其名称即详情页标签页的 Tag）
    /// </summary>
    public enum ResType
    {
        theDetailRecommend,
        communityDetailRecommend,
        theDetailDownload,
        community
    }
}
