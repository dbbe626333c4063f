namespace SyviLix.ViewModels
{
    /// <summary>
    /// Stand-in for another version's widget manager window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class WidgetManagerViewModel
    {
        public static WidgetManagerViewModel Instance { get; private set; }

        public void HomePage()
        {
        }
    }
}
