/*
 * Backs the right-hand inspiration pane: a classification tree under the Root node, plus a search
 * box that filters it. LoadData must run first, because RefreshData and StartSearch both use the
 * tree view model it creates. Text entered by the user is handed to the task stack as a
 * StartSearch job. That job waits for the tree data, runs the search and sets the empty-result
 * flag. Clearing the text and focusing the search box are both recorded through GlobalCache.
 */
using System;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Inspiration
{
    /// <summary>
    /// 右侧
    /// </summary>
    public class InsClassifyContentViewModel : PelneZa.ScreenEx
    {

        private readonly PelneZa.DataType DataType = PelneZa.DataType.DeskWallPaper;

        readonly Utils.TaskStack taskStack = new();//分类查找防止多添加或者未添加

        private Inspiration.InsClassifyContent.InsClassifyViewModel insClassifyViewModel;

        private bool isSearchEmptyResult;

        private string searchStr;

        public InsClassifyContentViewModel(Models.V2.DataTypeContent root)
        {
            this.Root = root;
        }

        /// <summary>
        /// 当前数据源挂载的pid节点
        /// </summary>
        public Models.V2.DataTypeContent Root { get; }

        /// <summary>
        /// 标记数据是否加载完成
        /// </summary>
        public bool IsLoadDataEnd { get; set; }

        public Inspiration.InsClassifyContent.InsClassifyViewModel InsClassifyViewModel
        {
            get => insClassifyViewModel;
            set => this.Set(ref insClassifyViewModel, value);
        }

        /// <summary>
        /// 搜索列表是否为空，用于搜索页面的空态提示
        /// </summary>
        public bool IsSearchEmptyResult { get => isSearchEmptyResult; set => this.Set(ref isSearchEmptyResult, value); }

        /// <summary>
        /// 搜索文本框内容
        /// </summary>
        public string SearchStr
        {
            get => searchStr;

            // The setter always passes isByUser as true, so every assignment through this
            // property, bindings included, counts as user input and schedules a search.
            set => WhenSearchStrChanged(value, true);
        }

        /// <summary>
        /// 输入搜索内容时变化
        /// </summary>
        /// <param name="str">当前搜索的内容</param>
        /// <param name="isByUser">是否由用户输入触发</param>
        void WhenSearchStrChanged(string str, bool isByUser)
        {
            //用户清空搜索内容时记录
            if (!string.IsNullOrEmpty(searchStr) && string.IsNullOrEmpty(str) && isByUser)
                GlobalCache.RecordUserBehavior(BehaviorUid.Classify4);

            // The text is stored only after the clear check above, because that check reads the
            // previous value; for example, going from "abc" to "" records Classify4.
            this.Set(ref searchStr, str, nameof(SearchStr));

            //用户输入时重开异步查找
            if (isByUser)
                taskStack.Schedule(() => StartSearch(str));
        }

        public override void LoadData()
        {
            this.Refresh();

            var tempClass = new InsClassifyContent.InsClassifyViewModel();
            tempClass.IsShowAllInspiration = true;
            InsClassifyViewModel = tempClass;

            this.IsLoadDataEnd = true;
        }

        /// <summary>
        /// 刷新当前的列表（获取灵感）
        /// </summary>
        public async Task<int> RefreshData()
        {
            // The selected node is captured before the reload so that it can be found again by id
            // in the rebuilt tree.
            var node = (Models.Inspiration.InspirationNode)InsClassifyViewModel.GetSelectNode();
            await InsClassifyViewModel.LoadViewDataAsync();
            // The result defaults to the whole tree's total and is replaced by the count of the
            // reselected node when one is found.
            int count = InsClassifyViewModel.ResTotal;

            if (node != null)
            {
                var treeNode = await InsClassifyViewModel.GetTreeNodeById(node.GetId());
                if (treeNode != null)
                {
                    treeNode.SetNodeIsSelect(true, false);
                    count = treeNode.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// 搜索导航树
        /// </summary>
        public async Task StartSearch(string str)
        {
            // For empty or null text, the flag is cleared before the await, so the empty-state
            // hint hides without waiting for the data.
            if (string.Equals(str, string.Empty) || str == null)
                IsSearchEmptyResult = false;

            await InsClassifyViewModel.CheckUpLoadViewDataAsync();
            // True only for non-empty text that SearchClassify reports no match for; an empty
            // string always yields false.
            IsSearchEmptyResult = !InsClassifyViewModel.SearchClassify(str) && !(string.Equals(str, string.Empty) || str == null);
        }

        /// <summary>
        /// 点击搜索文本框的时候
        /// </summary>
        public void SearchTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify3);
        }
    }
}
