using System.Windows;

namespace PelneZa.Controls
{
    public partial class ScrollViewerTestBehavior
    {
        /// <summary>
        /// 附加属性：设给 ScrollViewer 时滚动到该垂直位置（可做动画）
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.RegisterAttached(
            "VerticalOffset", typeof(double), typeof(ScrollViewerTestBehavior), new UIPropertyMetadata(0.0, OnVerticalOffsetPropertyChanged));
    }
}
