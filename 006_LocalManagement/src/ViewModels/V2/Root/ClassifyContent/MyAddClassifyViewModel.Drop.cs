/*
 * Handles drops onto the category tree and builds that tree from the cached category list.
 * DropClick checks edit permission and that the drop target is a TreeNode. It then either adds
 * dragged resources to the target category or moves a dragged category, into the target or beside
 * it depending on TargetInsertPosition. ClassifyTreeBuilder needs Owner and ExpandedClassIds set
 * before BuildClassifyTree is called. It links cached entries into parent and child nodes, sorts
 * children, sets counts and puts the root and default nodes in front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RalriLia;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
using MenuItem = System.Windows.Controls.MenuItem;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    /// <summary>
    /// Description: 本地资源 左侧分类筛选管理VM
    /// Date: 2019/05/17 17:49
    /// </summary>
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// Runs once per type, so every instance shares the same SearchToken object.
        /// </summary>
        static MyAddClassifyViewModel()
        {
            SearchToken = new object();
        }

        /// <summary>
        /// Drop事件
        /// </summary>
        /// <param name="e"></param>
        private void DropClick(object e)
        {
            var dataObject = e as DataObject;
            // The permission check comes before any data is read, so a drop without edit rights
            // changes nothing.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
            {
                return;
            }

            if (!(DropTarget is TreeNode targetNode))
            {
                return;
            }

            // Resource data is checked first, so if the data object carries both kinds, it is
            // handled as a resource drop.
            if (DragDropHelper.ContainsResToCategory(dataObject))
            {
                // 将资源拖动到分类中
                var resInfos = DragDropHelper.GetResListFromDataObject(dataObject);
                if (resInfos == null)
                {
                    return;
                }

                AddResToClassifyAsync(resInfos, targetNode);
            }
            else if (DragDropHelper.ContainsCategory(dataObject))
            {
                if (!(DragDropHelper.GetCategoryFromDataObject(dataObject) is TreeNode fromNode))
                {
                    return;
                }

                // The default category cannot be moved; the message places the node name between
                // two resource strings.
                if (fromNode.IsDefaultNode)
                {
                    this.ShowMessage(GetResourceString(33474) + fromNode.Name + GetResourceString(27620));
                    return;
                }

                // The dragged node is deselected before it is moved.
                if (fromNode.IsSelected)
                {
                    fromNode.IsSelected = false;
                }

                // 执行拖动分类操作
                if (TargetInsertPosition == InsertionPosition.IntoItem)
                {
                    DropNode(targetNode, fromNode);
                }
                else
                {
                    DropToParent(targetNode, fromNode);
                }
            }
        }


        /// <summary>
        /// 从列表中移除节点
        /// </summary>
        /// <param name="node"></param>
        private void RemoveNode(TreeNode node)
        {
            Items.Remove(node);
        }

        /// <summary>
        /// Looks up a localized string by numeric id in the shared string table.
        /// </summary>
        internal static string GetResourceString(int id)
        {
            return ResourceHost.StringTable.paDV34NEFW(id);
        }

        /// <summary>
        /// 根据缓存的分类数据构建分类树
        /// </summary>
        private sealed class ClassifyTreeBuilder
        {
            /// <summary>
            /// Supplies the data type, display options, callbacks and count helpers used while
            /// building.
            /// </summary>
            public MyAddClassifyViewModel Owner;

            /// <summary>
            /// Read for each non-default entry; nodes whose class_id is listed start expanded.
            /// </summary>
            public int[] ExpandedClassIds;

            internal List<TreeNode> BuildClassifyTree()
            {
                var classifyList = GlobalCache.GetClassifyList(Owner.DataType, false);
                if (classifyList == null || !classifyList.Any())
                {
                    // With no cached categories the result is empty, without even the root node.
                    return new List<TreeNode>();
                }

                int resTotal = 0;
                TreeNode defaultNode = null;
                var rootNode = TreeNode.CreateDefaultNode(Owner.DataType, Owner.ShowNodeResults);
                rootNode.SetNodeIsSelect(true, false);
                rootNode.ExpandNodeAction = Owner.ExpandNodeClassify;
                var nodeMap = new Dictionary<int, TreeNode>();
                foreach (var info in classifyList)
                {
                    // Entries of other data types are skipped and do not add to the total.
                    if (info.type_id != (int)Owner.DataType)
                    {
                        continue;
                    }

                    // The total also counts the default entry's resources, so the root's Count
                    // covers all entries of this type.
                    resTotal += info.res_num;
                    // The default entry is recognised by class_id -1 together with a localized
                    // name; if several match, the last one is kept.
                    if (info.class_id == -1 && info.class_name == GetResourceString(22716))
                    {
                        defaultNode = TreeNode.CreateDefaultNode(Owner.DataType, Owner.ShowNodeResults);
                        defaultNode.Count = info.res_num;
                        defaultNode.ExpandNodeAction = Owner.ExpandNodeClassify;
                    }
                    else
                    {
                        var node = new TreeNode(Owner.DataType, info.class_name, info.class_id, null, null, Owner.ShowNodeResults);
                        node.Sort = info.sort;
                        node.SelfCount = info.res_num;
                        node.ResCount = info.res_num;
                        node.ExpandNodeAction = Owner.ExpandNodeClassify;
                        if (ExpandedClassIds.Contains(info.class_id))
                        {
                            node.SetIsExpanded(true, false);
                        }

                        node.ParentId = info.class_pid;
                        // A repeated class_id replaces the earlier node in the map.
                        nodeMap[info.class_id] = node;
                    }
                }

                Owner.ResTotal = resTotal;
                Owner.RefreshResTotal?.Invoke();
                rootNode.Count = resTotal;

                var firstFloorNodes = new List<TreeNode>();
                foreach (var pair in nodeMap)
                {
                    var node = pair.Value;
                    int parentId = Convert.ToInt32(node.ParentId);
                    // A ParentId of 0 marks a top-level node; a node whose parent id is not in the
                    // map is left out of the tree.
                    if (parentId == 0)
                    {
                        node.IsFirstFloorNode = true;
                        firstFloorNodes.Add(node);
                    }
                    else if (nodeMap.ContainsKey(parentId))
                    {
                        node.Parent = nodeMap[parentId];
                        nodeMap[parentId].Children.Add(node);
                    }
                }

                // Depth-first pass over the tree using an explicit stack.
                var nodeStack = new Stack<TreeNode>();
                foreach (var node in firstFloorNodes.OrderBy(t => t.Sort))
                {
                    nodeStack.Push(node);
                }

                while (nodeStack.Any())
                {
                    var node = nodeStack.Pop();
                    if (node.Children.Any())
                    {
                        // Children are stored in descending Sort order and pushed in that order,
                        // so the lowest Sort is popped first. For Sorts 1, 3, 2 the stored order
                        // is 3, 2, 1, and node 1 is visited next.
                        var sortedChildren = new List<TreeNode>(node.Children.OrderByDescending(t => t.Sort));
                        node.Children.Clear();
                        CoreUtil.AddRange(node.Children, sortedChildren);
                        CoreUtil.ForEachEx(sortedChildren, t => nodeStack.Push(t));
                    }

                    node.Count = Owner.SumResCount(node);
                    // Only parent nodes keep a SelfCount, and only when ShowSelfThingsAction is
                    // set.
                    if (Owner.ShowSelfThingsAction == null || !node.Children.Any())
                    {
                        node.SelfCount = 0;
                    }
                }

                // The final order is the root node (left out while the owner is busy), then the
                // default node, then the top-level categories.
                firstFloorNodes.Insert(0, defaultNode);
                if (!Owner.GetIsBusy())
                {
                    firstFloorNodes.Insert(0, rootNode);
                }

                return firstFloorNodes;
            }
        }
    }
}
