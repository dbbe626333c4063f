namespace PelneZa.Enums
{
    /// <summary>
    /// 反馈（回复）发出者的类型；IsAdmin 的数值是选定的，其他数值为普通用户
    /// </summary>
    public enum FeedbackUserType
    {
        /// <summary>
        /// 管理员
        /// </summary>
        IsAdmin = 1
    }
}
