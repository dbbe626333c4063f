/*
 * Holds a cover reply: an int flag, a nested OssTokenInfo and two strings, each in a plain
 * field-backed property with no validation.
 */
namespace LocalManagement.Models.Api
{
    public class GetCoverApiInfo
    {
        private int needUpload;

        public int need_upload
        {
            get { return needUpload; }
            set { needUpload = value; }
        }


        private OssTokenInfo ossTokenInfo;

        /// <summary>
        /// Null until assigned, so check it before reading its members.
        /// </summary>
        public OssTokenInfo oss_token_info
        {
            get { return ossTokenInfo; }
            set { ossTokenInfo = value; }
        }


        private string fileUri;

        public string file_uri
        {
            get { return fileUri; }
            set { fileUri = value; }
        }

        private string fileUrl;

        public string file_url
        {
            get { return fileUrl; }
            set { fileUrl = value; }
        }


    }
}
