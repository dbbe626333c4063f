namespace CloudRenderWindows.Model
{
    /// <summary>
    /// Asset file list of an upload package (LLUploadJson.AssetFileList); nothing reads its fields yet.
    /// </summary>
    public class AssetFileList
    {
    }
}
