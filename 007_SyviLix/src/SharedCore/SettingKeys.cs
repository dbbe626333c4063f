namespace SyviLix.SharedCore
{
    /// <summary>
    /// Keys of the program's own settings (Config).
    /// </summary>
    internal static class SettingKeys
    {
        /// <summary>
        /// Set once the first run has signed in through the login view.
        /// </summary>
        public const string AppInitializtionKey = "AppInitializtion";

        /// <summary>
        /// The token of the last sign-in, sent by the token sign-in of a later run.
        /// </summary>
        public const string TokenKey = "Token";
    }
}
