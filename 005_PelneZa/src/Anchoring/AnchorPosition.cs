namespace Anchoring
{
    /// <summary>
    /// 锚定位置
    /// </summary>
    /// <remarks>
    /// 1  左上
    /// 2  上中
    /// 3  右上
    /// 4  右中
    /// 5  右下
    /// 6  下中
    /// 7  左下
    /// 8  左中
    /// </remarks>
    enum AnchorPosition
    {
        /// <summary>
        /// 不包含
        /// </summary>
        None,

        /// <summary>
        /// 左上
        /// </summary>
        LeftTop,

        /// <summary>
        /// 上中
        /// </summary>
        TopCenter,

        /// <summary>
        /// 右上
        /// </summary>
        RightTop,

        /// <summary>
        /// 右中
        /// </summary>
        RightCenter,

        /// <summary>
        /// 右下
        /// </summary>
        RightBottom,

        /// <summary>
        /// 下中
        /// </summary>
        BottomCenter,

        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom,

        /// <summary>
        /// 左中
        /// </summary>
        LeftCenter
    }
}
