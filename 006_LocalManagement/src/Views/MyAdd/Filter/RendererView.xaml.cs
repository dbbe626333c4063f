using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// RendererView.xaml 的交互逻辑
    /// </summary>
    public partial class RendererView : UserControl
    {
        public RendererView()
        {
            InitializeComponent();
        }
    }
}
