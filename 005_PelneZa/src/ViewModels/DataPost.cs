namespace PelneZa.ViewModels
{
    /// <summary>
    /// 收藏夹请求的参数（标签、路径）
    /// </summary>
    public class DataPost
    {
        public int tagId { get; set; }

        public string tagName { get; set; }

        public DataType type { get; set; }

        /// <summary>
        /// 收藏夹内的路径，空为顶层
        /// </summary>
        public string collectPath { get; set; }

        public bool isClearPath { get; set; }
    }
}
