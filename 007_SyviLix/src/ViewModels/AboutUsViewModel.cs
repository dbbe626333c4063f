namespace SyviLix.ViewModels
{
    /// <summary>
    /// Stand-in for another version's about-us window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class AboutUsViewModel
    {
        public static AboutUsViewModel Instance { get; private set; }

        public void HomePage()
        {
        }
    }
}
