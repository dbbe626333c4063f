/*
 * Shows a modal message window whose size grows with its text. ShowDialog builds the window on the
 * UI thread, sets the main window as its owner and returns the button result. The constructor
 * sizes the window through ResizeWindow, which uses GetStrLength's weighted count, before binding
 * the message and title. The OK and cancel handlers set DialogResult, which ends the modal loop.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoldaLix.Views
{
    /// <summary>
    /// 消息提示框
    /// </summary>
    public partial class MainMessageBox : Window
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">标题</param>
        public MainMessageBox(string message, string title)
        {
            #region 初始化数据

            // Runs first so that the size computed next replaces any size the markup sets.
            InitializeComponent();

            // 动态修改窗体大小
            ResizeWindow(message);

            // 初始化数据
            this.DataContext = new { Message = message, Title = title };

            #endregion
        }

        #region 基础

        /// <summary>
        /// 点击窗体任意位置执行的方法：窗体可拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so both the changed button and its
            // state are checked.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }

        /// <summary>
        /// 在 UI 线程中显示模态消息框
        /// </summary>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static bool? ShowDialog(string message, string title= "提示")
        {
            // Invoke runs the lambda synchronously on the UI thread and blocks the caller until
            // the dialog closes, so worker threads can call this too.
            var ret = Application.Current.Dispatcher.Invoke<bool?>(() =>
            {
                var win = new MainMessageBox(message, title);
                // When no MainWindow is set, WPF makes the first window created the MainWindow,
                // and a window cannot own itself.
                if (Application.Current.MainWindow != win)
                    win.Owner = Application.Current.MainWindow;
                return win.ShowDialog();
            });

            return ret;
        }

        /// <summary>
        /// 确定点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is only allowed on a window opened with ShowDialog, and true
            // becomes the value ShowDialog returns.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 取消点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // 关闭当前窗体的时候，才模态对话框才会结束
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 获取字符串的长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetStrLength(string str)
        {
            if (str == null || str.Length == 0)
            {
                return 0;
            }
            // ASCIIEncoding turns each non-ASCII character into '?' (63), so wide characters such
            // as Chinese count 2 and the others count 1; for example "ab中" gives 4.
            var byteArray = new System.Text.ASCIIEncoding().GetBytes(str);//将字符串按 ASCII 编码为字节数组 
            var length = 0;
            for (var i = 0; i < byteArray.Length; i++)
            {
                if (byteArray[i] == 63)//判断其中是否有汉字，ASCII 编码后汉字变为 63（？），按两个长度计算 
                {
                    length += 2;
                }
                else
                {
                    length++;
                }
            }
            return length;
        }

        #endregion


        #region 动态改变窗体大小

        private void ResizeWindow(string c)
        {
            int messageBoxWindsWidthBase = 300;
            int messageBoxWindsHeightBase = 200;

            int messageBociTextLength = GetStrLength(c);

            // Up to 228 units keeps the 300×200 base, and beyond that each started 38 units adds
            // 20 px; for example, 300 units gives (300-228)/38+1 = 2 steps, so the window is
            // 300×240.
            if (messageBociTextLength > 228)
            {
                for (int i = 0; i < (messageBociTextLength - 228) / 38 + 1; i++)
                {
                    messageBoxWindsHeightBase += 20;
                }
            }
            // Past 400 px tall, which happens from 608 units on, the window becomes 600 wide and
            // its height is recounted at 20 px per started 80 units over 480; for example, 608
            // gives (608-480)/80+1 = 2 steps, so 600×240.
            if (messageBoxWindsHeightBase > 400)
            {
                messageBoxWindsWidthBase = 600;
                messageBoxWindsHeightBase = 200;
                if (messageBociTextLength > 480)
                {
                    for (int i = 0; i < (messageBociTextLength - 480) / 80 + 1; i++)
                    {
                        messageBoxWindsHeightBase += 20;
                    }
                }
            }
            this.Width = messageBoxWindsWidthBase;
            this.Height = messageBoxWindsHeightBase;
        }

        #endregion

    }
}
