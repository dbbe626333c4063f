/*
 * Drives the tree of inspiration classification nodes held in Items: filtering it by a search
 * string, setting up and showing the operation menus, and adding, renaming, moving and deleting
 * nodes. Search walks the whole tree under the shared syncRoot lock, hiding nodes that do not
 * match and revealing and expanding the ancestors of those that do. The menu entries are
 * CommonModel instances created by RefreshOperateMenu and relabelled by ShowMenu or ShowBlankMenu,
 * depending on whether the clicked node is first level. Edit actions start from the selected node,
 * refuse default nodes and check PermissionUtil for this view model's DataType. New nodes are
 * inserted with IsRename set so the user can name them at once.
 */
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : PelneZa.ScreenEx
    {
        #region Load&Search
        /// <summary>
        /// 搜索节点，遍历所有节点，搜索分类名称中是否有关键词，如果有则显示并展开其父节点，没有则隐藏
        /// </summary>
        public bool SearchClassify(string searchSrt)
        {
            // The lock on syncRoot keeps the IsShow and IsSearching flags from being changed by
            // other code while the whole tree is being walked.
            lock (syncRoot)
            {
                // Becomes true once any node matches. An empty search string therefore always
                // returns false, even though every node is shown.
                bool isParentMatch = false;
                // The stack gives an iterative pre-order walk over the tree, so deep trees do not
                // need recursion.
                Stack<InspirationNode> searchStack = new Stack<InspirationNode>();
                //遍历第一层节点
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    // First-level nodes are pushed in reverse so they pop in display order. For
                    // Items [A, B, C] the pushes are C, B, A and the pops are A, B, C.
                    searchStack.Push(Items[i]);
                }
                InspirationNode currentNode;
                //栈不空时
                while (searchStack.Any())
                {
                    //弹出顶端项
                    currentNode = searchStack.Pop();
                    // The children are pushed before the current node is evaluated, so each
                    // descendant is visited after its ancestor. This order matters: a parent first
                    // marked hidden is shown again when a matching child is reached, and it is not
                    // overwritten afterwards.
                    if (currentNode.Children.Any())
                    {
                        for (int i = currentNode.Children.Count - 1; i >= 0; i--)
                        {
                            searchStack.Push(currentNode.Children[i]);
                        }
                    }
                    // A null or empty search resets the tree. Every node is shown and its
                    // searching highlight is cleared.
                    if (String.IsNullOrEmpty(searchSrt))
                    {
                        currentNode.IsShow = true;
                        currentNode.IsSearching = false;
                    }
                    else
                    {
                        // The match is a case-sensitive, ordinal substring test on Name. Only the
                        // matching node gets IsSearching; its ancestors are shown and expanded but
                        // are not highlighted.
                        currentNode.IsShow = currentNode.Name.Contains(searchSrt);
                        currentNode.IsSearching = currentNode.IsShow;
                        if (currentNode.IsShow)
                        {
                            isParentMatch = true;
                            var parent = currentNode.Parent;
                            // Climbs to the root so that every ancestor of a match is visible and
                            // expanded. Nodes that do not match are left in whatever expanded
                            // state they already had.
                            while (parent != null)
                            {
                                parent.SetIsExpanded(true);
                                parent.IsShow = true;
                                parent = parent.Parent;
                            }
                        }
                    }
                }
                return isParentMatch;
            }
        }
        #endregion

        #region Operate
        /// <summary>
        /// 初始化菜单
        /// </summary>
        private void RefreshOperateMenu()
        {
            // Each call replaces the menu models with new instances, so any binding must read them
            // again through their properties. The fold entry is the only one created with false.
            AddNewModel = new CommonModel(0, "", true);
            AddNewChildModel = new CommonModel(0, "", true);
            RenameModel = new CommonModel(0, "", true);
            FoldClassifyModel = new CommonModel(0, "", false);
            MoveUpModel = new CommonModel(0, "", true);
            MoveDownModel = new CommonModel(0, "", true);
            DeleteModel = new CommonModel(0, "", true);
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        public void ShowMenu(InspirationNode node)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify9);
            // Both menus are hidden first, so at most one of the context menu and the blank-area
            // menu is visible at a time.
            HideMenus();
            // First-level nodes get the standard add and delete labels, and folding is disabled
            // for them. Deeper nodes get custom labels and an enabled fold entry.
            if (node.IsFirstFloorNode)
            {
                CommonUtil.SetOperateMenu(AddNewModel, OperateType.ADD);
                CommonUtil.SetOperateMenu(AddNewChildModel, "子节点");
                CommonUtil.SetOperateMenu(DeleteModel, OperateType.DELETE);
                FoldClassifyModel.IsEnabled = false;
            }
            else
            {
                AddNewModel.Name = "节点";
                CommonUtil.SetOperateMenu(AddNewChildModel, "子节点");
                CommonUtil.SetOperateMenu(DeleteModel, "子节点和灵感");
                FoldClassifyModel.Name = "折叠节点";
                FoldClassifyModel.IsEnabled = true;
            }
            // Rename, move up and move down are set the same way for every node type.
            CommonUtil.SetOperateMenu(RenameModel, OperateType.RENAME);
            CommonUtil.SetOperateMenu(MoveUpModel, OperateType.MOVE_UP);
            CommonUtil.SetOperateMenu(MoveDownModel, OperateType.MOVE_DOWN);
            IsShowMenu = true;
        }

        /// <summary>
        /// 显示空白菜单
        /// </summary>
        public void ShowBlankMenu()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify9);
            HideMenus();
            // The blank-area menu only sets up the add entry. This is the top-level add handled by
            // AddLevelClassify.
            CommonUtil.SetOperateMenu(AddNewModel, OperateType.ADD);
            IsShowBlankMenu = true;
        }

        /// <summary>
        /// 隐藏菜单
        /// </summary>
        private void HideMenus()
        {
            IsShowBlankMenu = false;
            IsShowMenu = false;
        }
        #endregion

        #region Operate Model
        /// <summary>
        /// 获取当前选中节点
        /// </summary>
        /// <returns></returns>
        private InspirationNode RequireSelectedNode()
        {
            // Callers must check for null. When nothing is selected, the user has already been
            // shown a snack message here.
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify10);
            var node = GetSelectNode();
            if (node != null)
            {
                return node;
            }
            ShowSnackMsg("请选择节点后尝试");
            return null;
        }

        /// <summary>
        /// 新增一级节点
        /// </summary>
        public void AddLevelClassify()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify10);
            // Unlike the child and rename actions, this does not go through RequireSelectedNode. A
            // null selection is allowed and means the new node is appended at the top level.
            var node = GetSelectNode();
            AddLevelClassifyByNode(node);
        }

        /// <summary>
        /// 在节点后方新增节点，如果父节点为空表示只能添加至该节点右方
        /// </summary>
        public void AddLevelClassifyByNode(InspirationNode node)
        {
            if (!PermissionUtil.IsCanOperate(this.DataType, OperateType.ADD))
            {
                return;
            }

            // With no node, or with a node that has no parent, the new node becomes a first-level
            // sibling in Items. Only this branch passes RemoveNode to the new node.
            if (node == null || node.Parent == null)//父节点为空
            {
                InspirationNode newNode = new InspirationNode(null, null, null, RemoveNode, SelNodeAction);
                newNode.IsFirstFloorNode = true;
                // IndexOf returns -1 for a null node or one not found in Items, so the new node is
                // appended. With 3 items and the node at index 1, it is inserted at 2; with the
                // node at index 2, index + 1 == 3, so it is added at the end.
                int index = Items.IndexOf(node);
                if (index < 0 || index + 1 == Items.Count)
                {
                    Items.Add(newNode);
                }
                else
                {
                    Items.Insert(index + 1, newNode);
                }
                newNode.PreviousNode = node;
                newNode.IsRename = true;
            }//节点不为空，父节点不为空
            else
            {
                InspirationNode newNode = new InspirationNode(null, null, node.Parent, null, SelNodeAction);
                // The same placement rule as for first-level nodes, applied to the parent's
                // Children list, puts the new node right after its sibling.
                int index = node.Parent.Children.IndexOf(node);
                if (index < 0 || index + 1 == node.Parent.Children.Count)
                {
                    node.Parent.Children.Add(newNode);
                }
                else
                {
                    node.Parent.Children.Insert(index + 1, newNode);
                }
                newNode.PreviousNode = node;
                newNode.IsRename = true;
            }
        }

        /// <summary>
        /// 新增子节点分类
        /// </summary>
        public void AddChildClassify()
        {
            var selectClassify = RequireSelectedNode();
            if (selectClassify == null)
            {
                return;
            }
            AddChildClassifyByNode(selectClassify);
        }

        /// <summary>
        /// 在节点内新增节点
        /// </summary>
        public void AddChildClassifyByNode(InspirationNode node)
        {
            // Default nodes are refused before the permission check, so the user sees the message
            // even when permission would also fail. The node must not be null, because it is
            // dereferenced at once.
            if (node.IsDefaultNode)
            {
                ShowSnackMsg(node.Name + "不能修改分类");
                return;
            }
            if (!PermissionUtil.IsCanOperate(this.DataType, OperateType.ADD))
            {
                return;
            }

            InspirationNode newNode = new InspirationNode(null, null, node, null, SelNodeAction);
            newNode.IsRename = true;
            // The new child is placed first among the children, and the parent is expanded so the
            // node waiting for a name is visible.
            node.Children.Insert(0, newNode);
            node.SetIsExpanded(true);
        }

        /// <summary>
        /// 修改分类名称
        /// </summary>
        public void ModifyClassifyName()
        {
            var selectClassify = RequireSelectedNode();
            if (selectClassify == null)
            {
                return;
            }
            if (selectClassify.IsDefaultNode)
            {
                ShowSnackMsg(selectClassify.Name + "不能修改分类");
                return;
            }
            if (!PermissionUtil.IsCanOperate(this.DataType, OperateType.ADD))
            {
                return;
            }
            // Renaming only switches the node into edit mode. The name is not changed here.
            selectClassify.IsRename = true;
        }
        /// <summary>
        /// 当前结点上移
        /// </summary>
        public void MoveUpClassify()
        {
            // Both move commands share MoveSort, with true for up and false for down.
            MoveSort(true);
        }
        /// <summary>
        /// 当前结点下移
        /// </summary>
        public void MoveDownClassify()
        {
            MoveSort(false);
        }

        /// <summary>
        /// 节点上移或下移
        /// </summary>
        /// <param name="isUp">上移：true,下移：false</param>
        private async void MoveUpOrDown(bool isUp)
        {
            // The checks run in a fixed order: missing selection, then default node, then update
            // permission. Each failure returns before the loading indicator is shown.
            var selectClassify = GetSelectNode();
            if (selectClassify == null)
            {
                ShowSnackMsg("请选择节点后尝试");
                return;
            }
            if (selectClassify.IsDefaultNode)
            {
                ShowMessage("该节点不能被移动");
                return;
            }
            if (!PermissionUtil.IsCanOperate(this.DataType, OperateType.UPDATE))
            {
                return;
            }

            // ShowLoading is paired with the HideLoading call at the end, which every path after
            // this point reaches.
            this.ShowLoading(selectClassify.Name + "移动中....");
            bool isMoveSuccess = false;
            if (isMoveSuccess)
            {
                selectClassify.isMoveSuccess = true;
                if (isUp == true)
                {
                    if (selectClassify.Parent != null)
                    {
                        var index = selectClassify.Parent.Children.IndexOf(selectClassify) - 1;
                        selectClassify.Parent.Children.Remove(selectClassify);
                        selectClassify.Parent.Children.Insert(index, selectClassify);
                    }
                    else
                    {
                        var index = Items.IndexOf(selectClassify) - 1;
                        Items.Remove(selectClassify);
                        Items.Insert(index, selectClassify);
                    }
                }
                else
                {
                    if (selectClassify.Parent != null)
                    {
                        var index = selectClassify.Parent.Children.IndexOf(selectClassify) + 1;
                        selectClassify.Parent.Children.Remove(selectClassify);
                        selectClassify.Parent.Children.Insert(index, selectClassify);
                    }
                    else
                    {
                        var index = Items.IndexOf(selectClassify) + 1;
                        Items.Remove(selectClassify);
                        Items.Insert(index, selectClassify);
                    }
                }

                ShowSnackMsg("移动成功");
            }
            else
            {
                ShowSnackMsg("没有可以移动的兄弟分类");
            }
            this.HideLoading();
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        public void DeleteClassify()
        {
            // Deletion is handed to DeleteItemAsync. This method adds no selection or permission
            // checks of its own.
            DeleteItemAsync();
        }
        #endregion
    }
}
