namespace PelneZa
{
    /// <summary>
    /// 收藏夹明细的参数
    /// </summary>
    public class CollectDetailParams:ApiParamBase
    {
        /// <summary>
        /// 要查看收藏夹的id,0表示查询最终收藏夹
        /// </summary>
        public int tag_id { get; set; }

        /// <summary>
        /// 要获取的页，0 基
        /// </summary>
        public int pageindex { get; set; }

        /// <summary>
        /// 要返回的条数，最大50
        /// </summary>
        public int pagecount { get; set; }
    }
}
