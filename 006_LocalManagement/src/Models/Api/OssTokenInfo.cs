/*
 * Carries a set of storage access credentials and target settings as six string properties, each a
 * field-backed pass-through with no parsing or checks.
 */
namespace LocalManagement.Models.Api
{
    public class OssTokenInfo
    {
        private string accessKeyId;

        public string AccessKeyId
        {
            get { return accessKeyId; }
            set { accessKeyId = value; }
        }


        /// <summary>
        /// Held as an ordinary string and returned unchanged by the getter.
        /// </summary>
        private string accessKeySecret;

        public string AccessKeySecret
        {
            get { return accessKeySecret; }
            set { accessKeySecret = value; }
        }


        /// <summary>
        /// Kept as a string. Nothing here parses it, so any comparison against the current time
        /// must convert it first.
        /// </summary>
        private string expiration;

        public string Expiration
        {
            get { return expiration; }
            set { expiration = value; }
        }


        private string securityToken;

        public string SecurityToken
        {
            get { return securityToken; }
            set { securityToken = value; }
        }


        private string bucketName;

        public string BucketName
        {
            get { return bucketName; }
            set { bucketName = value; }
        }


        private string endpoint;

        public string Endpoint
        {
            get { return endpoint; }
            set { endpoint = value; }
        }

     
    }
}
