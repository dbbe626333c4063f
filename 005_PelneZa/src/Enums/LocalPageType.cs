namespace PelneZa.Enums
{
    /// <summary>
    /// 本地资源页面的类型
    /// </summary>
    public enum LocalPageType
    {
        ImageList,
        Large,
        Model,
        Search,
        Upload,
        详情页
    }
}
