using System.Windows;

namespace SyviLix.Views.Message.Popup
{
    /// <summary>
    /// 文章评论的回复弹窗
    /// </summary>
    public partial class ArticleReplyView : Window
    {
        public ArticleReplyView()
        {
            InitializeComponent();
        }
    }
}
