/*
 * Describes one file by its name, MD5 hash, size and URL, in the form used for
 * SearchImageVersionInfo.file_list entries.
 */
namespace LocalManagement.Models.Api.SearchImage
{
    public class SearchImageVersionFileInfo
    {
        private string _filename = "";
        private string _filemd5 = "";
        /// <summary>
        /// A long, so sizes beyond the int limit of about 2.1 billion fit.
        /// </summary>
        private long _filesize = 0;
        private string _fileurl = "";

        public string file_name { get => _filename; set { _filename = value; } }
        public string file_md5 { get => _filemd5; set { _filemd5 = value; } }
        public long file_size { get => _filesize; set { _filesize = value; } }
        public string file_url { get => _fileurl; set { _fileurl = value; } }
    }
}
