/*
 * Routed event data that carries NavigationEventsFlow flags in State; Network and Stop each test
 * their own bit, so both can be true at once.
 */
using PelneZa.Browser.Chromium;
using System.Windows;

namespace PelneZa.Browser.Controls
{
    public class NavigationEventArgs : RoutedEventArgs
    {
        public NavigationEventsFlow State { get; set; }

        /// <summary>
        /// 网络导航
        /// </summary>
        public bool Network => (State & NavigationEventsFlow.Network) != 0;

        /// <summary>
        /// 导航结束
        /// </summary>
        public bool Stop => (State & NavigationEventsFlow.Stop) != 0;
    }
}
