namespace Panorama.Models
{
    /// <summary>
    /// 全景审核状态
    /// </summary>
    public enum PanoramaAudit
    {
        /// <summary>
        /// 待审核
        /// </summary>
        PendingAudit,
        /// <summary>
        /// 审核通过
        /// </summary>
        Approved,
        /// <summary>
        /// 审核拒绝
        /// </summary>
        Refused,
        /// <summary>
        /// 审核中
        /// </summary>
        UnderAudit
    }

    /// <summary>
    /// 全景合成状态
    /// </summary>
    public enum PanoramaComposition
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 500,
        /// <summary>
        /// 合成中
        /// </summary>
        Compositing = 0,
        /// <summary>
        /// 成功
        /// </summary>
        Succeeded = 1,
        /// <summary>
        /// 失败
        /// </summary>
        Failed = 2,
        /// <summary>
        /// 部分失败
        /// </summary>
        PartiallyFailed = 999
    }

    /// <summary>
    /// Values 1 and 2 match DisplayLanguage.Chinese and English, so the two enums convert by
    /// number; FollowWeb is 0, the default, so an unset value follows the website.
    /// PanoramaComposition values are not in order: Compositing is 0, so a default int reads as in
    /// progress, and None is 500, so it never collides with a real status code.
    /// </summary>
    public enum PanoramaLanguage
    {
        /// <summary>
        /// 跟随网站
        /// </summary>
        FollowWeb = default,
        /// <summary>
        /// 中文
        /// </summary>
        Chinese = 1,
        /// <summary>
        /// 英文
        /// </summary>
        English = 2
    }
}
