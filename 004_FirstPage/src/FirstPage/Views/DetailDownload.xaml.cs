using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FirstPage.Model;
using FirstPage.ViewModels;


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

        private DetailDownloadViewModel Model => DataContext as DetailDownloadViewModel;

        /// <summary>
        /// A double click on a file runs it (the model ignores a single click).
        /// </summary>
        private void FileItem_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) => Model?.MouseLeftButtonDownFile(e);

        /// <summary>
        /// A right click on a file opens the file menu.
        /// </summary>
        private void FileItems_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e) => Model?.ShowFileListRightMenu();

        /// <summary>
        /// Opens the folder of the selected file.
        /// </summary>
        private void OpenCurrentPath_Click(object sender, RoutedEventArgs e) => Model?.OpenCurrentPath(new CommonModel { Data = Model.SelFileItem });

        private void OpenMaxWithModel_Click(object sender, RoutedEventArgs e) => Model?.OpenMaxWithModel((CommonModel)((FrameworkElement)sender).DataContext);

        /// <summary>
        /// Renames the download entry to the alias typed in its box (bound to ResNameAlias).
        /// </summary>
        private void ResNameAliasUpdate_Click(object sender, RoutedEventArgs e) => Model?.ResNameAliasUpdate(Model.ResNameAlias);

        /// <summary>
        /// Saves the remark typed in its box (bound to Remark).
        /// </summary>
        private void RemarkUpdate_Click(object sender, RoutedEventArgs e) => Model?.RemarkUpdate(Model.Remark);
    }
}
