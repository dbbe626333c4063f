/*
 * Holds one inspiration image as plain mutable state: a cover flag, a hash, an extension, an
 * upload flag, a storage URL and its thumbnails. Each property reads and writes its backing field
 * directly, with no checks.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 灵感的图片
    /// </summary>
    public class ImageOnlineInfo
    {
        //新增属性--是否封面
        private int _is_cover = 0;
        /// <summary>
        /// Defaults to 0 and takes any int, so callers decide what a non-zero value means.
        /// </summary>
        public int is_cover { get => _is_cover; set => _is_cover = value; }
        //图片MD5编码
        private string _file_hash = "";
        public string file_hash
        {
            get => _file_hash;
            set
            {
                _file_hash = value;
            }
        }
        //文件格式后缀
        private string _file_ext = "";
        public string file_ext
        {
            get => _file_ext;
            set => _file_ext = value;
        }
        //是否需要上传
        private int _need_upload = 0;
        /// <summary>
        /// Like is_cover, an int flag that starts at 0 and is stored exactly as given.
        /// </summary>
        public int need_upload
        {
            get => _need_upload;
            set
            {
                _need_upload = value;
            }
        }
        /// <summary>
        /// 云存储地址
        /// </summary>
        private string _file_url = "";
        public string file_url
        {
            get => _file_url;
            set => _file_url = value;
        }
        /// <summary>
        /// 缩略图目录
        /// </summary>
        private List<ThumbnailOnlineInfo> _file_thumbnail_list = new List<ThumbnailOnlineInfo>();
        /// <summary>
        /// Starts as an empty list, so a new instance can be iterated at once, though the setter
        /// can still replace it with null.
        /// </summary>
        public List<ThumbnailOnlineInfo> file_thumbnail_list { get => _file_thumbnail_list; set => _file_thumbnail_list = value; }
    }
}
