namespace MiddleNetWork.Tools
{
    /// <summary>
    /// HttpToServer 携带的请求信息
    /// </summary>
    public class HttpInfo
    {
    }
}
