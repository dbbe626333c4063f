namespace PelneZa.ViewModels
{
    /// <summary>
    /// 搜索结果的发布方式
    /// </summary>
    public enum PublishType
    {
        Detail
    }
}
