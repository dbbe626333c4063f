namespace SyviLix.Views.User
{
    /// <summary>
    /// Stand-in for another version's account security settings window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class AccountSecureSettings
    {
        public static AccountSecureSettings Instance { get; private set; }

        public void HomePage()
        {
        }
    }
}
