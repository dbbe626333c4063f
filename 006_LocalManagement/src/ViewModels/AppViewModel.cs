/*
 * Backs a resource-management screen for one data type: it builds the home, filter, list,
 * local-classify and download-classify child view models on the first view load and connects the
 * two classify trees' selection events to the list view model. Search text and item-height changes
 * are not applied inline; each change queues work on one of two TaskStack instances. The item
 * height is read from the plugin config at start-up and written back whenever the bound property
 * changes. Unless the constructor flag is set, the whole view is reloaded through the UI
 * dispatcher on first load and again when the screen is closed. StartInit must run before anything
 * that touches the child view models, because the click, search and height paths assume they
 * exist.
 */
using PelneZa;
using PelneZa.Models;
using LocalManagement.Enums;
using LocalManagement.ViewModels.Download;
using LocalManagement.ViewModels.Home;
using LocalManagement.ViewModels.MyAdd;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using LocalManagement.Models;

namespace LocalManagement.ViewModels
{
    public partial class AppViewModel : ScreenEx
    {
        /// <summary>
        /// Set from isMainApp in the constructor; when true, RefreshData is started neither on
        /// first view load nor on close.
        /// </summary>
        private readonly bool _ctorFlag;

        private bool CtorFlag => _ctorFlag;

        /// <summary>
        /// 搜索前面一个界面传递的值，作为搜索背景图等使用
        /// </summary>
        private readonly SearchResInfo _searchInfo;

        /// <summary>
        /// 搜索前面一个界面传递的值，作为搜索背景图等使用
        /// </summary>
        public SearchResInfo SearchResInfo => _searchInfo;

        #region 数据管理类
        /// <summary>
        /// 当前应用数据类型
        /// </summary>
        private readonly DataType _currentDataType;

        /// <summary>
        /// 当前应用数据类型
        /// </summary>
        public DataType CurrentDataType => _currentDataType;
        #endregion

        #region 创建任务
        /// <summary>
        /// 创建后台操作任务，任务之间串行执行
        /// </summary>
        private readonly TaskStack _createTaskStack = new TaskStack();

        /// <summary>
        /// Receives the config write and behaviour record that follow each bound item-height
        /// change.
        /// </summary>
        private TaskStack CreateTaskStack => _createTaskStack;
        #endregion

        #region 刷新资源列表任务
        /// <summary>
        /// 刷新资源列表任务
        /// </summary>
        private readonly TaskStack _reloadResListTaskStack = new TaskStack();

        /// <summary>
        /// Receives one StartSearch call per bound change of SearchStr, so quick edits queue
        /// several searches rather than replacing one another.
        /// </summary>
        private TaskStack ReloadResListTaskStack => _reloadResListTaskStack;
        #endregion

        #region 首页
        private TypeViewModel _typeViewModel;

        /// <summary>
        /// 首页视图模型
        /// </summary>
        public TypeViewModel TypeViewModel
        {
            get => _typeViewModel;
            set => Set(ref _typeViewModel, value, nameof(TypeViewModel));
        }
        #endregion

        #region 下载管理

        private DownloadClassifyViewModel _downloadClassifyViewModel;

        /// <summary>
        /// 下载管理分类视图模型
        /// </summary>
        public DownloadClassifyViewModel DownloadClassifyViewModel
        {
            get => _downloadClassifyViewModel;
            set => Set(ref _downloadClassifyViewModel, value, nameof(DownloadClassifyViewModel));
        }
        #endregion

        #region 本地管理
        private LocalClassifyViewModel _localClassifyViewModel;

        /// <summary>
        /// 本地分类
        /// </summary>
        public LocalClassifyViewModel LocalClassifyViewModel
        {
            get => _localClassifyViewModel;
            set => Set(ref _localClassifyViewModel, value, nameof(LocalClassifyViewModel));
        }
        #endregion

        #region 筛选

        private FilterViewModel _filterViewModel;

        /// <summary>
        /// 筛选视图模型
        /// </summary>
        public FilterViewModel FilterViewModel
        {
            get => _filterViewModel;
            set => Set(ref _filterViewModel, value, nameof(FilterViewModel));
        }
        #endregion

        #region 本地资源列表

        private MyAddListViewModel _myAddListViewModel;

        /// <summary>
        /// 本地资源列表视图模型
        /// </summary>
        public MyAddListViewModel MyAddListViewModel
        {
            get => _myAddListViewModel;
            set => Set(ref _myAddListViewModel, value, nameof(MyAddListViewModel));
        }
        #endregion

        #region 鼠标点击检查
        private bool _isCheckDownload;

        /// <summary>
        /// 下载管理分类选中
        /// </summary>
        public bool IsCheckDownload
        {
            get => _isCheckDownload;
            set => Set(ref _isCheckDownload, value, nameof(IsCheckDownload));
        }

        private bool _isShowDownload;

        /// <summary>
        /// 是否显示下载管理
        /// </summary>
        public bool IsShowDownload
        {
            get => _isShowDownload;
            set => Set(ref _isShowDownload, value, nameof(IsShowDownload));
        }

        private bool _isCheckMyAdd;

        /// <summary>
        /// 我的添加分类选中
        /// </summary>
        public bool IsCheckMyAdd
        {
            get => _isCheckMyAdd;
            set
            {
                Set(ref _isCheckMyAdd, value, nameof(IsCheckMyAdd));
            }
        }

        private bool _isShowMyAdd;

        /// <summary>
        /// 是否显示我的添加
        /// </summary>
        public bool IsShowMyAdd
        {
            get => _isShowMyAdd;
            set => Set(ref _isShowMyAdd, value, nameof(IsShowMyAdd));
        }
        #endregion

        #region 搜索
        private string _searchStr;

        /// <summary>
        /// 搜索字符
        /// </summary>
        public string SearchStr
        {
            get => _searchStr;
            // A binding write always schedules a search; code that must only change the text calls
            // SetSearchStr with false instead.
            set => SetSearchStr(value, true);
        }

        /// <summary>
        /// 设置搜索字符
        /// </summary>
        /// <param name="str"></param>
        /// <param name="isSearch">是否执行搜索</param>
        private void SetSearchStr(string str, bool isSearch)
        {
            //设置属性
            Set(ref _searchStr, str, nameof(SearchStr));

            // ReloadViewData passes false here, so clearing the text during a reload does not also
            // start a search.
            if (isSearch)
            {
                //后台执行搜索任务
                ReloadResListTaskStack.Schedule(() => StartSearch(str));
            }
        }
        #endregion

        #region 隐藏分类模块
        private bool _isHideClassifyPanel;

        /// <summary>
        /// 是否隐藏分类模块
        /// </summary>
        public bool IsHideClassifyPanel
        {
            get => _isHideClassifyPanel;
            set
            {
                Set(ref _isHideClassifyPanel, value, nameof(IsHideClassifyPanel));

                // Depends on MyAddListViewModel, which only exists after StartInit has run on the
                // first view load.
                MyAddListViewModel.IsHideClassifyList = value;
            }
        }
        #endregion

        #region 标题--在线
        private string _softwareModeOnline;

        /// <summary>
        /// 软件模式--在线
        /// </summary>
        public string SoftwareModeOnline
        {
            get => _softwareModeOnline;
            set => Set(ref _softwareModeOnline, value, nameof(SoftwareModeOnline));
        }
        #endregion

        #region 标题--本地
        private string _softwareModeLocal;

        /// <summary>
        /// 软件模式--本地
        /// </summary>
        public string SoftwareModeLocal
        {
            get => _softwareModeLocal;
            set => Set(ref _softwareModeLocal, value, nameof(SoftwareModeLocal));
        }
        #endregion

        private int _localManagementItemHeight;
        /// <summary>
        /// 图片项的高度
        /// </summary>
        public int LocalManagementItemHeight
        {
            get => _localManagementItemHeight;
            // Setting through the property is the save path; StartInit uses SetItemHeight with
            // false so the loaded value is not written back.
            set => SetItemHeight(value, true);
        }

        /// <summary>
        /// 设置图片项的高度
        /// </summary>
        /// <param name="itemHeight"></param>
        /// <param name="isSave">是否应用到列表并保存</param>
        private void SetItemHeight(int itemHeight, bool isSave)
        {
            Set(ref _localManagementItemHeight, itemHeight, nameof(LocalManagementItemHeight));

            // With isSave false only the bound field changes; the list height and config are left
            // to the caller.
            if (isSave)
            {
                MyAddListViewModel.ItemPanelHeight = itemHeight;

                // The config write and behaviour record run as scheduled work; the
                // Task.Delay(2000) it returns is what this work hands back to the stack.
                CreateTaskStack.Schedule(() =>
                {
                    // Written under the same element name that GetItemHeight reads, so the value
                    // survives to the next start.
                    GlobalCache.LocalPluginConfig.SetElement(new XElement("LocalManagementItemHeight", itemHeight));

                    BehaviorHelper.Record(BehaviorUid.ChangeImageItemHeight.ToString());

                    return Task.Delay(2000);
                });
            }
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="isMainApp"></param>
        /// <param name="searchInfo"></param>
        public AppViewModel(DataType dataType, bool isMainApp, SearchResInfo searchInfo) : this(dataType, isMainApp)
        {
            // The two-argument constructor runs first, so data type and flag are set before the
            // search info.
            _searchInfo = searchInfo;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="isMainApp"></param>
        public AppViewModel(DataType dataType, bool isMainApp)
        {
            _currentDataType = dataType;
            _ctorFlag = isMainApp;
        }

        /// <summary>
        /// 获取设置中保存的图片项高度，最小为200
        /// </summary>
        /// <returns></returns>
        private int GetItemHeight()
        {
            // Every failure falls back to 200: a missing element or empty text gives 200, "abc"
            // fails to parse and gives 200, "150" is raised to 200, and "260" is returned as 260.
            XElement element = GlobalCache.LocalPluginConfig.GetElement("LocalManagementItemHeight");

            string value = element?.Value;
            if (string.IsNullOrEmpty(value))
            {
                return 200;
            }

            int re;
            if (int.TryParse(value, out re))
            {
                if (re < 200)
                {
                    return 200;
                }

                return re;
            }
            else
            {
                return 200;
            }
        }
        /// <summary>
        /// Initialisation runs only on the first load; StartInit must precede RefreshData, since
        /// ReloadViewData calls into the child view models it creates.
        /// </summary>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
            if (isFirstLoadView)
            {
                StartInit();

                // Not awaited, so control returns here at its first await and the optional push
                // continues in the background.
                FullSearchToPush();

                // Data is refreshed on first load and again on close only when _ctorFlag is false.
                if (!CtorFlag)
                {
                    // RefreshData runs on a pool thread but marshals its reload onto the UI
                    // dispatcher itself.
                    Task.Factory.StartNew(RefreshData);
                }
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Deactivation without close (such as switching screens) does not reload.
            if (close)
            {
                if (!CtorFlag)
                {
                    Task.Factory.StartNew(RefreshData);
                }
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// 启动初始化
        /// </summary>
        private void StartInit()
        {
            #region 首页视图模型
            //首页视图模型
            TypeViewModel = new TypeViewModel(this);
            #endregion

            #region 筛选视图模型
            //筛选视图模型
            FilterViewModel = new FilterViewModel(CurrentDataType);
            #endregion

            #region 本地资源列表
            #region 本地资源列表视图模型
            //本地资源列表
            MyAddListViewModel myAddListViewModel = new MyAddListViewModel(this);
            // Reads the saved height (at least 200) and applies it to the list before the view
            // model is published.
            int itemHeight = GetItemHeight();

            myAddListViewModel.ItemPanelHeight = itemHeight;
            // false keeps start-up from re-saving the height or recording a behaviour event.
            SetItemHeight(itemHeight, false);

            MyAddListViewModel = myAddListViewModel;
            #endregion
            #endregion

            #region 本地分类
            LocalClassifyViewModel = new LocalClassifyViewModel(CurrentDataType);

            // The handlers belong to the local list instance, the same one assigned to
            // MyAddListViewModel above.
            LocalClassifyViewModel.SelNodeAction += myAddListViewModel.ShowLocalClassifyResList;
            LocalClassifyViewModel.ShowSelfThingsAction += myAddListViewModel.ShowLocalClassifySelfResList;
            #endregion

            #region 下载管理分类
            //下载管理分类视图模型
            DownloadClassifyViewModel = new DownloadClassifyViewModel(this);

            // Online (download) selections are shown by the same list view model as local ones,
            // through a separate handler.
            DownloadClassifyViewModel.SelNodeAction += myAddListViewModel.ShowOnlineClassifyResList;
            #endregion
        }

        /// <summary>
        /// 同步旧版灵感：本地有渲染图、待同步的灵感交给同步窗口
        /// </summary>
        public async void SyncInspirationRes()
        {
            var resList = await Utils.DataBase.MyAddDbUtil.GetAllLocalRes(false, DataType.Inspiration);
            var list = new System.Collections.Generic.List<ThingInfo>();
            foreach (var item in resList)
            {
                // Keeps only items whose RendererList is a non-empty string and whose OperateType
                // equals 1.
                if (!string.IsNullOrEmpty((string)item.ResDetailInfo.RendererList) && item.ResDetailInfo.OperateType == 1)
                {
                    list.Add(item);
                }
            }

            // With nothing to sync, the user gets a snack message and no window is opened.
            if (list.Count == 0)
            {
                ShowSnackMsg("没有需要同步的灵感");
                return;
            }

            ViewModels.MyAdd.Inspiration.Windows.SyncOldInspirationViewModel.Show(list);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Invoke is synchronous, so a background caller waits until the UI-thread reload
            // finishes before the behaviour is recorded.
            Application.Current.Dispatcher.Invoke(ReloadViewData);

            BehaviorHelper.Record(BehaviorUid.RefreshResListBtn.ToString());
        }

        /// <summary>
        /// 清空搜索并重新加载分类与资源列表
        /// </summary>
        private void ReloadViewData()
        {
            //搜索
            SetSearchStr("", false);

            //下载分类
            DownloadClassifyViewModel.LoadViewData();

            //本地分类
            LocalClassifyViewModel.LoadViewData();

            //本地资源列表
            MyAddListViewModel.LoadViewData(reCalcPage: true);
        }

        /// <summary>
        /// 转成字符串，只显示数据类型
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return CurrentDataType.ToString();
        }

        /// <summary>
        /// 开始搜索
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public async Task StartSearch(string str)
        {
            //显示下载管理分类
            if (!IsCheckDownload)
            {
                // Loads the tree only once; IsInitFinished is set after the load so later searches
                // skip it.
                if (!DownloadClassifyViewModel.IsInitFinished)
                {
                    //加载数据
                    await DownloadClassifyViewModel.LoadViewDataAsync();

                    DownloadClassifyViewModel.IsInitFinished = true;
                }

                IsCheckDownload = true;
            }

            //执行搜索
            if (!DownloadClassifyViewModel.SearchClassify(str))
            {
                IsCheckDownload = false;
            }

            //显示本地分类
            if (!IsCheckMyAdd)
            {
                if (!LocalClassifyViewModel.IsInitFinished)
                {
                    await LocalClassifyViewModel.LoadViewDataAsync();

                    LocalClassifyViewModel.IsInitFinished = true;
                }

                IsCheckMyAdd = true;
            }

            // The tree may still be loading with its view (the box ticked by hand): waited for here,
            // so SearchClassify's own wait does not hold the UI thread the load resumes on.
            while (!LocalClassifyViewModel.IsInitFinished)
                await Task.Delay(100);

            //执行搜索
            if (!LocalClassifyViewModel.SearchClassify(str))
            {
                IsCheckMyAdd = false;
            }
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        public async void AddRes()
        {
            // Adding is refused while old data is being converted.
            if (OldDataToNewDataTipViewModel.IsOldDataConverting(true))
            {
                return;
            }

            await AddMainViewModel.Show(CurrentDataType);

            // Records the button name joined to the data type, for example "AddResBtn_Image" when
            // CurrentDataType is Image.
            BehaviorHelper.Record(string.Format("{0}_{1}", BehaviorUid.AddResBtn.ToString(), CurrentDataType));
        }

        /// <summary>
        /// 全搜索操作，推送操作
        /// </summary>
        private async void FullSearchToPush()
        {
            // No cache entry is written on this path, so the push is tried again on a later first
            // load once a user is set.
            if (GlobalInfo.UserInfo == null)
            {
                return;
            }

            // The key is always built with DataType.Image, so one push covers every data type
            // while the cache holds "1".
            string cacheKey = GlobalCache.GetCacheKey(DataType.Image, "FullSearchToPush", true);

            if (!string.IsNullOrEmpty(GlobalCache.GetCache<string>(cacheKey)))
            {
                return;
            }

            // Delays the push by three seconds after the first view load.
            await Task.Delay(3000);

            //执行操作任务
            GlobalCache.FullSearchToPush();

            GlobalCache.SetCache(cacheKey, "1");
        }

        /// <summary>
        /// 点击在线分类
        /// </summary>
        /// <param name="e"></param>
        public void ClickOnlineClassify(MouseButtonEventArgs e)
        {
            // Marking the event handled stops it routing further up the element tree.
            e.Handled = true;

            // Only a double click toggles the tree's check state; a single click just switches the
            // shown section.
            if (e.ClickCount > 1)
            {
                IsCheckDownload = !IsCheckDownload;
            }

            if (!IsShowDownload)
            {
                // The list reloads before the flags flip, and only when switching from the local
                // section, so repeated clicks on an already shown section do nothing more.
                MyAddListViewModel.LoadViewData(reCalcPage: true, behaviorUid: BehaviorUid.ClickClassify);

                IsShowDownload = true;

                IsShowMyAdd = false;
            }
        }

        /// <summary>
        /// 点击本地分类
        /// </summary>
        /// <param name="e"></param>
        public void ClickLocalClassify(MouseButtonEventArgs e)
        {
            e.Handled = true;

            if (e.ClickCount > 1)
            {
                IsCheckMyAdd = !IsCheckMyAdd;
            }

            if (!IsShowMyAdd)
            {
                // Mirrors ClickOnlineClassify: the list reloads and the two show flags swap only
                // when the local section was not already shown.
                MyAddListViewModel.LoadViewData(reCalcPage: true, behaviorUid: BehaviorUid.ClickClassify);

                IsShowDownload = false;

                IsShowMyAdd = true;
            }
        }
    }
}
