using System.Windows;
using System.Windows.Controls;
using Panorama.Business;

namespace Panorama.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            // Each new MainView replaces the shared reference, which is set before the XAML loads.
            InstanceUtilities.MainWindow = this;
            InitializeComponent();
        }
    }
}
