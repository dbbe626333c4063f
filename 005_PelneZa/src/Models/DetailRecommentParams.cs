namespace PelneZa.Models
{
    /// <summary>
    /// 播放详情推荐请求参数
    /// </summary>
    public class DetailRecommentParams
    {
      
        /// <summary>
        /// 当前资料编号
        /// </summary>
        public int ll_id { get; set; }
        /// <summary>
        /// 资料后缀，检索关联同类文件
        /// </summary>
        public string so_word { get; set; }

        /// <summary>
        /// 当前资料名称
        /// </summary>
        public string res_name { get; set; }

        /// <summary>
        /// 封装好的关键词
        /// </summary>
        public string keyWrod { get; set; }         

        /// <summary>
        /// 资料类型，如Action，Word等
        /// </summary>
        public DataType ResType { get; set; }
    }
}
