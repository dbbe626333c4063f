/*
 * Describes one version with its id, name and update notes, plus a file URL, MD5 and size at the
 * top level. It also holds a list of SearchImageVersionFileInfo entries, which repeat those three
 * file fields, so file details can appear both on the version itself and on each listed file.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.SearchImage
{
    public class SearchImageVersionInfo
    {
        private int _verid = 0;
        private string _vername = "";
        private string _updateinfo = "";
        private string _fileurl = "";
        private string _filemd5 = "";
        private long _filesize = 0;
        /// <summary>
        /// Starts as an empty list, so a version with no files still gives a list, not null.
        /// </summary>
        private List<SearchImageVersionFileInfo> _filelist = new List<SearchImageVersionFileInfo>();

        public int version_id { get => _verid; set { _verid = value; } }
        public string version_name { get => _vername; set { _vername = value; } }
        public string update_info { get => _updateinfo; set { _updateinfo = value; } }
        public string file_url { get => _fileurl; set { _fileurl = value; } }
        public string file_md5 { get => _filemd5; set { _filemd5 = value; } }
        public long file_size { get => _filesize; set { _filesize = value; } }
        public List<SearchImageVersionFileInfo> file_list { get => _filelist; set { _filelist = value; } }
    }
}
