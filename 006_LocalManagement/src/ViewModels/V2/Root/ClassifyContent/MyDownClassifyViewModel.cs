/*
 * Builds and serves a tree of online resource categories for one data type. LoadViewDataAsync
 * fetches the category list from the add API, puts a default "all" node first, and builds the rest
 * recursively through CreateFirstFloorNode and CreateTreeNode. It then replaces Items under a
 * static lock, which every instance shares, and calls RefreshResTotal. Selecting any node goes
 * through OnSelectOnlineClassify to the image list view model of the same data type.
 * SearchClassify, GetSelectNode and FindNodeById each walk the tree depth-first with an explicit
 * stack, and callers such as ResetDefaultSelectNode and GetTreeNodeById load the data lazily when
 * Items is empty or an id is missing.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PelneZa;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Models.Api;
using System.Runtime.CompilerServices;
using LocalManagement.Interfaces;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    /// <summary>
    /// 分类快捷列表的ViewModel
    /// </summary>
    public class MyDownClassifyViewModel : ScreenEx
    {
        #region 字段属性定义
        /// <summary>
        /// 资源类型(如图片)
        /// </summary>
        private readonly DataType DataType;
        /// <summary>
        /// 选中节点的回调
        /// </summary>
        private Action<TreeNode> _SelNodeAction;
        /// <summary>
        /// 刷新资源总数的回调
        /// </summary>
        private Action _RefreshResTotal;
        /// <summary>
        /// 树形数据列表
        /// </summary>
        private ObservableCollection<TreeNode> _Items;
        /// <summary>
        /// 云端资源总数
        /// </summary>
        private int _ResTotal;
        /// <summary>
        /// 同步锁
        /// </summary>
        private static readonly object SyncLock = new object();
        #endregion

        /// <summary>
        /// Items starts empty, so the first CheckUpLoadViewDataAsync call triggers a load.
        /// </summary>
        public MyDownClassifyViewModel(DataType dataType)
        {
            DataType = dataType;
            Items = new ObservableCollection<TreeNode>();
        }

        public Action<TreeNode> SelNodeAction
        {
            get { return this._SelNodeAction; }
            set { this._SelNodeAction = value; }
        }
        public Action RefreshResTotal
        {
            get { return this._RefreshResTotal; }
            set { this._RefreshResTotal = value; }
        }
        public ObservableCollection<TreeNode> Items
        {
            get
            {
                return this._Items;
            }
            set
            {
                this.Set(ref this._Items, value);
            }
        }
        public int ResTotal
        {
            get { return this._ResTotal; }
            set
            {
                this.Set(ref this._ResTotal, value);
                // The total is also written to the default node's Count so its badge follows
                // ResTotal; before any load there is no default node and only the field changes.
                var first = this.Items.FirstOrDefault(t => t.IsDefaultNode);
                if (first != null)//设置资源总数
                {
                    first.Count = value;
                }
            }
        }
        #region 方法定义
        /// <summary>
        /// 当View加载完成后
        /// </summary>
        /// <param name="isFirstLoadView"></param>
        /// <param name="view"></param>
        protected override async void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
            if (isFirstLoadView)
            {
                // Only the first load of the view checks for data; later loads keep the existing
                // tree.
                await this.CheckUpLoadViewDataAsync();
            }
        }
        /// <summary>
        /// 加载分组数据
        /// </summary>
        /// <returns></returns>
        public async Task LoadViewDataAsync()
        {
            // Clearing happens before the login check, so with no user the tree ends up empty.
            this.Items.Clear();//清空上一次加载的
            if (GlobalCache.UserInfo == null)
            {
                return;
            }
            // A null category leaves Items empty, because it was already cleared above.
            Category category = await ((IMyAddApi)MyAddApi.GetMyAddApi()).GetOnlineResClassifyListAsync(this.DataType);
            if (category != null)
            {
                //创建根节点--代表 "所有"
                TreeNode rootNode = TreeNode.CreateDefaultNode(this.DataType, this.OnSelectOnlineClassify);
                rootNode.Count = (int)category.Count;//设置资源总数
                rootNode.SetNodeIsSelect(true, false);
                List<TreeNode> listChild = category.List.Select(this.CreateFirstFloorNode).ToList();
                // The root goes in at index 0 so it is shown first and is the first candidate in
                // GetDefaultSelectNode.
                listChild.Insert(0, rootNode);
                lock (SyncLock)
                {
                    // Items is cleared again inside the lock because the first clear happened
                    // before the await; if two loads overlap, the one that finishes last replaces
                    // the other instead of appending to it.
                    this.Items.Clear();
                    this.Items.AddRange(listChild);
                    // Set after AddRange so the ResTotal setter finds the new default node and
                    // writes the total into it.
                    this.ResTotal = (int)category.Count;
                    this.RefreshResTotal?.Invoke();
                }
            }
        }

        /// <summary>
        /// 点击了云端类型，显示子数据列表
        /// </summary>
        /// <param name="o"></param>
        private void OnSelectOnlineClassify(TreeNode o)
        {
            //触发加载图片-只需要传文件夹的 id 参数，折叠类型
            LocalManagement.Models.V2.DataTypeContent dataTypeContent = GlobalCache.GetDataTypeContentPanel(this.DataType);
            // With no panel for this data type the selection is ignored.
            if (dataTypeContent == null)
            {
                return;
            }
            ((ImageViewModel)dataTypeContent.ImageListContent.ImageViewModel).ShowOnlineClassifyResList(o);
        }

        /// <summary>
        /// 检测是否已有数据，没有则加载
        /// </summary>
        /// <returns></returns>
        public async Task CheckUpLoadViewDataAsync()
        {
            // Items is also empty after a load with no user or a null category, so each call
            // retries the load in those cases.
            if (!this.Items.Any())
            {
                await this.LoadViewDataAsync();
            }
        }
        /// <summary>
        /// 创建第一层节点
        /// </summary>
        /// <param name="childListItem"></param>
        /// <returns></returns>
        private TreeNode CreateFirstFloorNode(Category.Item childListItem)
        {
            // A null parent is what marks the node as a first-floor node.
            return this.CreateTreeNode(childListItem, null);
        }
        /// <summary>
        /// 递归创建对应的树节点
        /// </summary>
        /// <param name="childListItem"></param>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        private TreeNode CreateTreeNode(Category.Item childListItem, TreeNode parentNode)
        {
            //处理当前节点
            TreeNode o = new TreeNode(this.DataType, childListItem.Name, childListItem.Id, parentNode, null, null)
            {
                Count = (int)childListItem.Count,
                IsFirstFloorNode = parentNode == null,
                SelNodeAction = this.OnSelectOnlineClassify,
                IsEditable = false,
            };
            // Recursion depth follows the nesting of the category data; a null List ends that
            // branch.
            if (childListItem.List != null)
            {
                foreach (Category.Item childItem in childListItem.List)
                {
                    TreeNode t = this.CreateTreeNode(childItem, o);
                    o.Children.Add(t);
                }
            }
            return o;
        }
        /// <summary>
        /// 搜索分类
        /// </summary>
        /// <param name="searchSrt"></param>
        /// <returns></returns>
        public bool SearchClassify(string searchSrt)
        {
            bool result = false;
            lock (SyncLock)
            {
                // Children are pushed in reverse so they pop in their original order, giving a
                // pre-order walk in which a parent is always visited before its children.
                Stack<TreeNode> nodes = new Stack<TreeNode>();
                //先压入第一层节点
                for (int i = this.Items.Count - 1; i >= 0; i--)
                {
                    nodes.Push(this.Items[i]);
                }
                while (nodes.Any())
                {
                    var t = nodes.Pop();
                    //还有子元素就继续遍历
                    if (t.Children.Any())
                    {
                        for (int i = t.Children.Count - 1; i >= 0; i--)
                        {
                            nodes.Push(t.Children[i]);
                        }
                    }
                    // An empty search string resets every node to visible and not searching, and
                    // leaves result false.
                    if (string.IsNullOrEmpty(searchSrt))
                    {//搜索字符串为空，直接展示所有分类节点
                        t.IsShow = true;
                        t.IsSearching = false;
                        continue;
                    }
                    // string.Contains is case-sensitive and ordinal: "cat" matches "Wildcat" but
                    // not "Cat".
                    t.IsShow = t.Name.Contains(searchSrt);
                    if (t.IsDefaultNode)
                    {//全部特殊节点
                        // The "all" node is hidden during any non-empty search, even if its name
                        // matches.
                        t.IsShow = false;
                    }
                    t.IsSearching = t.IsShow;//标识正在搜索
                    if (!t.IsShow)
                    {
                        continue;
                    }
                    result = true;
                    //展开并显示所有上级节点
                    TreeNode tparent = t.Parent;
                    // Because parents are visited first, a non-matching parent has already been
                    // hidden; a matching descendant then makes every ancestor visible and expanded
                    // again, so a match is never left under a hidden parent.
                    while (tparent != null)
                    {
                        tparent.SetIsExpanded(true, false);
                        tparent.IsShow = true;
                        tparent = tparent.Parent;
                    }
                }
            }
            // True only if at least one non-default node matched a non-empty search string.
            return result;
        }
        /// <summary>
        /// 获取选中节点
        /// </summary>
        /// <returns></returns>
        public TreeNode GetSelectNode()
        {
            //先把子元素也展平再处理
            Stack<TreeNode> nodes = new Stack<TreeNode>();
            var pushNode = new Action<TreeNode>(_ => nodes.Push(_));
            // This walk does not take SyncLock, unlike SearchClassify.
            this.Items.ForEachEx(t => nodes.Push(t));
            while (nodes.Any())
            {
                var current = nodes.Pop();
                if (current.Children.Any())
                {
                    var children = current.Children;
                    children.ForEachEx(pushNode);
                }
                // Returns the first selected node popped; if several are selected, only one is
                // returned.
                if (current.IsSelected)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取默认展示的item
        /// </summary>
        /// <returns></returns>
        public TreeNode GetDefaultSelectNode()
        {
            // Falls back to the first item when no default node exists, and returns null when
            // Items is empty.
            return this.Items.FirstOrDefault(t => t.IsDefaultNode) ?? this.Items.FirstOrDefault();
        }

        /// <summary>
        /// 取消当前选中，重新选中默认的item
        /// </summary>
        public async void ResetDefaultSelectNode()
        {
            // Loads first if needed, so a fresh tree with its preselected root is what gets reset.
            await this.CheckUpLoadViewDataAsync();
            TreeNode item = this.GetSelectNode();
            if (item != null && item.IsSelected)
            {
                item.SetNodeIsSelect(false, false);
            }
            if (this.Items.Any())
            {
                // The selection is set through IsSelected here rather than SetNodeIsSelect.
                item = this.GetDefaultSelectNode();
                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }
        /// <summary>
        /// 设置筛选参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            TreeNode selectNodeDatum = this.GetSelectNode();
            // With no selection or the "all" node selected, DownClassId is left untouched, so the
            // filter is not narrowed to one category.
            if (selectNodeDatum == null || selectNodeDatum.IsDefaultNode)
            {//默认选择全部
                return;
            }
            // Only the selected node's own Id is set; its children are not added to the filter
            // here.
            paramInfo.DownClassId = selectNodeDatum.Id;
        }

        /// <summary>
        /// 根据Id获取树型结构节点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<TreeNode> GetTreeNodeById(int id)
        {
            TreeNode findDatum = this.FindNodeById(id);
            if (findDatum == null)
            {
                //没找到则重新加载后再查找
                await this.LoadViewDataAsync();
                // If the id is still missing after the reload, the default node is returned
                // instead; this is null when the load produced no items.
                findDatum = this.FindNodeById(id) ?? this.Items.FirstOrDefault(t => t.IsDefaultNode);
            }
            return findDatum;
        }

        /// <summary>
        /// 遍历整棵树查找对应Id的节点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private TreeNode FindNodeById(int id)
        {
            Stack<TreeNode> nodes = new Stack<TreeNode>();
            var pushNode = new Action<TreeNode>(_ => nodes.Push(_));
            this.Items.ForEachEx(t => nodes.Push(t));
            while (nodes.Any())
            {
                var current = nodes.Pop();
                if (current.Children.Any())
                {
                    current.Children.ForEachEx(pushNode);
                }
                // Returns the first node popped with a matching Id, so if ids repeat, which node
                // is returned depends on the traversal order.
                if (current.Id == id)
                {
                    return current;
                }
            }
            return null;
        }
        #endregion
    }
}
