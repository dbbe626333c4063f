namespace PelneZa.Controls
{
    /// <summary>
    /// 富文本内容的片段类型
    /// </summary>
    public enum ContentType
    {
        TextContent,
        ImageContent
    }
}
