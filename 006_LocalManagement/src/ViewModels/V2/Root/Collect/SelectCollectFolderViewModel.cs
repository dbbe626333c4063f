/*
 * Runs a dialog that picks a favorites folder to copy or move a set of resources into, and can
 * also create a new folder. LoadData fills Items from the collect API for the current node's data
 * type. SearchStr hides folders whose names do not match, and Determine sends the add or move
 * request for the selected folder, setting ExecuteResult only on success. Show opens the dialog,
 * waits for it to close, and only when ExecuteResult is true refreshes the data type's content
 * panel; after a move it also removes the moved resources from that panel's list. Most user
 * actions also record a behavior id chosen by copy versus move mode.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Models.V2.Api;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using LocalManagement.Views.V2.Root.Collect;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;

namespace LocalManagement.ViewModels.V2.Root.Collect
{
    /// <summary>
    /// 选择收藏夹视图模型
    /// </summary>
    public class SelectCollectFolderViewModel : ScreenEx
    {
        /// <summary>
        /// 是否复制
        /// </summary>
        private readonly bool _IsCopy;

        /// <summary>
        /// 执行结果
        /// </summary>
        private bool excuteResult;

        /// <summary>
        /// 选择收藏夹界面
        /// </summary>
        private SelectCollectFolderView view;

        /// <summary>
        /// 当前收藏节点
        /// </summary>
        private FavoritesNode currentNode;

        /// <summary>
        /// 资源集合
        /// </summary>
        private readonly List<ThingInfo> resInfos;

        /// <summary>
        /// 节点集合
        /// </summary>
        private ObservableCollection<FavoritesNode> items;

        /// <summary>
        /// 查询文本
        /// </summary>
        private string searchStr;

        /// <summary>
        /// 新收藏夹名称
        /// </summary>
        private string newCollectFolderName;

        /// <summary>
        /// 显示选择收藏夹窗口
        /// </summary>
        /// <param name="favoritesNode">收藏夹节点</param>
        /// <param name="resInfos">需要收藏/移动的资源</param>
        /// <param name="isCopy">是否复制</param>
        public SelectCollectFolderViewModel(FavoritesNode favoritesNode, IEnumerable<ThingInfo> resInfos, bool isCopy)
        {
            // Starts as an empty string, the same value the field is reset to after a folder is
            // created successfully.
            this.newCollectFolderName = "";

            this.CurrentFavoritesNode = favoritesNode;
            // ToList reads the sequence once, so GetResIdList and Show both work on the same
            // items; a null sequence throws here.
            this.resInfos = resInfos.ToList();
            this._IsCopy = isCopy;

            this.DisplayName = isCopy ? "Copy_SelectCollectFolder" : "Move_SelectCollectFolder";

            // Starts empty until LoadData fills it, so search does nothing before then and
            // Determine reports that no folder is selected.
            this.Items = new ObservableCollection<FavoritesNode>();

        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType
        {
            get
            {
                // Read through CurrentFavoritesNode each time, so the node passed to the
                // constructor must be non-null before LoadData, Determine or AddNewCollectFolder
                // run.
                return this.CurrentFavoritesNode.DataType;
            }
        }

        /// <summary>
        /// 是复制
        /// </summary>
        /// <returns>是否复制</returns>
        private bool IsCopy()
        {
            return (this._IsCopy);
        }

        /// <summary>
        /// 执行结果
        /// </summary>
        public bool ExecuteResult
        {
            get
            {
                return this.excuteResult;
            }
            set
            {
                this.excuteResult = value;
            }
        }

        /// <summary>
        /// 选择收藏夹界面
        /// </summary>
        public SelectCollectFolderView View
        {
            get
            {
                return this.view;
            }
            set
            {
                this.view = value;
            }
        }

        /// <summary>
        /// 当前收藏节点
        /// </summary>
        public FavoritesNode CurrentFavoritesNode
        {
            get
            {
                return this.currentNode;
            }
            set
            {
                this.currentNode = value;
            }
        }

        /// <summary>
        /// 资源集合
        /// </summary>
        public List<ThingInfo> ResInfos
        {
            get
            {
                return this.resInfos;
            }
        }

        /// <summary>
        /// 节点集合
        /// </summary>
        public ObservableCollection<FavoritesNode> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                this.Set(ref this.items, value, "Items");
            }
        }

        /// <summary>
        /// 查询文本
        /// </summary>
        public string SearchStr
        {
            get
            {
                return this.searchStr;
            }
            set
            {
                // The value is stored before filtering runs. SearchCollectFolder is called on
                // every assignment, even when the text has not changed.
                this.Set(ref this.searchStr, value, "SearchStr");
                this.SearchCollectFolder(value);
            }
        }

        /// <summary>
        /// 新收藏夹名称
        /// </summary>
        public string NewCollectFolderName
        {
            get
            {
                return this.newCollectFolderName;
            }
            set
            {
                this.Set(ref this.newCollectFolderName, value, "NewCollectFolderName");
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();

            // The API results are appended to whatever Items already holds, so each call of
            // LoadData adds nodes to the existing list.
            var apiResult = await MyAddApi.GetCollectApi().GetClassifyListAsync(this.DataType);
            foreach (var item in apiResult)
            {
                // Entries whose tag_id is -1 are skipped and never appear as selectable folders.
                if (item.tag_id == -1)
                {
                    continue;
                }

                // Each loaded node gets CollectObserverAction as its callback, which only records
                // a behavior id. Nodes created in AddNewCollectFolder get null instead.
                this.Items.Add(new FavoritesNode(this.DataType, item, null, this.CollectObserverAction));
            }

        }

        /// <summary>
        /// 界面加载完成后执行
        /// </summary>
        /// <param name="isFirstLoadView">是否第一次加载界面</param>
        /// <param name="view">界面</param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            // Called before the first-load check, but ModifyPopup returns early itself unless
            // isFirstLoadView is true, so its handler is attached only once.
            this.ModifyPopup(isFirstLoadView, view);

            if (isFirstLoadView == false)
            {
                return;
            }

            // The view is stored only on first load. AddNewCollectFolder needs it to scroll the
            // folder list.
            this.View = (SelectCollectFolderView)view;
        }

        /// <summary>
        /// 窗口移动时，让界面里打开的弹出框跟着窗口走
        /// </summary>
        private void ModifyPopup(bool isFirstLoadView, object view)
        {
            // The pattern match both tests the view's type and binds it to root, which the handler
            // below uses to find popups.
            if (!isFirstLoadView || !(view is System.Windows.DependencyObject root))
            {
                return;
            }

            var window = System.Windows.Window.GetWindow(root);
            if (window == null)
            {
                return;
            }

            // The lambda captures root, so it keeps searching the same visual tree on every move
            // of the window.
            window.LocationChanged += (s, e) =>
            {
                foreach (var popup in root.GetVisualChildren<System.Windows.Controls.Primitives.Popup>().Where(p => p.IsOpen))
                {
                    // Setting HorizontalOffset one step away and then back makes WPF recompute the
                    // open popup's position next to the moved window, while the final offset stays
                    // the same: for example 10 becomes 11 and then 10 again.
                    var offset = popup.HorizontalOffset;
                    popup.HorizontalOffset = offset + 1;
                    popup.HorizontalOffset = offset;
                }
            };
        }

        /// <summary>
        /// 确定
        /// </summary>
        public override async void Determine()
        {
            // The confirm behavior is recorded before validation, so it is counted even when no
            // folder is selected or the request fails.
            if (this.IsCopy())
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.SelectCollectFolder_CopyResConfirm);
            }
            else
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.SelectCollectFolder_MoveResConfirm);
            }

            // Only the first node in Items order with IsSelected set is used.
            if (this.GetSelectedFavoritesNode(out FavoritesNode node) == false)
            {
                this.ShowMessage("请选择收藏夹");
                return;
            }

            if (this.IsCopy())
            {
                // Copy sends the comma-separated resource ids together with the target folder id
                // only.
                var apiResult = await MyAddApi.GetCollectApi().AddResAsync(this.GetResIdList(), node.Id.GetNotNull());
                if (apiResult.IsOk == false)
                {
                    this.ShowMessage($"添加到收藏夹{node.Name}失败");
                    return;
                }
            }
            else
            {
                // Move also needs the source folder id, which comes from CurrentFavoritesNode, the
                // node the resources are being moved out of.
                var apiResult = await MyAddApi.GetCollectApi().MoveResAsync(this.GetResIdList(), this.CurrentFavoritesNode.Id.GetNotNull(), node.Id.GetNotNull());
                if (apiResult.IsOk == false)
                {
                    this.ShowMessage($"移动到收藏夹{node.Name}失败");
                    return;
                }
            }

            // Set only after the API call succeeds. Show reads this flag after the dialog closes
            // to decide whether to refresh.
            this.ExecuteResult = true;
            base.Determine();
        }

        /// <summary>
        /// 批量资源Id集合
        /// </summary>
        /// <returns>批量资源Id集合</returns>
        private string GetResIdList()
        {
            // For example, ll_id values 5, 8 and 13 give "5,8,13". An empty ResInfos gives an
            // empty string.
            return (string.Join(",", this.ResInfos.Select(t => t.ResApiInfo.ll_id).ToArray()));
        }

        /// <summary>
        /// 收藏观察动作
        /// </summary>
        /// <param name="favoritesNode"></param>
        private void CollectObserverAction(FavoritesNode favoritesNode)
        {
            if (this.IsCopy())
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Copy_SelectCollectFolder);
            }
            else
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Move_SelectCollectFolder);
            }
        }

        /// <summary>
        /// 搜索收藏夹
        /// </summary>
        /// <param name="value">搜索值</param>
        private void SearchCollectFolder(string value)
        {
            // Null or empty text shows every folder. Otherwise string.Contains does an ordinal,
            // case-sensitive match, so "Work" matches "Work2" but not "work".
            bool isClear = string.IsNullOrEmpty(value);
            foreach (var item in this.Items)
            {
                item.IsShow = isClear || item.Name.Contains(value);
            }
        }

        /// <summary>
        /// 获取选中的收藏夹
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool GetSelectedFavoritesNode(out FavoritesNode node)
        {
            // FirstOrDefault yields null when nothing is selected, which makes the method return
            // false.
            node = this.Items.FirstOrDefault(t => t.IsSelected);
            return (node != null);
        }

        /// <summary>
        /// 搜索框获取焦点
        /// </summary>
        public void SearchTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(IsCopy() ? BehaviorUid.Copy_SelectCollectFolder_SearchCollectFolder : BehaviorUid.Move_SelectCollectFolder_SearchCollectFolder);
        }

        /// <summary>
        /// 新建项目文本框获取焦点
        /// </summary>
        public void AddNewItemTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(IsCopy() ? BehaviorUid.Copy_SelectCollectFolder_AddCollectFolder : BehaviorUid.Move_SelectCollectFolder_AddCollectFolder);
        }

        /// <summary>
        /// 处理添加新的收藏夹
        /// </summary>
        public async void AddNewCollectFolder()
        {
            // Recorded before validation, so failed or empty attempts are counted as well.
            GlobalCache.RecordUserBehavior(IsCopy() ? BehaviorUid.Copy_SelectCollectFolder_AddCollectFolderConfirm : BehaviorUid.Move_SelectCollectFolder_AddCollectFolderConfirm);

            string name = this.NewCollectFolderName;
            // Only null or empty names are rejected. A name made only of spaces is still sent to
            // the API.
            if (string.IsNullOrEmpty(name))
            {
                this.ShowMessage("请输入正确的文件夹名称");
                return;
            }

            var apiResult = await MyAddApi.GetCollectApi().AddClassifyAsync(this.DataType, name);
            if (apiResult.IsOk == false)
            {
                this.ShowMessage($"新建收藏夹{name}失败,{apiResult.msg}");
                return;
            }

            // Cleared only after the folder is created successfully, so after a failure the typed
            // name stays in place and the user can retry.
            this.NewCollectFolderName = "";

            //常规做法应该是根据返回的Id去请求列在页的数据
            //而我本地缓存了当前数据类型的数据信息，直接将缓存信息插入一个就不需要进行网络请求了
            //这样设计减少了网络请求（缓存信息任何时候都必须更新的情况除外）
            apiResult.data.tag_name = name;
            // The returned data is given the typed name and inserted at index 0 with no observer
            // callback, so the new folder appears at the top without reloading the list.
            this.Items.Insert(0, new FavoritesNode(this.DataType, apiResult.data, null, null));

            // Depends on View having been set in OnViewLoadedEx. Item 0 is the folder that was
            // just inserted.
            this.View.CollectListBox.ScrollIntoView(this.View.CollectListBox.Items.GetItemAt(0));
            this.ShowMessage("新建收藏夹成功");
        }

        /// <summary>
        /// 显示
        /// </summary>
        public async void Show()
        {

            // The dialog opens at a fixed 390 by 330 size and cannot be resized.
            var pair = new Dictionary<string, object>()
            {
                ["Width"] = 390,
                ["Height"] = 330,
                ["ResizeMode"] = System.Windows.ResizeMode.NoResize
            };
            // Waits until the dialog closes. The outcome is then taken from ExecuteResult, which
            // only a successful Determine sets to true.
            var result = await WindowUtil.ShowDialogAsync(this, pair);

            if (this.ExecuteResult == false)
            {
                return;
            }

            // A panel of another type makes this direct cast throw, while a null panel passes
            // through and the refresh is skipped.
            var dataTypeContent = (DataTypeContent)GlobalCache.GetDataTypeContentPanel(this.DataType);
            if (dataTypeContent != null)
            {
                // The refresh runs for both copy and move, and it finishes before any moved items
                // are removed.
                await dataTypeContent.Refresh(true, false);

                // After a move, each moved ThingInfo is removed from the list view model's Items.
                // Remove matches each item by equality and does nothing for items that are not
                // found.
                if (this.IsCopy() == false)
                {
                    //剔除已移动的项
                    this.ResInfos.ForEachEx(new Action<ThingInfo>(t =>
                    {
                        ((ListBaseViewModel)dataTypeContent.ImageListContent.ImageViewModel).Items.Remove(t);
                    }));
                }
            }
        }
    }
}
