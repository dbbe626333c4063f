namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// All is 0, so a default value shows every coupon. Startup registers this enum in the service
    /// container under the key "CouponsListState".
    /// </summary>
    public enum CouponsListState
    {
        /// <summary>
        /// 全部
        /// </summary>
        All,

        /// <summary>
        /// 未使用
        /// </summary>
        NotUsed,

        /// <summary>
        /// 已使用
        /// </summary>
        Used,

        /// <summary>
        /// 已过期
        /// </summary>
        Expired
    }
}
