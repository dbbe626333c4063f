namespace SyviLix.ViewModels.Entities
{
    /// <summary>
    /// 动态的类型
    /// </summary>
    public enum DynamicsTypes
    {
        /// <summary>
        /// 自己的动态
        /// </summary>
        Self,

        /// <summary>
        /// 社区专辑
        /// </summary>
        CommunityAlbum,

        /// <summary>
        /// 社区图片
        /// </summary>
        CommunityBaseImage,

        /// <summary>
        /// 社区帖子
        /// </summary>
        CommunityThread,

        /// <summary>
        /// 社区评论
        /// </summary>
        CommunityComment,

        /// <summary>
        /// 点赞
        /// </summary>
        Praise
    }
}
