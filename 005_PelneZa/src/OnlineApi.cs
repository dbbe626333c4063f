namespace PelneZa
{
    /// <summary>
    /// 在线接口（<see cref="LykApi.GetApi{TR, T1, T2, T3, T4}"/> 在未知的接口设置下使用）
    /// </summary>
    public class OnlineApi : LykApi
    {
    }
}
