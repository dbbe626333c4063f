namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// Reply of Api.AutoUniSceneTransferData: the storage credentials and object of one task's results.
    /// </summary>
    public class TransferCredentials
    {
        public RawData raw { get; set; } = new RawData();

        public class RawData
        {
            public CredentialData Credentials { get; set; } = new CredentialData();
            public string S3Bucket { get; set; }
            public string S3ObjectKey { get; set; }
            public string Md5 { get; set; }
        }

        public class CredentialData
        {
            public string AccessKeyId { get; set; }
            public string AccessKeySecret { get; set; }
            public string Bearer_token { get; set; }
        }
    }
}
