namespace SyviLix.Views.User
{
    /// <summary>
    /// Stand-in for another version's account information window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class AccountInformation
    {
        public static AccountInformation Instance { get; private set; }

        public void HomePage()
        {
        }
    }
}
