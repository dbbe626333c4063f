/*
 * Handles mouse and drag-and-drop input on the inspiration category tree. A right-click leaves
 * select-all mode and picks a context menu from the clicked tree item. CanAcceptDrop and
 * HandleDrop both read the shared DropTarget; HandleDrop also reads TargetInsertPosition to choose
 * between adding resources to a node and moving a category. ClickAllInspiration enters select-all
 * mode, clears the tree selection and refreshes the inspiration image list.
 */
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
using LocalManagement.Views.V2.Inspiration;
using LocalManagement.Views.V2.Inspiration.InsClassifyContent;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 鼠标右键按下事件
        /// </summary>
        /// <param name="e"></param>
        public void MouseRightButtonDown(RoutedEventArgs e)
        {
            // The finally block marks the event handled on every path, including the early returns
            // and any exception.
            try
            {
                //先取消被全选的灵感
                IsCheckAllInspiration = false;

                // Walks up from the clicked element to the nearest TreeViewItem; the result is
                // null when the click landed on blank space or the source is not a
                // DependencyObject.
                TreeViewItem UIelement = (e.OriginalSource as DependencyObject)?.GetVisualParent<TreeViewItem>();
                if (UIelement is null)
                {
                    //只有空白处右键会展示此菜单，暂时想到的作用是可以展示最深一级分类
                    ShowBlankMenu();
                    return;
                }

                InspirationNode treeData = UIelement.DataContext as InspirationNode;
                // A tree item whose DataContext is not an InspirationNode gets no menu at all.
                if (treeData is null)
                {
                    HideMenus();
                    return;
                }

                // The right-clicked node is marked selected before a menu is shown.
                treeData.SetNodeIsSelect(true, false);

                // Default nodes show the same menu as blank space, not the node menu.
                if (treeData.IsDefaultNode)
                {
                    ShowBlankMenu();
                    return;
                }

                ShowMenu(treeData);
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 拖拽过程中
        /// 控制是否允许拖入
        /// </summary>
        /// <param name="e"></param>
        private bool CanAcceptDrop(object e)
        {
            DataObject data = e as DataObject;

            // Only InspirationNode targets accept drops, whatever the dragged data holds.
            if (!(this.DropTarget is InspirationNode))
            {
                return false;
            }

            // Category data is accepted first; otherwise the drop is allowed only when it carries
            // resources bound for a category.
            if (DragDropHelper.ContainsCategory(data))
            {
                return true;
            }

            return DragDropHelper.ContainsResToCategory(data);
        }

        /// <summary>
        /// 处理拖拽放下事件
        /// </summary>
        /// <param name="e"></param>
        private void HandleDrop(object e)
        {
            DataObject dataObject = e as DataObject;

            // A failed Transfer permission check for the current DataType stops the drop before
            // any data is read.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Transfer, true))
            {
                return;
            }

            InspirationNode dropNode = DropTarget as InspirationNode;
            if (dropNode is null)
            {
                return;
            }

            // Resources are checked before categories, so data carrying both is handled as a
            // resource drop.
            if (DragDropHelper.ContainsResToCategory(dataObject))
            {
                // 处理素材拖拽到灵感
                List<ThingInfo> tx = DragDropHelper.GetResListFromDataObject(dataObject);
                if (tx is null)
                {
                    return;
                }

                //具体加入操作
                AppendResourcesToNode(tx, dropNode);

                return;
            }

            if (DragDropHelper.ContainsCategory(dataObject))
            {
                // 移动目录
                InspirationNode dragNode = (InspirationNode)DragDropHelper.GetInspirationCategoryFromDataObject(dataObject);
                if (dragNode is null)
                {
                    return;
                }

                //虚拟节点不允许移动
                if (dragNode.IsDefaultNode)
                {
                    this.ShowMessage($"거부 {dragNode.Name} 이 당겨 그 에너지 지위를 조정합니다");
                    return;
                }

                if (dragNode.IsSelected)
                {
                    dragNode.IsSelected = false;
                }

                // Dropping onto the item makes the dragged node its child; any other insertion
                // position moves it to the target's level.
                if (this.TargetInsertPosition == InsertionPosition.IntoItem)
                {
                    this.ExecuteNodeDropped(dragNode, dropNode);
                }
                else
                {
                    //与某个分类打包为同级
                    this.MoveClassify(dropNode, dragNode);
                }
            }
        }

        private void AppendResourcesToNode(List<ThingInfo> resList, InspirationNode node)
        {
        }

        #region 全选（灵感）

        public void ClickAllInspiration(MouseButtonEventArgs e)
        {
            // Set first so that the early return below also marks the click handled.
            e.Handled = true;

            // A repeated click while already in select-all mode does not refresh the list again.
            if (IsCheckAllInspiration)
            {
                return;
            }

            IsCheckAllInspiration = true;
            //如果点击全选，先取消掉最后选中的节点的选中状态
            InspirationNode seleNode = GetSelectNode();
            if (seleNode != null)
            {
                seleNode.SetNodeIsSelect(false, false);
            }
            //刷新灵感列表
            //选中灵感
            DataTypeContent dataTypeContent = GlobalCache.GetDataTypeContentPanel(PelneZa.DataType.Inspiration);

            // Stops quietly if there is no inspiration panel or it has no image list.
            var wall = dataTypeContent?.GetImageListContent();
            if (wall is null)
            {
                return;
            }

            wall.RefreshImageList(true);
        }
        #endregion

        private void RemoveNode(InspirationNode node)
        {
            // Removes the node only from this view model's Items collection.
            Items.Remove(node);
        }

        /// <summary>
        /// Runs once, before the type is first used, so syncRoot exists before any instance can
        /// lock on it.
        /// </summary>
        static InsClassifyViewModel()
        {
            syncRoot = new object();
        }
    }
}
