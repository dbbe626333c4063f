using System.Threading.Tasks;
using System.Windows.Controls;

namespace PelneZa.Extensions
{
    /// <summary>
    /// 判空与滚动
    /// </summary>
    public static class ViewExtensions
    {
        public static bool IsNotNull(this object obj) => obj != null;

        /// <summary>
        /// 在界面线程上滚动到底部
        /// </summary>
        public static Task OffsetOfDownAsync(this ScrollViewer scrollViewer) => scrollViewer.Dispatcher.InvokeAsync(scrollViewer.ScrollToBottom).Task;
    }
}
