/*
 * Code-behind for the TestWebView user control: once the XAML content is built, the constructor
 * attaches drag-enter, drag-over and drop handlers to the control itself, next to mouse handlers
 * for a border and a label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstPage.Views
{
    /// <summary>
    /// TestWebView.xaml 的交互逻辑
    /// </summary>
    public partial class TestWebView : UserControl
    {
        public TestWebView()
        {
            InitializeComponent();
            // These handlers are attached to the control itself, so bubbling drag events from its
            // child elements also reach them.
            this.Drop += UIB1_Drop;
            this.DragEnter += UIB1_DragEnter;
            this.DragOver += UIB1_DragOver;
        }

        private void UIB1_DragOver(object sender, DragEventArgs e)
        {
        }

        private void UIB1_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void UIB1_Drop(object sender, DragEventArgs e)
        {
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Border_MouseDown_1(object sender, MouseButtonEventArgs e)
        {

        }

        private void Label_MouseMove(object sender, MouseEventArgs e)
        {

        }
    }
}
