using System.Windows;

namespace SyviLix.Views.Message.Popup
{
    /// <summary>
    /// 反馈详情弹窗
    /// </summary>
    public partial class SuggestFeedBackView : Window
    {
        public SuggestFeedBackView()
        {
            InitializeComponent();
        }
    }
}
