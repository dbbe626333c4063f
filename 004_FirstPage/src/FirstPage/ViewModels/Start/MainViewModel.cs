/*
 * Runs the home page screen: it builds the navigation, search, tools and resources child view
 * models, registers named services on the shared service registry, and turns "ShowMenuControl"
 * messages from the event aggregator into navigation, recharge dialogs, searches or browser pages.
 * Search-box edits queue a suggestion reload, and a chosen suggestion or a typed query is
 * published back as a "ShowMenuControl" message. That message returns through HandleAsync to
 * OpenOnlineRes. Services and child view models exist only after OnViewLoaded has run, so members
 * that use Searcher or HomePageVM need the view loaded first.
 */
using FirstPage.Render;
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PelneZa.Enums;
using System.Windows.Threading;
using PelneZa.Models;
using PelneZa.Models.Api;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using PelneZa.ViewModels.Max;

namespace FirstPage.ViewModels.Start
{
    [LiuYunKuMetadata(AppType.HomePage)]
    public class MainViewModel : Screen, IApp, IMeteorLabel, IHandle<Result<MainShowMenuControlInfo>>
    {
        /// <summary>
        /// Listener whose token is handed to MessageBus.UnSubscribe when the screen closes.
        /// </summary>
        RenderMsListen meteor = new RenderMsListen();
        /// <summary>
        /// Lets SearchForDataType skip the first CurrentTypeItem assignment, so the initial
        /// selection does not start a search.
        /// </summary>
        bool isFirstLoad = true;
        public AppType AppType
        {
            get; set;
        } = AppType.HomePage;

        public int Sequence
        {
            get; set;
        }
        /// <summary>
        /// Plain backing fields with no change notification; the view is not told when IsPinned or
        /// CannotPin changes.
        /// </summary>
        private bool _isPinned = true;
        public bool IsPinned
        {
            get { return _isPinned; }
            set { _isPinned = value; }
        }
        private bool _cannotPin = false;
        public bool CannotPin
        {
            get { return _cannotPin; }
            set { _cannotPin = value; }
        }
        int _versionId;
        public int VersionId
        {
            // Lazily reads the version from the plugin entry whose app_key is "HomePage". The
            // value is cached only once it is non-zero, so a missing plugin or a zero version_id
            // makes every later read search the plugin list again.
            get
            {
                if (_versionId == 0)
                {
                    var searchInfo = AppPublic.Plugins.FirstOrDefault(x => x.app_key == AppType.HomePage.ToString());
                    if (searchInfo is null)
                    {
                        return _versionId;
                    }
                    _versionId = searchInfo.version_id;
                }

                return _versionId;
            }
        }
        bool enterpriseSettled = false;
        public bool EnterpriseSettled
        {
            get { return enterpriseSettled; }
            set
            {
                // Set raises property change, so bindings follow the value that
                // RefreshEnterpriseSettled or ShowCustomerServicProducts writes.
                Set(ref enterpriseSettled, value);
            }
        }
        /// <summary>
        /// 导航
        /// </summary>
        NavigationViewModel navigation;
        public NavigationViewModel Navigation
        {
            get { return navigation; }
            set
            {
                Set(ref navigation, value);
            }
        }
        /// <summary>
        /// 在线资源搜索
        /// </summary>
        HomePageSearchViewModel searcher;
        public HomePageSearchViewModel Searcher
        {
            get { return searcher; }
            set
            {
                Set(ref searcher, value);
            }
        }
        /// <summary>
        /// 工具箱
        /// </summary>
        ToolsViewModel tools;
        public ToolsViewModel Tools
        {
            get { return tools; }
            set { Set(ref tools, value); }
        }
        /// <summary>
        /// 结果展示
        /// </summary>
        ResourcesViewModel resources;
        public ResourcesViewModel Resources
        {
            get { return resources; }
            set { Set(ref resources, value); }
        }
        string searchTxt = string.Empty;
        public string SearchTxt
        {
            get { return searchTxt; }
            set
            {
                // Each change also queues LoadSearchInfoAsync on the default task queue under one
                // fixed key, so the suggestion list is rebuilt from the text current when that
                // task runs.
                Set(ref searchTxt, value);
                TaskQueue.DefaultTaskQueue.DoLast("HomeSearchTxtChanged_TaskQueueWaitSeconds:5", LoadSearchInfoAsync);
            }
        }

        /// <summary>
        /// Starting suggestions shown before any lookup; LoadSearchInfoAsync replaces the whole
        /// collection rather than editing it.
        /// </summary>
        ObservableCollection<string> searchInfoLst = new ObservableCollection<string>()
        {
            "昵称-作者搜索",
            "【NAME】-掌机游戏搜索",
            "【BV】-B站tag",
            "【NUMBER】-图片搜索",
            "搜索 好 玩 的"
        };

        public ObservableCollection<string> SearchInfoLst
        {
            get { return searchInfoLst; }
            set
            {
                Set(ref searchInfoLst, value);
            }
        }
        bool isShowSearch;

        public bool IsShowSearch
        {
            get { return isShowSearch; }
            set { Set(ref isShowSearch, value); }
        }

        ResTypeModel _currentTypeModel;
        public ResTypeModel CurrentTypeModel
        {
            get { return _currentTypeModel; }
            set
            {
                Set(ref _currentTypeModel, value);
            }
        }

        bool _isOpen;
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                Set(ref _isOpen, value);
            }
        }

        string curSearchInfos = string.Empty;
        public string CurrentSearchInfo
        {
            get { return curSearchInfos; }
            set { Set(ref curSearchInfos, value); }
        }
        ObservableCollection<ResTypeModel> typeItems = new ObservableCollection<ResTypeModel>();

        public ObservableCollection<ResTypeModel> TypeItems
        {
            get { return typeItems; }
            set
            {
                Set(ref typeItems, value);
            }
        }
        ResTypeModel curTypeItem;
        public ResTypeModel CurrentTypeItem
        {
            get { return curTypeItem; }
            set
            {
                // Every assignment after the first starts a search for the new item's DataType
                // through SearchForDataType, which needs HomePageVM to be set.
                Set(ref curTypeItem, value);
                SearchForDataType();
            }
        }
        HomePageViewModel homePageVM;

        public HomePageViewModel HomePageVM
        {
            get { return homePageVM; }
            set
            {
                Set(ref homePageVM, value);
            }
        }
        RelayCommand selectChangedCmd;
        public RelayCommand SelectChangedCommand
        {
            // Commands are created on first read and then reused; none is given a can-execute
            // check.
            get { return selectChangedCmd ?? (selectChangedCmd = new RelayCommand(SelectChanged, null)); }
        }

        RelayCommand searchCmd;
        public RelayCommand SearchCmd
        {
            get { return searchCmd ?? (searchCmd = new RelayCommand(Search, null)); }
        }

        RelayCommand imageSearchCmd;
        public RelayCommand ImageSearchCmd
        {
            get { return imageSearchCmd ?? (imageSearchCmd = new RelayCommand(ImageSearch, null)); }
        }

        public MainViewModel()
        {
            DisplayName = AppType.HomePage.GetDisplayName();
            // Adds this assembly to AppPublic's assembly list and subscribes on the UI thread, so
            // HandleAsync runs there.
            AppPublic.AddAssemblies(new Assembly[] { GetType().Assembly });
            AppPublic.EventAggregator.SubscribeOnUIThread(this);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // These services are registered by name each time the view loads, so other modules can
            // reach this page's methods without a direct reference.
            GlobalInfo.Service.Register(new Service("GetDetailContent", new Func<object, Result>(GetDetailContent)));
            GlobalInfo.Service.Register(new Service("ShowRecharge", new Action<object>(ShowRecharge)));
            // The download panel's recharge buttons ask for their tab under this name.
            GlobalInfo.Service.Register(new Service(FirstPage.Model.AppEvent.RechargeTabSwitch.ToString(), new Action<object>(ShowRecharge)));
            GlobalInfo.Service.Register(new Service("ShowCustomerServiceProducts", new Action(ShowCustomerServicProducts)));
            // 006's picture search (isOnline, type, picture path, isHome) opens this page's picture search.
            GlobalInfo.Service.Register(new Service("SearchInternetImg", new Func<object, Result>(p =>
            {
                var args = (List<object>)p;
                // The list is read by position and cast, so a shorter list or other types throw.
                // Example: {true, DataType.All, "a.png", false} calls ShowImageSearch(false, All,
                // "a.png", true, false); the online flag is passed as given and also negated.
                Searcher.ShowImageSearch((bool)args[3], (DataType)args[1], (string)args[2], (bool)args[0], !(bool)args[0]);
                return new Result(true, null, null);
            })));
            // Enterprise status is recomputed after each login and each software-mode change.
            GlobalInfo.Context.AddLoginedEventHandler(RefreshEnterpriseSettled);
            GlobalInfo.Context.AddSoftwareModeEventHandler(RefreshEnterpriseSettled);
            // Children are created before any Handle(this) call; HomePageVM is the instance owned
            // by Resources rather than a new one.
            Navigation = new NavigationViewModel();
            Searcher = new HomePageSearchViewModel();
            Tools = new ToolsViewModel();
            Resources = new ResourcesViewModel();
            HomePageVM = Resources.HomePageVM;
            Navigation.Handle(this);
            Searcher.Handle(this);
            Tools.Handle(this);
            Resources.Handle(this);
        }
        private void ShowCustomerServicProducts()
        {
            // Clears the enterprise flag before opening the customer-service page in the system
            // browser.
            EnterpriseSettled = false;
            // The options menu's 联系客服 opens the customer-service address the host sets, as the navigation's button does.
            IoC.Get<IBrowserService>().OpenWhitSystemBrowser(PelneZa.Implements.Api.WebUrl.qqCustomer, true);
        }
        private void RefreshEnterpriseSettled()
        {
            // True only in enterprise mode with a settled current enterprise; in any other mode
            // the flag is false.
            EnterpriseSettled = AppPublic.SoftwareMode == SoftwareMode.Enterprise
                && CommonStaticProperty.Instance.CurrentEnterprise.IsSettled;
        }
        public void SettledOperation()
        {
            // Forwards to whichever service is registered as "EnterpriseSettledOperation".
            GlobalInfo.Service.Invoke("EnterpriseSettledOperation");
        }
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Only a real close unsubscribes the listener and removes "GetDetailContent"; a plain
            // deactivation keeps both. The other services registered in OnViewLoaded stay
            // registered.
            if (close)
            {
                MessageBus.UnSubscribe(meteor.token);
                GlobalInfo.Service.UnRegister("GetDetailContent");
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        private async void ShowOnlineRes(Result<MainShowMenuControlInfo> message)
        {
            // Menu class ids map to app types by an offset of 100; for example, a ClassId whose
            // value is 3 gives AppType 103.
            AppType appType = (AppType)((int)message.Data.ClassId + 100);
            if (appType == AppType.OnlineHandheldGame && AppPublic.IsOfficialSite)
            {
                // On the official site the handheld-game resources are refused with a tip, and
                // nothing opens.
                AppPublic.UserService.ShowTips("【TIP】UNSUPPORTED", null);
                return;
            }
            SearchResInfo info = new SearchResInfo(message.Data.ClassId, 0, message.Data.Keyword, null);
            info.ResourceName = message.Data.ResourceName;
            info.SearchFromSite = message.Data.SearchFromSite;
            // First asks the host for an open screen of that app type. If one is returned as a
            // ScreenEx, it is refreshed in place. Otherwise the resource-detail service is used if
            // it is registered, and if not, the user-info selection service opens the app.
            Result<object> result = await GlobalInfo.Service.InvokeAsync("【MENU】SCREEN", appType);
            if (result.IsOk && result.Data is ScreenEx screen)
            {
                screen.ActivateViewRefreshData(info);
                return;
            }
            if (GlobalInfo.Service.IsExist("【MENU】RES_DETAIL"))
            {
                GlobalInfo.Service.Invoke("【MENU】RES_DETAIL", info);
            }
            else
            {
                GlobalInfo.Service.Invoke("ShowUserInfoSelect", appType, info);
            }
        }
        /// <summary>
        /// Targets the main module. If no screen exists, it opens one with the keyword, resource
        /// list and image. If a screen exists, IsSearch takes priority over IsSpecify, and each is
        /// published as its own message. With neither flag set, a ScreenEx is refreshed with an
        /// empty keyword, and any other result type does nothing.
        /// </summary>
        public async void OpenOnlineRes(MainShowMenuControlInfo menuInfo)
        {
            AppType appType = AppType.MainModule;
            Result<object> result = await GlobalInfo.Service.InvokeAsync("【MENU】SCREEN", appType);
            if (result.Data == null)
            {
                SearchResInfo info = new SearchResInfo(menuInfo.ClassId, 0, menuInfo.Keyword, menuInfo.ResLst);
                info.ResourceName = menuInfo.ResourceName;
                info.ImgUrl = menuInfo.ImageUrl;
                GlobalInfo.Service.Invoke("ShowUserInfoSelect", appType, info);
            }
            else if (menuInfo.IsSearch)
            {
                await AppPublic.EventAggregator.PublishOnUIThreadAsync(new Result<object>("【MENU】SEARCH", new SearchResInfo(menuInfo.ClassId, 0, menuInfo.Keyword, null)));
            }
            else if (menuInfo.IsSpecify)
            {
                SearchResInfo info = new SearchResInfo(menuInfo.ClassId, 0, menuInfo.Keyword, menuInfo.ResLst);
                info.ResourceName = menuInfo.ResourceName;
                await AppPublic.EventAggregator.PublishOnUIThreadAsync(new Result<object>("【MENU】DETAIL", info));
            }
            else if (result.Data is ScreenEx screen)
            {
                screen.ActivateViewRefreshData(new SearchResInfo(menuInfo.ClassId, 0, "", null));
            }
        }
        /// <summary>
        /// 根据数据类型匹配内容，并查找资源
        /// </summary>
        public async void SearchForDataType()
        {
            // The first call only clears the flag; later calls copy the selected type into the
            // home page's search condition and search again.
            if (isFirstLoad)
            {
                isFirstLoad = false;
                return;
            }
            HomePageVM.SearchCondition.res_type = CurrentTypeItem.DataType;
            await HomePageVM.SearchAsync(null);
        }
        /// <summary>
        /// 打开充值窗口
        /// </summary>
        public void ShowRecharge(object neums)
        {
            // Returns silently when there is no main window or the argument is not a (type, page)
            // tuple.
            if (AppPublic.MainWindow == null)
                return;
            var tuple = neums as Tuple<RechargeTypeEnum, RechargePageEnum>;
            if (tuple == null)
                return;
            var win = WindowUtil.GetWindowDataContext<RechargeViewModel>();
            if (win != null)
            {
                // A dialog already open in the same group is asked to close before the new one
                // opens. The card types pair with the "CardExchange" title, and ChildWindow and
                // Alipay pair with "Recharge"; a window from the other group stays open.
                if ((tuple.Item1 == RechargeTypeEnum.VXCard || tuple.Item1 == RechargeTypeEnum.ExchangeCardAndAccount)
                    && win.Item1.Title == "CardExchange")
                {
                    win.Item2.TryCloseAsync(null);
                }
                else if ((tuple.Item1 == RechargeTypeEnum.ChildWindow || tuple.Item1 == RechargeTypeEnum.Alipay)
                    && win.Item1.Title == "Recharge")
                {
                    win.Item2.TryCloseAsync(null);
                }
            }
            // Window settings passed to the window manager. Width and Height are set both on the
            // view model and in these settings, and a recharge type outside the four cases gets
            // neither a size nor a title.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("Topmost", true);
            dic.Add("ShowInTaskbar", true);
            RechargeViewModel vm = new RechargeViewModel(tuple.Item1, tuple.Item2);
            switch (tuple.Item1)
            {
                case RechargeTypeEnum.VXCard:
                    vm.Width = 856;
                    vm.Height = 760;
                    dic.Add("Width", 856);
                    dic.Add("Height", 760);
                    dic.Add("Title", "CardExchange");
                    dic.Add("Tag", "Default");
                    break;
                case RechargeTypeEnum.ChildWindow:
                    vm.Width = 958;
                    vm.Height = 679;
                    dic.Add("Width", 958);
                    dic.Add("Height", 679);
                    dic.Add("Title", "Recharge");
                    dic.Add("Tag", "Default");
                    break;
                case RechargeTypeEnum.ExchangeCardAndAccount:
                    vm.Width = 856;
                    vm.Height = 798;
                    dic.Add("Width", 856);
                    dic.Add("Height", 798);
                    dic.Add("Title", "CardExchange");
                    dic.Add("Tag", "Default");
                    break;
                case RechargeTypeEnum.Alipay:
                    vm.Width = 920;
                    vm.Height = 785;
                    dic.Add("Width", 920);
                    dic.Add("Height", 785);
                    dic.Add("Title", "Recharge");
                    dic.Add("Tag", "Wide");
                    break;
            }
            // The dialog is shown without awaiting, so this method returns before the window
            // closes.
            AppPublic.WindowManager.ShowDialogAsync(vm, null, dic);
        }

        /// <summary>
        /// 发送切换到在线资源
        /// </summary>
        public Result GetDetailContent(object resInfo)
        {
            // The argument is cast with "as", so any value that is not a ResDto produces a detail
            // view model built with null.
            return new Result(true, new OnlineResDetailViewModel(resInfo as ResDto), null);
        }

        public Task HandleAsync(Result<MainShowMenuControlInfo> message, CancellationToken cancellationToken)
        {
            // Messages with any other text are ignored, and the returned task is always already
            // completed. ShowOnlineRes and OpenOnlineRes are async void, so their work continues
            // after this method returns, and their exceptions are not seen here.
            if (message.Message == "ShowMenuControl")
            {
                switch (message.Data.ShowType)
                {
                    case HomeMenuType.OnlineResShow:
                        {
                            ShowOnlineRes(message);
                        }
                        break;
                    case HomeMenuType.SpecifyOnlineResShow:
                        {
                            OpenOnlineRes(message.Data);
                        }
                        break;
                    case HomeMenuType.SimpleLaucherUI:
                        {
                            GlobalInfo.Service.Invoke("ShowUserInfoSelect", AppType.MaxWorkshop, 0);
                        }
                        break;
                    case HomeMenuType.MaxOrderPage:
                        {
                            GlobalInfo.Service.Invoke("ShowUserInfoSelect", AppType.PaymentCard);
                        }
                        break;
                    case HomeMenuType.ScriptToolDeployPage:
                        {
                            // Most of these actions are handed to the login service's AfterLogin
                            // instead of being run directly.
                            AppPublic.LoginService.AfterLogin.Invoke(ScriptToolDeployViewModel.Show);
                        }
                        break;
                    case HomeMenuType.VipRechargePage:
                        {
                            // The official site uses the Alipay type with the official page list;
                            // any other site uses the child-window type. Both go through the
                            // "ShowRecharge" service, which OnViewLoaded binds to ShowRecharge.
                            RechargeTypeEnum rechargeType = AppPublic.IsOfficialSite ? RechargeTypeEnum.Alipay : RechargeTypeEnum.ChildWindow;
                            RechargePageEnum rechargePage = AppPublic.IsOfficialSite ? RechargePageEnum.OfficialLst : RechargePageEnum.Other;
                            Tuple<RechargeTypeEnum, RechargePageEnum> neums = new Tuple<RechargeTypeEnum, RechargePageEnum>(rechargeType, rechargePage);
                            AppPublic.LoginService.AfterLogin.Invoke(() =>
                            {
                                GlobalInfo.Service.Invoke("ShowRecharge", neums);
                            });
                        }
                        break;
                    case HomeMenuType.PaymentCardPage:
                        {
                            // Card purchase uses the combined exchange dialog on the official site
                            // and the card dialog elsewhere, and both open on the
                            // ChangeRechargeType page.
                            RechargeTypeEnum rechargeType = AppPublic.IsOfficialSite ? RechargeTypeEnum.ExchangeCardAndAccount : RechargeTypeEnum.VXCard;
                            Tuple<RechargeTypeEnum, RechargePageEnum> neums = new Tuple<RechargeTypeEnum, RechargePageEnum>(rechargeType, RechargePageEnum.ChangeRechargeType);
                            AppPublic.LoginService.AfterLogin.Invoke(() =>
                            {
                                GlobalInfo.Service.Invoke("ShowRecharge", neums);
                            });
                        }
                        break;
                    case HomeMenuType.CustomerServicePage:
                        {
                            AppPublic.LoginService.AfterLogin.Invoke(() =>
                            {
                                GlobalInfo.Service.Invoke("【MENU】CUSTOMER_SERVICE");
                            });
                        }
                        break;
                    case HomeMenuType.ResDetail:
                        {
                            Execute.OnUIThread(() =>
                            {
                                CommonStaticProperty.Instance.SingletonWindowAction.Invoke(null);
                            });
                        }
                        break;
                    default:
                        {
                            // Any other menu type is treated as a link: the enum value's
                            // description is opened in the browser, and a value with no
                            // description does nothing.
                            string url = message.Data.ShowType.GetDescription();
                            if (!string.IsNullOrEmpty(url))
                            {
                                AppPublic.LoginService.AfterLogin.Invoke(() =>
                                {
                                    IoC.Get<IBrowserService>().Open(url, null);
                                });
                            }
                        }
                        break;
                }
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// 获取关键词内容
        /// </summary>
        private async Task LoadSearchInfoAsync()
        {
            // The lookup reads SearchTxt when it runs, not when it was queued, so it uses the
            // latest text.
            var val = await AppPublic.SearchInfoService.GetSearchInfoAsync(SearchTxt);
            SearchInfoLst = new ObservableCollection<string>(val);
        }
        private async void SelectChanged(object obj)
        {
            // Closes the suggestion popup before the login check, so it also closes when login
            // fails.
            IsOpen = false;
            if (!await AppPublic.UserService.CheckLoginAsync())
            {
                return;
            }
            // A chosen suggestion becomes the search text, which also queues a new suggestion
            // lookup. It is then published as a search across all types; HandleAsync receives it
            // and passes it to OpenOnlineRes. The selection is cleared afterwards, but only when
            // the login check passed.
            if (!string.IsNullOrEmpty(CurrentSearchInfo))
            {
                SearchTxt = CurrentSearchInfo;
                await AppPublic.EventAggregator.PublishOnUIThreadAsync(new Result<MainShowMenuControlInfo>("ShowMenuControl", new MainShowMenuControlInfo
                {
                    ShowType = HomeMenuType.SpecifyOnlineResShow,
                    Keyword = SearchTxt,
                    ClassId = DataType.All,
                    IsSearch = true
                }));
            }
            CurrentSearchInfo = null;
        }
        private async void Search(object obj)
        {
            IsOpen = false;
            if (!await AppPublic.UserService.CheckLoginAsync())
            {
                return;
            }
            // Queries longer than 20 characters are refused with a tip: a 21-character text stops
            // here, and a 20-character one is published.
            if (SearchTxt.Length > 20)
            {
                AppPublic.UserService.ShowTips("【TIP】SEARCH_TOO_LONG", null);
                return;
            }
            await AppPublic.EventAggregator.PublishOnUIThreadAsync(new Result<MainShowMenuControlInfo>("ShowMenuControl", new MainShowMenuControlInfo
            {
                ShowType = HomeMenuType.SpecifyOnlineResShow,
                Keyword = SearchTxt,
                ClassId = DataType.All,
                IsSearch = true
            }));
        }
        private async void ImageSearch(object obj)
        {
            if (await AppPublic.UserService.CheckLoginAsync())
            {
                // Opens picture search in its home, online form for all types with no picture
                // path; the argument order matches the "SearchInternetImg" service above.
                Searcher.ShowImageSearch(true, DataType.All, "", true, false);
            }
        }
    }
}
