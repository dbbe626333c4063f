using SoldaLix.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace SoldaLix.Views
{
    /// <summary>
    /// Interaction logic for SelectClassifyView.xaml
    /// </summary>
    public partial class SelectClassifyView : Window
    {
        public SelectClassifyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DragMove throws unless the left button is pressed, so it is called from this press
        /// handler.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object c, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// A new folder beside the selected one (at the top when none is selected), named in place.
        /// </summary>
        private void AddLevelClassify_Click(object c, RoutedEventArgs e)
        {
            var model = (SelectClassifyViewModel)DataContext;
            model.AddLevelClassifyByNode(model.GetSelectNode());
        }

        /// <summary>
        /// A new folder inside the selected one, named in place.
        /// </summary>
        private void AddChildClassify_Click(object c, RoutedEventArgs e)
        {
            var model = (SelectClassifyViewModel)DataContext;
            model.AddChildClassifyByNode(model.GetSelectNode());
        }
    }
}
