namespace LocalManagement.Models.V2.Api
{
    /// <summary>
    /// 收藏夹信息
    /// </summary>
    public class FavoritesInfo
    {
        /// <summary>
        /// 收藏夹ID
        /// </summary>
        public int tag_id { get; set; }

        /// <summary>
        /// 收藏夹名称
        /// </summary>
        public string tag_name { get; set; }

        /// <summary>
        /// 收藏视频总数
        /// </summary>
        public int fav_count { get; set; }

        /// <summary>
        /// 是否是默认收藏夹
        /// </summary>
        public bool is_default { get; set; }
    }
}
