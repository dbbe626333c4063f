/*
 * Handles drag-and-drop moves of classification nodes in the tree. MoveAsync makes the dragged
 * node a child of the drop node, and MoveAsyncAtTargetPosition places it above or below the drop
 * node among that node's siblings, as TargetInsertPosition selects. Each method rejects some drops
 * and checks MOVE permission, then calls the remote MoveClassifyAsync. It changes the local tree
 * collections only after the server reports success. If a node cannot be found locally or the
 * local edit throws, SetDropNodeAsync refreshes the view instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
using LocalManagement.Views.MyAdd;
using PelneZa.Enums;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 内部分类管理 ViewModel，用于处理内部分类管理的视图交互和数据更新。
    /// </summary>
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 异步处理拖放操作，把分类节点移动到目标节点下作为其子分类。
        /// </summary>
        /// <param name="dragNode">要拖动的树节点。</param>
        /// <param name="dropNode">目标树节点。</param>
        private async void MoveAsync(TreeNode dragNode, TreeNode dropNode)
        {
            // 存储当前实例的引用
            // 拖到自身或原来的父节点上时不处理
            if (dragNode == dropNode)
                return;
            // Dropping onto the current parent would leave the node where it already is, so no
            // server call is made.
            if (dropNode == dragNode.Parent)
                return;
            // 默认分类不能作为目标
            if (dropNode.IsDefaultNode)
            {
                GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(43416) + dropNode.Name + ResourceStrings.ResourceLookup.GetResource(18366), this);
                return;
            }
            // 不能移动到自己的子孙节点中
            if (dragNode.GetDescendants().Contains(dropNode))
            {
                // A node cannot move under its own descendant, because it would then become its
                // own ancestor.
                GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(43432), this);
                return;
            }
            // 检查是否有操作权限
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.MOVE, true))
                return;
            // 获取拖动节点的ID
            var itemId = Convert.ToInt32(dragNode.Id);
            // 获取新的父节点的ID
            var newParentId = Convert.ToInt32(dropNode.Id);
            IMyAddApi api = MyAddApi.GetMyAddApi();
            // Passing null for the target location and position asks for plain re-parenting, where
            // the positional method passes both.
            var successed = await api.MoveClassifyAsync(itemId, newParentId, null, null);
            if (!successed)
            {
                GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(43462), this);
                return;
            }

            // The server has already committed the move, so the local tree is patched in place and
            // any failure falls back to SetDropNodeAsync.
            try
            {
                // 在新的父节点中设置展开状态
                dropNode.IsExpanded = true;
                // 从旧的列表中移除拖动节点
                var list = dragNode.Parent?.Children ?? Items;
                // Root-level nodes have no Parent, so their sibling list is Items.
                var oldIndex = list.IndexOf(dragNode);
                if (oldIndex == -1)
                {
                    // If the node is missing from its expected list, the local tree no longer
                    // matches, so the method refreshes instead of editing.
                    SetDropNodeAsync(dropNode);
                    return;
                }

                // The node is removed by the index found above and then appended, so it becomes
                // the drop node's last child.
                list.RemoveAt(oldIndex);
                // 在新的父节点中添加拖动节点
                dropNode.Children.Add(dragNode);
                // 确保从旧的父节点中移除拖动节点
                dragNode.Parent?.Children.Remove(dragNode);
                // 确保拖动节点的父节点属性更新
                dragNode.Parent = dropNode;
                // 更新视图
                RebuildTreeNodes();
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error("ShowUpdateViewError", e);
                // 从视图中实时更新一下
                SetDropNodeAsync(dropNode);
            }
        }

        /// <summary>
        /// 在特定位置异步移动树节点。
        /// </summary>
        /// <param name="dragNode">要拖动的树节点。</param>
        /// <param name="dropNode">目标树节点。</param>
        private async void MoveAsyncAtTargetPosition(TreeNode dragNode, TreeNode dropNode)
        {
            // 存储当前实例的引用
            // 拖到自身上时不处理
            if (dragNode == dropNode)
                return;
            // 不能移动到自己的子孙节点旁边
            if (dragNode.GetDescendants().Contains(dropNode))
            {
                GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(43432), this);
                return;
            }
            // 检查并获取操作权限
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.MOVE, true))
                return;
            // 默认分类之上不能插入
            if (dropNode.IsDefaultNode && TargetInsertPosition == InsertionPosition.AboveItem)
            {
                // Only inserting above a default node is rejected; inserting below it continues.
                GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(43516) + dropNode.Name + ResourceStrings.ResourceLookup.GetResource(43530), this);
                return;
            }

            var isAboveItem = TargetInsertPosition == InsertionPosition.AboveItem;
            // 根据拖动节点和目标节点获取它们的 ID
            var itemId = Convert.ToInt32(dragNode.Id);
            // The dragged node becomes a sibling of the drop node, so the new parent is the drop
            // node's parent, and targetLocationId names the sibling to insert beside.
            var newParentId = Convert.ToInt32(dropNode.ParentId);
            var targetLocationId = Convert.ToInt32(dropNode.Id);
            // The position sent to the server is one of two resource strings, chosen by
            // isAboveItem.
            var position = isAboveItem
                ? ResourceStrings.ResourceLookup.GetResource(43554)
                : ResourceStrings.ResourceLookup.GetResource(43542);

            IMyAddApi api = MyAddApi.GetMyAddApi();
            var successed = await api.MoveClassifyAsync(itemId, newParentId, targetLocationId, position);
            if (!successed)
                return;

            // 操作成功
            // 这里尝试，如果成功则不刷新（防止展开节点被关闭），否则就刷新
            try
            {
                // 查找拖动节点和目标节点在各自列表中的索引
                var oldList = dragNode.Parent?.Children ?? Items;
                // Both lists fall back to Items for root-level nodes.
                var oldIndex = oldList.IndexOf(dragNode);
                var newList = dropNode.Parent?.Children ?? Items;
                var targetIndex = newList.IndexOf(dropNode);
                if (oldIndex == -1 || targetIndex == -1)
                {
                    SetDropNodeAsync(dropNode);
                    return;
                }

                // 插入到下方时要加1
                var newIndex = isAboveItem ? targetIndex : targetIndex + 1;
                // An index equal to Count appends at the end, and a larger one means the lists are
                // out of step.
                if (newList.Count < newIndex)
                {
                    SetDropNodeAsync(dropNode);
                    return;
                }

                //从旧的列表中移除拖拽节点
                oldList.RemoveAt(oldIndex);
                // 同一个父节点中向后移动时，移除后索引要减1
                var isSameParent = dragNode.Parent == dropNode.Parent;
                // With siblings [A,B,C,D], dragging A (index 0) below C (index 2) gives newIndex
                // 3. After A is removed the list is [B,C,D], so newIndex drops to 2 and the result
                // is [B,C,A,D]. Dragging D above B needs no adjustment.
                if (isSameParent && oldIndex < targetIndex)
                {
                    newIndex--;
                }

                //把拖入的节点放到新的列表里
                newList.Insert(newIndex, dragNode);

                //重新设置新的父节点
                dragNode.Parent = dropNode.Parent;
            }
            catch (Exception e)
            {
                // Logged under the same key as MoveAsync, before the view is refreshed.
                GlobalInfo.Log.Error("ShowUpdateViewError", e);
                // 从视图中实时更新一下
                SetDropNodeAsync(dropNode);
            }
        }

    }

}
