// Stand-in for the Aliyun OSS transfer wrapper used by the 3x upload: the state it keeps between calls
// (current task id, upload id, render bucket). Uploads go through TaskCompletion.
namespace PelneZa.Business
{
    public static class AliyunTransfer
    {
        /// <summary>Base URL of the OSS endpoint (e.g. "https://oss-cn-hangzhou.aliyuncs.com/").</summary>
        public static string Endpoint = "https://oss-cn-hangzhou.aliyuncs.com/";

        public static long taskId;

        public static string renderUploadId = string.Empty;

        public static readonly StorageInfo Storage = new StorageInfo();

        public class StorageInfo
        {
            public string renderBucket = "render";
        }
    }
}
