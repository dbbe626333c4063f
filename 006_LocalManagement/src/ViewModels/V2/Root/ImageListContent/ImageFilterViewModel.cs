/*
 * View model for an image list's search bar: it builds the search-scope items, picks the filter
 * panel that matches the checked classify branch, runs keyword searches and drives the
 * search-history popup. OnViewLoadedEx does the setup on the first view load, and the handlers
 * below use View, so they depend on that load having happened. A search starts from Enter or a
 * history-word click. It then goes through StartSearchKeyword, which resolves a classify id, may
 * switch the list type, asks the root's image view model to reload, and saves the word to history.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter;
using LocalManagement.Views.V2.Root.ImageListContent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    public class ImageFilterViewModel : ScreenEx
    {
        private readonly DataType _dataType;
        private readonly DataTypeContent _root;
        /// <summary>
        /// Assigned only in OnViewLoadedEx on the first load.
        /// </summary>
        private ImageFilterView _View;
        private LocalFilterViewModel _LocalFilterViewModel;
        private OftenUseFilterViewModel _OftenUseFilterViewModel;
        private OnlineFilterViewModel _OnlineFilterViewModel;
        private CollectFilterViewModel _CollectFilterViewModel;
        /// <summary>
        /// Holds one of the four cached filter view models, or null when no classify branch is
        /// checked.
        /// </summary>
        private FilterBaseViewModel _ContentViewModel;
        private ObservableCollection<CommonModel> _SearchItems;
        private string _SearchKeyword;
        private string _SearchTip;
        private SearchHistoryViewModel _SearchHistoryViewModel;

        /// <summary>
        /// Only stores its arguments; the search items, filter and history are built later in
        /// OnViewLoadedEx.
        /// </summary>
        public ImageFilterViewModel(DataType dataType, DataTypeContent root)
        {
            this._dataType = dataType;
            this._root = root;
        }

        public DataType DataType => _dataType;

        public DataTypeContent Root => _root;

        public ImageFilterView View
        {
            get => _View;
            set => _View = value;
        }

        public LocalFilterViewModel LocalFilterViewModel
        {
            get => _LocalFilterViewModel;
            set => _LocalFilterViewModel = value;
        }

        public OftenUseFilterViewModel OftenUseFilterViewModel
        {
            get => _OftenUseFilterViewModel;
            set => _OftenUseFilterViewModel = value;
        }

        public OnlineFilterViewModel OnlineFilterViewModel
        {
            get => _OnlineFilterViewModel;
            set => _OnlineFilterViewModel = value;
        }

        public CollectFilterViewModel CollectFilterViewModel
        {
            get => _CollectFilterViewModel;
            set => _CollectFilterViewModel = value;
        }

        /// <summary>
        /// 当前选择的筛选内容
        /// </summary>
        public FilterBaseViewModel ContentViewModel
        {
            get => _ContentViewModel;
            set => Set(ref _ContentViewModel, value);
        }

        /// <summary>
        /// 检索推荐词项
        /// </summary>
        public ObservableCollection<CommonModel> SearchItems
        {
            get => _SearchItems;
            set => Set(ref _SearchItems, value);
        }

        /// <summary>
        /// 检索输入的内容
        /// </summary>
        public string SearchKeyword
        {
            get => _SearchKeyword;
            set => Set(ref _SearchKeyword, value);
        }

        /// <summary>
        /// 默认的搜索内容
        /// </summary>
        public string SearchTip
        {
            get => _SearchTip;
            set => Set(ref _SearchTip, value);
        }

        public SearchHistoryViewModel SearchHistoryViewModel
        {
            get => _SearchHistoryViewModel;
            set => Set(ref _SearchHistoryViewModel, value);
        }

        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);

            // Later loads stop here, so MouseLeave is not subscribed again and the existing items,
            // filter panel and history keep their state.
            if (!isFirstLoadView)
                return;

            //绑定界面内容
            View = (ImageFilterView)view;
            // Clears StaysOpen when the pointer leaves, so an open history popup can close again.
            View.MouseLeave += View_MouseLeave;

            //设置根节点
            var classifyContentViewModel = (ClassifyContentViewModel)this.Root.ClassifyContent;

            //初始化推荐词
            SearchItems = new ObservableCollection<CommonModel>()
            {
                new CommonModel(-1,"最近搜索",true){SelectAction=ResetSearchItem},
                new CommonModel(0,classifyContentViewModel.OftenUseText,false){SelectAction=ResetSearchItem},
                new CommonModel(2,classifyContentViewModel.MyCollectText,false){SelectAction=ResetSearchItem},
                new CommonModel(3,classifyContentViewModel.MyDownText,false){SelectAction=ResetSearchItem},
                new CommonModel(1,classifyContentViewModel.MyAddText,false){SelectAction=ResetSearchItem},
            };
            // The tip shows the name of the selected scope item after the "输入： " prefix.
            SearchTip = "输入： " + this.SearchItems.First(t => t.IsSelected)?.Name;

            SetFilterContent(classifyContentViewModel);

            // ClickHistoryWord is handed over as the callback, so picking a history word fills the
            // box and searches at once.
            SearchHistoryViewModel = new SearchHistoryViewModel(DataType, ClickHistoryWord);

            // When FirstPageSearchInfo is null the keyword becomes null.
            SearchKeyword = this.Root.FirstPageSearchInfo?.keyword;
        }

        /// <summary>
        /// 根据分类类型初始化过滤条件
        /// </summary>
        /// <param name="vm"></param>
        public void SetFilterContent(ClassifyContentViewModel vm)
        {
            // The flags are tested in this order and the first true one wins. Each filter view
            // model is created lazily on first need and reused later, so its state survives
            // switching branches.
            if (vm.IsCheckedOftenUse)
            {
                //常用列表
                if (OftenUseFilterViewModel == null)
                    OftenUseFilterViewModel = new OftenUseFilterViewModel(DataType);
                ContentViewModel = OftenUseFilterViewModel;
            }
            else if (vm.IsCheckedMyAdd)
            {
                //我添加的
                if (LocalFilterViewModel == null)
                    LocalFilterViewModel = new LocalFilterViewModel(DataType);
                ContentViewModel = LocalFilterViewModel;
            }
            else if (vm.IsCheckedMyCollect)
            {
                //我的收藏
                if (CollectFilterViewModel == null)
                    CollectFilterViewModel = new CollectFilterViewModel(DataType);
                ContentViewModel = CollectFilterViewModel;
            }
            else if (vm.IsCheckedMyDownload)
            {
                if (OnlineFilterViewModel == null)
                {
                    //我的下载
                    OnlineFilterViewModel = new OnlineFilterViewModel(DataType);
                }
                ContentViewModel = OnlineFilterViewModel;
            }
            else
            {
                //未选择分类的时候,不使用筛选内容
                ContentViewModel = null;
            }
        }

        /// <summary>
        /// 设置数据内容参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            // Cleared first so a blank or whitespace keyword is sent as null rather than a
            // leftover value; for example "  " gives Keyword = null.
            paramInfo.Keyword = null;
            if (!string.IsNullOrWhiteSpace(this.SearchKeyword))
            {
                paramInfo.Keyword = this.SearchKeyword;
            }
        }

        /// <summary>
        /// 重置客户端搜索的输入
        /// </summary>
        public void ResetValue()
        {
            // An empty keyword is later treated by SetFilterParams as no keyword.
            this.SearchKeyword = "";
        }

        /// <summary>
        /// SelectAction of every scope item: records the behavior and rebuilds the tip from
        /// whichever item is now selected. With none selected, the tip is just the prefix.
        /// </summary>
        private void ResetSearchItem(CommonModel e)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.SearchBox3);
            SearchTip = "输入： " + SearchItems.FirstOrDefault(t => t.IsSelected)?.Name;
        }

        /// <summary>
        /// Returns the selection to the recent-search item (Id -1). It deselects all items first,
        /// so exactly one ends up selected. Before the first view load SearchItems is null and
        /// nothing changes.
        /// </summary>
        public void ResetSearchItem()
        {
            var item = SearchItems?.FirstOrDefault(t => t.Id == -1);
            if (item == null)
                return;
            SearchItems.ForEachEx(t => t.SetSelected(false));
            item.SetSelected(true);
            SearchTip = "输入： " + item.Name;
        }

        public void StartSearchKeyword()
        {
            // The history popup is closed before any search work.
            var popup = View.SearchHistoryPopup;
            popup.StaysOpen = false;
            popup.IsOpen = false;

            //设置根节点
            var classifyContentViewModel = (ClassifyContentViewModel)this.Root.ClassifyContent;

            //指定分类id
            int? id = null;
            // The classify id comes from the selected tree node of the checked branch. For add and
            // download, a default node leaves id null. For collect, any selected node, default
            // included, supplies its id.
            if (classifyContentViewModel.IsCheckedMyAdd)
            {
                var node = classifyContentViewModel.MyAddClassifyViewModel.GetSelectNode();
                if (node != null && !node.IsDefaultNode)
                    id = node.Id;
            }
            else if (classifyContentViewModel.IsCheckedMyDownload)
            {
                // The branch is cast to its concrete type to reach GetSelectNode.
                var node = ((ViewModels.V2.Root.ClassifyContent.MyDownClassifyViewModel)classifyContentViewModel.MyDownClassifyViewModel).GetSelectNode();
                if (node != null && !node.IsDefaultNode)
                    id = node.Id;
            }
            else if (classifyContentViewModel.IsCheckedMyCollect)
            {
                var node = classifyContentViewModel.MyCollectClassifyViewModel?.GetSelectNode();
                if (node != null)
                    id = node.Id;
            }

            // With no selected scope item the method returns here, after the popup has already
            // been closed, and no search runs.
            var t = SearchItems.FirstOrDefault(e => e.IsSelected);
            if (t == null)
                return;

            // Any scope item other than recent search has its Id cast to ListType and switches the
            // list. The classify id survives only when that type is MyCollect. For example, with a
            // node chosen under the add branch and the item with Id 0 selected, the list switches
            // and id is dropped.
            if (t.Id != -1)
            {
                var listType = (ListType)t.Id;
                classifyContentViewModel.ChangeListType(listType);
                if (listType != ListType.MyCollect)
                    id = null;
            }

            // Reloads with the current keyword and the resolved classify id; the word is saved to
            // history afterwards.
            this.Root.ImageListContent.ImageViewModel.LoadViewData(true, this.SearchKeyword, null, id);

            SearchHistoryViewModel.SaveSearchWord(SearchKeyword);

            GlobalCache.RecordUserBehavior(BehaviorUid.SearchBox4);
        }

        public void SearchTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var popup = View.SearchHistoryPopup;
            // Any key other than Enter closes the history popup and lets the key reach the box.
            if (e.Key != Key.Enter)
            {
                popup.StaysOpen = false;
                popup.IsOpen = false;
                return;
            }

            //输入确认之后开始检索
            StartSearchKeyword();

            // Marks Enter as handled so the text box does not process it further.
            e.Handled = true;
        }

        public void SearchTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.SearchBox1);
        }

        /// <summary>
        /// async void: code after the await runs once history words have loaded. The list-type
        /// toggle is unchecked first. The Grid under the mouse is taken directly, or as the nearest
        /// visual parent of the element under it.
        /// </summary>
        public async void SearchTextBox_PreviewMouseUp()
        {
            View.IsCheckListType.IsChecked = false;

            Grid grid = Mouse.DirectlyOver as Grid;
            if (grid == null)
            {
                var element = Mouse.DirectlyOver as System.Windows.UIElement;
                grid = element?.GetVisualParent<Grid>();
            }

            var popup = View.SearchHistoryPopup;
            if (grid != null)
            {
                if (grid.Name == "")
                {
                    popup.StaysOpen = false;
                    popup.IsOpen = false;
                    View.SearchTextBox.Focus();
                    return;
                }

                if (grid.Name == "")
                {
                    popup.StaysOpen = false;
                    popup.IsOpen = false;
                    return;
                }
            }

            // Without history words the box only gets focus and no popup opens.
            if (!SearchHistoryViewModel.IsHaveHistoryWord())
            {
                View.SearchTextBox.Focus();
                return;
            }

            await SearchHistoryViewModel.LoadHistoryWords();

            //绑定PopUp弹出层事件
            popup.StaysOpen = true;
            popup.IsOpen = true;
            View.SearchTextBox.Focus();
        }

        private void View_MouseLeave(object sender, MouseEventArgs e)
        {
            if (View.SearchHistoryPopup.StaysOpen)
                View.SearchHistoryPopup.StaysOpen = false;
        }

        public void ClickHistoryWord(CommonModel word)
        {
            // The search reads SearchKeyword, so the clicked word is what gets searched and saved
            // again to history.
            SearchKeyword = word.Name;

            StartSearchKeyword();
        }

        public void IsCheckListType_OnClick()
        {
            // Besides recording the behavior, toggling the list type closes an open history popup.
            GlobalCache.RecordUserBehavior(BehaviorUid.SearchBox2);

            if (View.SearchHistoryPopup.IsOpen)
            {
                View.SearchHistoryPopup.IsOpen = false;
            }
        }
    }
}
