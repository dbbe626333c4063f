using Caliburn.Micro;
using PelneZa;

namespace SyviLix.Implements
{
    /// <summary>
    /// Shows a screen the services hand over (e.g. a pushed activity) in its own window.
    /// </summary>
    public class ItemPanel
    {
        public void Show(Screen screen)
        {
            _ = GlobalInfo.WindowManager.ShowWindowAsync(screen);
        }
    }
}
