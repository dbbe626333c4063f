using System.Windows;

namespace SyviLix.Services
{
    public class Router
    {
        /// <summary>
        /// 在新窗口中打开视图 TView，其数据上下文为发起跳转的视图模型
        /// </summary>
        public void Go<TView>(object from) where TView : FrameworkElement, new()
        {
            new Window { Content = new TView { DataContext = from }, SizeToContent = SizeToContent.WidthAndHeight }.Show();
        }
    }
}
