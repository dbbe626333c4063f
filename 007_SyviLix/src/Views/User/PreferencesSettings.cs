using System.Windows;

namespace SyviLix.Views.User
{
    /// <summary>
    /// Stand-in for another version's preferences window, which this program does not have:
    /// nothing creates it, so Instance stays null and the welcome screen's home button passes it by.
    /// </summary>
    public class PreferencesSettings
    {
        public static PreferencesSettings Instance { get; private set; }

        public WindowState WindowState { get; set; }
    }
}
