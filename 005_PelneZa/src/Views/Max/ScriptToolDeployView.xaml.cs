using System.Windows;
using System.Windows.Controls;
using PelneZa.ViewModels.Max;

namespace PelneZa.Views.Max
{
    /// <summary>
    /// ScriptToolDeployView.xaml 的交互逻辑
    /// </summary>
    public partial class ScriptToolDeployView : UserControl                       
    {
        /// <summary>
        /// Loads the XAML for the script-tool deployment prompt.
        /// </summary>
        public ScriptToolDeployView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An installation's 安装 button installs the script tool into it.
        /// </summary>
        private void InstallClick(object sender, RoutedEventArgs e) => (DataContext as ScriptToolDeployViewModel)?.Install((MaxPathInfo)((FrameworkElement)sender).DataContext);
    }
}
