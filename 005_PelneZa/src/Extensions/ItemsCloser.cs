using Caliburn.Micro;
using Dragablz;

namespace PelneZa.Extensions
{
    /// <summary>
    /// 标签页关闭：由视图模型的 Conductor 关闭这一页（标签控件自己不移除它）
    /// </summary>
    public static class ItemsCloser
    {
        public static void CloseThisItem(ItemActionCallbackArgs<TabablzControl> args)
        {
            if (args.DragablzItem?.DataContext is IScreen item && args.Owner.DataContext is IConductor conductor)
            {
                args.Cancel();
                conductor.DeactivateItemAsync(item, true);
            }
        }
    }
}
