/*
 * Handles dropping one classification node onto another. It rejects drops that change nothing,
 * target a default node or would form a cycle, then checks modify permission. It asks the server
 * to move the classification, and only once the server accepts does it mirror the move locally.
 * The local step detaches the dragged node from its parent's Children (or the root Items), appends
 * it to the drop target, repoints Parent and recalculates counts. If the node is not found or
 * anything throws, it falls back to RecursionLoadAppendNodeExpanded on the drop target.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 将节点dragNode挪到dropNode指的节点下方
        /// </summary>
        public async void ExecuteNodeDropped(InspirationNode dragNode, InspirationNode dropNode)
        {
            if (Equals(dragNode, dropNode))
            {
                return;
            }
            // Dropping onto the current parent would leave the tree unchanged, so nothing is sent
            // to the server.
            if (Equals(dropNode, dragNode.Parent))
            {
                return;
            }
            if (dropNode.IsDefaultNode)
            {
                ShowSnackMsg(ResourceHost.StringTable.paDV34NEFW(63158) + dropNode.Name + ResourceHost.StringTable.paDV34NEFW(27620));
                return;
            }
            if (dragNode.GetDescendants().Contains(dropNode))//不能将某节点下挪至它的子节点下
            {
                ShowSnackMsg(ResourceHost.StringTable.paDV34NEFW(64094));
                return;
            }
            if (!LocalManagement.Utils.PermissionUtil.IsCanOperate(DataType, PelneZa.Enums.OperateType.Modify, true))
                return;
            int dragNodeId = Convert.ToInt32(dragNode.Id);
            int dropNodeId = Convert.ToInt32(dropNode.Id);
            // The server move happens before any local change, so a rejected move leaves the
            // displayed tree as it was.
            WebResult webResult = await LocalManagement.Apis.MyAdd.MyAddApi.GetInspirationApi().MoveClassifyAsync(dragNodeId, dropNodeId, default, default);

            if (!webResult.IsOk)
            {
                ShowSnackMsg(ResourceHost.StringTable.paDV34NEFW(63694) + webResult.msg);
                return;
            }

            #region 客户端代码实现
            try
            {
                //1.将dropNode设置为展开状态
                dropNode.SetIsExpanded(true, false);

                // 2.将dragNode消除
                InspirationNode dragNodeParent = dragNode.Parent;
                // A node with no Parent is a top-level node, held in Items rather than in a
                // parent's Children.
                ObservableCollection<InspirationNode> items = dragNodeParent?.Children ?? Items;
                int count = items.IndexOf(dragNode);
                if (count != -1)
                {
                    items.RemoveAt(count);//先从dragNode的父节点集合中移除
                }
                else
                {
                    // The node is not where its Parent says, so the local edit is abandoned and
                    // RecursionLoadAppendNodeExpanded is used instead, although the server has already accepted
                    // the move.
                    RecursionLoadAppendNodeExpanded(dropNode);
                    return;
                }

                // 3.将dragNode加至dropNode节点的下方
                dropNode.Children.Add(dragNode);

                dragNode.Parent?.Children.Remove(dragNode);//将dragNode从原父节点中移除

                // Parent is reassigned last because the previous line still reads the old parent.
                dragNode.Parent = dropNode;

                // Counts depend on the tree's shape, so they are recomputed only after the node
                // sits in its new place.
                RecalculateNodeCounts();
            }
            catch (Exception ex)
            {
                LogUtil.Logger.Error(ex, ResourceHost.StringTable.paDV34NEFW(63238));
                // Any failure during the local edit falls back to the same reload as the not-found
                // case.
                RecursionLoadAppendNodeExpanded(dropNode);
            }
            #endregion
        }
    }
}
