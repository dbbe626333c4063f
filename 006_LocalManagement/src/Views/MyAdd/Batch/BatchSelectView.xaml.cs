using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelneZa;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// BatchSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchSelectView : UserControl
    {
        public BatchSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The top Grid's background is Transparent rather than unset, so clicks anywhere on it
        /// raise this.
        /// </summary>
        private void Grid_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.GetVisualParent<Window>().TryToMoveWindow();
        }

        /// <summary>
        /// A picked or cleared row updates the selected count that the add checks.
        /// </summary>
        private void Items_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as LocalManagement.ViewModels.MyAdd.Batch.BatchSelectViewModel)?.ItemsOnSelectionChanged();
        }
    }
}
