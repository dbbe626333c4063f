namespace PelneZa
{
    /// <summary>
    /// 多媒体广告所在的横幅
    /// </summary>
    public class MediaAdvertisingBanner
    {
        /// <summary>
        /// 横幅ID
        /// </summary>
        public int Id { get; set; }
    }
}
