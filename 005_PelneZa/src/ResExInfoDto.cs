namespace PelneZa
{
    /// <summary>
    /// 资源信息，刘云酷动画包
    /// </summary>
    public class ResExInfoDto
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public int ll_id { get; set; }
        /// <summary>
        /// 是否已经收藏
        /// </summary>
        public bool is_like { get; set; }
        /// <summary>
        /// 当前被收藏总数
        /// </summary>
        public int like_count { get; set; }
        /// <summary>
        /// 文件编号
        /// </summary>
        public string ll_id_alias { get; set; }

        /// <summary>
        /// 文件星级
        /// </summary>
        public int star_level { get; set; }
        /// <summary>
        /// 是否置顶
        /// </summary>
        public bool is_top { get; set; }
        /// <summary>
        /// 文件搜索的标签搜索
        /// </summary>
        public string tagname_list { get; set; }
        public int down_count { get; set; }
        public bool is_collect { get; set; }

    }
}
