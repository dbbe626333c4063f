using Caliburn.Micro;
using System;
using System.Threading.Tasks;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 改动绑定到视图的集合
    /// </summary>
    public static class ScreenExtensions
    {
        /// <summary>
        /// 在界面线程上执行对 collection 的改动
        /// </summary>
        public static Task TryPropertyChangedAsync(object collection, Func<Task> change) => Execute.OnUIThreadAsync(change);
    }
}
