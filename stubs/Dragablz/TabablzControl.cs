// Stand-in for Dragablz's TabablzControl (not served): a plain WPF TabControl with the closing
// callback the resource-detail window sets and the callback's arguments. The stand-in draws no
// close buttons, so nothing in it invokes the callback.
using System.Windows;
using System.Windows.Controls;

namespace Dragablz
{
    public delegate void ItemActionCallback(ItemActionCallbackArgs<TabablzControl> args);

    public class ItemActionCallbackArgs<TOwner> where TOwner : FrameworkElement
    {
        public ItemActionCallbackArgs(TOwner owner, FrameworkElement dragablzItem)
        {
            Owner = owner;
            DragablzItem = dragablzItem;
        }

        public TOwner Owner { get; }

        /// <summary>The tab being closed; its DataContext is the item.</summary>
        public FrameworkElement DragablzItem { get; }

        public bool IsCancelled { get; private set; }

        public void Cancel() => IsCancelled = true;
    }

    public class TabablzControl : TabControl
    {
        public ItemActionCallback ClosingItemCallback { get; set; }
    }
}
