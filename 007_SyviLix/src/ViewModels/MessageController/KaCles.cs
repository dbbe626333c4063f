using System.Collections.Generic;
using System.Collections.Specialized;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 绑定到视图的列表：改动后调用 NotifyKaClesReset 让视图重读
    /// </summary>
    public class KaCles<T> : List<T>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void NotifyKaClesReset() => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
