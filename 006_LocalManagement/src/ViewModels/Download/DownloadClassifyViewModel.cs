/*
 * Builds a tree of resource categories for the current data type from the online API and shows a
 * resource total. The constructor shows the cached total. On the first view load,
 * LoadViewDataAsync fetches the category list, converts it recursively into TreeNode objects,
 * updates and caches the total, and replaces Items under a static lock. SearchClassify walks the
 * same tree under that lock to show matching nodes and expand their ancestors. SetFilterParams
 * copies the selected top-level node's id into list query parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Apis.MyAdd;

namespace LocalManagement.ViewModels.Download
{
    public class DownloadClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// Supplies the current data type used for fetching, node creation and the cache key.
        /// </summary>
        private readonly AppViewModel _rootViewModel;

        public DownloadClassifyViewModel(AppViewModel rootVm)
        {
            _rootViewModel = rootVm;

            Items = new ObservableCollection<TreeNode>();

            // 初始显示总数加载
            ResTotal = CacheResTotal();
        }


        #region Property
        /// <summary>
        /// Read on every access, so a change in the root view model affects the next load, search
        /// node creation and cache key.
        /// </summary>
        private DataType DataType { get { return _rootViewModel.CurrentDataType; } }
        #endregion

        #region Const--------

        /// <summary>
        /// Static, so loads and searches in every instance of this view model share one lock.
        /// </summary>
        private static readonly object _lockObj = new object();
        #endregion


        #region Property------------------------------------

        private bool m_isInitFinished;
        public bool IsInitFinished
        {
            get { return m_isInitFinished; }
            set { m_isInitFinished = value; }
        }


        /// <summary>
        /// Copied into each node when it is created, so it must be set before loading; existing
        /// nodes keep the old value.
        /// </summary>
        private Action<TreeNode> m_selNodeAction;
        public Action<TreeNode> SelNodeAction
        {
            get { return m_selNodeAction; }
            set { m_selNodeAction = value; }
        }

        private ObservableCollection<TreeNode> m_items;
        public ObservableCollection<TreeNode> Items
        {
            get
            {
                return m_items;
            }
            set { Set(ref m_items, value); }
        }

        private int m_resTotal;
        public int ResTotal
        {
            get { return m_resTotal; }
            set { Set(ref m_resTotal, value); }
        }
        #endregion


        /// <summary>
        /// 是否第一次载入该界面
        /// </summary>
        /// <param name="isFirstLoadView">在View创建界面后该回调函数会被调用</param>
        protected override async void OnViewLoadedEx(bool isFirstLoadView, object view)
        { 
            base.OnViewLoadedEx(isFirstLoadView, view);

            // IsInitFinished is set even when the load returns early without data, so a later
            // first load of the view does not retry.
            if (isFirstLoadView && !IsInitFinished)
            {
                await LoadViewDataAsync();
                IsInitFinished = true;
            }
        }



        /// <summary>
        /// 加载View数据
        /// </summary>
        public async void LoadViewData()
        {
            // Exceptions from the load are not observable by the caller of this async void
            // wrapper.
            await LoadViewDataAsync();
        }


        public async Task LoadViewDataAsync()
        {
            // Clearing happens before the Application check, so with no application the tree stays
            // empty.
            Items.Clear();
            if (Application.Current == null) return;

            Category classify = await MyAddApi.GetMyAddApi().GetOnlineResClassifyListAsync(DataType);
            // A null result leaves Items empty and ResTotal at its previous value.
            if (classify == null) return;

            List<TreeNode> nodes = classify.List.Select(t => ConvertToTreeNode(t, null)).ToList();
            ResTotal = (int)classify.Count;
            // Caching the count lets the next constructed instance show it before loading.
            CacheResTotal((int)classify.Count);

            // 防止多线程重复添加
            lock (_lockObj)
            {
                // Cleared again inside the lock because another load may have added nodes during
                // the awaited call.
                Items.Clear();
                CoreUtil.AddRange(Items, nodes);
            }
        }

        /// <summary>
        /// Recursive. A null parent marks a top-level node, and each child is built with this node
        /// as its parent.
        /// </summary>
        public TreeNode ConvertToTreeNode(Category.Item classify, TreeNode parent)
        {
            TreeNode node = new TreeNode(DataType, classify.Name, classify.Id, parent, null, null)
            {
                Count = (int)classify.Count,
                //为最上层根节点加上特定属性
                IsFirstFloorNode = parent == null ? true : false,

                SelNodeAction = SelNodeAction
            };

            if (classify.List != null)
            {
                foreach (var item in classify.List)
                {
                    TreeNode temp = ConvertToTreeNode(item, node);
                    node.Children.Add(temp);
                }
            }

            return node;
        }


        /// <summary>
        /// 搜索Tree
        /// </summary>
        public bool SearchClassify(string searchSrt)
        {
            bool isFind = false;

            lock (_lockObj)
            {
                Stack<TreeNode> nodes = new Stack<TreeNode>();

                // Pushing in reverse makes the pops follow display order, giving a depth-first
                // pre-order walk.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    nodes.Push(Items[i]);
                }

                while (nodes.Any())
                {
                    TreeNode node = nodes.Pop();

                    if (node.Children.Any())
                    {
                        for (int i = node.Children.Count - 1; i >= 0; i--)
                        {
                            nodes.Push(node.Children[i] as TreeNode);
                        }
                    }

                    // An empty search string makes every node visible.
                    if (string.IsNullOrEmpty(searchSrt))
                    {
                        node.IsShow = true;
                        continue;
                    }

                    // A parent is visited before its children, so it may be hidden here and shown
                    // again later. With parent "Docs", child "Maps" and search "Map", the parent
                    // is hidden first, then shown and expanded when the child matches.
                    node.IsShow = node.Name.Contains(searchSrt);
                    if (node.IsShow)
                    {
                        isFind = true;
                        TreeNode parentNode = node.Parent as TreeNode;
                        while (parentNode != null)
                        {
                            parentNode.IsExpanded = true;
                            parentNode.IsShow = true;
                            parentNode = parentNode.Parent as TreeNode;
                        }
                    }
                }
            }

            return isFind;
        }


        /// <summary>
        /// 缓存总数
        /// </summary>
        /// <param name="total">为空时读取缓存,否则写入缓存</param>
        private int CacheResTotal(int? total = null)
        {
            int cacheTotal = 0;
            if (Application.Current == null) return cacheTotal;

            string key = GlobalCache.GetCacheKey(DataType, ResourceStrings.ResourceLookup.GetResource(29988), true);
            // With no argument the cached value is read. With a value it is written, and 0 is
            // returned.
            if (!total.HasValue)
            {
                var e1 = GlobalCache.GetCache<string>(key);
                // A missing or non-numeric cache entry yields 0.
                if (!string.IsNullOrEmpty(e1)
                    && int.TryParse(e1, out int cachedValue))
                { cacheTotal = cachedValue; }
            }
            else
            {
                GlobalCache.SetCache(key, total.ToString());
            }
            return cacheTotal;
        }


        /// <summary>
        /// 筛选菜单选中的父类id
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            // Only top-level nodes are checked. If none is selected, DownClassId keeps its current
            // value.
            TreeNode node = Items.FirstOrDefault(t => t.IsSelected);
            if (node == null)
            {
                return;
            }
            paramInfo.DownClassId = node.Id;
        }

    }
}
