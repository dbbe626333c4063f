/*
 * Shared selection-highlight settings, filled once by the static constructor: an opaque border
 * brush, a border thickness of two units on every side, and a partly transparent background.
 */
using System.Windows;
using System.Windows.Media;

namespace SelectionStyles
{
    internal abstract class SelectionTheme
    {
        public static object SelectionBorderBrush;
        public static Thickness SelectionBorderThickness;
        public static object SelectionBackground;
        static SelectionTheme()
        {
            SelectionBorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x31, 0x6A, 0xC4));
            SelectionBorderThickness = new Thickness(2);
            // FromArgb takes alpha first, so 120 of 255 gives white at about 47 percent opacity.
            SelectionBackground = new SolidColorBrush(Color.FromArgb(120, 0xff, 0xff, 0xff));
        }
    }
}
