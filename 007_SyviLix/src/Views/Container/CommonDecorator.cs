namespace SyviLix.Views.Container
{
    /// <summary>
    /// Stand-in for another version's common page window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class CommonDecorator
    {
        public static CommonDecorator Instance { get; private set; }

        public bool IsVisible { get; private set; }

        public void HomePage()
        {
        }
    }
}
