/*
 * Handles refreshing and reordering of the category tree. RefreshExpandedNodes walks every node,
 * collects the ids of expanded nodes plus the drop target, and reloads just those through
 * LoadViewDataAsync. ReloadIfInitialized reloads all data, but only after initialisation has
 * finished. UpOrDownClassify checks the selection, default-node, permission and boundary rules,
 * then asks the server to move the node. Only after the server succeeds does it swap the node with
 * its neighbour in the root Items or in the parent's Children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 分类管理
    /// </summary>
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 刷新展开的节点及拖放目标节点
        /// </summary>
        public async void RefreshExpandedNodes(TreeNode dropNode)
        {
            // 展开的节点，要重新刷一遍数据
            var needUpdateIds = new List<int>();

            // An explicit stack walks the tree depth-first without recursion. Visiting order does
            // not matter, because only a list of ids is built.
            var stackTreeNodes = new Stack<TreeNode>();

            // 所有根节点入栈
            Items.ForEachEx(treeNode => stackTreeNodes.Push(treeNode));

            // 栈为空时，不再查询
            while (stackTreeNodes.Any())
            {
                var treeNode = stackTreeNodes.Pop();

                if (treeNode.Children.Any())
                    treeNode.Children.ForEachEx(childNode => stackTreeNodes.Push(childNode));

                if (treeNode.IsExpanded)
                    needUpdateIds.Add(treeNode.GetId());
            }

            // The drop target is added whether or not it is expanded, so an expanded drop target
            // appears twice in the id list.
            if (dropNode != null)
                needUpdateIds.Add(dropNode.GetId());

            await LoadViewDataAsync(needUpdateIds.ToArray());
        }

        /// <summary>
        /// 初始化完成后重新加载数据
        /// </summary>
        public async void ReloadIfInitialized()
        {
            if (IsInitFinished)
                await LoadViewDataAsync();
        }

        /// <summary>
        /// 上移或下移
        /// </summary>
        private async void UpOrDownClassify(bool isUp)
        {
            TreeNode node = GetSelectedNodeOrWarn();

            if (node == null)
                return;

            if (node.IsDefaultNode)
            {
                GlobalInfo.Tip.ShowCenterTip($"【{node.Name}】节点不能进行当前操作");

                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Update, true))
            {
                return;
            }

            var index = -1;

            var swapIndex = -1;

            if (node.Parent != null)
            {
                // 查找次级节点
                var items = node.Parent.Children;

                index = items.IndexOf(node);

                // 是第一个节点，并且是上移操作
                if (index == 0 && isUp)
                {
                    GlobalInfo.Tip.ShowCenterTip($"【{node.Name}】节点不能上移");

                    return;
                }

                // 是最后一个节点，并且是下移操作
                if (index == items.Count - 1 && !isUp)
                {
                    GlobalInfo.Tip.ShowCenterTip($"【{node.Name}】节点不能下移");

                    return;
                }
            }
            else
            {
                // 查找根节点
                index = Items.IndexOf(node);

                // Among roots, moving up from index 1 is refused, so the root at index 0 always
                // keeps the first place. This check does not cover index 0 itself.
                if (index == 1 && isUp)
                {
                    GlobalInfo.Tip.ShowCenterTip($"【{node.Name}】节点不能上移");

                    return;
                }

                if (index == Items.Count - 1 && !isUp)
                {
                    GlobalInfo.Tip.ShowCenterTip($"【{node.Name}】节点不能下移");

                    return;
                }
            }

            // The neighbour to swap with is worked out here; for example, index 3 gives swapIndex
            // 2 when moving up and 4 when moving down.
            if (isUp)
                swapIndex = index - 1;
            else
                swapIndex = index + 1;

            // The server is updated first, and the local order changes only if it reports success,
            // so the tree never shows an order the server rejected.
            var result = await MyAddApi.GetMyAddApi().UpOrDownClassifyAsync(node.GetId(), isUp);

            if (!result)
                return;

            // The swap uses indexer assignment on the same collection that supplied index, so both
            // positions stay within bounds.
            if (node.Parent == null)
            {
                // 交换数据
                var temp = Items[index];

                Items[index] = Items[swapIndex];

                Items[swapIndex] = temp;
            }
            else
            {
                // 交换数据
                var children = node.Parent.Children;

                var temp = children[index];

                children[index] = children[swapIndex];

                children[swapIndex] = temp;
            }
        }
    }
}
