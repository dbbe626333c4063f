/*
 * Backs a classification tree for one data type: it loads TreeNode items, totals resource counts
 * per top-level node, and lets the user add sibling or child categories, rename them and move
 * them. Loading goes RefreshViewData (on a thread-pool task) to LoadViewData to LoadViewDataAsync
 * to RefreshClassify_Async. Each edit command first finds the selected node by walking the whole
 * tree. It then checks edit permission for the data type and changes Items or a node's Children in
 * place. New nodes get SelNodeAction and are flagged IsRename as soon as they are inserted.
 */
using PelneZa;
using PelneZa.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// Readonly, so the Local default only lasts until the constructor overwrites it.
        /// Permission checks and new nodes use this value.
        /// </summary>
        private readonly DataType dataType = DataType.Local;
        private DataType DataType => dataType;

        public LocalClassifyViewModel(DataType dataType)
        {
            this.dataType = dataType;
        }

        private bool _IsInitFinished = false;
        /// <summary>
        /// Unlike the other properties, the setter does not go through Set, so changing it raises
        /// no property-change notification.
        /// </summary>
        public bool IsInitFinished
        {
            get => _IsInitFinished;
            set
            {
                _IsInitFinished = value;
            }
        }

        // The tree is loaded off the UI thread too (RefreshViewData), so its changes go through the UI thread.
        private ObservableCollection<TreeNode> _items = new Caliburn.Micro.BindableCollection<TreeNode>();
        public ObservableCollection<TreeNode> Items
        {
            get => _items;
            set
            {
                Set(ref _items, value);
            }
        }

        /// <summary>
        /// Setting it through Set raises change notification for bindings.
        /// </summary>
        private int _ResTotal;
        public int ResTotal
        {
            get => _ResTotal;
            set
            {
                Set(ref _ResTotal, value);
            }
        }

        private Utils.DragDropUtils.Enums.InsertionPosition _targetInsertPosition;
        public Utils.DragDropUtils.Enums.InsertionPosition TargetInsertPosition
        {
            get => _targetInsertPosition;
            set => Set(ref _targetInsertPosition, value);
        }

        private object _dropTarget;
        public object DropTarget
        {
            get => _dropTarget;
            set => Set(ref _dropTarget, value);
        }

        /// <summary>
        /// Each read builds a new RelayCommand that runs HandleDrop, with CanAcceptDrop as its
        /// can-execute check.
        /// </summary>
        public ICommand CompleteDropCommand => new RelayCommand(HandleDrop, CanAcceptDrop);

        /// <summary>
        /// 设置选中节点的委托
        /// </summary>
        public Action<TreeNode> SelNodeAction { get; set; }

        /// <summary>
        /// 显示当前选中节点所属（直属）资源时的委托
        /// </summary>
        public Action<TreeNode> ShowSelfThingsAction { get; set; }


        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            if (!isFirstLoadView)
                return;

            // Loading happens only on the first view load; later loads keep the existing tree.
            // LoadView loads it, marks the tree ready for searches and attaches the tree's keys.
            LoadView(isFirstLoadView, view);
        }

        /// <summary>
        /// 刷新视图数据
        /// </summary>
        public async void RefreshViewData()
        {
            // The method is async void, so callers cannot await it. LoadViewData runs on a
            // thread-pool thread rather than the caller's.
            await Task.Run(() =>
            {
                LoadViewData();
            });
        }

        /// <summary>
        /// 加载视图数据
        /// </summary>
        public async void LoadViewData()
        {
            // Passes no ids, so LoadViewDataAsync forwards an empty expandedIds array.
            await LoadViewDataAsync();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="expandedIds">需要默认收缩的id</param>
        /// <returns></returns>
        public async Task LoadViewDataAsync(params int[] expandedIds)
        {
            await RefreshClassify_Async(expandedIds);
        }

        /// <summary>
        /// 统计第一层节点（首个节点除外）的资源数
        /// </summary>
        private void RebuildTreeNodes()
        {
            // Only top-level nodes other than the first are pushed, and children are never pushed
            // here. Deeper nodes therefore keep whatever Count they had. Example: Items [A, B],
            // where B has ResCount 2 and one child with ResCount 3; B.Count becomes 5 and A is
            // left untouched.
            Stack<TreeNode> stack = new Stack<TreeNode>();

            CoreUtil.ForEachEx(Items.Skip(1), (item) =>
            {
                stack.Push(item);
            });

            while (stack.Any())
            {
                TreeNode node = stack.Pop();
                node.Count = CountNodeResources(node);

                // SelfCount is cleared when there is no handler for showing direct resources, or
                // when the node has no children.
                if (ShowSelfThingsAction == null || !node.Children.Any())
                    node.SelfCount = 0;
            }
        }

        /// <summary>
        /// 统计节点及其所有下级节点的资源数
        /// </summary>
        /// <param name="root">节点对象</param>
        /// <returns></returns>
        private int CountNodeResources(TreeNode root)
        {
            // The walk uses an explicit stack instead of recursion. The total includes the root's
            // own ResCount as well as every descendant's. Example: a root with 1 and two children
            // with 4 and 0 gives 5.
            int count = 0;

            Stack<TreeNode> stack = new Stack<TreeNode>();
            stack.Push(root);

            while (stack.Any())
            {
                TreeNode node = stack.Pop();

                if (node.Children.Any())
                {
                    CoreUtil.ForEachEx(node.Children, (item) =>
                    {
                        stack.Push(item);
                    });
                }

                count += node.ResCount;
            }

            return count;
        }

        public TreeNode GetSelectNode()
        {
            // Depth-first search over the whole tree. Because the stack is LIFO, the last
            // top-level node is examined first. It returns the first selected node it pops, or
            // null when Items is empty or nothing is selected.
            Stack<TreeNode> stack = new Stack<TreeNode>();

            CoreUtil.ForEachEx(Items, (item) =>
            {
                stack.Push(item);
            });

            while (stack.Any())
            {
                TreeNode node = stack.Pop();

                if (node.Children.Any())
                    CoreUtil.ForEachEx(node.Children, (item) => { stack.Push(item); });

                // The children are already pushed at this point, but returning here just leaves
                // them unvisited.
                if (node.IsSelected)
                    return node;
            }

            return null;
        }

        /// <summary>
        /// 添加级别分类
        /// </summary>
        public void AddLevelClassify()
        {
            TreeNode selNode = GetSelectNode();
            // selNode may be null. AddLevelClassifyByNode then appends a new top-level node at the
            // end of Items.
            AddLevelClassifyByNode(selNode);
        }

        /// <summary>
        /// 添加级别分类
        /// </summary>
        /// <param name="node">操作树节点</param>
        public void AddLevelClassifyByNode(TreeNode node)
        {
            // The permission check comes before any tree change, so nothing is modified when
            // editing is refused.
            bool IsCanOperate = PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true);
            if (!IsCanOperate)
                return;

            TreeNode newNode = null;
            // A null parent means the node is top-level, or no node was given. Either way, the new
            // node goes into Items.
            TreeNode parent = node?.Parent;

            if (parent != null)
            {
                // A child-level node gets a parent and the select delegate. Unlike a top-level
                // node, it is not given RemoveNode.
                newNode = new TreeNode(DataType, null, parent: parent, selNodeAction: SelNodeAction);

                int indexNode = -1;
                indexNode = parent.Children.IndexOf(node);

                // The new node goes directly after the reference node. Example: with 3 siblings,
                // index 0 inserts at 1, while index 2 is last and appends. A node not found in the
                // list also leads to an append.
                if (indexNode >= 0)
                {
                    if (indexNode + 1 != parent.Children.Count)
                    {
                        parent.Children.Insert(indexNode + 1, newNode);
                    }
                    else
                    {
                        parent.Children.Add(newNode);
                    }
                }
                else
                {
                    parent.Children.Add(newNode);
                }
            }
            else
            {
                // A top-level node gets RemoveNode as a callback and is marked IsFirstFloorNode.
                newNode = new TreeNode(DataType, null, null, null, RemoveNode, SelNodeAction);
                newNode.IsFirstFloorNode = true;

                int itemIndex = -1;
                itemIndex = Items.IndexOf(node);

                if (itemIndex >= 0)
                {
                    if (itemIndex + 1 != Items.Count)
                    {
                        Items.Insert(itemIndex + 1, newNode);
                    }
                    else
                    {
                        Items.Add(newNode);
                    }
                }
                else
                {
                    Items.Add(newNode);
                }
            }

            // Records the node the new one was placed after; this is null when the tree had no
            // selection. IsRename is then set so the new node starts out being named.
            newNode.PreviousNode = node;
            newNode.IsRename = true;
        }

        /// <summary>
        /// 获取选中节点，未选中时给出提示
        /// </summary>
        /// <returns></returns>
        private TreeNode GetSelectedNodeOrWarn()
        {
            TreeNode node = GetSelectNode();

            if (node == null)
            {
                // The tip is shown and null is returned so the calling command stops.
                GlobalInfo.Tip.ShowCenterTip("请选择上级节点！", this);
                return null;
            }

            return node;
        }

        /// <summary>
        /// 添加下级分类
        /// </summary>
        public void AddChildClassify()
        {
            TreeNode node = GetSelectedNodeOrWarn();

            if (node == null)
                return;

            AddChildClassifyByNode(node);
        }

        /// <summary>
        /// 添加下级分类
        /// </summary>
        /// <param name="node">父节点</param>
        public void AddChildClassifyByNode(TreeNode node)
        {
            // A default category cannot have children. This is checked before permission, so the
            // tip appears even for users without edit rights.
            if (node.IsDefaultNode)
            {
                GlobalInfo.Tip.ShowCenterTip(node.Name + "为默认分类，不能添加下级分类！", this);
                return;
            }

            bool IsCanOperate = PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true);
            if (!IsCanOperate)
                return;

            // The new child is inserted at index 0, so it becomes the first child. The parent is
            // expanded so the new node is visible.
            TreeNode newNode = new TreeNode(DataType, null, parent: node, selNodeAction: SelNodeAction);
            newNode.IsRename = true;
            node.Children.Insert(0, newNode);

            node.IsExpanded = true;
        }

        /// <summary>
        /// 修改分类名
        /// </summary>
        public void ModifyClassifyName()
        {
            TreeNode node = GetSelectedNodeOrWarn();

            if (node == null)
                return;

            // Default categories keep their names. Only a selected, non-default node with edit
            // permission enters rename mode.
            if (node.IsDefaultNode)
            {
                GlobalInfo.Tip.ShowCenterTip(node.Name + "为默认分类，不能修改名称！", this);
                return;
            }

            bool IsCanOperate = PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true);
            if (!IsCanOperate)
                return;

            node.IsRename = true;
        }

        /// <summary>
        /// 上移节点
        /// </summary>
        public void MoveUpClassify()
        {
            MoveNode(true);
        }

        /// <summary>
        /// 下移节点
        /// </summary>
        public void MoveDownClassify()
        {
            MoveNode(false);
        }

        /// <summary>
        /// 移动位置
        /// </summary>
        /// <param name="isUp">上移：true;下移：false</param>
        private void MoveNode(bool isUp)
        {
            // Both move commands share UpOrDownClassify, which receives the direction as isUp.
            UpOrDownClassify(isUp);
        }
    }
}
