/*
 * Keeps the inspiration folder tree as a collection of InspirationNode roots in Items and answers
 * questions about it for other view models. LoadViewDataAsync stores the requested ids in
 * ResultIds, awaits LoadClassifyList, then on the UI thread rebuilds Items, selects the first
 * root, expands matching roots through SelNodeAction, and refreshes the per-node counts.
 * GetSelectNode and SetFilterParams read the selection from the live Items tree. GetTreeNodeById
 * instead searches a freshly loaded list. The callback properties RefreshResTotal and
 * SelNodeAction are assigned by the owner, and SelNodeAction must be set before ids that match a
 * root are passed to LoadViewDataAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Controls;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils.DragDropUtils.Enums;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : ScreenEx
    {
        #region 属性

        /// <summary>
        /// 同步锁
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// 数据类型
        /// </summary>
        private readonly DataType dataType;
        /// <summary>
        /// 数据类型
        /// </summary>
        private DataType DataType => dataType;
        /// <summary>
        /// 刷新资源总数操作
        /// </summary>
        private Action refreshResTotalAction;
        /// <summary>
        /// 刷新资源总数操作
        /// </summary>
        public Action RefreshResTotal
        {
            get => refreshResTotalAction;
            // A plain field setter with no change notification, because the delegate is a callback
            // and is not bound to the view.
            set => refreshResTotalAction = value;
        }
        /// <summary>
        /// 选中灵感夹操作
        /// </summary>
        private Action<InspirationNode> selNodeCallback;
        /// <summary>
        /// 选中灵感夹操作
        /// </summary>
        public Action<InspirationNode> SelNodeAction
        {
            get => selNodeCallback;
            // Also unnotified; LoadViewDataAsync invokes this callback directly for each expanded
            // root, so it must be non-null whenever a requested id matches.
            set => selNodeCallback = value;
        }
        /// <summary>
        /// 数据源
        /// </summary>
        private ObservableCollection<InspirationNode> items;
        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<InspirationNode> Items
        {
            get => items;
            // Replacing the whole collection goes through Set so bindings pick up the new
            // instance; adds and removes inside it notify through the ObservableCollection itself.
            set => Set(ref items, value);
        }

        /// <summary>
        /// 资源数总数
        /// </summary>
        private int resTotal;
        /// <summary>
        /// 资源数总数
        /// </summary>
        public int ResTotal
        {
            get { return resTotal; }
            set => Set(ref resTotal, value);
        }

        /// <summary>
        /// 全部灵感资源选中状态
        /// </summary>
        private bool isCheckAllInspiration;
        /// <summary>
        /// 全部灵感资源选中状态
        /// </summary>
        public bool IsCheckAllInspiration
        {
            get { return isCheckAllInspiration; }
            set => Set(ref isCheckAllInspiration, value);
        }

        /// <summary>
        /// 是否展示全部灵感资源
        /// </summary>
        private bool isShowAllInspiration;
        /// <summary>
        /// 是否展示全部灵感资源
        /// </summary>
        public bool IsShowAllInspiration
        {
            get { return isShowAllInspiration; }
            set => Set(ref isShowAllInspiration, value);
        }

        /// <summary>
        /// 插入位置
        /// </summary>
        private InsertionPosition targetInsertPosition;
        /// <summary>
        /// 插入位置
        /// </summary>
        public InsertionPosition TargetInsertPosition
        {
            get { return targetInsertPosition; }
            set => Set(ref targetInsertPosition, value);
        }

        /// <summary>
        /// 投放目标
        /// </summary>
        private object dropTarget;
        /// <summary>
        /// 投放目标
        /// </summary>
        public object DropTarget
        {
            get { return dropTarget; }
            set => Set(ref dropTarget, value);
        }

        #region 右键菜单

        /// <summary>
        /// 点击完成操作命令
        /// </summary>
        public ICommand CompleteDropCommand
        {
            get
            {
                // Each read builds a new RelayCommand with HandleDrop as the action and
                // CanAcceptDrop as the guard, so a binding gets a fresh instance every time it
                // reads the property.
                return new RelayCommand(HandleDrop, CanAcceptDrop);
            }
        }

        /// <summary>
        /// 展示菜单
        /// </summary>
        private bool isShowMenu;
        /// <summary>
        /// 展示菜单
        /// </summary>
        public bool IsShowMenu
        {
            get { return isShowMenu; }
            set => Set(ref isShowMenu, value);
        }

        /// <summary>
        /// 空白展示菜单
        /// </summary>
        private bool isShowBlankMenu;
        /// <summary>
        /// 空白展示菜单
        /// </summary>
        public bool IsShowBlankMenu
        {
            get { return isShowBlankMenu; }
            set => Set(ref isShowBlankMenu, value);
        }

        /// <summary>
        /// 新增
        /// </summary>
        private CommonModel addNewModel;
        /// <summary>
        /// 新增
        /// </summary>
        public CommonModel AddNewModel
        {
            get { return addNewModel; }
            set => Set(ref addNewModel, value);
        }

        /// <summary>
        /// 新增子灵感夹
        /// </summary>
        private CommonModel addNewChildModel;
        /// <summary>
        /// 新增子灵感夹
        /// </summary>
        public CommonModel AddNewChildModel
        {
            get { return addNewChildModel; }
            set => Set(ref addNewChildModel, value);
        }

        /// <summary>
        /// 重命名
        /// </summary>
        private CommonModel renameModel;
        /// <summary>
        /// 重命名
        /// </summary>
        public CommonModel RenameModel
        {
            get { return renameModel; }
            set => Set(ref renameModel, value);
        }

        /// <summary>
        /// 折叠分类
        /// </summary>
        private CommonModel foldClassifyModel;
        /// <summary>
        /// 折叠分类
        /// </summary>
        public CommonModel FoldClassifyModel
        {
            get { return foldClassifyModel; }
            set => Set(ref foldClassifyModel, value);
        }

        /// <summary>
        /// 上移
        /// </summary>
        private CommonModel moveUpModel;
        /// <summary>
        /// 上移
        /// </summary>
        public CommonModel MoveUpModel
        {
            get { return moveUpModel; }
            set => Set(ref moveUpModel, value);
        }

        /// <summary>
        /// 下移
        /// </summary>
        private CommonModel moveDownModel;
        /// <summary>
        /// 下移
        /// </summary>
        public CommonModel MoveDownModel
        {
            get { return moveDownModel; }
            set => Set(ref moveDownModel, value);
        }

        /// <summary>
        /// 删除
        /// </summary>
        private CommonModel deleteModel;
        /// <summary>
        /// 删除
        /// </summary>
        public CommonModel DeleteModel
        {
            get { return deleteModel; }
            set => Set(ref deleteModel, value);
        }
        #endregion

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public InsClassifyViewModel()
        {
            // Assigned to the field rather than the property, so no change notification is raised
            // while the object is being constructed. The "all inspirations" check starts as true.
            isCheckAllInspiration = true;
            dataType = DataType.InspirationType;
            // Created here so Items is never null, which CheckUpLoadViewDataAsync relies on when
            // it calls Any().
            Items = new ObservableCollection<InspirationNode>();
        }
        /// <summary>
        /// 视图加载完后处理
        /// </summary>
        /// <param name="isFirstLoadView">是否首次加载视图</param>
        /// <param name="view">视图</param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            // Passes both the first-load flag and the view straight to LoadView on every load
            // event, not only on the first.
            LoadView(isFirstLoadView, view);
        }

        /// <summary>
        /// 数据为空时加载数据
        /// </summary>
        public async Task CheckUpLoadViewDataAsync()
        {
            // Loads only when the tree is empty, so repeated calls after a successful load do
            // nothing and leave the existing expansion and selection intact.
            if (!Items.Any())
            {
                await LoadViewDataAsync();
            }
        }
        /// <summary>
        /// 需展开的节点Id（LoadClassifyList 据此展开）
        /// </summary>
        private int[] ResultIds = new int[0];

        /// <summary>
        /// 加载页面数据
        /// </summary>
        /// <param name="expandedIds">需展开的节点Id</param>
        public async Task LoadViewDataAsync(params int[] expandedIds)
        {
            // A caller can pass an explicit null array through params. It is replaced with an
            // empty array, and it is stored before LoadClassifyList is awaited so the stored ids
            // are in place when that call runs.
            ResultIds = expandedIds ?? new int[0];
            var resp = await LoadClassifyList();

            // Items is bound to the view, so clearing and refilling it is marshalled onto the UI
            // thread after the await.
            Execute.OnUIThread(() =>
            {
                // The same collection instance is cleared and refilled instead of being replaced,
                // so existing bindings stay attached.
                Items.Clear();

                foreach (var item in resp)
                {
                    Items.Add(item);
                }

                // The first root is always selected after a reload, so LoadClassifyList must
                // return at least one node or this index throws.
                Items[0].IsSelected = true;

                // This iterates the original expandedIds argument, not ResultIds, so the
                // null-to-empty replacement above does not apply here.
                CoreUtil.ForEachEx(expandedIds, e =>
                {
                    // Only top-level nodes are matched. For example, with expandedIds {5}, a root
                    // whose Id is 5 is expanded and passed to SelNodeAction, while a child folder
                    // with Id 5 is ignored.
                    var node = Items.Where(n => n.Id == e).FirstOrDefault();

                    if (node != null)
                    {
                        node.IsExpanded = true;
                        // Called once per matching id, so several matches invoke the callback
                        // several times in the order given.
                        SelNodeAction(node);
                    }
                });

                // Counts are recomputed only after the whole tree is in Items, because the
                // traversal reads the nodes' children.
                RecalculateNodeCounts();
            });
        }

        /// <summary>
        /// 计算灵感夹数量
        /// </summary>
        private void RecalculateNodeCounts()
        {
            var stack = new Stack<InspirationNode>();

            // The first folder is excluded from the totals. Top-level folders are pushed here, and
            // child folders are pushed as their parent is visited.
            CoreUtil.ForEachEx(Items.Skip(1), e => { stack.Push(e); });

            // Depth-first walk over an explicit stack, which avoids recursion however deep the
            // folders nest.
            while (stack.Any())
            {
                var item = stack.Pop();
                // Every visited node, parent or leaf, gets Count set to its own ResCount.
                item.Count = GetNodeCount(item);

                if (item.Children.Any())
                {
                    CoreUtil.ForEachEx(item.Children, e => { stack.Push(e); });
                    // Parents skip the SelfCount reset, so only leaves have SelfCount set to 0.
                    // For root A with children B and C, B and C get SelfCount 0, while A keeps
                    // whatever SelfCount it already had.
                    continue;
                }

                item.SelfCount = 0;
            }
        }

        /// <summary>
        ///统计子节点文件数量
        /// </summary>
        /// <param name="e">节点</param>
        /// <returns>文件数量</returns>
        private int GetNodeCount(InspirationNode e)
        {
            // Returns the node's own ResCount without adding its children's, so a parent's Count
            // does not include its subfolders.
            return e.ResCount;
        }

        /// <summary>
        /// 获取选中节点
        /// </summary>
        /// <returns>选中的节点</returns>
        public InspirationNode GetSelectNode()
        {
            // Any open context menu is hidden as a side effect, including when this is reached
            // through SetFilterParams.
            HideMenus();

            var stack = new Stack<InspirationNode>();

            // Unlike the count and lookup walks, this one includes the first root, so the default
            // selection set at load can be found.
            CoreUtil.ForEachEx(Items, item => { stack.Push(item); });

            while (stack.Any())
            {
                var item = stack.Pop();

                // Children are pushed before the node's own flag is checked. This does not change
                // the result for a single selection, because the node returns as soon as it is
                // popped.
                if (item.Children.Any())
                {
                    //子节点入栈
                    CoreUtil.ForEachEx(item.Children, e => { stack.Push(e); });
                }

                if (item.IsSelected)
                {
                    // Returns the first selected node in pop order. Since the stack is LIFO, the
                    // last root and its subtree are examined first if several nodes are flagged.
                    return item;
                }
            }
            // Null means no node is selected, and callers such as SetFilterParams treat that as a
            // reason to do nothing.
            return null;
        }

        /// <summary>
        /// 根据Id获取节点
        /// </summary>
        /// <param name="id">节点Id</param>
        /// <returns>找到的节点</returns>
        public async Task<InspirationNode> GetTreeNodeById(int id)
        {
            // Searches a freshly loaded list, not Items, so the node returned is a different
            // instance from the one shown in the tree and its state is whatever LoadClassifyList
            // produced.
            var resp = await LoadClassifyList();

            InspirationNode targetNode = null;

            var stack = new Stack<InspirationNode>();

            //使用反向循序
            CoreUtil.ForEachEx(resp.Skip(1), item => { stack.Push(item); });

            while (stack.Any())
            {
                var item = stack.Pop();

                // Stops at the first match in pop order; with duplicate ids, the node popped first
                // wins.
                if (item.Id == id)
                {
                    targetNode = item;
                    break;
                }

                //子节点入栈
                CoreUtil.ForEachEx(item.Children, e => { stack.Push(e); });
            }

            return targetNode;
        }

        /// <summary>
        /// 页面初始化筛选参数
        /// </summary>
        /// <param name="paramInfo">筛选参数</param>
        public void SetFilterParams(InspirationListParamInfo paramInfo)
        {
            var node = GetSelectNode();

            if (node == null)
            {
                // With no selection, ClassId keeps whatever value the caller already placed in
                // paramInfo.
                return;
            }

            // Filters the listing by the selected folder, which after a fresh load is the first
            // root unless the selection has changed.
            paramInfo.ClassId = node.Id;
        }
    }
}
