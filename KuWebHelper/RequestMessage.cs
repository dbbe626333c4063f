namespace KuWebHelper
{
    /// <summary>
    /// 与服务端返回值一同交出的请求信息
    /// </summary>
    public class RequestMessage
    {
    }
}
