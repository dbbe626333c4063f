using Newtonsoft.Json;

namespace CloudRenderWindows
{
    /// <summary>
    /// 客户端Key的接口类
    /// </summary>
    public abstract class ServiceKey
    {
    }
}
