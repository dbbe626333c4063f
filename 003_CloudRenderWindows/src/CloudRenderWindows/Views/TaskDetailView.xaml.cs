using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// TaskDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class TaskDetailView : UserControl
    {
        public TaskDetailView()
        {
            InitializeComponent();
        }
    }
}
