using System.Windows;

namespace PelneZa.Controls
{
    public partial class RichContentEditBox
    {
        public static readonly RoutedEvent SendClickEvent;
        public static readonly DependencyProperty SendButtonContentProperty;
    }
}
