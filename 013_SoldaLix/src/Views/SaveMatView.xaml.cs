/*
 * Window for saving a mat entry, bound to a new SaveMatViewModel, with the same Ctrl+A
 * screen-capture shortcut and drag-to-move border as the light window.
 */
using SoldaLix.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoldaLix.Views
{
    /// <summary>
    /// SaveMatView.xaml 的交互逻辑
    /// </summary>
    public partial class SaveMatView : Window
    {
        public SaveMatView()
        {
            InitializeComponent();
            this.DataContext = new SaveMatViewModel();
            this.PreviewKeyDown += SaveMatView_PreviewKeyDown;
        }

        //截图快捷键：CTRL + A
        private void SaveMatView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // 捕获 CTRL+A
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Setting Handled stops the focused control from also treating Ctrl+A as
                // select-all.
                if (e.Key == Key.A)
                {
                    (this.DataContext as SaveMatViewModel).OnShowQqScreenCapture(null);
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// 点击窗体任意位置执行的方法：窗体可拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove keeps moving the window until the left button is released.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
