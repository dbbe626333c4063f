namespace SyviLix.Implements
{
    /// <summary>
    /// Kinds of sign-in.
    /// </summary>
    public enum LoginType
    {
        /// <summary>
        /// Personal account.
        /// </summary>
        PERSONAL,
        /// <summary>
        /// Account ID and password.
        /// </summary>
        UID,
        /// <summary>
        /// Enterprise (unified) sign-in.
        /// </summary>
        UNIFIED_LOGIN,
        /// <summary>
        /// Personal and enterprise at once.
        /// </summary>
        ALL_LOGIN,
    }
}
