/*
 * Carries the settings used to reach a cloud storage bucket: bucket name, endpoint, an access key
 * pair, an expiry and a security token. All six values are strings that start empty and are stored
 * exactly as set. An instance never validates or parses them, and Expiration stays text rather
 * than a date.
 */
using Newtonsoft.Json;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 图片存储token
    /// </summary>
    public class OssInfo
    {
        /// <summary>
        /// 桶名
        /// </summary>
        private string _BucketName = "";
        public string BucketName
        {
            get => _BucketName;
            set => _BucketName = value;
        }
        /// <summary>
        /// Endpoint
        /// </summary>
        private string _Endpoint = "";
        public string Endpoint
        {
            get => _Endpoint;
            set => _Endpoint = value;
        }
        /// <summary>
        /// AccessKeyId
        /// </summary>
        private string _AccessKeyId = "";
        public string AccessKeyId
        {
            get => _AccessKeyId;
            set => _AccessKeyId = value;
        }
        /// <summary>
        /// AccessKeySecret
        /// </summary>
        private string _AccessKeySecret = "";
        public string AccessKeySecret
        {
            get => _AccessKeySecret;
            set => _AccessKeySecret = value;
        }
        /// <summary>
        /// 过期时间
        /// </summary>
        private string _Expiration = "";
        public string Expiration
        {
            get => _Expiration;
            set => _Expiration = value;
        }
        /// <summary>
        /// Starts empty like the other fields and sits beside the key pair and Expiration, with
        /// nothing here tying the three together.
        /// </summary>
        private string _SecurityToken = "";
        public string SecurityToken
        {
            get => _SecurityToken;
            set => _SecurityToken = value;
        }
    }
}
