/*
 * Handles drops in the classification tree: DropNode moves a node under the drop target, and
 * DropToParent places it above or below the target as a sibling. Each checks the move, checks
 * permission, then calls MoveClassifyAsync. The local tree changes only after the server reports
 * success. Root-level nodes have no Parent and live in Items. If a position can't be found locally
 * or an exception is thrown, UpdateListDragPosition rebuilds the view instead.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        private async void DropNode(TreeNode dropNode, TreeNode dragNode)
        {
            if (Equals(dragNode, dropNode))
            {
                //没改变位置
                return;
            }

            // The dragged node is already a child of this target, so nothing would change.
            if (Equals(dropNode, dragNode.Parent))
            {
                return;
            }

            //判断是不是系统节点
            if (dropNode.IsDefaultNode)
            {
                ShowSnackMsg($"不支持的操作：{dropNode.Name}");
                return;
            }

            // Moving a node under its own descendant would create a cycle in the tree.
            if (dragNode.GetDescendants().Contains(dropNode))
            {
                //不能拖到到自己的子节点下面
                ShowSnackMsg("父节点不能拖到自己的子节点下面");
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.ManagementClassification, true))
            {
                return;
            }

            var classifyId = Convert.ToInt32(dragNode.Id);
            var targetId = Convert.ToInt32(dropNode.Id);

            // Only the new parent id is sent here. The target and name arguments stay null because
            // no sibling position applies.
            var success =
                await MyAddApi.GetMyAddApi().MoveClassifyAsync(classifyId, targetId, null, null);
            if (!success)
            {
                ShowSnackMsg("目录分类修改失败！");
                return;
            }

            try
            {
                // Expands the target so the moved child is visible under it.
                dropNode.SetIsExpanded(true, false);

                // A root-level node has no Parent, so its list is Items.
                var nodes = dragNode.Parent?.Children ?? Items;
                var index = nodes.IndexOf(dragNode);
                // A node missing from its parent's list means the local tree no longer matches, so
                // fall back to UpdateListDragPosition.
                if (index == -1)
                {
                    UpdateListDragPosition(dropNode);
                    return;
                }

                nodes.RemoveAt(index);
                dropNode.Children.Add(dragNode);
                dragNode.Parent?.Children.Remove(dragNode);
                dragNode.Parent = dropNode;

                // Counts are recomputed because the node's subtree now belongs to a different
                // parent.
                RecalculateResCounts();
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, "拖动间重新排序异常");
                UpdateListDragPosition(dropNode);
            }
        }

        private async void DropToParent(TreeNode dropNode, TreeNode dragNode)
        {
            // Placing a node beside its own descendant would make a cycle.
            if (dragNode.GetDescendants().Contains(dropNode))
            {
                ShowSnackMsg("父节点不能拖到自己的子节点下面");
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.ManagementClassification, true))
            {
                return;
            }

            // A default node accepts neighbours but not a drop while TargetInsertPosition holds
            // its default value.
            if (dropNode.IsDefaultNode && TargetInsertPosition == default(InsertionPosition))
            {
                ShowSnackMsg($"不支持将目录拖到：{dropNode.Name}");
                return;
            }

            // Dropping a node beside itself moves nothing.
            if (dragNode == dropNode)
            {
                return;
            }

            // Any position other than AboveItem places the node after the target.
            var isAboveTarget = TargetInsertPosition == InsertionPosition.AboveItem;

            var classifyId = Convert.ToInt32(dragNode.Id);
            // The target's ParentId becomes the new parent, so the dragged node ends up as a
            // sibling of the target.
            var parentId = Convert.ToInt32(dropNode.ParentId);
            var targetId = Convert.ToInt32(dropNode.Id);

            var targetName = isAboveTarget ? "移动到" : "成为";

            var success =
                await MyAddApi.GetMyAddApi().MoveClassifyAsync(classifyId, parentId, targetId, targetName);
            if (!success)
            {
                return;
            }

            try
            {
                var nodes = dragNode.Parent?.Children ?? Items;
                var oldIndex = nodes.IndexOf(dragNode);

                var newChildren = dropNode.Parent?.Children ?? Items;
                var dropIndex = newChildren.IndexOf(dropNode);

                if (oldIndex == -1 || dropIndex == -1)
                {
                    UpdateListDragPosition(dropNode);
                    return;
                }

                var index = isAboveTarget ? dropIndex : dropIndex + 1;
                // An index equal to Count appends at the end; anything larger is out of range.
                if (newChildren.Count < index)
                {
                    UpdateListDragPosition(dropNode);
                    return;
                }

                nodes.RemoveAt(oldIndex);

                var isSameParent = dragNode.Parent == null
                    ? dropNode.Parent == null
                    : Equals(dragNode.Parent, dropNode.Parent);

                // With the same parent, removing an earlier node shifts the target left. Example:
                // in [A,B,C,D,E], dragging B below D gives index 4. After removal the list is
                // [A,C,D,E], index becomes 3, and the result is [A,C,D,B,E].
                if (isSameParent && oldIndex < dropIndex)
                {
                    index--;
                }

                newChildren.Insert(index, dragNode);
                // Parent is reassigned only after the insert, so a failed insert leaves it
                // unchanged before the fallback.
                dragNode.Parent = dropNode.Parent;
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, "拖动归属文件夹异常");
                UpdateListDragPosition(dropNode);
            }
        }
    }
}
