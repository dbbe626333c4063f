using System.Windows;

namespace PelneZa.Controls
{
    public partial class StarScore
    {
        public static readonly DependencyProperty PathDataProperty;
        public static readonly DependencyProperty FillProperty;
        public static readonly DependencyProperty MouseOverFillProperty;
        public static readonly DependencyProperty PathWidthProperty;
        public static readonly DependencyProperty PathHeightProperty;
        public static readonly DependencyProperty StretchProperty;
        public static readonly DependencyProperty StarCountProperty;
        public static readonly DependencyProperty IsReadOnlyProperty;
        public static readonly DependencyProperty StarPaddingProperty;
    }
}
