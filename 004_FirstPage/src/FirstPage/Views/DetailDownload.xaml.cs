using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace FirstPage.Views
{
    /// <summary>
    /// DetailDownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class DetailDownloadView : UserControl
    {
        public DetailDownloadView()
        {
            InitializeComponent();
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only when the press lands directly on a Grid whose second child is a TextBox.
            // Children[1] throws if that Grid has fewer than two children.
            var textbox = (e.OriginalSource as Grid)?.Children[1] as TextBox;
            if (textbox != null)
            {
                // Moving focus to the next element takes keyboard focus off the text box.
                textbox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }



        private void b1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
