namespace CloudRenderWindows
{
    /// <summary>
    /// Stand-in for the membership (VIP) state: there is no membership service here, so it always
    /// answers "not a member".
    /// </summary>
    public static class Global
    {
        public static bool IsInVipMode => false;
    }
}
