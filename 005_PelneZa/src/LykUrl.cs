namespace PelneZa
{
    /// <summary>
    /// URL管理类（<see cref="GlobalInfo.Url"/>）
    /// </summary>
    public class LykUrl
    {
    }
}
