/*
 * Sidebar view model with four sections: recent, my add, my collect and my download. The
 * IsChecked* setters keep a single section selected. Setting one to true clears the other three,
 * expands or collapses the tree sections, resets the image filter and resets that section's
 * default node. The Set* methods write a flag with none of these side effects, and ChangeListType
 * and KeepClick* use them. LoadData creates the three tree view models, which share the
 * SaveResTotal callback, and then loads the section totals from local config or the API.
 * RefreshData reloads the checked section and reselects its previous node.
 */
using PelneZa;
using PelneZa.Enums;
using PelneZa.Extensions;
using PelneZa.Models;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace LocalManagement.ViewModels.V2.Root
{
    /// <summary>
    /// 分类ViewModel(左侧边栏)
    /// </summary>
    public partial class ClassifyContentViewModel : ScreenEx
    {
        /// <summary>
        /// Passed to each child view model and used to build the cache key for stored totals.
        /// </summary>
        private readonly DataType DataType;//数据类型

        /// <summary>
        /// 根内容
        /// </summary>
        public DataTypeContent Root { get; }

        /// <summary>
        /// The three section view models are created only in LoadData. Members that dereference
        /// them need LoadData to have run first.
        /// </summary>
        public ClassifyContentViewModel(DataType dataType, DataTypeContent root)
        {
            DataType = dataType;
            Root = root;
        }

        /// <summary>
        /// 数据加载是否结束
        /// </summary>
        public bool IsLoadDataEnd
        {
            get => _isLoadDataEnd;
            set => _isLoadDataEnd = value;
        }
        /// <summary>
        /// A plain field with no change notification, unlike the other properties. LoadData sets it
        /// to true just before totals start loading.
        /// </summary>
        private bool _isLoadDataEnd = false;

        /// <summary>
        /// 常用文本
        /// </summary>
        public string OftenUseText
        {
            get => _oftenUseText;
            set => Set(ref _oftenUseText, value);
        }
        private string _oftenUseText = string.Empty;

        /// <summary>
        /// 我添加的文本
        /// </summary>
        public string MyAddText
        {
            get => _myAddText;
            set => Set(ref _myAddText, value);
        }
        private string _myAddText = string.Empty;

        /// <summary>
        /// 我收藏的文本
        /// </summary>
        public string MyCollectText
        {
            get => _myFavoritesText;
            set => Set(ref _myFavoritesText, value);
        }
        private string _myFavoritesText = string.Empty;

        /// <summary>
        /// 我下载的文本
        /// </summary>
        public string MyDownText
        {
            get => _myDownText;
            set => Set(ref _myDownText, value);
        }
        private string _myDownText = string.Empty;

        /// <summary>
        /// 近期资源总数
        /// </summary>
        public int OftenUseResTotal { get => _myOftenUseResTotal; set => Set(ref _myOftenUseResTotal, value); }
        /// <summary>
        /// Stays at -1 until LoadResTotal assigns a value. A SaveResTotal call before that would
        /// persist -1 in the recent slot.
        /// </summary>
        private int _myOftenUseResTotal = -1;

        /// <summary>
        /// 我添加的侧边栏
        /// </summary>
        public MyAddClassifyViewModel MyAddClassifyViewModel { get => _myAddClassifyViewModel; set => Set(ref _myAddClassifyViewModel, value); }
        private MyAddClassifyViewModel _myAddClassifyViewModel = null;

        /// <summary>
        /// 我下载的侧边栏
        /// </summary>
        public MyDownClassifyViewModel MyDownClassifyViewModel { get => _myDownClassifyViewModel; set => Set(ref _myDownClassifyViewModel, value); }
        private MyDownClassifyViewModel _myDownClassifyViewModel = null;

        /// <summary>
        /// 我收藏了的侧边栏
        /// </summary>
        public MyCollectClassifyViewModel MyCollectClassifyViewModel { get => _myCollectClassifyViewModel; set => Set(ref _myCollectClassifyViewModel, value); }
        private MyCollectClassifyViewModel _myCollectClassifyViewModel = null;

        /// <summary>
        /// 常用选中
        /// </summary>
        public bool IsCheckedOftenUse
        {
            get => _isCheckedOftenUse;
            set
            {
                // The cascade runs only when Set returns true and the new value is true. Setting
                // the flag to false changes nothing else. The other flags are set to false, so
                // their own cascades do not fire. All three trees collapse because recent has no
                // tree, and the image list is reloaded before the filter is reset and pointed at
                // this view model.
                if (SetIsCheckedOftenUse(value) && IsCheckedOftenUse)
                {
                    IsCheckedMyAdd = false;
                    IsCheckedMyCollect = false;
                    IsCheckedMyDownload = false;
                    IsExpandMyAdd = false;
                    IsExpandMyCollect = false;
                    IsExpandMyDownload = false;
                    //上面的用于取消全选状态
                    ((ImageListContentViewModel)Root.ImageListContent).ImageViewModel.LoadViewData(true, null, null);
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.ResetSearchItem();//重置图片类搜索信息
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.SetFilterContent(this);
                }
            }
        }
        /// <summary>
        /// Writes the flag and raises notification without the cascade in the property setter.
        /// </summary>
        public bool SetIsCheckedOftenUse(bool value) => Set(ref _isCheckedOftenUse, value, nameof(IsCheckedOftenUse));
        private bool _isCheckedOftenUse = false;

        /// <summary>
        /// 我添加选中
        /// </summary>
        public bool IsCheckedMyAdd
        {
            get => _isCheckedMyAdd;
            set
            {
                // Same pattern as recent, except that this section is expanded and its tree
                // returns to its default node. The image list is not reloaded here.
                if (SetIsCheckedMyAdd(value) && IsCheckedMyAdd)
                {
                    IsCheckedOftenUse = false;
                    IsCheckedMyCollect = false;
                    IsCheckedMyDownload = false;
                    //上面的用于取消全选状态
                    IsExpandMyAdd = true;
                    IsExpandMyCollect = false;
                    IsExpandMyDownload = false;
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.ResetSearchItem();//重置图片类搜索信息
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.SetFilterContent(this);
                    MyAddClassifyViewModel.ResetDefaultSelectNode();
                }
            }
        }
        public bool SetIsCheckedMyAdd(bool value) => Set(ref _isCheckedMyAdd, value, nameof(IsCheckedMyAdd));
        private bool _isCheckedMyAdd = false;

        /// <summary>
        /// 我添加扩展状态
        /// </summary>
        public bool IsExpandMyAdd
        {
            get => _isExpandMyAdd;
            set
            {
                // Expanding one section collapses the other two, while collapsing touches nothing.
                // Through these setters at most one section is expanded, and all three may be
                // collapsed.
                if (SetIsExpandMyAdd(value) && IsExpandMyAdd)
                {
                    IsExpandMyCollect = false;
                    IsExpandMyDownload = false;
                }
            }
        }
        public bool SetIsExpandMyAdd(bool value) => Set(ref _isExpandMyAdd, value, nameof(IsExpandMyAdd));
        private bool _isExpandMyAdd = false;

        /// <summary>
        /// 我收藏选中
        /// </summary>
        public bool IsCheckedMyCollect
        {
            get => _isCheckedMyCollect;
            set
            {
                // Mirrors the my add setter for the collect section, expanding it and resetting
                // its default node.
                if (SetIsCheckedMyCollect(value) && IsCheckedMyCollect)
                {
                    IsCheckedOftenUse = false;
                    IsCheckedMyAdd = false;
                    IsCheckedMyDownload = false;
                    //上面的用于取消全选状态
                    IsExpandMyAdd = false;
                    IsExpandMyCollect = true;
                    IsExpandMyDownload = false;
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.ResetSearchItem();//重置图片类搜索信息
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.SetFilterContent(this);
                    MyCollectClassifyViewModel.ResetDefaultSelectNode();
                }
            }
        }
        public bool SetIsCheckedMyCollect(bool value) => Set(ref _isCheckedMyCollect, value, nameof(IsCheckedMyCollect));
        private bool _isCheckedMyCollect = false;

        /// <summary>
        /// 我收藏扩展状态
        /// </summary>
        public bool IsExpandMyCollect
        {
            get => _isExpandMyFavorites;
            set
            {
                if (SetIsExpandMyCollect(value) && IsExpandMyCollect)
                {
                    IsExpandMyAdd = false;
                    IsExpandMyDownload = false;
                }
            }
        }
        public bool SetIsExpandMyCollect(bool value) => Set(ref _isExpandMyFavorites, value, nameof(IsExpandMyCollect));
        private bool _isExpandMyFavorites = false;

        /// <summary>
        /// 我下载选中
        /// </summary>
        public bool IsCheckedMyDownload
        {
            get => _isCheckedMyDownload;
            set
            {
                // Mirrors the my add setter for the download section.
                if (SetIsCheckedMyDownload(value) && IsCheckedMyDownload)
                {
                    IsCheckedOftenUse = false;
                    IsCheckedMyAdd = false;
                    IsCheckedMyCollect = false;
                    //上面的用于取消全选状态
                    IsExpandMyAdd = false;
                    IsExpandMyCollect = false;
                    IsExpandMyDownload = true;
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.ResetSearchItem();//重置图片类搜索信息
                    ((ImageListContentViewModel)Root.ImageListContent).ImageFilterViewModel.SetFilterContent(this);
                    MyDownClassifyViewModel.ResetDefaultSelectNode();
                }
            }
        }
        public bool SetIsCheckedMyDownload(bool value) => Set(ref _isCheckedMyDownload, value, nameof(IsCheckedMyDownload));
        private bool _isCheckedMyDownload = false;

        /// <summary>
        /// 我下载扩展状态
        /// </summary>
        public bool IsExpandMyDownload
        {
            get => _isExpandMyDownload;
            set
            {
                // Same mutual exclusion as IsExpandMyAdd, applied to the download section.
                if (SetIsExpandMyDownload(value) && IsExpandMyDownload)
                {
                    IsExpandMyAdd = false;
                    IsExpandMyCollect = false;
                }
            }
        }
        public bool SetIsExpandMyDownload(bool value) => Set(ref _isExpandMyDownload, value, nameof(IsExpandMyDownload));
        private bool _isExpandMyDownload = false;

        /// <summary>
        /// 常用搜索为空
        /// </summary>
        public bool IsSearchEmptyResultOftenUse
        {
            get => _isSearchEmptyResultOftenUse;
            set => Set(ref _isSearchEmptyResultOftenUse, value);
        }
        private bool _isSearchEmptyResultOftenUse = false;

        /// <summary>
        /// 我添加搜索为空
        /// </summary>
        public bool IsSearchEmptyResultMyAdd
        {
            get => _isSearchEmptyResultMyAdd;
            set => Set(ref _isSearchEmptyResultMyAdd, value);
        }
        private bool _isSearchEmptyResultMyAdd = false;

        /// <summary>
        /// 我下载搜索为空
        /// </summary>
        public bool IsSearchEmptyResultMyDown
        {
            get => _isSearchEmptyResultMyDown;
            set => Set(ref _isSearchEmptyResultMyDown, value);
        }
        private bool _isSearchEmptyResultMyDown = false;

        /// <summary>
        /// 我收藏了搜索为空
        /// </summary>
        public bool IsSearchEmptyResultMyCollect
        {
            get => _isSearchEmptyResultMyFavorites;
            set => Set(ref _isSearchEmptyResultMyFavorites, value);
        }
        private bool _isSearchEmptyResultMyFavorites = false;

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            // The label text is chosen from the theme at load time only. Text from GetListTypeText
            // carries this suffix.
            OftenUseText = GlobalCache.ApplicationIsDarkTheme ? "近期(夜间)" : "近期";
            MyAddText = GlobalCache.ApplicationIsDarkTheme ? "我添加(夜间)" : "我添加";
            MyCollectText = GlobalCache.ApplicationIsDarkTheme ? "我收藏(夜间)" : "我收藏";
            MyDownText = GlobalCache.ApplicationIsDarkTheme ? "我下载(夜间)" : "我下载";

            // Each child gets SaveResTotal as RefreshResTotal, so a total change inside a section
            // can persist the four-number list.
            MyAddClassifyViewModel = new MyAddClassifyViewModel(DataType, false)
            {
                RefreshResTotal = SaveResTotal
            };

            MyCollectClassifyViewModel = new MyCollectClassifyViewModel(DataType)
            {
                RefreshResTotal = SaveResTotal
            };

            MyDownClassifyViewModel = new MyDownClassifyViewModel(DataType)
            {
                RefreshResTotal = SaveResTotal
            };

            // LoadResTotal is async void and is not awaited, so the totals may arrive after
            // LoadData has returned.
            IsLoadDataEnd = true;
            LoadResTotal();

            SearchResInfo info = Root.FirstPageSearchInfo;//第一页信息
            // LoadData checks a section only when the first page is an image list. It picks my
            // collect, which runs that setter's cascade. Otherwise no section starts checked.
            if (info != null && info.LocalPageType == LocalPageType.ImageList)
            {
                IsCheckedMyCollect = true;
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <returns>选中项的资源总数</returns>
        public async Task<int> RefreshData()
        {
            // Returns 0 when nothing is checked. The branches run in order, so if several flags
            // are true the last matching branch decides the value.
            int ret = 0;
            if (IsCheckedOftenUse)
            {
                ret = OftenUseResTotal;
            }

            if (IsCheckedMyAdd)
            {
                // The selection is captured before the reload so it can be found again in the
                // reloaded tree. The result is the section total, replaced by the node's count
                // when the node is found. For example, a ResTotal of 120 with a reselected node of
                // Count 15 returns 15.
                TreeNode selectNode = MyAddClassifyViewModel.GetSelectNode();
                await MyAddClassifyViewModel.LoadViewDataAsync();
                ret = MyAddClassifyViewModel.ResTotal;
                if (selectNode != null)
                {
                    // My add looks up the node by the node object. Collect and download look it up
                    // by GetId.
                    TreeNode node = await MyAddClassifyViewModel.GetTreeNodeByNode(selectNode);
                    if (node != null)
                    {
                        node.SetNodeIsSelect(true, false);
                        ret = node.Count;
                    }
                }
            }

            if (IsCheckedMyCollect)
            {
                // The collect tree's selection is cast to FavoritesNode so its id can be looked up
                // after the reload.
                FavoritesNode selectNode = (FavoritesNode)MyCollectClassifyViewModel.GetSelectNode();
                await MyCollectClassifyViewModel.LoadViewDataAsync();
                ret = MyCollectClassifyViewModel.ResTotal;
                if (selectNode != null)
                {
                    FavoritesNode node = await MyCollectClassifyViewModel.GetNodeById(selectNode.GetId());
                    if (node != null)
                    {
                        node.SetNodeIsSelect(true, false);
                        ret = node.Count;
                    }
                }
            }

            if (IsCheckedMyDownload)
            {
                TreeNode selectNode = MyDownClassifyViewModel.GetSelectNode();
                await MyDownClassifyViewModel.LoadViewDataAsync();
                ret = MyDownClassifyViewModel.ResTotal;
                if (selectNode != null)
                {
                    TreeNode node = await MyDownClassifyViewModel.GetTreeNodeById(selectNode.GetId());
                    if (node != null)
                    {
                        node.SetNodeIsSelect(true, false);
                        ret = node.Count;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 加载资源总数
        /// </summary>
        private async void LoadResTotal()
        {
            // The cached value is a comma-separated list in the order recent, add, collect,
            // download.
            string key = GlobalCache.GetCacheKey(DataType, "SidebarResTotal", true);
            XElement xml = await GlobalCache.LocalPluginConfig.GetElementAsync(key);
            // A null FirstNode means the element has no content, so the cache is treated as
            // missing.
            if (xml != null && xml.FirstNode != null)//不等于空
            {
                List<int> totals = new List<int>();
                string[] values = xml.Value.Split(new[] { ',' }, StringSplitOptions.None);
                for (int index = 0; index < values.Length; index++)
                {
                    // Pieces that do not parse are skipped rather than stored as zero. For
                    // example, "3,10,,7" yields three numbers and falls through to the API.
                    if (int.TryParse(values[index], out int total))
                    {
                        totals.Add(total);
                    }
                }

                // Exactly four parsed numbers are required, in the same order that SaveResTotal
                // writes them.
                if (totals.Count == 4)
                {
                    OftenUseResTotal = totals[0];
                    MyAddClassifyViewModel.ResTotal = totals[1];
                    MyCollectClassifyViewModel.ResTotal = totals[2];
                    MyDownClassifyViewModel.ResTotal = totals[3];
                    return;
                }
            }

            // API fallback. On success the totals are stored and persisted so the next load can
            // use the cache. On failure only the message is written to debug output, and the
            // totals keep their previous values.
            var getValueTask = MyAddApi.GetMyAddApi().GetResTotalAsync(DataType);
            var value = await getValueTask;
            if (value.IsOk)//如果是正常结果
            {
                var info = value.data;
                OftenUseResTotal = info.common_use_num;//预设置
                MyAddClassifyViewModel.ResTotal = info.local_num;//预设置
                MyCollectClassifyViewModel.ResTotal = info.favorite_num;//预设置
                MyDownClassifyViewModel.ResTotal = info.down_num;//预设置

                SaveResTotal();
            }
            else
            {
                Debug.WriteLine(value.msg);
            }
        }

        /// <summary>
        /// 保存资源总数
        /// </summary>
        public void SaveResTotal()
        {
            // The order is fixed to match the parse in LoadResTotal. For example, totals 5, 120,
            // 30 and 8 become "5,120,30,8".
            string values = string.Join(",", new List<int> { OftenUseResTotal, MyAddClassifyViewModel.ResTotal, MyCollectClassifyViewModel.ResTotal, MyDownClassifyViewModel.ResTotal });
            XElement x = new XElement(GlobalCache.GetCacheKey(DataType, "SidebarResTotal", true), values);
            GlobalCache.LocalPluginConfig.SetElementValue(x);//保存资源总数
        }

        /// <summary>
        /// The first checked flag in the order recent, add, collect, download wins. The method
        /// falls back to MyOftenUse when none is checked.
        /// </summary>
        public LocalManagement.Enums.ListType GetListType()
        {
            if (IsCheckedOftenUse)
            {
                return LocalManagement.Enums.ListType.MyOftenUse;
            }
            if (IsCheckedMyAdd)
            {
                return LocalManagement.Enums.ListType.MyAdd;
            }
            if (IsCheckedMyCollect)
            {
                return LocalManagement.Enums.ListType.MyCollect;
            }
            if (IsCheckedMyDownload)
            {
                return LocalManagement.Enums.ListType.MyDown;
            }

            return LocalManagement.Enums.ListType.MyOftenUse;
        }

        /// <summary>
        /// Uses the same order and fallback as GetListType, paired with the section's display text.
        /// </summary>
        public System.Tuple<LocalManagement.Enums.ListType, string> GetListTypeText()
        {
            if (IsCheckedOftenUse)
            {
                return new System.Tuple<LocalManagement.Enums.ListType, string>(LocalManagement.Enums.ListType.MyOftenUse, OftenUseText);
            }
            if (IsCheckedMyAdd)
            {
                return new System.Tuple<LocalManagement.Enums.ListType, string>(LocalManagement.Enums.ListType.MyAdd, MyAddText);
            }
            if (IsCheckedMyCollect)
            {
                return new System.Tuple<LocalManagement.Enums.ListType, string>(LocalManagement.Enums.ListType.MyCollect, MyCollectText);
            }
            if (IsCheckedMyDownload)
            {
                return new System.Tuple<LocalManagement.Enums.ListType, string>(LocalManagement.Enums.ListType.MyDown, MyDownText);
            }
            return new System.Tuple<LocalManagement.Enums.ListType, string>(LocalManagement.Enums.ListType.MyOftenUse, OftenUseText);
        }

        /// <summary>
        /// 改变列表类型
        /// </summary>
        public void ChangeListType(LocalManagement.Enums.ListType listType)
        {
            // Uses the Set* methods, so no cascade runs: the filter is not reset and the image
            // list is not reloaded. Exactly one checked flag ends true, and only the chosen tree
            // section is expanded. MyOftenUse leaves all three collapsed.
            if (listType == LocalManagement.Enums.ListType.MyOftenUse)
            {
                SetIsCheckedOftenUse(true);
            }
            else
            {
                SetIsCheckedOftenUse(false);
            }

            if (listType == LocalManagement.Enums.ListType.MyAdd)
            {
                SetIsCheckedMyAdd(true);
            }
            else
            {
                SetIsCheckedMyAdd(false);
            }
            SetIsExpandMyAdd(listType == LocalManagement.Enums.ListType.MyAdd);

            if (listType == LocalManagement.Enums.ListType.MyCollect)
            {
                SetIsCheckedMyCollect(true);
            }
            else
            {
                SetIsCheckedMyCollect(false);
            }
            SetIsExpandMyCollect(listType == LocalManagement.Enums.ListType.MyCollect);

            if (listType == LocalManagement.Enums.ListType.MyDown)
            {
                SetIsCheckedMyDownload(true);
            }
            else
            {
                SetIsCheckedMyDownload(false);
            }
            SetIsExpandMyDownload(listType == LocalManagement.Enums.ListType.MyDown);

            // Selection in my add and my download is moved back to each tree's default node. The
            // collect tree's selection is left as it is.
            var myAddSelected = MyAddClassifyViewModel.GetSelectNode();
            if (myAddSelected != null) { myAddSelected.SetNodeIsSelect(false, false); }
            var myAddDefault = MyAddClassifyViewModel.GetDefaultSelectNode();
            if (myAddDefault != null) { myAddDefault.SetNodeIsSelect(true, false); }
            var myDownSelected = MyDownClassifyViewModel.GetSelectNode();
            if (myDownSelected != null) { myDownSelected.SetNodeIsSelect(false, false); }
            var myDownDefault = MyDownClassifyViewModel.GetDefaultSelectNode();
            if (myDownDefault != null) { myDownDefault.SetNodeIsSelect(true, false); }
        }

        public void KeepClickOftenUse()
        {
            // Reasserts the checked state without the setter cascade. Other section flags are left
            // as they are.
            SetIsCheckedOftenUse(true);//自己点击不更新
        }

        public void KeepClickMyAdd()
        {
            SetIsCheckedMyAdd(true);//自己点击不更新
        }

        public void KeepClickMyCollect()
        {
            SetIsCheckedMyCollect(true);//自己点击不更新
        }

        public void KeepClickMyDownload()
        {
            SetIsCheckedMyDownload(true);//自己点击不更新
        }
    }
}
