using System.Windows;
using System.Windows.Controls;

namespace SyviLix.Controls
{
    /// <summary>
    /// The message text of MainMessageBox, with the letter spacing it is given (0, or -1 for a
    /// message that starts with "@"). WPF's TextBlock draws no letter spacing, so the value is
    /// kept but not drawn.
    /// </summary>
    public class LetterSpacingTextBlock : TextBlock
    {
        public static readonly DependencyProperty LetterSpacingProperty =
            DependencyProperty.Register(nameof(LetterSpacing), typeof(int), typeof(LetterSpacingTextBlock));

        public int LetterSpacing
        {
            get => (int)GetValue(LetterSpacingProperty);
            set => SetValue(LetterSpacingProperty, value);
        }
    }
}
