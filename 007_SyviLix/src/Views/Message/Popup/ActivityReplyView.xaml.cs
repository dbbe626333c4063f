using System.Windows;

namespace SyviLix.Views.Message.Popup
{
    /// <summary>
    /// 活动评论的回复弹窗
    /// </summary>
    public partial class ActivityReplyView : Window
    {
        public ActivityReplyView()
        {
            InitializeComponent();
        }
    }
}
