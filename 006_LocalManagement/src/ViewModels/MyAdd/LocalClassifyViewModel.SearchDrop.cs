/*
 * Filters the category tree by name, handles drag-and-drop onto tree nodes, and provides small
 * node helpers, including persisting a sort index in the plugin config. SearchClassify walks every
 * node in Items under a static lock, hiding non-matches and revealing and expanding the ancestors
 * of matches. HandleDrop and CanAcceptDrop use the current DropTarget and TargetInsertPosition.
 * They route either a dropped resource list into a category, or a dragged category into a node or
 * to a sorted position beside it. The static helpers at the end take untyped nodes and cast them
 * to TreeNode or Collection<TreeNode>.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;

using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// Static, so a single lock is shared by every instance of this view model; in this code
        /// only SearchClassify takes it.
        /// </summary>
        private static readonly object LockObject;

        static LocalClassifyViewModel()
        {
            LockObject = new object();
        }

        /// <summary>
        ///     搜索
        /// </summary>
        /// <param name="searchSrt"> 搜索字符串 </param>
        public bool SearchClassify(string searchSrt)
        {
            // Becomes true once any node matches; an empty search string shows everything but
            // still returns false, because that branch continues before this is set.
            var isExit = false;

            // 未初始化完成不能搜索分类
            while (IsInitFinished == false)
            {
                // The caller's thread is blocked until initialization finishes. The load resumes
                // on the UI thread, so the callers there (AppViewModel and SelectLocalClassifyViewModel
                // StartSearch) wait for IsInitFinished before calling.
                Thread.Sleep(100); // 等待0.1秒后再次检查
            }

            //避免因为搜索时，线程访问刚清空的Items
            lock (LockObject)
            {
                // An explicit stack gives a depth-first pre-order walk without recursion; roots
                // are pushed in reverse so Items[0] is popped first.
                var stack = new Stack<TreeNode>();

                for (var i = Items.Count - 1; i >= 0; i--)
                {
                    stack.Push(Items[i]);
                }

                TreeNode node = null;
                while (stack.Any())
                {
                    node = stack.Pop();

                    if (node.Children.Any())
                    {
                        // Children are pushed in reverse for the same reason, so they are visited
                        // in their original order before the parent's next sibling.
                        for (var i = GetCollectionCount(node.Children) - 1; i >= 0; i--)
                        {
                            stack.Push(node.Children[i]);
                        }
                    }

                    // A null or empty search makes every node visible again but leaves each node's
                    // expanded state as it was.
                    if (string.IsNullOrEmpty(searchSrt))
                    {
                        node.IsShow = true;
                        continue;
                    }

                    // string.Contains is an ordinal, case-sensitive match: searching "Doc" matches
                    // "Docs" but not "docs".
                    SetIsShow(node, ((string)GetNodeName(node)).Contains(searchSrt));

                    // Ancestors are popped before their descendants, so whatever an ancestor's own
                    // match set, a matching descendant later forces it shown and expanded all the
                    // way up to the root.
                    if (node.IsShow)
                    {
                        isExit = true;

                        // 展开并显示所有上级节点
                        var parent = (TreeNode)GetParentNode(node);
                        while (parent != null)
                        {
                            parent.IsExpanded = true;
                            parent.IsShow = true;
                            parent = (TreeNode)GetParentNode(parent);
                        }
                    }
                }
            }

            return isExit;
        }

        #region 拖拽移动

        private void HandleDrop(object e)
        {
            var args = e as DataObject;

            // The move permission is checked before the payload is inspected, so nothing at all
            // happens without it.
            if (PermissionUtil.IsCanOperate(DataType, OperateType.MOVE, true) == false)
            {
                return;
            }

            if (DropTarget is TreeNode dropTarget)
            {
                // A resource payload takes precedence and returns even when the list comes back
                // null, so such a drop is never treated as a category move.
                if (CanDropToCategory(args))
                {
                    var list = DragDropHelper.GetResListFromDataObject(args);
                    if (list != null)
                    {
                        this.MoveResToClassify(list, dropTarget);
                    }

                    return;
                }

                if (!DragDropHelper.ContainsCategory(args))
                {
                    return;
                }

                var drag = DragDropHelper.GetCategoryFromDataObject(args);
                if (drag == null)
                {
                    return;
                }

                // Default categories cannot be moved; the message puts the node name between two
                // resource strings.
                if (GetIsDefaultNode(drag))
                {
                    ShowSnackMsg(string.Concat((string)GetResourceString(18352), (string)GetNodeName(drag), (string)GetResourceString(18366)));
                    return;
                }

                // The dragged category is deselected before it is moved.
                if (drag.IsSelected)
                {
                    SetIsSelected(drag, false);
                }

                // IntoItem makes the dragged category a child of the target; any other insertion
                // position is handled as reordering beside the target.
                if (TargetInsertPosition == InsertionPosition.IntoItem)
                {
                    this.MoveAsync(drag, dropTarget);
                    return;
                }

                //当不是插入到项目时，认为是在排序
                this.MoveAsyncAtTargetPosition(drag, dropTarget);
            }
        }

        /// <summary>
        /// Any category payload is accepted here, including default ones and regardless of
        /// permission; HandleDrop rejects those only when the drop happens.
        /// </summary>
        private bool CanAcceptDrop(object e)
        {
            var args = e as DataObject;
            if (DropTarget is TreeNode dropTarget)
            {
                if (DragDropHelper.ContainsCategory(args))
                {
                    return true;
                }
                else
                {
                    return CanDropToCategory(args);
                }
            }

            return false;
        }

        #endregion


        private async void SetDropNodeAsync(TreeNode dropNode)
        {
            // The flag keeps this method from running again on the same node while its reload is
            // already being started.
            if (dropNode.IsExpibitDebug)
            {
                return;
            }
            else
            {
                dropNode.IsExpibitDebug = true;
            }

            // The flag is cleared as soon as this call returns, so it only guards against re-entry
            // while RefreshExpandedNodes is running.
            RefreshExpandedNodes(dropNode);
            dropNode.IsExpibitDebug = false;
        }

        /// <summary>
        ///     异步获取树节点
        /// </summary>
        /// <param name="id"> </param>
        /// <returns> </returns>
        public async Task<TreeNode> GetTreeNodeById(int id)
        {
            // Each root is placed before its own descendants, and the first node whose GetId
            // equals id is returned; the result is null when Items is null or nothing matches.
            var obj = Items?.SelectMany(t => t.GetDescendants().Prepend(t)).FirstOrDefault(t => t.GetId() == id);

            return obj;
        }

        /// <summary>
        /// 树节点右击事件
        /// </summary>
        /// <param name="e"></param>
        public void TreeViewMouseRightBtnDown(RoutedEventArgs e)
        {
            // Walks up the visual tree from the clicked element to its enclosing TreeViewItem, so
            // a click on the text or icon inside a row still finds that row's node.
            var item = e.OriginalSource is DependencyObject next
                           ? next.GetVisualParent<TreeViewItem>()
                           : null;

            if (item != null)
            {
                var context = item.DataContext as TreeNode;
                if (context != null)
                {
                    ApplySelection(context, false);
                    // Marking the event handled stops it from being routed further once a node has
                    // been selected.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        ///     打开类型目录
        /// </summary>
        /// <param name="node"> </param>
        public void OpenClassifyNotDistribute(TreeNode node)
        {
            // Without a ShowSelfThingsAction this does nothing; selection is applied before the
            // action is invoked with the node.
            if (ShowSelfThingsAction != null)
            {
                ApplySelection(node, false);
                ShowSelfThingsAction.Invoke(node);
                return;
            }
        }

        /// <summary>
        /// 折叠他的父节点
        /// </summary>
        /// <param name="node"></param>
        public void FoldParentNode(TreeNode node)
        {
            // First-floor nodes and parentless nodes leave everything as is; otherwise only the
            // immediate parent is collapsed.
            if (GetIsFirstFloorNode(node) || node.Parent == null)
            {
                return;
            };
            ((TreeNode)node.Parent).IsExpanded = false;
        }

        /// <summary>
        ///     读取或保存排序索引
        /// </summary>
        /// <param name="num"> 为空时读取，否则保存 </param>
        /// <returns> </returns>
        private int LoadSortIndex(int? num)
        {
            // In read mode this returns the stored value, or 0 when the entry is missing, empty or
            // not an integer: a stored "12" gives 12, "abc" gives 0. In save mode it writes num
            // under the cache key and returns 0.
            var cacheSize = 0;
            var cacheFile = GlobalCache.GetCacheKey(DataType, ResourceStrings.ResourceLookup.GetResource(18374), true);
            if (num == null)
            {
                var element = GlobalCache.LocalPluginConfig.GetElement(cacheFile);
                if (!string.IsNullOrEmpty(element?.Value) && int.TryParse(element.Value, out var cache))
                {
                    cacheSize = cache;
                }
            }

            else
            {
                var elem = new XElement(cacheFile, num);
                GlobalCache.LocalPluginConfig.SetElement(elem);
            }

            return cacheSize;
        }

        /// <summary>
        /// 设置过滤参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            // Only top-level nodes are checked, so a selected child leaves LocalClassId unchanged,
            // as does having no selection.
            var first = Items.FirstOrDefault(x => x.IsSelected == true);
            if (first != null)
            {
                paramInfo.LocalClassId = first.Id;
            }
        }

        private void RemoveNode(TreeNode node)
        {
            Items.Remove(node);
        }

        /// <summary>
        /// The internal static helpers below take object and cast it, throwing InvalidCastException
        /// when given anything other than the expected type.
        /// </summary>
        internal static object GetResourceString(int id)
        {
            return ResourceStrings.ResourceLookup.GetResource(id);
        }

        internal static void SetCount(object node, int value)
        {
            ((TreeNode)node).Count = value;
        }

        internal static void SetSelfCount(object node, int value)
        {
            ((TreeNode)node).SelfCount = value;
        }

        internal static int GetResCount(object node)
        {
            return ((TreeNode)node).ResCount;
        }

        internal static bool GetIsSelected(object node)
        {
            return ((TreeNode)node).IsSelected;
        }

        internal static void SetIsFirstFloorNode(object node, bool value)
        {
            ((TreeNode)node).IsFirstFloorNode = value;
        }

        internal static int GetCollectionCount(object collection)
        {
            // The argument must be a Collection<TreeNode> or a subclass such as
            // ObservableCollection<TreeNode>.
            return ((Collection<TreeNode>)collection).Count;
        }
    }
}
