/*
 * A TreeView whose generated item containers are CategoryTreeViewItem instead of the default
 * TreeViewItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Utils.DragDropUtils.TreeUtils
{
    public class CategoryTreeViewBase : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CategoryTreeViewItem();
        }

        /// <summary>
        /// An item that is already a CategoryTreeViewItem is used as its own container, with no
        /// wrapper generated.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CategoryTreeViewItem;
        }
    }
}
