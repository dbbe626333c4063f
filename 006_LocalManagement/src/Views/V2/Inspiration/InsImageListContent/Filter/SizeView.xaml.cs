/*
 * Code-behind for a filter user control; pressing Enter in a text box moves keyboard focus to
 * FocusGrid, taking it off the box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Views.V2.Inspiration.InsImageListContent.Filter
{
    /// <summary>
    /// SizeView.xaml 的交互逻辑
    /// </summary>
    public partial class SizeView : UserControl
    {
        #region 获取本地变量
        public SizeView()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// 当文本框回车的时候让FocusGrid获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FocusUserControl(object sender, KeyEventArgs e)
        {
            // The handler reacts only when the sender is a TextBox.
            if (sender is TextBox)
            {
                // Any other key leaves focus where it is.
                if (e.Key == Key.Enter)
                {
                    //请求获得焦点
                    FocusGrid.Focus();
                }
            }
        }
    }
}
