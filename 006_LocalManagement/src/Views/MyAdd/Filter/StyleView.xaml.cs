using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// StyleView.xaml 的交互逻辑
    /// </summary>
    public partial class StyleView : UserControl
    {
        public StyleView()
        {
            InitializeComponent();
        }
    }
}
