using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// HabitView.xaml 的交互逻辑
    /// </summary>
    public partial class HabitView : UserControl
    {
        public HabitView()
        {
            InitializeComponent();
        }
    }
}
