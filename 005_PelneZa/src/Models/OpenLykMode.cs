namespace PelneZa.Models
{
    /// <summary>
    /// 客户端被打开的方式
    /// </summary>
    public enum OpenLykMode
    {
        /// <summary>正常打开</summary>
        Normal,
        /// <summary>打开指定资源</summary>
        OpenRes
    }
}
