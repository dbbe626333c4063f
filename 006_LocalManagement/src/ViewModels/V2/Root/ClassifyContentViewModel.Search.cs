/*
 * Handles the sidebar search. Assigning SearchStr stores the text, records a behaviour when a
 * non-empty query is cleared, and hands StartSearch to the _toDoMain task stack. StartSearch then
 * sets the empty-result flag of each checked section. Each tree section loads its data before it
 * is searched.
 */
using System;
using System.Threading.Tasks;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;

namespace LocalManagement.ViewModels.V2.Root
{
    /// <summary>
    ///  分类ViewModel(左侧边栏)-搜索
    /// </summary>
    public partial class ClassifyContentViewModel
    {
        /// <summary>
        /// 异步搜索
        /// </summary>
        private readonly TaskStack _toDoMain = new TaskStack();

        /// <summary>
        /// 搜索内容
        /// </summary>
        public string SearchStr
        {
            get => _searchStr;
            set => ChangeSearchStr(value, true);
        }
        private string _searchStr;

        /// <summary>
        /// 开始搜索
        /// </summary>
        /// <param name="str"></param>
        public async Task StartSearch(string str)
        {
            // An empty query ends with every flag false. This block clears them up front, and each
            // branch below also yields false through its IsNullOrEmpty test.
            if (string.IsNullOrEmpty(str))// 空字符
            {
                IsSearchEmptyResultOftenUse = false;
                IsSearchEmptyResultMyAdd = false;
                IsSearchEmptyResultMyCollect = false;
                IsSearchEmptyResultMyDown = false;
            }

            if (IsCheckedOftenUse)
            {
                // The recent section is not searched here, so while it is checked any non-empty
                // query, such as "abc", reports an empty result.
                IsSearchEmptyResultOftenUse = !string.IsNullOrEmpty(str);
            }
            else
            {
                IsSearchEmptyResultOftenUse = false;
            }

            if (IsCheckedMyAdd)
            {
                // Data must be loaded before SearchClassify runs. The flag is true only when
                // SearchClassify returns false and the query is non-empty.
                await MyAddClassifyViewModel.CheckUpLoadViewDataAsync();
                IsSearchEmptyResultMyAdd = !MyAddClassifyViewModel.SearchClassify(str) && !string.IsNullOrEmpty(str);
            }
            else
            {
                IsSearchEmptyResultMyAdd = false;
            }

            if (IsCheckedMyCollect)
            {
                await MyCollectClassifyViewModel.CheckUpLoadViewDataAsync();
                IsSearchEmptyResultMyCollect = !MyCollectClassifyViewModel.SearchClassify(str) && !string.IsNullOrEmpty(str);
            }
            else
            {
                IsSearchEmptyResultMyCollect = false;
            }

            if (IsCheckedMyDownload)
            {
                await MyDownClassifyViewModel.CheckUpLoadViewDataAsync();
                IsSearchEmptyResultMyDown = !MyDownClassifyViewModel.SearchClassify(str) && !string.IsNullOrEmpty(str);
            }
            else
            {
                IsSearchEmptyResultMyDown = false;
            }
        }


        /// <summary>
        /// 搜索框获取焦点行为
        /// </summary>
        public void SearchTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify3);
        }

        /// <summary>
        /// 修改搜索内容
        /// </summary>
        private void ChangeSearchStr(string str, bool isSearch)
        {
            // The test reads _searchStr before Set overwrites it. Only a change from non-empty to
            // empty text through the search path records Classify4.
            if (!string.IsNullOrEmpty(_searchStr) && string.IsNullOrEmpty(str) && isSearch)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Classify4);
            }
            Set(ref _searchStr, str, nameof(SearchStr));
            if (isSearch)
            {
                // The lambda captures the str argument, so the queued search uses this value even
                // if _searchStr changes before it runs.
                _toDoMain.Schedule(() => StartSearch(str));
            }
        }
    }
}
