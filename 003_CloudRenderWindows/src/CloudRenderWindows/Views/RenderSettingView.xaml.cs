using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// RenderSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class RenderSettingView : UserControl
    {
        public RenderSettingView()
        {
            InitializeComponent();
        }
    }
}
