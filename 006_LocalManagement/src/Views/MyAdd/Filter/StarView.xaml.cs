using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// StarView.xaml 的交互逻辑
    /// </summary>
    public partial class StarView : UserControl
    {
        public StarView()
        {
            InitializeComponent();
        }
    }
}
