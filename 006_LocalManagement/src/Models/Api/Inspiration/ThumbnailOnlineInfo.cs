/*
 * Describes one thumbnail of an image by its URL, size and direction. Size defaults to 200 and
 * direction to 0, so a thumbnail with only its URL set reads as size 200, direction 0.
 */
namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 获得该图片的缩略图
    /// </summary>
    public class ThumbnailOnlineInfo
    {
        /// <summary>
        /// 云存储地址
        /// </summary>
        private string _file_thumbnail_url = "";
        public string file_thumbnail_url
        {
            get => _file_thumbnail_url;
            set => _file_thumbnail_url = value;
        }
        /// <summary>
        /// 缩略图的大小
        /// </summary>
        private int _file_thumbnail_size = 200;
        /// <summary>
        /// Stored as given; nothing stops zero or negative sizes.
        /// </summary>
        public int file_thumbnail_size
        {
            get => _file_thumbnail_size;
            set
            {
                _file_thumbnail_size = value;
            }
        }

        /// <summary>
        /// 缩略图的方向：默认为0=竖，1=横
        /// </summary>
        private int _file_thumbnail_direction = 0;
        public int file_thumbnail_direction
        {
            get => _file_thumbnail_direction;
            set { _file_thumbnail_direction = value; }
        }
    }
}
