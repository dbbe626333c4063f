/*
 * Window that displays a panorama from a caller-supplied address and closes when its border or
 * button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstPage.Views
{
    /// <summary>
    /// ShowPanoramaView.xaml 的交互逻辑
    /// </summary>
    public partial class ShowPanoramaView : Window
    {
        public ShowPanoramaView(string url)
        {
            InitializeComponent();
            // InitializeComponent must run first, since the element named web is created by the
            // XAML.
            web.Url = url;
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
