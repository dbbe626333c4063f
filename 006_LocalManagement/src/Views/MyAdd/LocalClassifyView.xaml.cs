using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// LocalClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalClassifyView : UserControl
    {
        public LocalClassifyView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 是否需要滚动到最左侧
        /// 在下一次滚动变化时生效，生效后自动复位
        /// </summary>
        public bool IsScrollToLeft { get; set; }

        /// <summary>
        /// 滚动变化
        /// 若需要滚动到最左侧，则复位标志并把水平偏移设为 0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollWin1_LayoutUpdated(object sender, ScrollChangedEventArgs e)
        {
            if (!IsScrollToLeft) return;

            // The flag is cleared before scrolling, so the ScrollChanged raised by the offset
            // change returns early instead of scrolling again.
            IsScrollToLeft = false;
            // If the sender is not a ScrollViewer, the request is still consumed and nothing
            // scrolls.
            if (sender is ScrollViewer scrollViewer)
            {
                scrollViewer.ScrollToHorizontalOffset(0);
            }
        }
    }
}
