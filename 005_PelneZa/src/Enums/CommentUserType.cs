namespace PelneZa.Enums
{
    /// <summary>
    /// 评论者的类型；Administrator 的数值是选定的，其他数值为普通用户
    /// </summary>
    public enum CommentUserType
    {
        /// <summary>
        /// 管理员
        /// </summary>
        Administrator = 1
    }
}
