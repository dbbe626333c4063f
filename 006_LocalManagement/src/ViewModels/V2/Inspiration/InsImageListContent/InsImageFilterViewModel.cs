/*
 * Runs the keyword search box of the inspiration image list. It holds the keyword text and a
 * search history model. A search closes the history popup and reads the selected classify node id
 * from the root. It then asks the root's image list view model to reload with the keyword and that
 * id, and saves the keyword to history. The first-load branch of OnViewLoadedEx sets View and
 * SearchHistoryViewModel, and the search, key and mouse handlers dereference both, so it must run
 * before them.
 */
using PelneZa;
using LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent.Filter;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.Views.V2.Inspiration.InsImageListContent;

namespace LocalManagement.ViewModels.V2.Inspiration.InsImageListContent
{
	public class InsImageFilterViewModel : InsFilterBaseViewModel
    {
        public InsImageFilterViewModel(DataTypeContent root)
        {
            // The type is fixed to Inspiration and is later passed to the SearchHistoryViewModel
            // constructor.
            _dataType = DataType.Inspiration;
            _root = root;
        }

        #region 设置参数：原始搜索参数Mode

        private readonly DataType _dataType;

        /// <summary>
        /// 当前搜索的类型
        /// </summary>
        public DataType DataType
        {
            get => _dataType;
        }

        private readonly DataTypeContent _root;

        public DataTypeContent Root
        {
            get => _root;
        }

		#endregion

		#region 设置参数：界面赋值

        private InsImageFilterView _view;

        public InsImageFilterView View
        {
            get => _view;
            set => _view = value;
        }

		#endregion

		/// <summary>
		/// 搜索的关键词
		/// </summary>
		public string SearchKeyword
        {
            get => _searchKeyword;
            set => Set(ref _searchKeyword, value);
        }

        private string _searchKeyword;

        public SearchHistoryViewModel SearchHistoryViewModel
        {
            get => _searchHistoryViewModel;
            set => Set(ref _searchHistoryViewModel, value);
        }

        private SearchHistoryViewModel _searchHistoryViewModel;

        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
            // Work happens only on the first load, so MouseLeave is subscribed once and the
            // history model is created once.
            if (isFirstLoadView)
            {
                View = (InsImageFilterView) view;
                View.MouseLeave += View_OnMouseLeave;
                SearchHistoryViewModel = new SearchHistoryViewModel(DataType, ClickHistoryWord); //单选搜索历史处理

                var searchInfo = Root.FirstPageSearchInfo;
                // The keyword is seeded from the root's first-page search info, and it stays null
                // when that info is null.
                SearchKeyword = searchInfo?.keyword;
            }
        }
        /// <summary>
        /// 设置关键词
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParamsKeyword(InspirationListParamInfo paramInfo)
        {
            // When IsEmpty reports the keyword empty, the request keyword is set to null instead
            // of copying the text.
            if (SearchKeyword.IsEmpty())
            {
                paramInfo.Keyword = null;
            }
            else
            {
                paramInfo.Keyword = SearchKeyword;
            }
        }
	
		/// <summary>
		/// 重置搜索内容
		/// </summary>
		public void ResetValueKeyword()
        {
            // Resets to an empty string rather than null; SetFilterParamsKeyword still maps it to
            // a null request keyword.
            SearchKeyword = "";
        }

        public void StartSearchKeyword()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.SearchBox4);
            // The history popup is closed before the list reloads.
            View.SearchHistoryPopup.ShowHide(false);
            View.SearchHistoryPopup.IsOpen = false;

            // The selected classify node is read as an InspirationNode; with no selection the id
            // is null and the reload is not narrowed by classify.
            var classifyNewSelectUid = ((InspirationNode) Root.InsClassifyContent.InsClassifyViewModel.GetSelectNode())?.Id;
            // Passes true, the current keyword, null and the classify id to the image list's
            // LoadViewData.
            Root.InsImageListContent.InsImageViewModel.LoadViewData(true, SearchKeyword, null, classifyNewSelectUid); //推送加载视图数据
            SearchHistoryViewModel.SaveSearchWord(SearchKeyword);  //加入搜索历史
        }

        /// <summary>
        /// 标签文本框获得焦点
        /// </summary>
        public void SearchTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.SearchBox1);
        }

        /// <summary>
        /// 标签文本框的按下键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SearchTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)  //搜索关键词
            {
                StartSearchKeyword();
                // Marking Enter as handled stops it from reaching the text box after the search
                // has started.
                e.Handled = true;
            }
            else
            {
                // Any other key closes the history popup, so typing hides the history list.
                View.SearchHistoryPopup.ShowHide(false);
                View.SearchHistoryPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// 关键词鼠标事件具体方法
        /// </summary>
        public async void SearchTextBox_PreviewMouseUp()
        {
            // Finds the Grid under the mouse, either directly or as the nearest Grid ancestor of
            // the hovered element; it is null when neither exists.
            var grid = Mouse.DirectlyOver as Grid;
            if (grid == null)
            {
                var element = Mouse.DirectlyOver as UIElement;
                grid = element != null ? LocalExtensions.GetVisualParent<Grid>(element) : null;
            }

            if (grid != null)
            {
                // A grid with an empty name closes the popup, refocuses the text box and stops
                // before any history is shown.
                if (grid.Name == "")
                {
                    View.SearchHistoryPopup.ShowHide(false);
                    View.SearchHistoryPopup.IsOpen = false;
                    View.SearchTextBox.Focus();
                    return;
                }
                if (grid.Name == "")
                {
                    View.SearchHistoryPopup.ShowHide(false);
                    View.SearchHistoryPopup.IsOpen = false;
                    return;
                }
            }

            // The popup opens only when history exists, and its words are loaded (awaited) before
            // it is shown.
            if (SearchHistoryViewModel.IsHaveHistoryWord())
            {
                await SearchHistoryViewModel.LoadHistoryWords();
                View.SearchHistoryPopup.ShowHide(true);
                View.SearchHistoryPopup.IsOpen = true;
            }
            // Focus returns to the text box on every path that reaches the end, whether or not the
            // popup opened.
            View.SearchTextBox.Focus();
        }

        private void View_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Only ShowHide(false) is called here; IsOpen is left unchanged.
            if (View.SearchHistoryPopup.IsOpen)
            {
                //隐藏
                View.SearchHistoryPopup.ShowHide(false);
            }
        }

		/// <summary>
		/// 单击了搜索历史列表中的关键词
		/// </summary>
		/// <param name="word"></param>
		public void ClickHistoryWord(CommonModel word)
        {
            // The clicked word becomes the keyword and the search runs at once, which also passes
            // it to SaveSearchWord again.
            SearchKeyword = word.Name; //赋值关键词
            StartSearchKeyword();
        }
    }
}
