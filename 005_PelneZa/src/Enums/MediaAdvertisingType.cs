namespace PelneZa.Enums
{
    /// <summary>
    /// 多媒体广告的类型
    /// </summary>
    public enum MediaAdvertisingType
    {
        /// <summary>
        /// 活动
        /// </summary>
        活动
    }
}
