using System.Windows.Controls;

namespace PelneZa.Views.Setting
{
    /// <summary>
    /// SystemView.xaml 的交互逻辑
    /// </summary>
    public partial class SystemView : UserControl
    {
        public SystemView()
        {
            // Only loads the XAML-defined system settings layout.
            InitializeComponent();
        }
    }
}
