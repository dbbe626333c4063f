/*
 * Code-behind for the batch-add confirmation view, which relays the Tag of each checked option to
 * a view-model method. The copy-maps handler acts only when the DataContext is a TextViewModel,
 * and the decompress handler only when it is a BatchAddSureViewModel; for any other DataContext,
 * including null, the ?. call does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// BatchAddSureView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchAddSureView : UserControl
    {
        public BatchAddSureView()
        {
            // Builds the element tree declared in the XAML, including any Checked hookups it
            // names, so it must run before the handlers can fire.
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
        /// 压缩包的处理方式：所选项的 Tag（0/1/2）交给 SelectDecompressWay
        /// </summary>
        private void DecompressWay_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as LocalManagement.ViewModels.MyAdd.Batch.BatchAddSureViewModel)?.SelectDecompressWay(((FrameworkElement)sender).Tag);
        }
    }
}
