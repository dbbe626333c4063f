namespace SyviLix.ViewModels
{
    /// <summary>
    /// Stand-in for another version's enterprise registration application window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class RegisterdEnterpriseApplyViewModel
    {
        public static RegisterdEnterpriseApplyViewModel Instance { get; private set; }

        public void HomePage()
        {
        }
    }
}
