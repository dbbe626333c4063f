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
    }
}
