namespace PelneZa
{
    /// <summary>
    /// 路径管理类（<see cref="GlobalInfo.Path"/>）
    /// </summary>
    public class LykPath
    {
    }
}
