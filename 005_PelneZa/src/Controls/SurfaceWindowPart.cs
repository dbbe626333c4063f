using System.Windows;

namespace PelneZa.Controls
{
    public partial class SurfaceWindow
    {
        public static readonly DependencyProperty ResizeBorderThicknessProperty;
        public static readonly DependencyProperty TryToBeFlickerFreeProperty;
        public static readonly DependencyProperty GlowBrushProperty;
    }
}
