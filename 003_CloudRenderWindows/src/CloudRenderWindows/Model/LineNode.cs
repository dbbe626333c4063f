namespace CloudRenderWindows.Model
{
    /// <summary>
    /// One node group of a render line; a task's Label names the group it was sent to.
    /// </summary>
    public class LineNode
    {
        private string _bucketTagid;
        public string bucket_tagid { get { return _bucketTagid; } set { _bucketTagid = value; } }
    }
}
