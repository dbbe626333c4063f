namespace CloudRenderWindows
{
    /// <summary>
    /// Stand-in for the sign-in options: no third-party ad account is known here, so IsThreeAD is off.
    /// </summary>
    public static class ConfigVariable
    {
        public static LoginOptions LoginInfo { get; } = new LoginOptions();

        public class LoginOptions
        {
            public bool IsThreeAD { get; set; }
        }
    }
}
