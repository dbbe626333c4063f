namespace SyviLix
{
    /// <summary>
    /// The scheme the client's site addresses are built with.
    /// </summary>
    public static class DomainName
    {
        /// <summary>
        /// Scheme of the site addresses (e.g. for the cookies of bbs.community.example).
        /// </summary>
        public static string Http = "http";
    }
}
