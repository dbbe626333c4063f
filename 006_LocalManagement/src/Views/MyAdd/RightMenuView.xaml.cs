using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// RightMenuView.xaml 的交互逻辑
    /// </summary>
    public partial class RightMenuView : UserControl
    {
        public RightMenuView()
        {
            InitializeComponent();
        }
    }
}
