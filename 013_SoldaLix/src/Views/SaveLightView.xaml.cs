/*
 * Window for saving a light entry, backed by a SaveLightViewModel that the constructor creates,
 * binds and initializes. Ctrl+A calls the view model's screen-capture method, choosing a light
 * type moves focus to the model-name box, and hovering over that box shows a paste tip.
 */
using SoldaLix.Controls;
using SoldaLix.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoldaLix.Views
{
    /// <summary>
    /// SaveLightView.xaml 的交互逻辑
    /// </summary>
    public partial class SaveLightView : Window
    {
        public SaveLightView()
        {
            InitializeComponent();
            var lightModel = new SaveLightViewModel();
            this.DataContext = lightModel;

            lightModel.InitLightData();
            // Subscribed in code, after the view model exists, because the handler casts
            // DataContext to that view model.
            this.PreviewKeyDown += SaveLightView_PreviewKeyDown;
        }

        //截图快捷键：CTRL + A
        private void SaveLightView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // 捕获 CTRL+A
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // PreviewKeyDown tunnels down from the window before the focused control sees the
                // key, so setting Handled keeps a text box from treating Ctrl+A as select-all.
                // Because Modifiers must equal Control exactly, Ctrl+Shift+A is ignored.
                if (e.Key == Key.A)
                {
                    (this.DataContext as SaveLightViewModel).OnShowQqScreenCapture(null);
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
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        //模型名称输入框获取焦点
        private void CurLightTypeComboBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ModelNameTextBox.Focus();
        }

        //鼠标悬浮在模型名称输入框上出现提示框，离开后隐藏提示框
        private void ModelNameTextBox_MouseMove(object sender, MouseEventArgs e)
        {
            PasteTipGrid.Visibility = Visibility.Visible;
        }
        private void ModelNameTextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden rather than Collapsed keeps the tip's layout space, so nearby controls don't
            // shift while the pointer moves.
            PasteTipGrid.Visibility = Visibility.Hidden;
        }
    }
}
