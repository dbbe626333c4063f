namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 图片的信息类
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// Each property name must keep the service's key name for the value to bind.
        /// </summary>
        private int _res_id;
        private int _coll_id;
        /// <summary>
        /// This is an int, not a bool, so it holds whatever number the service sends.
        /// </summary>
        private int _is_cover;
        private string _file_url;
        private string _file_hash;

        /// <summary>
        /// 数据库自增主键ID
        /// </summary>
        public int res_id { get => _res_id; set => _res_id = value; }
        /// <summary>
        /// 集合ID
        /// </summary>
        public int coll_id { get => _coll_id; set => _coll_id = value; }
        /// <summary>
        /// 是否封面
        /// </summary>
        public int is_cover { get => _is_cover; set => _is_cover = value; }
        /// <summary>
        /// 图片下载地址
        /// </summary>
        public string file_url { get => _file_url; set => _file_url = value; }
        /// <summary>
        /// 文件哈希
        /// </summary>
        public string file_hash { get => _file_hash; set => _file_hash = value; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public ImageInfo()
        {

        }
    }
}
