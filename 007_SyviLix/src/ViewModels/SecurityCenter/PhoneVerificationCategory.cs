namespace SyviLix.ViewModels.SecurityCenter
{
    /// <summary>
    /// 手机验证
    /// </summary>
    public enum PhoneVerificationCategory
    {
        /// <summary>
        /// 远程登录
        /// </summary>
        Remote,

        /// <summary>
        /// 解除冻结
        /// </summary>
        Frozen,

        /// <summary>
        /// 绑定手机
        /// </summary>
        Bound
    }
}
