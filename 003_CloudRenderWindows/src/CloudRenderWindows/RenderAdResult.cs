namespace CloudRenderWindows
{
    /// <summary>
    /// 广告类
    /// </summary>
    public class RenderAdResult
    {
        #region 属性
        /// <summary>
        /// 广告ID
        /// </summary>
        public int ad_id { get; set; }

        /// <summary>
        /// 广告位
        /// </summary>
        public int place_id { get; set; }

        /// <summary>
        /// 广告内容
        /// </summary>
        public string ad_content { get; set; }

        /// <summary>
        /// 广告链接
        /// </summary>
        public string ad_link { get; set; }
        #endregion
    }
}
