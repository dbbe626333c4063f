using System.Windows;

namespace SyviLix.Views.Message
{
    /// <summary>
    /// 意见反馈
    /// </summary>
    public partial class NewSuggestView : Window
    {
        public NewSuggestView()
        {
            InitializeComponent();
        }
    }
}
