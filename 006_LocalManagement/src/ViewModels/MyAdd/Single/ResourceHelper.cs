// Stand-in for the missing message-resource lookup that RendererInfo calls
// (ResourceHelper.GetMessage(ResourceKey.X)). It decodes nothing: GetMessage returns an empty
// string; no message text is stored here.
namespace LocalManagement.ViewModels.MyAdd.Single
{
    /// <summary>
    /// 消息资源键
    /// </summary>
    public enum ResourceKey
    {
        SupportExt,
        FileFmt,
        SelPathFile
    }

    /// <summary>
    /// 消息资源查找（替身，不解码）
    /// </summary>
    public static class ResourceHelper
    {
        public static string GetMessage(ResourceKey key)
        {
            return string.Empty;
        }
    }
}
