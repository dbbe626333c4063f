/*
 * Code-behind for a user control whose Border handler lets the user drag the hosting window by
 * pressing the left mouse button on the content.
 */
using PelneZa;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// AddMainView.xaml 的交互逻辑
    /// </summary>
    public partial class AddMainView : UserControl
    {
        public AddMainView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 接管内容鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // When no parent Window is found, pWin is null and the press does nothing.
            var pWin = this.GetVisualParent<Window>();
            pWin?.DragMove();
        }
    }
}
