using System;
using System.Linq;
using System.Windows;

namespace FirstPage
{
    public static class WindowUtil
    {
        /// <summary>
        /// The first open window whose DataContext is a T, with that view model; null when none is open.
        /// </summary>
        public static Tuple<Window, T> GetWindowDataContext<T>() where T : class
        {
            var win = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.DataContext is T);
            return win == null ? null : Tuple.Create(win, (T)win.DataContext);
        }
    }
}
