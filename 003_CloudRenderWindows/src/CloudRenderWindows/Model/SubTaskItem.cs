namespace CloudRenderWindows.Model
{
    /// <summary>
    /// One sub-task entry of an upload package (LLUploadJson.SubTask); nothing reads its fields yet.
    /// </summary>
    public class SubTaskItem
    {
    }
}
