namespace PelneZa
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public interface IWebResult
    {
        int status { get; set; }
        string msg { get; set; }
        string token { get; set; }
    }
}
