using System;
using System.Windows.Input;

namespace FirstPage
{
    public static class KeyboardShortcutHandler
    {
        /// <summary>
        /// Runs the action when the pressed key and modifiers match the shortcut: the key in the
        /// low 16 bits, the ModifierKeys in the high 16 bits, as the options store it.
        /// </summary>
        public static void HandleKeyDown(object sender, KeyEventArgs e, int shortcutKey, Action action)
        {
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if ((int)key == (shortcutKey & 0xFFFF) && System.Windows.Input.Keyboard.Modifiers == (ModifierKeys)(shortcutKey >> 16))
                action();
        }
    }
}
