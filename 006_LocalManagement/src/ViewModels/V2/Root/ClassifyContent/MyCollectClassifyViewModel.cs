/*
 * Keeps the list of collection classify nodes for one DataType and drives that list from the
 * collect API. LoadViewDataAsync fills Items, sums each node's Count into ResTotal and then calls
 * the RefreshResTotal callback. Search, selection and the filter parameters all read the same
 * Items list. Add, rename, move and delete first need a selected node from GetNode. Move, rename
 * and delete refuse default nodes, and move and delete change Items only after the server reports
 * success.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using System.Windows;
using System.Collections.Generic;
using LocalManagement.Models.V2.Api;
using System.Linq;
using PelneZa;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Interfaces;
using LocalManagement.Models.V2;
using LocalManagement.Apis.MyAdd;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    /// <summary>
    /// 我的收藏
    /// </summary>
    public class MyCollectClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// The constructor overwrites this default; a readonly field may still be assigned inside
        /// the constructor.
        /// </summary>
        private readonly DataType DataType = DataType.Collect;

        /// <summary>
        /// Static, so every instance of this view model shares one lock around swapping Items and
        /// running a search.
        /// </summary>
        private static readonly object _lockObj = new object();

        public MyCollectClassifyViewModel(DataType dataType)
        {
            DataType = dataType;
            Items = new ObservableCollection<FavoritesNode>();
        }
        
        /// <summary>
        /// 刷新右侧所有资源数量
        /// </summary>
        Action _refreshResTotal;

        /// <summary>
        /// Called at the end of LoadViewDataAsync, after ResTotal has been recomputed, so the owner
        /// can refresh its own totals.
        /// </summary>
        public Action RefreshResTotal
        {
            get => this._refreshResTotal;
            set => this._refreshResTotal = value;
        }

        Action<FavoritesNode> _selNodeAction;

        public Action<FavoritesNode> SelNodeAction
        {
            get => _selNodeAction;
            set => _selNodeAction = value;
        }

        ObservableCollection<FavoritesNode> _items;
        public ObservableCollection<FavoritesNode> Items
        {
            get => _items;
            set => this.Set(ref _items, value);
        }

        int _resTotal;
        public int ResTotal
        {
            get => _resTotal;
            set => this.Set(ref _resTotal, value);
        }


        /// <summary>
        /// The key handler is attached only on the first load, so repeated loads of the same view
        /// do not stack duplicate KeyDown handlers.
        /// </summary>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView,view);
            if (!isFirstLoadView) return;
            var newKeyUtil = new NewShortcutKeyUtil();
            KeyEventHandler keyEventHandler = new KeyEventHandler(newKeyUtil.Classify_KeyDown);
            (view as UserControl).KeyDown += keyEventHandler;
        }

        /// <summary>
        /// 界面加载
        /// </summary>
        /// <returns></returns>
        public async Task LoadViewDataAsync()
        {
            // Clearing here empties the list while the request runs; the second clear inside the
            // lock keeps only this result if another load finished during the await.
            Items.Clear();
            var result = await MyAddApi.GetCollectApi().GetClassifyListAsync(DataType);

            var tempModelList = new List<FavoritesNode>();
            foreach (var item in result)
            {
                // Loaded nodes get no remove callback; they get the callback that shows a node's
                // resources in the content panel.
                var fileNode = new FavoritesNode(DataType, item
                , null, ComparisonClassResourceCountAndAssignToDir);
                tempModelList.Add(fileNode);
            }

            lock (_lockObj)
            {
                Items.Clear();
                Items.AddRange(tempModelList);

                // For example, nodes with counts 3, 0 and 5 give a ResTotal of 8.
                ResTotal = tempModelList.Sum(t => t.Count);

                _refreshResTotal?.Invoke();
            }
        }

        /// <summary>
        /// 数据为空时加载数据
        /// </summary>
        /// <returns></returns>
        public async Task CheckUpLoadViewDataAsync()
        {
            // Loads only when the list is empty, so an empty server result makes every call
            // reload.
            if (!Items.Any())
            {
                await LoadViewDataAsync();
            }
        }

        /// <summary>
        /// 搜索文件分类
        /// </summary>
        /// <param name="searchSrt"></param>
        /// <returns>是否搜索到数据</returns>
        public bool SearchClassify(string searchSrt)
        {
            lock (_lockObj)
            {
                var isShowNode = false;
                foreach (var item in Items)
                {
                    // An empty search makes every node visible and not searching, yet the method
                    // still returns false because isShowNode is never set.
                    if (string.IsNullOrEmpty(searchSrt))
                    {
                        item.IsShow = true;
                        item.IsSearching = false;
                        continue;
                    }

                    // Contains is ordinal and case-sensitive, so "ab" matches "abc" but not "ABc".
                    item.IsShow = item.Name.Contains(searchSrt);
                    item.IsSearching = item.IsShow;
                    if (item.IsShow) isShowNode = true;
                }
                return isShowNode;
            }
        }

        /// <summary>
        /// listbox鼠标右键按下
        /// </summary>
        /// <param name="e"></param>
        public void ListBoxMouseRightBtnDown(RoutedEventArgs e)
        {
            FavoritesNode selNode = null;
            // Walks up the visual tree from the clicked element to its ListBoxItem and takes that
            // item's DataContext as the node.
            if (e.OriginalSource is DependencyObject source)
            {
                var item = source.GetVisualParent<ListBoxItem>();
                if (item != null)
                {
                    selNode = item.DataContext as FavoritesNode;
                }
            }
            
            if (selNode == null) return;
            selNode.SetNodeIsSelect(true, false);
            // The event is marked handled only when a node was found and selected.
            e.Handled = true;
        }

        /// <summary>
        /// 设置过滤参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            // With nothing selected, CollectClassId keeps whatever value the caller already set.
            var fileClass = GetSelectNode();
            if (fileClass == null) return;
            paramInfo.CollectClassId = fileClass.Id;
        }

        /// <summary>
        /// 获取被选中的节点
        /// </summary>
        /// <returns></returns>
        public FavoritesNode GetSelectNode()
        {
            return Items.FirstOrDefault(t => t.IsSelected);
        }

        /// <summary>
        /// 重置显示默认的选择节点
        /// </summary>
        public async void ResetDefaultSelectNode()
        {
            // Because this is async void, callers cannot await it, and exceptions from the load
            // are not returned to them.
            await CheckUpLoadViewDataAsync();

            var selNode = GetSelectNode();
            if (null != selNode && selNode.IsSelected)
            {
                // Clears the current node through SetNodeIsSelect. The first node is then selected
                // by setting IsSelected directly.
                selNode.SetNodeIsSelect(false, false);
            }

            if (Items.Any())
            {
                Items.First().IsSelected = true;
            }
        }

        /// <summary>
        /// 更新被选中项的资源数量
        /// </summary>
        public void UpdateSelectNodeResTotal(int count)
        {
            var selNode = GetSelectNode();
            if (null != selNode)
            {
                // Only the selected node's count changes; ResTotal is then summed again over all
                // nodes, so counts 3 and 5 with the first set to 1 give 6.
                selNode.Count = count;
            }

            ResTotal = Items.Sum(t => t.Count);
        }

        /// <summary>
        /// 根据Id获取节点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<FavoritesNode> GetNodeById(int id)
        {
            // Looks the node up, reloads once if it is missing and then falls back to the default
            // node; it returns null if none of these is found.
            Func<FavoritesNode> findNode = () => Items.FirstOrDefault(t => t.Id == id);
            var node = findNode();
            if (null == node)
            {
                await LoadViewDataAsync();
                node = findNode();
            }

            if (null == node)
            {
                node = Items.FirstOrDefault(t => t.IsDefaultNode);
            }

            return node;
        }

        private void ComparisonClassResourceCountAndAssignToDir(FavoritesNode node)
        {
            // Returns quietly when no content panel is cached for this DataType; otherwise it
            // assumes the panel's list is an ImageListContentViewModel.
            var imageListContent = GlobalCache.GetDataTypeContentPanel(DataType);
            if (null == imageListContent) return;
            var imageList = (((DataTypeContent)imageListContent).ImageListContent as ImageListContentViewModel).ImageViewModel;
            imageList.ShowCollectClassifyResList(node);
        }

        /// <summary>
        /// Handed as the remove callback only to nodes made by AddNewCollect.
        /// </summary>
        private void RemoveNode(FavoritesNode node)
        {
            Items.Remove(node);
        }

        /// <summary>
        /// 获取树节点
        /// </summary>
        /// <param name="classNode"></param>
        /// <returns></returns>
        bool GetNode(out FavoritesNode classNode)
        {
            // Shows a message and returns false when no node is selected, so every caller stops
            // early.
            classNode = Items.FirstOrDefault(t => t.IsSelected);
            if (classNode is null)
            {
                ShowSnackMsg(LanguageManager.GetValue("MainWindow_Delete_NoSelectClass"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 添加收藏节点
        /// </summary>
        public void AddNewCollect()
        {
            //获取选择节点
            if (!GetNode(out var classNode)) return;
            
            // The new node starts from an empty FavoritesInfo with a null Id, and IsRename then
            // puts it straight into rename mode.
            var newNode = new FavoritesNode(DataType, new FavoritesInfo(), RemoveNode, ComparisonClassResourceCountAndAssignToDir);
            newNode.Id = null;
            var index = Items.IndexOf(classNode);
            if (index >= 0)
            {
                // Places the new node right after the selected one. For example, with selected
                // index 2 of 5 it goes to index 3; if the selected node is last, it is appended.
                if(index + 1 != Items.Count)
                    Items.Insert(index + 1, newNode);
                else
                    Items.Add(newNode);
            }
            else
            {
                Items.Add(newNode);
            }

            newNode.IsRename = true;
        }

        /// <summary>
        /// 修改收藏节点名称
        /// </summary>
        public void ModifyCollectName()
        {
            //获取选择节点
            if (!GetNode(out var classNode)) return;
            // Default, auto-created nodes cannot be renamed.
            if (classNode.IsDefaultNode) //如果是默认的自动创建
            {
                ShowSnackMsg($"{classNode.Name}{LanguageManager.GetValue("MainWindow_Info_Rename_Req_Already_Sub")}");
                return;
            }

            classNode.IsRename = true;
        }

        /// <summary>
        /// 上移下移
        /// </summary>
        public void MoveUpCollect()
            => MoveCollect(true);

        /// <summary>
        /// 上移下移
        /// </summary>
        public void MoveDownCollect()
            => MoveCollect(false);

        /// <summary>
        /// 收藏排序
        /// </summary>
        /// <param name="isUp"></param>
        private async void MoveCollect(bool isUp)
        {
            //获取选择节点
            if (!GetNode(out var classNode)) return;

            if (classNode.IsDefaultNode)
            {
                ShowSnackMsg($"{classNode.Name}{LanguageManager.GetValue("MainWindow_Info_NotCanMove")}");
                return;
            }

            var currentIndex = Items.IndexOf(classNode);

            // Default nodes are taken to sit at the top, so with two default nodes at indexes 0
            // and 1, a node at index 2 cannot move up.
            if (currentIndex == Items.Count(t => t.IsDefaultNode) && isUp)
            {
                ShowSnackMsg($"{classNode.Name}{LanguageManager.GetValue("MainWindow_Info_Already_Top")}");
                return;
            }

            if (currentIndex == Items.Count - 1 && !isUp)
            {
                ShowSnackMsg($"{classNode.Name}{LanguageManager.GetValue("MainWindow_Info_Already_Down")}");
                return;
            }

            int value;
            if (isUp)
            {
                value = currentIndex - 1;
            }
            else
            {
                value = currentIndex + 1;
            }

            // The server move is requested first, and the local list is changed only if it
            // succeeds.
            var result = await MyAddApi.GetCollectApi().MoveClassifyAsync(classNode.Id.Value, isUp);
            if (result.IsOk)
            {
                // Swaps the two entries in place, then selects the moved node again so the
                // selection follows it.
                var origModel = Items[currentIndex];
                Items[currentIndex] = Items[value];
                Items[value] = origModel;
                classNode.SetNodeIsSelect(true, false);
            }
            else
            {
                ShowSnackMsg($"{LanguageManager.GetValue("MainWindow_Sort_Failed")}{result.msg}");
            }
        }

        /// <summary>
        /// 删除收藏
        /// </summary>
        public async void DeleteCollect()
        {
            //获取选择节点
            if (!GetNode(out var classNode)) return;

            if (classNode.IsDefaultNode)
            {
                ShowSnackMsg($"{classNode.Name}{LanguageManager.GetValue("MainWindow_Info_NotCanDel")}");
                return;
            }

            // A classify that still holds resources cannot be deleted; it must be emptied first.
            if (classNode.Count > 0)
            {
                ShowSnackMsg($"{LanguageManager.GetValue("MainWindow_Info_Del_Has_Res_Pre")}{classNode.Name}{LanguageManager.GetValue("MainWindow_Info_Del_Has_Res_Sub")}");
                return;
            }

            var result = await MyAddApi.GetCollectApi().DeleteClassifyAsync(classNode.Id.Value);
            if (result.IsOk)
            {
                // The node is deselected before it is removed, so it is no longer marked as
                // selected when it leaves the list.
                if (classNode.IsSelected)
                {
                    classNode.IsSelected = false;
                }
                Items.Remove(classNode);
            }
            else
            {
                ShowSnackMsg($"{LanguageManager.GetValue("MainWindow_Info_Del_Req_Failed")}{result.msg}");
            }
        }
    }
}
