/*
 * A view model for the paged inspiration image list. It loads pages from the inspiration API one
 * request at a time through a serial task stack. On each first page it rebuilds a dictionary of
 * locally cached files, keyed by file name without extension, and uses it to mark which loaded
 * items have a source file on disk. Filter, classify, keyword and image searches each clear the
 * list and start again from a fresh parameter object, while next-page requests mutate that same
 * object. Dropped files or links are added as new inspirations, and after loads it checks once for
 * older local data to offer a sync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Inspiration;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent.Filter;
using LocalManagement.ViewModels.V2.Inspiration.RightMenu;
using LocalManagement.Views.MyAdd.Inspiration.Windows;
using LocalManagement.Views.V2.Inspiration.InsImageListContent;

using static LocalManagement.Utils.FileDropUtil;

namespace LocalManagement.ViewModels.V2.Inspiration.InsImageListContent
{
    /// <summary>
    /// InsImage视图
    /// </summary>
    public class InsImageViewModel : ScreenEx
    {
        /// <summary>
        /// 父级
        /// </summary>
        private readonly InsImageListContentViewModel Parent;

        /// <summary>
        /// 总视图
        /// </summary>
        private InsImageView View;

        /// <summary>
        /// 列表过滤参数 由加载数据的时候设置值
        /// </summary>
        public volatile InspirationListParamInfo ListFilterInfo;

        /// <summary>
        /// Used as the prefix or message for every log entry written from this class.
        /// </summary>
        private const string ClassTag = nameof(InsImageViewModel);

        /// <summary>
        /// 解析拖入的 html 文档，取其中图片的链接（同 ListBaseViewModel.DropFiles 的 src 规则，最后一个 src 为准）；没有时为 null
        /// </summary>
        private static Task<string> GetUrlFromHtmlDoc(string html)
        {
            // Stays null when the html is null or empty or has no src attribute; callers treat
            // that as nothing to add.
            string url = null;
            if (!string.IsNullOrEmpty(html))
            {
                // The lazy group stops at the first closing quote. The character class also
                // accepts a pipe as a delimiter, so src=|x| would match too.
                foreach (System.Text.RegularExpressions.Match item in System.Text.RegularExpressions.Regex.Matches(html, "src=[\'|\"](.+?)[\'|\"]"))
                {
                    // Each match overwrites the last, so the final src wins; for <img
                    // src="a.png"><img src='b.png'> the result is b.png.
                    url = item.Groups[1].Value;
                }
            }
            // No asynchronous work happens here; the result is wrapped in an already finished
            // task.
            return Task.FromResult(url);
        }

        /// <summary>
        /// 序列任务栈
        /// </summary>
        private readonly TaskStack TaskStack;

        /// <summary>
        /// 灵感列表的搜索类型
        /// </summary>
        public ListSearchType ListSearchType { get; set; }

        /// <summary>
        /// 完整灵感数据缓存
        /// </summary>
        public Dictionary<string, string> InsDataCacheDic;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="vm"></param>
        public InsImageViewModel(InsImageListContentViewModel vm)
        {
            // Every page request goes through this stack, so it must exist before the first load
            // is scheduled.
            TaskStack = new TaskStack();
            // Read once at construction; a later change to GlobalCache.IsDebug does not reach this
            // instance unless the property is set again.
            IsDebug = GlobalCache.IsDebug;
            Parent = vm;
            // Empty until the first page load rebuilds it in ParseCacheData; later pages only read
            // it.
            InsDataCacheDic = new Dictionary<string, string>();
            NoDataTipViewModel = new NoInsDataTipViewModel();
            // Created up front because LoadViewData, RefreshFilter and the page loader call Clear
            // on it without a null check.
            Items = new ObservableCollection<InspirationInfo>();
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        public InsRightMenuViewModel RightMenuViewModel
        {
            get => _rightMenuViewModel;
            set => Set(ref _rightMenuViewModel, value);
        }
        private InsRightMenuViewModel _rightMenuViewModel;

        /// <summary>
        /// 灵感数据集合
        /// </summary>
        public ObservableCollection<InspirationInfo> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }

        private ObservableCollection<InspirationInfo> _items;

        /// <summary>
        /// 是否是Debug模式，Debug模式下默认启用Debug功能
        /// </summary>
        public bool IsDebug
        {
            get => _isDebug;
            set => Set(ref _isDebug, value);
        }
        private bool _isDebug;

        /// <summary>
        /// 没有数据时提示视图模型
        /// </summary>
        public NoInsDataTipViewModel NoDataTipViewModel
        {
            get => _noDataTipViewModel;
            set => Set(ref _noDataTipViewModel, value);
        }
        private NoInsDataTipViewModel _noDataTipViewModel;

        /// <summary>
        /// 图片区域的高度
        /// </summary>
        public int ImageAreaHeight
        {
            get => _imageAreaHeight;
            set => Set(ref _imageAreaHeight, value);
        }
        private int _imageAreaHeight;

        /// <summary>
        /// 文本区域的高度
        /// </summary>
        public int TextAreaHeight
        {
            get => _textAreaHeight;
            set => Set(ref _textAreaHeight, value);
        }
        private int _textAreaHeight;

        /// <summary>
        /// 是否已经检查过旧数据
        /// </summary>
        private bool _isCheckedOldData;

        /// <summary>
        /// 视图加载触发，这里是第一次加载时的操作
        /// </summary>
        /// <param name="isFirstLoadView"></param>
        /// <param name="view"></param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            // Later loads of the same view return right after the base call, so handlers and the
            // right menu are wired only once.
            base.OnViewLoadedEx(isFirstLoadView, view);
            if (!isFirstLoadView)
            {
                return;
            }

            View = (InsImageView)view;
            View.KeyDown += new KeyEventHandler(new NewShortcutKeyUtil().ImageList_KeyDown);
            // The right menu exists only from here on; methods that use it with ?. tolerate its
            // absence before the view loads.
            RightMenuViewModel = new InsRightMenuViewModel(this);
            var rootVm = (PelneZa.Models.SearchResInfo)Parent.Root.FirstPageSearchInfo;
            // The first load passes false so the filter panel keeps its values, and seeds keyword
            // and image from the root's first-page search info when present.
            LoadViewData(false, rootVm?.keyword ?? null, rootVm?.ImgUrl ?? null);
        }

        /// <summary>
        /// 清理图片缓存目录
        /// </summary>
        private static void ClearImageCache()
        {
            // Empties the image cache directory; it runs at the start of every cache rebuild.
            CoreUtil.ClearDir(GlobalCache.GetCacheImageDir(false, true));
        }

        /// <summary>
        /// 解析本地缓存数据，构建字典缓存
        /// </summary>
        /// <returns></returns>
        private void ParseCacheData()
        {
            // Runs on a worker thread through Task.Run on each first page. Any exception is logged
            // and swallowed.
            try
            {
                CoreUtil.TryRun(ClearImageCache, true);
                // The shared dictionary is cleared first and filled only at the end from a local
                // one. An exception during the scan therefore leaves it empty rather than partly
                // filled.
                InsDataCacheDic.Clear();
                var dic = new Dictionary<string, string>();
                // In NAS mode only the ParsedRes folder under the NAS root is read, and only while
                // connected; otherwise the same relative folder is searched on every drive.
                if (GlobalCache.IsNasMode)
                {
                    if (GlobalCache.IsNasConnected)
                    {
                        string cacheDir = GlobalCache.NasRootPath + "/ParsedRes";
                        if (Directory.Exists(cacheDir))
                        {
                            var files = Directory.GetFiles(cacheDir, "*", SearchOption.TopDirectoryOnly);
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileNameWithoutExtension(file);
                                if (string.IsNullOrEmpty(fileName))
                                {
                                    continue;
                                }

                                // Keys are file names without extension, so 123.jpg and 123.png
                                // share key 123 and the later file replaces the earlier.
                                dic[fileName] = file;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var drive in DriveInfo.GetDrives())
                    {
                        // The configured folder name is appended to each drive root, for example
                        // C:\ plus the folder; drives without that folder are skipped.
                        string dir = drive.Name + GlobalCache.Config.InspirationFolder;
                        if (!Directory.Exists(dir))
                        {
                            continue;
                        }

                        var files = Directory.GetFiles(dir, "*", SearchOption.TopDirectoryOnly);
                        foreach (var file in files)
                        {
                            string fileName = Path.GetFileNameWithoutExtension(file);
                            if (string.IsNullOrEmpty(fileName))
                            {
                                continue;
                            }

                            // Across drives the same rule applies: a file with the same name on a
                            // drive enumerated later overwrites the earlier path.
                            dic[fileName] = file;
                        }
                    }
                }

                // 添加到全局缓存中
                CoreUtil.AddRange(InsDataCacheDic, dic);
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, ClassTag + "解析缓存数据失败.");
            }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="list"></param>
        private void UpdateInspirationData(List<InspirationInfo> list)
        {
            // Runs on a worker thread after the items are already in Items. It only sets flags and
            // paths on those objects.
            foreach (var insInfo in list)
            {
                try
                {
                    // The numeric id is turned into a string to match the cache keys. Id 123
                    // matches a cached file named 123 with any extension.
                    string key = $"{insInfo.ApiInfo.inspiration_id}";
                    if (InsDataCacheDic.ContainsKey(key))
                    {
                        insInfo.IsHaveSourceFile = true;
                        insInfo.ResPath = InsDataCacheDic[key];
                    }

                    // IsInit is set whether or not a local file was found; only an exception for
                    // that item leaves it unset.
                    insInfo.IsInit = true;
                }
                catch (Exception e)
                {
                    // Each item has its own try block, so one bad entry does not stop the rest of
                    // the page from being marked.
                    LogUtil.Logger.Error(e, ClassTag);
                }
            }
        }

        /// <summary>
        /// 重置过滤条件
        /// </summary>
        /// <param name="isSearchKeyword">是否是关键字搜索</param>
        private void RefreshFilter(bool isSearchKeyword)
        {
            // Reached only through this method's callers, which then build their own parameter
            // object; the filter panel is reset so its state matches that new query.
            Items.Clear();
            var fst = (InsImageFilterViewModel)Parent.Root.InsImageListContent.InsImageFilterViewModel;
            if (!isSearchKeyword)
            {
                // The keyword is kept during a keyword search so the search box still shows the
                // term being searched.
                fst.ResetValueKeyword();
            }

            fst.ResetValue();
        }

        /// <summary>
        /// 重置数据
        /// </summary>
        /// <param name="isResetFilterValue">是否重置筛选条件值</param>
        /// <param name="keyword"></param>
        /// <param name="searchImage"></param>
        /// <param name="classId"></param>
        public void LoadViewData(bool isResetFilterValue = true, string keyword = null, string searchImage = null,
            int? classId = null)
        {
            // RefreshFilter is told whether a keyword is present; a non-empty keyword keeps the
            // keyword field in the filter panel.
            if (isResetFilterValue)
            {
                RefreshFilter(!string.IsNullOrEmpty(keyword));
            }

            Items.Clear();
            // Closes any open right menu without the caller waiting on it; it is null before the
            // view has loaded.
            RightMenuViewModel?.HideMenu(false);

            // A fresh object replaces ListFilterInfo when the load runs, which also resets paging
            // and the end-of-data flag.
            var listParam = new InspirationListParamInfo();
            if (!string.IsNullOrEmpty(keyword))
            {
                listParam.Keyword = keyword;
            }

            if (!string.IsNullOrEmpty(searchImage))
            {
                listParam.SearchImage = searchImage;
            }

            // Assigned even when null, so a call without a class id loads the unclassified list.
            listParam.ClassId = classId;

            // Not awaited: the load is queued and this method returns at once.
            GetInspirationResListAsync(listParam);
        }

        /// <summary>
        /// 翻页内容点击跳转到下一页
        /// </summary>
        public async Task GotoResListNextPage()
        {
            // Without a logged-in user, or once the end of data was reached, nothing is requested.
            if (GlobalCache.UserInfo == null)
            {
                return;
            }

            if (ListFilterInfo.IsDataEnd)
            {
                return;
            }

            var filterParams = ListFilterInfo;
            int mPageIndex = filterParams.PageIndex;
            // ListFilterInfo is the same object the previous load used, so the increment persists;
            // after page 2 this asks for page 3 with all other filters unchanged.
            filterParams.PageIndex = mPageIndex + 1;
            await GetInspirationResListAsync(ListFilterInfo);
        }

        /// <summary>
        /// 调用SearchApi 获取灵感列表
        /// </summary>
        /// <param name="listParam"></param>
        private async Task GetInspirationResListAsync(InspirationListParamInfo listParam)
        {
            // Schedule runs requests in order, so a quick filter change followed by next-page
            // cannot interleave two pages in Items.
            await TaskStack.Schedule(() => GetResListPageData(listParam));
            // Called after every load, but the method itself returns early once the old-data check
            // has run.
            CheckOldInspirationData();
        }

        /// <summary>
        /// 调用SearchApi 获取灵感列表，这是实际的获取代码，为序列化执行设计，确保多次调用统一时序先后执行
        /// </summary>
        /// <param name="listParam"></param>
        private async Task GetResListPageData(InspirationListParamInfo listParam)
        {
            // Captured before any await so the first-page branches below use the page that was
            // requested.
            bool isFirstPage = listParam.PageIndex == 1;
            int total = 0;
            try
            {
                // A keyword takes precedence over an image search when both are set; with neither
                // the list counts as not searching.
                ListSearchType = ListSearchType.NotSearch;
                if (!string.IsNullOrEmpty(listParam.Keyword))
                {
                    ListSearchType = ListSearchType.SearchKeyword;
                }
                else if (!string.IsNullOrEmpty(listParam.SearchImage))
                {
                    ListSearchType = ListSearchType.SearchImage;
                }

                NoDataTipViewModel.HideTip();
                // Stored before the user and end checks, so even an early return leaves this as
                // the parameter set that next-page will extend.
                ListFilterInfo = listParam;
                if (GlobalCache.UserInfo == null)
                {
                    return;
                }

                if (ListFilterInfo.IsDataEnd)
                {
                    return;
                }

                GlobalInfo.Tip.ShowProgressBar(true);
                if (IsDebug)
                {
                    ShowSnackMsg($"开始加载灵感列表，页码：{listParam.PageIndex}");
                }

                bool isShowResDetailInfo = Parent.IsShowResDetailInfo;
                // The request starts here and is awaited later, so scrolling and the cache rebuild
                // overlap with the network call.
                var resListTask = MyAddApi.GetInspirationApi().GetResListAsync(listParam);
                if (isFirstPage)
                {
                    View.ScrollViewer?.ScrollToTop();
                    // The local cache is rebuilt only on the first page, before results arrive, so
                    // UpdateInspirationData sees current files.
                    await Task.Run(ParseCacheData);
                }

                List<InspirationApiInfo> resList = null;
                var rt = await resListTask;
                // A failed response or one without data is treated as an empty page instead of an
                // error.
                if (rt.IsOk && rt.data != null)
                {
                    resList = rt.data.list;
                    total = rt.data.total;
                }

                if (resList == null)
                {
                    resList = new List<InspirationApiInfo>();
                }

                // An empty page after the first from a successful request marks the end of the
                // data, so later next page calls return early. An empty first page never sets this flag.
                if (rt.IsOk && !resList.Any() && listParam.PageIndex > 1)
                {
                    listParam.IsDataEnd = true;
                }

                if (isFirstPage)
                {
                    // Cleared again after the awaits so only this first page's results are shown,
                    // even if other code added items meanwhile.
                    Items.Clear();
                    // The text area below each image is 24 high when detail info is shown and
                    // collapses to 0 otherwise.
                    TextAreaHeight = isShowResDetailInfo ? 24 : 0;
                }

                List<InspirationInfo> modelList = new List<InspirationInfo>();
                foreach (var item in resList)
                {
                    var insInfo = new InspirationInfo(item);
                    insInfo.IsShowResDetailInfo = isShowResDetailInfo;
                    modelList.Add(insInfo);
                }

                if (modelList.Any())
                {
                    // Items are added first and shown at once; their local-file flags are filled
                    // in afterwards on a worker thread.
                    CoreUtil.AddRange(Items, modelList);
                    await Task.Run(() => UpdateInspirationData(modelList));
                }

                if (IsDebug)
                {
                    ShowSnackMsg($"灵感列表加载完成，页码：{listParam.PageIndex}");
                }

                // Compares text forms of the request and a default parameter object to tell
                // whether any filter, search or page change was applied.
                bool isDefaultParam = listParam.ToString() == new InspirationListParamInfo().ToString();
                // The second argument is true only for a successful, unfiltered first page; the
                // total is passed either way.
                Parent.RefreshTitle(total, rt.IsOk & isFirstPage & isDefaultParam);
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, ClassTag);
            }
            finally
            {
                // Runs on every path, including the early returns above, so the progress bar is
                // always hidden afterwards.
                GlobalInfo.Tip.ShowProgressBar(false);
                // The no-data tip hidden at the start reappears whenever the list ends up empty,
                // for example after a failed first page.
                if (!Items.Any())
                {
                    NoDataTipViewModel.ShowTip();
                }
            }
        }


        // -----------------------------灵感过滤列表-----------------------------

        /// <summary>
        /// 图片灵感列表过滤
        /// </summary>
        public void ResListFilter()
        {
            // Builds a whole new query from the filter panel's current state and reloads from the
            // first request.
            Items.Clear();
            var listParam = new InspirationListParamInfo();
            var insFilterViewModel = (InsImageFilterViewModel)Parent.InsImageFilterViewModel;

            // The keyword is carried over only while a keyword search is active; in any other mode
            // the keyword field is cleared.
            if (ListSearchType == ListSearchType.SearchKeyword)
            {
                insFilterViewModel.SetFilterParamsKeyword(listParam);
            }
            else
            {
                insFilterViewModel.ResetValueKeyword();
            }

            // The general filter values are copied first; the color, size, tag and sort pickers
            // are then applied on top, as they are not covered here.
            insFilterViewModel.SetFilterParams(listParam);

            // 绑定的大小颜色选择器 需要手动加入过滤条件
            insFilterViewModel.ColorViewModel?.SetFilterParams(listParam);
            var sizeViewModel = (SizeViewModel)insFilterViewModel.SizeViewModel;
            sizeViewModel?.SetFilterParams(listParam);
            insFilterViewModel.TagViewModel?.SetFilterParams(listParam);
            insFilterViewModel.SortViewModel?.SetFilterParams(listParam);

            var inspirationClassifyViewModel =
                    ((InsClassifyContentViewModel)Parent.Root.InsClassifyContent).InsClassifyViewModel;
            // The selected class from the classify panel is added last, so the query matches both
            // panels.
            inspirationClassifyViewModel.SetFilterParams(listParam);

            if (IsDebug)
            {
                // 打印当前的过滤参数
                foreach (var str in listParam.GetDictionary().Select(t => $"{t.Key}={t.Value}"))
                {
                    GlobalCache.ConsoleDebug(str);
                }
            }

            // Not awaited; the request is queued on the task stack.
            GetInspirationResListAsync(listParam);
        }


        /// <summary>
        /// 跳转到灵感分类列表
        /// </summary>
        /// <param name="classifyNode"></param>
        public void ShowInspirationClassifyResList(InspirationNode classifyNode)
        {
            // 记录用户行为日志
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify1);
            ((InsClassifyContentViewModel)Parent.Root.InsClassifyContent).InsClassifyViewModel
                .IsCheckAllInspiration = false;

            // The "all inspiration" flag is cleared before this check, so it stays cleared even
            // when the class may not be used and nothing loads.
            if (!PermissionUtil.IsCanUseClassify(true, DataType.Inspiration, Convert.ToInt32(classifyNode.Id), true))
            {
                return;
            }

            // False also clears the keyword, so a class list always starts without a search term.
            RefreshFilter(false);
            var listParam = new InspirationListParamInfo();
            // Only the class id is set; all other filters start from their defaults.
            listParam.ClassId = classifyNode.Id;
            GetInspirationResListAsync(listParam);
        }

        /// <summary>
        /// 打开右键菜单
        /// </summary>
        public void OpenRightMenu()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.List13);
            // RightMenuViewModel is created in OnViewLoadedEx, so the view must have loaded before
            // this is called.
            RightMenuViewModel.Show();
        }

        /// <summary>
        /// 控制广告是否显示
        /// 主要解决点击右菜单广告还会显示的问题
        /// </summary>
        /// <param name="value"></param>
        public void ShowAdvertisement(bool value)
        {
            // Passes the value to the parent, which owns the advertisement's visibility.
            Parent.IsShowAdvertisement = value;
        }

        #region 灵感图片相关事件

        /// <summary>
        /// 在灵感列表中获取被选中的项
        /// </summary>
        public List<InspirationInfo> GetSelectedItems()
        {
            // Returns a new list, so later changes to Items do not alter the result.
            return Items.Where(t => t.IsSelected).ToList();
        }


        /// <summary>
        /// 鼠标左键按下 双击打开灵感大图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="inspirationInfo"></param>
        public void OnMouseDownImage(object sender, MouseButtonEventArgs e, InspirationInfo inspirationInfo)
        {
            // 如果开了右菜单 则关闭右菜单
            RightMenuViewModel?.HideMenu(false);
            // A single click only closes the menu; a double click also opens the large picture.
            // Handled stops the click from reaching other handlers.
            if (e.ClickCount > 1)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.List11);
                e.Handled = true;
                InspirationBigPictureView.ShowWindow(this, inspirationInfo);
            }
        }

        /// <summary>
        /// 打开灵感来源链接
        /// </summary>
        /// <param name="inspiration"></param>
        /// <returns></returns>
        public void OpenInspirationLink(InspirationInfo inspiration)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.List12);
            // The item's source url is passed to the browser helper as stored, with no check here.
            GlobalCache.OpenBrowserUrl(inspiration.ApiInfo.from_url, OpenBrowserType.Open);
        }

        /// <summary>
        /// 拖动并松开鼠标 检测到有效拖动区域或文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void PathGrid_OnDrop(object sender, DragEventArgs e)
        {
            // 一些上传的本地资源
            var list = new List<string>();

            // 多个文件被拖动过来
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // When files are present they take priority and any html in the same drop is
                // ignored.
                list.AddRange(GetDropFiles(sender, e));
            }
            // 检测灵感被拖过来
            else
            {
                // 解析html文档并获取链接
                string res = await GetUrlFromHtmlDoc(e.Data.GetData(DataFormats.Html)?.ToString());
                // A drop without html or without any src attribute adds nothing.
                if (string.IsNullOrEmpty(res))
                {
                    return;
                }

                list.Add(res);
            }

            // ------------------------------
            // 上传文件
            // ------------------------------
            FastBatchAddPicture(list);
        }

        /// <summary>
        /// 快速添加图片
        /// </summary>
        public async void FastBatchAddPicture(List<string> pictureList)
        {
            // Returns before the progress bar is shown, so an empty list leaves the UI untouched.
            if (!pictureList.Any())
            {
                return;
            }

            try
            {
                GlobalInfo.Tip.ShowProgressBar(true);
                bool isSuccess = false;
                var errorSet = new HashSet<string>();

                // 将图片添加到当前选中的分类中
                int classId = 0;
                // New items go into the class selected in the classify panel; with no selection
                // classId stays 0 and class_id is not set.
                var node = (InspirationNode)((InsClassifyContentViewModel)Parent.Root.InsClassifyContent)
                    .InsClassifyViewModel.GetSelectNode();
                if (node != null)
                {
                    classId = Convert.ToInt32(node.Id);
                }

                // 当前选中的标签
                var checkedTags = Parent.InsImageFilterViewModel.TagViewModel.GetSelectedItems();
                // Selected tag names are joined with commas, so tags Red and Blue become
                // "Red,Blue"; with none selected tags stays unset.
                string tags = string.Join(",", checkedTags.Select(t => t.Name));

                // One object is reused for all files: name changes per file while tags and
                // class_id are the same each time.
                var insInfo = new InspirationAddInfo();
                foreach (string outFile in pictureList)
                {
                    string sourcePath = outFile;
                    insInfo.name = Path.GetFileNameWithoutExtension(sourcePath);
                    if (!string.IsNullOrEmpty(tags))
                    {
                        insInfo.tags = tags;
                    }

                    if (classId > 0)
                    {
                        insInfo.class_id = classId;
                    }

                    // Files are added one after another on a worker thread. Item1 reports success
                    // and Item2 the error text.
                    var ret = await Task.Run(() => AddInspirationViewModel.AddInspiration(insInfo, new string[] { sourcePath }));
                    if (ret.Item1)
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        // A set keeps each distinct error message once, so many files failing the
                        // same way give one line.
                        errorSet.Add(ret.Item2);
                    }
                }

                // One success is enough for the success message. With three files of which one
                // succeeds, errors for the other two are not shown.
                if (isSuccess)
                {
                    var panel = GlobalCache.GetDataTypeContentPanel(DataType.Inspiration);
                    // Refreshes the inspiration panel so the newly added items appear in the list.
                    panel?.Refresh(true, true);
                    ShowMessage("灵感添加成功");
                }
                else
                {
                    ShowMessage(string.Format("灵感添加失败：{0}", string.Join("\r\n", errorSet)));
                }
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, ClassTag);
            }
            finally
            {
                GlobalInfo.Tip.ShowProgressBar(false);
            }
        }

        #endregion

        /// <summary>
        /// 检查是否存在旧数据，存在则提示同步
        /// </summary>
        private async void CheckOldInspirationData()
        {
            // Called after every list load; only the first run that finds a logged-in user does
            // the check.
            if (_isCheckedOldData)
            {
                return;
            }

            // Waits 3 seconds after the load before checking.
            await Task.Delay(3000);
            if (GlobalCache.UserInfo?.IsLogin != true)
            {
                return;
            }

            // The flag is set only after the login check, so a run without a logged-in user lets a
            // later load try again.
            _isCheckedOldData = true;
            var oldData = await GetOldInspirationDataAsync();
            int oldDataCount = oldData.Item1;
            // Unrendered items are recorded globally and the user is asked first; if the prompt
            // returns false, no sync window is shown.
            if (oldDataCount > 0)
            {
                GlobalCache.ExistOldDataCount = oldDataCount;
                if (!await OldDataToNewDataTipViewModel.Show())
                {
                    return;
                }

                // The data is read again after the prompt, and only items returned by this second
                // read are offered for sync.
                var newData = await GetOldInspirationDataAsync();
                if (newData.Item2.Any())
                {
                    SyncOldInspirationViewModel.Show(newData.Item2);
                }

                return;
            }

            // With no unrendered items, any items marked for sync are offered directly without the
            // prompt.
            if (oldData.Item2.Any())
            {
                SyncOldInspirationViewModel.Show(oldData.Item2);
            }
        }

        /// <summary>
        /// 获取本地旧的灵感数据
        /// </summary>
        /// <returns>未渲染的数量，需要同步的数据</returns>
        private async Task<Tuple<int, List<ThingInfo>>> GetOldInspirationDataAsync()
        {
            // ExecuteTask yields a task whose result is itself a task, so two awaits are needed to
            // reach the list.
            var resList = await await NasUtil.ExecuteTask<Task<List<ThingInfo>>>(
                async () => await MyAddDbUtil.GetAllLocalRes(false, DataType.Inspiration));
            var list = new List<ThingInfo>();
            int count = 0;
            foreach (var item in resList)
            {
                // Items with an empty renderer list are only counted and skipped; each item is
                // either counted or considered for sync.
                if (string.IsNullOrEmpty((string)item.ResDetailInfo.RendererList))
                {
                    count = count + 1;
                    continue;
                }

                // Of the rendered items, only those with operate type 1 are returned for sync.
                if (item.ResDetailInfo.OperateType == 1)
                {
                    list.Add(item);
                }
            }

            // Item1 is the unrendered count and Item2 the list to sync; both are zero or empty
            // when nothing qualifies.
            return Tuple.Create(count, list);
        }
    }
}
