using System.Windows;

namespace SyviLix.Views.Message
{
    /// <summary>
    /// 建议反馈的历史记录窗口
    /// </summary>
    public partial class History2ReglorView : Window
    {
        public History2ReglorView()
        {
            InitializeComponent();
        }
    }
}
