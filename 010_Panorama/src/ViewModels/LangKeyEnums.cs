namespace Panorama.ViewModels
{
    /// <summary>
    /// Keys of the hidden language table (ResourceHost.ResourceLookup.RID).
    /// </summary>
    internal enum LangKeyEnums
    {
        ServerConnectError
    }
}
