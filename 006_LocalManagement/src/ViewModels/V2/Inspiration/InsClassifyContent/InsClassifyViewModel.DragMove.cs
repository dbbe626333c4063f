/*
 * Handles the first load and the drag-and-drop reordering of an inspiration category tree. On view
 * init, data loads only if Items is still empty. MoveClassify rejects a drop that would create a
 * cycle, an operation without modify permission, or a default-position drop on a default node. It
 * then asks the server to move the node before or after the drop node, and only on success repeats
 * that move in the local collections. If the local positions can't be resolved or the move throws,
 * it falls back to RecursionLoadAppendNodeExpanded on the drop node.
 */
#pragma warning disable CS1998
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using PelneZa.Enums;
using LocalManagement.Utils.DragDropUtils;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : ScreenEx
    {
        protected override async Task OnViewInitAsync()
        {
            if (!Items.Any())
            {
                await LoadViewDataAsync(Array.Empty<int>());
            }
        }

        public async void MoveClassify(InspirationNode dropNode, InspirationNode dragNode)
        {
            // Placing a node beside its own descendant would make a cycle.
            if (dragNode.GetDescendants().Contains(dropNode))
            {
                ShowSnackMsg(ResourceHost.StringTable.paDV34NEFW(64094));
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Modify, true)) return;

            if (dropNode.IsDefaultNode && TargetInsertPosition == default)
            {
                _ = MessageBox.Show(
                    $"当前认证账户不允许对分类[{dropNode.Name}]进行编辑。");
                return;
            }

            // Dropping a node beside itself moves nothing.
            if (dragNode == dropNode) return;

            var isAbove = TargetInsertPosition == InsertionPosition.AboveItem;

            // The dragged node becomes a sibling of the drop node, so the drop node's ParentId is
            // sent as the new parent.
            var (moveId, parentId, dragStartId) = (
                moveId: Convert.ToInt32(dragNode.Id),
                parentId: Convert.ToInt32(dropNode.ParentId),
                dragStartId: Convert.ToInt32(dropNode.Id)
                );

            var targetPosition = isAbove ? "before" : "after";

            var webResult = await MyAddApi.GetInspirationApi().MoveClassifyAsync(moveId, parentId, dragStartId, targetPosition);

            if (!webResult.IsOk) return;

            //移动ui
            try
            {
                var dragSaveNodeLst = dragNode.Parent?.Children ?? Items;
                var dragIndex = dragSaveNodeLst.IndexOf(dragNode);

                var dropSaveNodeLst = dropNode.Parent?.Children ?? Items;
                var i = dropSaveNodeLst.IndexOf(dropNode);

                // An index of -1 means a node isn't in the list its Parent points to, so the list
                // is rebuilt instead of edited.
                if (dragIndex == -1 || i == -1)
                {
                    RecursionLoadAppendNodeExpanded(dropNode);
                    return;
                }

                var insertIndex = isAbove ? i : i + 1;
                if (dropSaveNodeLst.Count < insertIndex)
                {
                    RecursionLoadAppendNodeExpanded(dropNode);
                    return;
                }

                dragSaveNodeLst.RemoveAt(dragIndex);

                var isSameParent = dragNode.Parent is null
                    ? dropNode.Parent is null
                    : Equals(dragNode.Parent, dropNode.Parent);

                // Removal shifts later items left: moving A below C in [A,B,C] gives insertIndex
                // 3, and after removal [B,C] needs index 2.
                if (isSameParent && dragIndex < i)
                {
                    insertIndex--;
                }

                dropSaveNodeLst.Insert(insertIndex, dragNode);
                // Parent is updated so that later moves look for the node in its new list.
                dragNode.Parent = dropNode.Parent;
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, $"{nameof(InsClassifyViewModel)}拖动分类异常:");
                RecursionLoadAppendNodeExpanded(dropNode);
            }
        }
    }
}
