namespace SyviLix.Views.Container
{
    /// <summary>
    /// Stand-in for another version's goods window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class GoodsDecorator
    {
        public static GoodsDecorator Instance { get; private set; }

        public bool IsVisible { get; private set; }

        public void HomePage()
        {
        }
    }
}
