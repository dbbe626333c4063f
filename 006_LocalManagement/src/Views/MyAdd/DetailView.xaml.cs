/*
 * Passes mouse and click events on images, tags, files and items to the DetailViewModel in
 * DataContext, and ignores them when DataContext is another type; its only logic of its own shows
 * the tag editor border while the pointer is inside the zoom area.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.Views.MyAdd
{
    public partial class DetailView : UserControl
    {
        public DetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read again on every access, so it follows DataContext changes; the as cast yields null
        /// for any other type, which the ?. calls below turn into no-ops.
        /// </summary>
        private DetailViewModel Model => DataContext as DetailViewModel;

        /// <summary>
        /// 点击图片：看大图（双击切换窗口大小）
        /// </summary>
        private void ImageControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model?.OnMouseDownImage(sender, e);

        /// <summary>
        /// 右键图片：资源右键菜单
        /// </summary>
        private void ImageControl_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e) => Model?.OpenRightMenu();

        /// <summary>
        /// A hard cast that throws if the clicked element's DataContext is not a TagNode, though a
        /// null DataContext passes through as null.
        /// </summary>
        private void DeleteResTag_Click(object sender, RoutedEventArgs e) => Model?.DeleteResTag((TagNode)((FrameworkElement)sender).DataContext);

        /// <summary>
        /// 双击文件：打开它
        /// </summary>
        private void FileItems_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) => Model?.ExecuteFile();

        /// <summary>
        /// 右键文件：文件菜单
        /// </summary>
        private void FileItems_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e) => Model?.ShowFileListRightMenu();

        /// <summary>
        /// Same cast rule as for tags, here with CommonModel.
        /// </summary>
        private void OpenMaxWithModel_Click(object sender, RoutedEventArgs e) => Model?.OpenMaxWithModel((CommonModel)((FrameworkElement)sender).DataContext);

        #region 触显标签编辑器
        /// <summary>
        /// Wired to the Grid named ZoomBorder, so the editor comes back whenever the detail is hovered.
        /// </summary>
        private void ZoomBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            //显示标签编辑器
            this.TagItemsBorder.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Collapsed rather than Hidden, so the editor also gives up its layout space.
        /// </summary>
        private void ZoomBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            //不显示标签编辑器
            this.TagItemsBorder.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
