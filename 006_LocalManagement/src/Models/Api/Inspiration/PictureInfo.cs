/*
 * Pairs a cover flag with a cloud storage file path for one picture; they start as 0 and empty and
 * are stored as set.
 */
namespace LocalManagement.Models.Api.Inspiration
{
    public class PictureInfo
    {

        /// <summary>
        /// 是否封面
        /// </summary>
        private int _is_cover = 0;
        public int is_cover { get => _is_cover; set => _is_cover = value; }


        /// <summary>
        /// 云存储文件路径
        /// </summary>
        private string _file_url = "";
        public string file_url
        {
            get => _file_url;
            set
            {
                _file_url = value;
            }
        }


    }
}
