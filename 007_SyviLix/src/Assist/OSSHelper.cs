using Aliyun.OSS;

namespace SyviLix.Assist
{
    /// <summary>
    /// 阿里云 OSS 上传：SetEndpoint 建立客户端
    /// </summary>
    public class OSSHelper
    {
        public OssClient client;

        public void SetEndpoint(string endpoint, string accessKeyId, string accessKeySecret)
        {
            client = new OssClient(endpoint, accessKeyId, accessKeySecret);
        }
    }
}
