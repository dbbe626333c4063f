using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// TagsView.xaml 的交互逻辑
    /// </summary>
    public partial class TagsView : UserControl
    {
        public TagsView()
        {
            InitializeComponent();
        }
    }
}
