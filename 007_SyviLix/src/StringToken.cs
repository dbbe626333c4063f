namespace SyviLix
{
    /// <summary>
    /// Keys of the values kept in the application's properties (Application.Properties).
    /// </summary>
    public enum StringToken
    {
        /// <summary>
        /// 注册后加载
        /// </summary>
        ApplicationSettings_RegLoad,
        /// <summary>
        /// 登录类型
        /// </summary>
        Login_Type
    }
}
