using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// Import3DLView.xaml 的交互逻辑
    /// </summary>
    public partial class Import3DLView : UserControl
    {
        public Import3DLView()
        {
            // Builds the context menu and buttons bound by name.
            InitializeComponent();
        }

        /// <summary>
        /// The XAML Click attribute names this handler, so renaming or removing it breaks the
        /// build.
        /// </summary>
        private void IsHoverButton(object sender, RoutedEventArgs e)
        {
            ContextMenu.PlacementTarget = StorgeButton;
            ContextMenu.DataContext = DataContext;
            ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// A folder dropped on the page becomes the import folder.
        /// </summary>
        private void ImportDrop(object sender, DragEventArgs e) => (DataContext as ViewModels.Import3DLViewModel)?.DragImportFiles(e);
    }
}
