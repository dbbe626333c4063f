namespace PelneZa
{
    /// <summary>
    /// 收藏的接口的参数
    /// </summary>
    public class CollectParams : ApiParamBase
    {
        /// <summary>
        ///（必传） 要获取的页，0 基
        /// </summary>
        public int pageindex { get; set; }

        /// <summary>
        /// 要返回的条数，最大50
        /// </summary>
        public int pagecount { get; set; }

        /// <summary>
        /// 资源类型
        /// </summary>
        public int res_type { get; set; }
    }
}
