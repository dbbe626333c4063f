namespace LocalManagement.Models.V2.Api
{
    /// <summary>
    /// 广告位信息
    /// </summary>
    public class AdvertInfo
    {
        /// <summary>
        /// 广告ID
        /// </summary>
        public int ad_id { get; set; }

        /// <summary>
        /// 广告描述
        /// </summary>
        public string ad_content { get; set; }

        /// <summary>
        /// 广告位ID
        /// </summary>
        public int place_id { get; set; }

        /// <summary>
        /// 广告链接
        /// </summary>
        public string ad_link { get; set; }
    }
}
