namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// Credentials and source of one scene-transfer download (UniSceneTransfer.Download).
    /// </summary>
    public class TransferData
    {
        public string AccessKeyId { get; set; }
        public string AccessKeySecret { get; set; }
        public string Bearer_token { get; set; }
        public string Bucket { get; set; }
        public string ObjectKey { get; set; }
        public string Md5 { get; set; }
        public string Account { get; set; }
        public string AccountType { get; set; }
        public string SourcePath { get; set; }
        public long taskId { get; set; }
        public long projectId { get; set; }
    }
}
