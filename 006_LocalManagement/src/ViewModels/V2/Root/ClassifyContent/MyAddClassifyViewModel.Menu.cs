/*
 * Drives the category tree's menu and right-click actions: search filtering, adding sibling and
 * child categories, renaming, moving, deleting, right-click selection and a drag-drop check. Most
 * commands start with TryGetSelectedNode and then pass a PermissionUtil check before they change
 * the tree. New categories go in as empty placeholder TreeNodes with IsRename set, so the view
 * opens an editor. Each placeholder gets ShowNodeResults as its click handler and
 * ExpandNodeClassify as its expand handler. Moves assign TargetInsertPosition and then call
 * DropToParent. Deletion awaits the cloud API and removes the node locally only when that call
 * succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;

using static LocalManagement.ViewModels.MyAdd.LocalClassifyViewModel;
namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 搜索分类项
        /// </summary>
        /// <param name="searchSrt"></param>
        /// <returns></returns>
        public bool SearchClassify(string searchSrt)
        {
            // Locking SearchToken stops two searches from running at once and interleaving their
            // writes to IsShow and IsSearching on the same nodes.
            lock (SearchToken)
            {
                bool result = false; //默认未搜索到

                //层级遍历
                Stack<TreeNode> stackNode = new Stack<TreeNode>();
                int i;
                // Roots are pushed in reverse so the first root pops first, giving a depth-first
                // walk in display order. For example, Items [A,B,C] push C, B, A, so A pops first.
                for (int childIndex = Items.Count - 1; childIndex >= 0; childIndex--)
                {
                    stackNode.Push(Items[childIndex]);
                }

                while (stackNode.Any())
                {
                    TreeNode currentNode = stackNode.Pop();

                    if (currentNode.Children.Any())
                    {
                        // Children are pushed before any filtering, so every descendant is visited
                        // whether or not its parent matches.
                        for (i = currentNode.Children.Count - 1; i >= 0; i--)
                        {
                            stackNode.Push(currentNode.Children[i]);
                        }
                    }

                    // A null or empty search resets every node to visible and not-searching, which
                    // clears the previous filter.
                    if (string.IsNullOrEmpty(searchSrt))
                    {
                        currentNode.IsShow = true;
                        currentNode.IsSearching = false;
                        continue;
                    }

                    //当前是否需要显示
                    currentNode.IsShow = currentNode.Name.Contains(searchSrt);
                    // Nodes for which ReadIsAllNode returns true are hidden and never count as
                    // hits, even when their name contains the text.
                    if (ReadIsAllNode(currentNode))
                    {
                        currentNode.IsShow = false;
                    }

                    //当前是否搜索到
                    currentNode.IsSearching = currentNode.IsShow;
                    // A parent is visited before its children, so a non-matching parent is first
                    // set hidden. It is then set shown again here when a descendant matches. Its
                    // IsSearching stays false, so only real matches are marked as hits.
                    if (currentNode.IsShow)
                    {
                        result = true;

                        TreeNode parentNode = currentNode.Parent;
                        while (parentNode != null)
                        {
                            parentNode.SetIsExpanded(true, false);
                            parentNode.IsShow = true;
                            parentNode = parentNode.Parent;
                        }
                    }
                }

                return result;
            }
        }


        #region 父类

        /// <summary>
        /// 点击了分类图片（加载图片列表）
        /// </summary>
        /// <param name="e"></param>
        private void ShowNodeResults(TreeNode e)
        {
            // While busy, the click is only recorded and no image list is loaded.
            if (GetIsBusy())
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin1);
                return; //禁止操作
            }

            // If no panel is registered for this DataType, the click does nothing.
            DataTypeContent dataTypeContent = GlobalCache.GetDataTypeContentPanel(DataType);
            if (dataTypeContent == null)
            {
                return;
            }
            LocalManagement.ViewModels.V2.Root.ImageListContent.ImageViewModel imageVm =
                dataTypeContent.ImageListContent.ImageViewModel;
            imageVm.ShowLocalClassifyResList(e);
        }

        /// <summary>
        /// 展开分类节点
        /// </summary>
        /// <param name="e"></param>
        private void ExpandNodeClassify(TreeNode e)
        {
            // Expansion itself is handled elsewhere; this handler only records the behaviour, and
            // only when not busy.
            if (!GetIsBusy())
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Classify2);
            }
        }

        /// <summary>
        /// 获取当前选择的分类
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool TryGetSelectedNode(out TreeNode e)
        {
            // With no selection, the user gets a warning and the caller aborts. The behaviour is
            // recorded only for a real selection while not busy.
            e = GetSelectNode();

            if (e == null)
            {
                MessageBox.Show(NoSelectNodeMsg, MsgTitle1, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (!GetIsBusy())
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Classify10);
            }

            return true;
        }
        #endregion

        #region 增、改

        /// <summary>
        /// 新增头级分类
        /// </summary>
        public void AddLevelClassify()
        {
            //选中的元素
            if (!TryGetSelectedNode(out TreeNode node))
            {
                return;
            }

            // The new node is placed as a sibling directly after the selected node.
            AddLevelClassifyByNode(node);
        }

        /// <summary>
        /// 新增头级分类
        /// </summary>
        public void AddLevelClassifyByNode(TreeNode node)
        {
            // A null node gives a null parent and falls into the root branch. There IndexOf(null)
            // is -1, so the new node is appended to Items.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.UpdateUserLibsetJson, true))
            {
                return;
            }

            //新建空【TreeNode】
            //NOTE:编辑状态时会临时使用新建空节点，之后根据用户响应数据重新同步树节点
            TreeNode tNode;

            //判断是添加到根层级还是子层级
            TreeNode parent = node?.Parent;
            if (parent != null)
            {
                // Child-level placeholders get no RemoveNode callback; only the root-level branch
                // passes one.
                tNode = new TreeNode(DataType, null, null, parent, null, ShowNodeResults);
                tNode.ExpandNodeAction = ExpandNodeClassify;

                //当前层级【TreeNode】位置
                int childIndex = parent.Children.IndexOf(node);
                // If the node is not found or is last, the new node is appended. Otherwise it goes
                // right after the node: for [A,B,C] with B selected, the index is 1, giving
                // [A,B,new,C].
                if (childIndex < 0 || childIndex + 1 == parent.Children.Count)
                {
                    parent.Children.Add(tNode);
                }
                else
                {
                    parent.Children.Insert(childIndex + 1, tNode);
                }
            }
            else
            {
                tNode = new TreeNode(DataType, null, null, null, RemoveNode, ShowNodeResults);
                // Root-level placeholders are flagged as first-floor nodes, unlike child-level
                // ones.
                SetIsFirstFloorNode(tNode, true);
                tNode.ExpandNodeAction = ExpandNodeClassify;

                //当前根层级【TreeNode】位置
                int rootIndex = Items.IndexOf(node);
                if (rootIndex >= 0 && rootIndex + 1 != Items.Count)
                {
                    Items.Insert(rootIndex + 1, tNode);
                }
                else
                {
                    Items.Add(tNode);
                }
            }

            // PreviousNode keeps the node the placeholder was created next to.
            tNode.PreviousNode = node;

            //设置新建文本框为活动状态
            tNode.IsRename = true;
        }

        /// <summary>
        /// 添加子级分类
        /// </summary>
        public void AddChildClassify()
        {
            //选中的元素
            if (!TryGetSelectedNode(out TreeNode node))
            {
                return;
            }

            AddChildClassifyByNode(node);
        }

        /// <summary>
        /// 添加子级分类
        /// </summary>
        public void AddChildClassifyByNode(TreeNode node)
        {
            // Default categories cannot get children. The warning is the node name followed by the
            // resource string.
            if (GetIsDefaultNode(node))
            {
                MessageBox.Show(node.Name + GetResourceString(33436), MsgTitle1, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.UpdateUserLibsetJson, true))
            {
                return;
            }

            //新建空【TreeNode】
            //NOTE:编辑状态时会临时使用新建空节点，之后根据用户响应数据重新同步树节点
            TreeNode tNode = new TreeNode(DataType, null, null, node, null, ShowNodeResults);

            //设置新建文本框为活动状态
            tNode.IsRename = true;

            // Inserting at index 0 puts the new child first among its siblings.
            tNode.ExpandNodeAction = ExpandNodeClassify;

            //添加到树节点中
            node.Children.Insert(0, tNode);

            //此行代码不能提到前面(此时未知是否有子级，若无子级增加第二次则不会走渐变动画)
            node.SetIsExpanded(true, false);
        }

        /// <summary>
        /// 修改当前选择的分类名称
        /// </summary>
        public void ModifyClassifyName()
        {
            if (!TryGetSelectedNode(out TreeNode node))
            {
                return;
            }

            // Default categories cannot be renamed, and this check runs before the permission
            // check.
            if (GetIsDefaultNode(node))
            {
                MessageBox.Show(node.Name + GetResourceString(33456), MsgTitle1, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.UpdateUserLibsetJson, true))
            {
                return;
            }

            //设置文本状态，在模板上会触发事件，让输入框获取焦点
            node.IsRename = true;
        }

        /// <summary>
        /// 向上调入
        /// </summary>
        public void MoveUpClassify()
        {
            // RunMoveAsync is a plain synchronous method; up and down differ only in the flag.
            RunMoveAsync(true);
        }

        /// <summary>
        /// 向下调入
        /// </summary>
        public void MoveDownClassify()
        {
            RunMoveAsync(false);
        }

        /// <summary>
        /// 移动当前选中项
        /// </summary>
        /// <param name="isUp"></param>
        private void RunMoveAsync(bool isUp)
        {
            if (!TryGetSelectedNode(out TreeNode selectNode))
            {
                return;
            }

            //移动之前获取当前选中的分类在兄弟分类中的索引
            var nodes = selectNode.Parent?.Children ?? Items;
            // This is the neighbour's index. For siblings [A,B,C] with B selected, moving up gives
            // 0, so B is placed above A.
            int index = nodes.IndexOf(selectNode) + (isUp ? -1 : 1);
            // The first or last sibling, or a default node as neighbour, stops here.
            if (index < 0 || index >= nodes.Count || nodes[index].IsDefaultNode)
            {
                return;
            }

            //调整分类排序：放到相邻分类的上方或下方
            TargetInsertPosition = isUp ? InsertionPosition.AboveItem : InsertionPosition.UnderItem;
            // The position must be assigned before the call. The neighbour is passed first and the
            // selected node second.
            DropToParent(nodes[index], selectNode);
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        public void DeleteClassify()
        {
            // The actual deletion is async void, so this returns before the server call completes.
            DeleteNode();
        }

        /// <summary>
        /// 删除选中的分类（云端删除成功后再从树中移除）
        /// </summary>
        private async void DeleteNode()
        {
            if (!TryGetSelectedNode(out var selectedNode)) return;
            // The checks run in this order: selection, default category, delete permission, then
            // an empty category. No server request is made unless all pass.
            if (selectedNode.IsDefaultNode)
            {
                ShowMessage($@"{selectedNode.Name}为默认分类，不能删除！");
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
            {
                return;
            }

            // Categories that still hold content are rejected, so only empty categories are
            // deleted.
            if (selectedNode.Count > 0)
            {
                ShowMessage($@"删除失败，【{selectedNode.Name}】的内容数量未清空！");
                return;
            }

            // The tree is changed only after the server confirms. On failure the node stays in
            // place and a message is shown.
            if (await MyAddApi.GetMyAddApi().DeleteClassifyAsync(Convert.ToInt32(selectedNode.Id)))
            {
                // The node is deselected before it is removed from its collection.
                if (selectedNode.IsSelected)
                    selectedNode.IsSelected = false;
                // Parentless nodes live in Items, so they are removed from there instead of from a
                // Children list.
                if (selectedNode.Parent != null)
                {
                    //删除树项
                    selectedNode.Parent.Children.Remove(selectedNode);
                }
                else
                {
                    Items.Remove(selectedNode);
                }
            }
            else
            {
                ShowMessage(@"删除分类失败,请检查网络或联系管理员！");
            }
        }

        /// <summary>
        /// 更新分类
        /// </summary>
        public void MoveClassify()
        {
            // This runs the same downward move as MoveDownClassify.
            RunMoveAsync(false);
        }

        #endregion

        #region 右键


        //右键选中分类
        public void TreeViewMouseRightBtnDown(RoutedEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            // The visual tree is walked upward from the clicked element to the TreeViewItem that
            // contains it. Clicks outside any item are ignored.
            var item = source != null ? LocalExtensions.GetVisualParent<TreeViewItem>(source) : null;
            if (item == null)
            {
                return;
            }

            var node = item.DataContext as TreeNode;
            if (node == null)
            {
                return;
            }

            if (!GetIsBusy())
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Classify9);
            }

            // Right-clicking selects the node under the cursor so later menu commands act on it.
            node.SetNodeIsSelect(true, false);

            // Marking the event handled stops further routing of this mouse event.
            e.Handled = true;
        }

        #endregion

        #region 拖拽

        private bool IsCanOperate(object target)
        {
            // A non-DataObject argument becomes null here. The gate checks the DropTarget member,
            // not the argument.
            DataObject dataObject = target as DataObject;
            if (!(DropTarget is TreeNode))
            {
                return false;
            }

            if (DragDropHelper.ContainsCategory(dataObject))
            {
                return true;
            }

            // Dropping is allowed for category payloads or for resource-to-category payloads;
            // anything else is refused.
            return DragDropHelper.ContainsResToCategory(dataObject);
        }

        #endregion
    }
}
