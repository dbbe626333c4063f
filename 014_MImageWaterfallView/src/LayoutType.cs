namespace MImageWaterfallView
{
    /// <summary>
    /// 布局类型
    /// </summary>
    public enum LayoutType
    {
        /// <summary>
        /// 宽度固定，高度自适应
        /// </summary>
        AutoHeight,

        /// <summary>
        /// 高度固定，宽度自适应
        /// </summary>
        AutoWidth,
    }
}
