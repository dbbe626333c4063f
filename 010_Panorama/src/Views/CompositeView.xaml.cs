using System.Windows;
using System.Windows.Controls;

namespace Panorama.Views
{
    /// <summary>
    /// CompositeView.xaml 的交互逻辑
    /// </summary>
    public partial class CompositeView : UserControl
    {
        /// <summary>
        /// Controls named by x:Name are bound by convention to same-named members of the view
        /// model.
        /// </summary>
        public CompositeView()
        {
            InitializeComponent();
        }

        // Files dropped on the list are imported; a row's remove button takes it out.
        private void RenderDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) (DataContext as ViewModels.CompositeViewModel)?.DragImportFiles(e);
        }

        private void RenderRemoveClick(object sender, RoutedEventArgs e) => (DataContext as ViewModels.CompositeViewModel)?.RenderRemove((Models.PanoramaDataImage)((FrameworkElement)sender).DataContext);
    }
}
