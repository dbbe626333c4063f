using Caliburn.Micro;
using SyviLix.Views.Message;
using System.Linq;
using System.Windows;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 建议反馈的历史记录（History2ReglorView 的视图模型，只有一个）
    /// </summary>
    public class History2ReglorViewModel : Screen
    {
        public static History2ReglorViewModel Instance { get; } = new History2ReglorViewModel();

        /// <summary>
        /// 没有记录时的提示
        /// </summary>
        public string NoMessageNotice { get; set; }

        /// <summary>
        /// 已打开的历史窗口第一次显示时，以本视图模型为其数据
        /// </summary>
        public void EnsureHistoryPageWhenFirstTime()
        {
            var view = Application.Current.Windows.OfType<History2ReglorView>().FirstOrDefault();
            if (view != null && view.DataContext == null)
                view.DataContext = this;
        }
    }
}
