namespace SyviLix.ViewModels
{
    /// <summary>
    /// 登录类型
    /// </summary>
    public enum SigninType
    {
        /// <summary>
        /// Implicit values are Wechat 0, QQ 1 and Phone 2, so inserting a member in front shifts
        /// the values stored or compared.
        /// </summary>
        Wechat, QQ, Phone
    }
}
