/*
 * Puts keyboard focus on searchBox once the view loads, and drives the popup by mouse: a press on
 * the search box opens it, and mouse movement over the search element closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OnlineManagement
{
    /// <summary>
    /// Interaction logic for OnlineResView.xaml
    /// </summary>
    public partial class OnlineResView : UserControl
    {
        public OnlineResView()
        {
            InitializeComponent();
            this.Loaded += OnlineResView_Loaded;
          
        }

        private void OnlineResView_Loaded(object sender,RoutedEventArgs e)
        {
            searchBox.Focus();
        }
        private void Search_MouseMove(object sender, MouseEventArgs e)
        {
            if(popup.IsOpen)
            {
                popup.IsOpen = false;
            }
        }
        private void SearchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            popup.IsOpen = true;
            // With StaysOpen set, an outside click does not close the popup, so Search_MouseMove
            // closes it instead.
            popup.StaysOpen = true;
            Keyboard.Focus(searchBox);
        }
    }
}
