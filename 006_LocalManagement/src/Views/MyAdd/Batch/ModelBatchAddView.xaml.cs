/*
 * Gives each grid that uses these handlers a hover highlight. While the pointer moves over a grid,
 * its Rectangle and one chosen TextBlock take a brush from application resources. When the pointer
 * leaves, both take other resource brushes back. Both handlers pick their two elements the same
 * way, so they must stay alike for the highlight to be undone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using PelneZa;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// FeatureBacthAddView.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureBatchAddView : UserControl
    {
        public FeatureBatchAddView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every preview mouse move, so the same brushes are set again on each movement
        /// while the pointer stays over the grid.
        /// </summary>
        private void Grid_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var grid = sender as FrameworkElement;
            var r = grid.GetVisualChild<System.Windows.Shapes.Rectangle>();
            // Skips any TextBlock whose Tag text equals the looked-up resource string and takes
            // the first of the rest.
            var t = grid.GetVisualChildren<TextBlock>().FirstOrDefault(x => x.Tag?.ToString() != (string)ResourceStrings.ResourceLookup.GetResource(42304));
            if (r != null)
            {
                r.Fill = Application.Current.Resources[ResourceStrings.ResourceLookup.GetResource(11778)] as System.Windows.Media.SolidColorBrush;
            }
            if (t != null)
            {
                t.Foreground = Application.Current.Resources[ResourceStrings.ResourceLookup.GetResource(11778)] as System.Windows.Media.SolidColorBrush;
            }
        }

        private void Grid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var grid = sender as FrameworkElement;
            var r = grid.GetVisualChild<Rectangle>();
            var t = grid.GetVisualChildren<TextBlock>().FirstOrDefault(x => x.Tag?.ToString() != (string)ResourceStrings.ResourceLookup.GetResource(42304));
            if (r != null)
            {
                // Here the rectangle and the text get brushes from different resource keys, while
                // the move handler gives both the same brush.
                r.Fill = Application.Current.Resources[ResourceStrings.ResourceLookup.GetResource(11802)] as System.Windows.Media.SolidColorBrush;
            }
            if (t != null)
            {
                t.Foreground = Application.Current.Resources[ResourceStrings.ResourceLookup.GetResource(14324)] as System.Windows.Media.SolidColorBrush;
            }
        }
    }
}
