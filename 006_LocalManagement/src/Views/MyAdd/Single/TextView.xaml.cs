/*
 * Code-behind for a picture-and-text editing view that hands the copy-maps choice, dropped files
 * and preview clicks to the TextViewModel held in DataContext, doing nothing when DataContext is
 * not that type. Changing the selection in the image list scrolls the list one item width toward
 * the side of the container the selected item sits on. Hovering a list item shows the
 * previous/next picture overlays and highlights the item's rectangle, and leaving it hides them
 * and restores the fill.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PelneZa;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.Views.MyAdd.Single
{
    /// <summary>
    /// TextView.xaml 的交互逻辑
    /// </summary>
    public partial class TextView
    {
        public TextView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 复制贴图方式：所选项的 Tag（0/1/2）交给 CopyMapsAgents
        /// </summary>
        private void CopyMaps_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as TextViewModel)?.CopyMapsAgents(((FrameworkElement)sender).Tag);
        }

        /// <summary>
        /// Worked example: with a 400-wide container and 80-wide items, an item at X=250 adds 80 to
        /// the horizontal offset, while one at X=120 subtracts 80.
        /// </summary>
        private void ImageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 判明是否选择的容器视图
            if (!(sender is ListBox imageList)) return;

            // 没有选中项则不处理
            if (imageList.SelectedIndex < 0) return;

            // 尝试获取选中的列表项
            if (!(imageList.ItemContainerGenerator.ContainerFromIndex(imageList.SelectedIndex) is FrameworkElement
                selectedItem)) return;

            // 每次滚动的距离为选中项的宽度
            double offsetX = selectedItem.ActualWidth;

            // 列表所在的容器
            if (!(imageList.Parent is FrameworkElement container)) return;

            // 选中项在容器中的坐标位置
            Point selectedItemPoint = selectedItem.TranslatePoint(new Point(), container);

            // Each early return leaves the scroll position unchanged.
            ScrollViewer imageListScrollViewer = imageList.GetVisualChild<ScrollViewer>();
            if (imageListScrollViewer == null) return;

            // 选中项位于容器右半部分时向右滚动，否则向左滚动
            if (selectedItemPoint.X > container.ActualWidth / 2)
            {
                imageListScrollViewer.ScrollToHorizontalOffset(imageListScrollViewer.HorizontalOffset + offsetX);
                return;
            }

            imageListScrollViewer.ScrollToHorizontalOffset(imageListScrollViewer.HorizontalOffset - offsetX);
        }

        private void ListBoxItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // 如果视图中没有图片项，则没必要继续下一步
            if ((DataContext as TextViewModel)?.ImageItems.Any() != true) return;
            // The != true test above treats a missing TextViewModel (null result) the same as an
            // empty list, so the arrows appear only when images exist.
            PreviousPictureGrid.Visibility = Visibility.Visible;
            NextPictureGrid.Visibility = Visibility.Visible;

            Rectangle rectangle = (sender as System.Windows.FrameworkElement).GetVisualChild<Rectangle>();
            // The brush is looked up in application resources by the name "ActiveBorderBrush"; if
            // that entry is missing or is not a SolidColorBrush, the fill becomes null.
            if (rectangle != null) rectangle.Fill = (Application.Current.Resources[nameof(SystemColors.ActiveBorderBrush)] as SolidColorBrush);
        }

        /// <summary>
        /// Pictures dropped on the preview are added.
        /// </summary>
        private void ImageGrid_OnDrop(object sender, DragEventArgs e)
        {
            (DataContext as TextViewModel)?.ImageGrid_OnDrop(sender, e);
        }

        /// <summary>
        /// A click on the preview opens the picture dialog.
        /// </summary>
        private void Pictures_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (DataContext as TextViewModel)?.Pictures_OnMouseLeftButtonDown(sender, e);
        }

        private void ListBoxItem_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The overlays are hidden unconditionally, even when MouseEnter returned early, so
            // leaving an item always collapses them.
            PreviousPictureGrid.Visibility = Visibility.Collapsed;
            NextPictureGrid.Visibility = Visibility.Collapsed;

            Rectangle rectangle = (sender as System.Windows.FrameworkElement).GetVisualChild<Rectangle>();
            if (rectangle != null) rectangle.Fill = (Application.Current.Resources[nameof(SystemColors.ControlBrush)] as SolidColorBrush);
        }
    }
}
