namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 获取文件过滤条件
    /// </summary>
    public class FilterCondition
    {
        /// <summary>
        /// 来源目录
        /// </summary>
        public string SourceDir { get; set; }

        /// <summary>
        /// 图像放置目录
        /// </summary>
        public string ImageDir { get; set; }

        /// <summary>
        /// 把图片作为来源子目录
        /// </summary>
        public bool IsPicWithSource { get; set; }

        /// <summary>
        /// 所有目录
        /// </summary>
        public bool IsAllPathsInOneDir { get; set; }

        /// <summary>
        /// 单文件
        /// </summary>
        public bool IsSingleFile { get; set; }

        /// <summary>
        /// 多分组
        /// </summary>
        public bool IsManyGroup { get; set; }

        /// <summary>
        /// 图像名称最大长度
        /// </summary>
        public int ImgNameMaxLength { get; set; }

        /// <summary>
        /// ImgNameMaxLength starts at int.MinValue rather than 0. No real length can be negative,
        /// so this marks a length that was never set.
        /// </summary>
        public FilterCondition()
        {
            ImgNameMaxLength = int.MinValue;
        }
    }
}
