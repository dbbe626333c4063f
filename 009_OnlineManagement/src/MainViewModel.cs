/*
 * Hosts the online resource browser as tabs, with one NewOnlineResViewModel per resource type that
 * GetResVM creates on first use and that also sets the selected tab index. A search arrives three
 * ways: through the constructor when the view loads, through ActivateViewRefreshData from the side
 * menu, and as aggregator messages in HandleAsync. HandleAsync receives messages only from the
 * time OnViewLoaded subscribes until a closing deactivation unsubscribes. Each path gets its tab
 * through GetResVM, and an existing tab has the keyword or picture pushed into its search view
 * models and searches again; a tab just created runs no search here. An ad banner is requested
 * when the view loads and opens its link on click.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using OnlineManagement.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Models;
using PelneZa.Enums;

namespace OnlineManagement
{
    [LiuYunKuMetadata("OnlineManagement")]
    public class MainViewModel : ScreenEx, IApp, IMeteorLabel, IHandle<Result<object>>
    {
        /// <summary>
        /// The search the module was opened with or last refreshed with. OnViewLoaded uses it to
        /// pick the first tab, and SideMenuRefresh replaces it.
        /// </summary>
        SearchResInfo searchResInfo;
        /// <summary>
        /// Backing fields for the six tabs in tab order 0 to 5. Each stays null until GetResVM
        /// first meets its data type, and no shown code sets one back to null.
        /// </summary>
        NewOnlineResViewModel model;
        NewOnlineResViewModel suvm;
        NewOnlineResViewModel matVM;
        NewOnlineResViewModel imageVM;
        NewOnlineResViewModel lightVM;
        NewOnlineResViewModel light2VM;
        /// <summary>
        /// Selected tab, 0 to 5 as assigned by GetResVM; GotoCollect reads it back into a data
        /// type.
        /// </summary>
        int currentIndex;
        AppType appType;
        string adInfo;
        public string AdInfo { get { return adInfo; } set { if (adInfo == value) return; adInfo = value; NotifyOfPropertyChange(() => AdInfo); } }
        string adUrl;

        /// <summary>
        /// Only InitAd writes it and AdClick reads it; the parameterless notify call takes the
        /// property name from the caller.
        /// </summary>
        string AdUrl { get { return adUrl; } set { if (adUrl == value) return; adUrl = value; NotifyOfPropertyChange(); } }

        /// <summary>
        /// Starts true, so the banner shows until InitAd fails or CloseAd hides it; no shown code
        /// sets it back to true.
        /// </summary>
        bool isShowAd = true;
        public bool IsShowAd { get { return isShowAd; } set { if (isShowAd == value) return; isShowAd = value; NotifyOfPropertyChange(() => IsShowAd); } }

        public void CloseAd()
        {
            IsShowAd = false;
        }

        bool isPinned;
        int sequence;
        public int Sequence { get { return sequence; } set { if (sequence == value) return; Set(ref sequence, value); NotifyOfPropertyChange(); } }
        public bool IsPinned { get { return isPinned; } set { if (isPinned == value) return; Set(ref isPinned, value); NotifyOfPropertyChange(); } }
        bool cannotPin;
        public bool CannotPin { get { return cannotPin; } set { if (cannotPin == value) return; Set(ref cannotPin, value); NotifyOfPropertyChange(); } }

        public MainViewModel(SearchResInfo searchResInfo)
        {
            this.searchResInfo = searchResInfo;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // InitAd is async void, so the tab below is selected without waiting for the ad
            // request.
            InitAd();

            GetResVM(searchResInfo);

            // Subscribing after the first tab is chosen; OnDeactivateAsync drops this subscription
            // only when the screen closes.
            GlobalInfo.Aggregator.SubscribeOnPublishedThread(this);
        }
        public override void ActivateViewRefreshData(SearchResInfo searchInfo)
        {
            this.SideMenuRefresh(searchInfo);
            // SideMenuRefresh runs synchronously up to its first await, so a tab of one of the six
            // types already exists here. This call only reselects it with Item2 false, and its
            // result is unused.
            GetResVM(searchInfo);
        }

        /// <summary>
        /// The search the side menu opened the module with becomes the one it shows. A tab that is
        /// already open shows a list it is given, else takes the new keyword and searches again, as
        /// "图片搜索结果" does; a new tab is built from this search and loads it itself.
        /// </summary>
        async void SideMenuRefresh(SearchResInfo searchInfo)
        {
            this.searchResInfo = searchInfo;
            var tp = this.GetResVM(searchInfo);
            // Null means a data type with no tab, and Item2 means the tab was just built from this
            // search; either way nothing is pushed into it.
            if (tp == null || tp.Item2)
            {
                return;
            }
            // A given list (a picture search's matches) is shown as it is: clearing the filters
            // would search again (the style filter does) and replace it.
            if (searchInfo.Ress != null)
            {
                tp.Item1.ImagePanelVm.SearchCondition.Ress = searchInfo.Ress;
                await tp.Item1.ImagePanelVm.SearchAsync(null);
                return;
            }
            // An in-site picture search (its picture in ImgUrl) is the local search result.
            if (searchInfo.ImgUrl != null)
            {
                // Reuses the handler's local branch, which sets the picture path and passes this
                // search to SearchAsync. The tab already exists at this point, so Item2 is false
                // there and the search does run.
                await HandleAsync(new Result<object>("本地搜索结果", searchInfo), CancellationToken.None);
                return;
            }
            // A plain keyword search clears the filters and any picture search first, then sets
            // the keyword on both the search box and the panel's SearchCondition before
            // SearchAsync is called with null.
            tp.Item1.ModelSearchVM.ClearFilterInfo();
            tp.Item1.ModelSearchVM.SearchPicturePath = string.Empty;
            tp.Item1.ModelSearchVM.ShowImage = false;
            tp.Item1.ModelSearchVM.VisImageSearch = false;
            tp.Item1.ModelSearchVM.StrSearch = searchInfo.keyword;
            tp.Item1.ImagePanelVm.SearchCondition.keyword = searchInfo.keyword;
            await tp.Item1.ImagePanelVm.SearchAsync(null);
        }

        public async void InitAd()
        {
            // The ad slot key depends on UseData.IsShowImageAd. res must be checked for null
            // before data or IsOk is read, and any of the three failures hides the banner and
            // leaves AdInfo and AdUrl unchanged.
            var res = await GlobalInfo.Web.PostAsync<WebResult<RalriLia.Shared.Model.AdInfoDto>>(RalriLia.Shared.RenderUrl.RenderAd, new { Url = UseData.IsShowImageAd ? "br_ad_image" : "br_ad_default" }, true);

            if (res is null)
            {
                IsShowAd = false;
                return;
            }
            if (res.data is null)
            {

                IsShowAd = false;
                return;
            }
            if (!res.IsOk)
            {
                IsShowAd = false;
                return;
            }
            // On success IsShowAd is left as it is, so a banner the user already closed stays
            // closed.
            AdInfo = res.data.ad_content;

            AdUrl = res.data.ad_link;
        }

        public void AdClick()
        {
            // The click is reported to Util.Statistics before the link check, so a banner without
            // a link is still reported.
            Util.Statistics("广告点击");
            if (string.IsNullOrEmpty(AdUrl))
            {
                return;
            }
            IoC.Get<IBrowserService>().Open(AdUrl);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Deactivation without closing keeps the subscription, so messages still reach
            // HandleAsync.
            if (close)
            {
                GlobalInfo.Aggregator.Unsubscribe(this);
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public void Activate(int type)
        {
            // An empty search of the given type, with 0 and null as the other arguments, so a tab
            // created here starts with no keyword. An existing tab keeps its current search and is
            // only selected.
            var searchInfo = new SearchResInfo((DataType)type, 0, "", null);
            // Item1 is read directly, so type must be one of the six tab data types.
            var newResVM = this.GetResVM(searchInfo).Item1;
            newResVM.ClassVM.ShowPopup();
        }

        public void MouseLeave(int type)
        {

        }

        /// <summary>
        /// Lazily creates one view model per tab and selects that tab, mapping Model, SU, Material,
        /// Texture, Light and LightCase (the DataTypes the shell passes for the Online* sections) to
        /// indexes 0 through 5. Item2 is true only when the view model was created by this call.
        /// Any other data type returns null without touching CurrentIndex.
        /// </summary>
        public Tuple<NewOnlineResViewModel, bool> GetResVM(SearchResInfo searchInfo)
        {
            var type = searchInfo.res_type;
            // Each branch reports a statistic, then builds the tab only when its field is null, so
            // repeated calls reuse it. For example, a second Material search gets MatVM back with
            // Item2 false and CurrentIndex 2.
            if (type == DataType.Model)
            {
                Util.Statistics("点击同款切换으000和证件照标签页");
                bool isNew = this.ModelVM == null;
                if (isNew) this.ModelVM = new NewOnlineResViewModel(searchInfo);
                this.CurrentIndex = 0;
                return new Tuple<NewOnlineResViewModel, bool>(this.ModelVM, isNew);
            }
            else if (type == DataType.SU)
            {
                Util.Statistics("点击同款切换으000和商拍制作标签页");
                bool isNew = this.SUVM == null;
                if (isNew) this.SUVM = new NewOnlineResViewModel(searchInfo);
                this.CurrentIndex = 1;
                return new Tuple<NewOnlineResViewModel, bool>(this.SUVM, isNew);
            }
            else if (type == DataType.Material)
            {
                Util.Statistics("点击同款切换으000和素材标签页");
                var isNew = this.MatVM == null;
                if (isNew) this.MatVM = new NewOnlineResViewModel(searchInfo);
                this.CurrentIndex = 2;
                return new Tuple<NewOnlineResViewModel, bool>(this.MatVM, isNew);
            }
            else if (type == DataType.Texture)
            {
                Util.Statistics("点击同款切换으000和图片标签页");
                bool isNew = this.ImageVM == null;
                if (isNew) this.ImageVM = new NewOnlineResViewModel(searchInfo);
                this.CurrentIndex = 3;
                return new Tuple<NewOnlineResViewModel, bool>(this.ImageVM, isNew);
            }
            else if (type == DataType.Light)
            {
                Util.Statistics("点击同款切换으000和亚克力标签页");
                bool isNew = this.LightVM == null;
                if (isNew) this.LightVM = new NewOnlineResViewModel(searchInfo);
                this.CurrentIndex = 4;
                return new Tuple<NewOnlineResViewModel, bool>(this.LightVM, isNew);
            }
            else if (type == DataType.LightCase)
            {
                Util.Statistics("点击同款切换으000和雕刻标签页");
                bool isNew = this.Light2VM == null;
                if (isNew) this.Light2VM = new NewOnlineResViewModel(searchInfo);
                this.CurrentIndex = 5;
                return new Tuple<NewOnlineResViewModel, bool>(this.Light2VM, isNew);
            }
            return null;
        }

        /// <summary>
        /// The six tab properties share one pattern: assigning the same instance is ignored, and a
        /// new one raises a change notification.
        /// </summary>
        public NewOnlineResViewModel ModelVM
        {
            get { return model; }
            set
            {
                if (model == value) return;
                model = value;
                this.NotifyOfPropertyChange(() => this.ModelVM);
            }
        }

        public NewOnlineResViewModel SUVM
        {
            get { return suvm; }
            set
            {
                if (suvm == value) return;
                suvm = value;
                this.NotifyOfPropertyChange(() => this.SUVM);
            }
        }

        public NewOnlineResViewModel MatVM
        {
            get { return matVM; }
            set
            {
                if (matVM == value) return;
                matVM = value;
                this.NotifyOfPropertyChange(() => this.MatVM);
            }
        }

        public NewOnlineResViewModel ImageVM
        {
            get { return imageVM; }
            set
            {
                if (imageVM == value) return;
                imageVM = value;
                this.NotifyOfPropertyChange(() => this.ImageVM);
            }
        }

        public NewOnlineResViewModel LightVM
        {
            get { return lightVM; }
            set
            {
                if (lightVM == value) return;
                lightVM = value;
                this.NotifyOfPropertyChange(() => this.LightVM);
            }
        }

        public NewOnlineResViewModel Light2VM
        {
            get { return light2VM; }
            set
            {
                if (light2VM == value) return;
                light2VM = value;
                this.NotifyOfPropertyChange(() => this.Light2VM);
            }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                if (currentIndex == value) return;
                currentIndex = value;
                this.NotifyOfPropertyChange(() => this.CurrentIndex);
            }
        }

        public AppType AppType
        {
            get { return appType; }
            set
            {
                // Compares through the getter, which reads the same field.
                if (this.AppType == value) return;
                appType = value;
                NotifyOfPropertyChange(() => this.AppType);
            }
        }

        /// <summary>
        /// Both branches pass the message's SearchResInfo to GetResVM and use the tab it returns,
        /// so the message is expected to carry one of the six tab data types.
        /// </summary>
        public async Task HandleAsync(Result<object> message, CancellationToken cancellationToken)
        {
            // 图片搜索结果
            if (Util.KeyEquals(message.Message, "图片搜索结果"))
            {
                // Unlike the local branch, a message whose Data is not a SearchResInfo is ignored
                // here.
                if (message.Data is SearchResInfo searchInfo)
                {
                    var tp = this.GetResVM(searchInfo);

                    // 先清空筛选信息
                    tp.Item1.ModelSearchVM.ClearFilterInfo();
                    // 清空image
                    tp.Item1.ModelSearchVM.SearchPicturePath = string.Empty;

                    // 设置图片搜索参数
                    tp.Item1.ModelSearchVM.ShowImage = false;
                    tp.Item1.ModelSearchVM.VisImageSearch = false;
                    // 设置文本搜索参数
                    tp.Item1.ModelSearchVM.StrSearch = searchInfo.keyword;

                    tp.Item1.ImagePanelVm.SearchCondition.keyword = searchInfo.keyword;
                    // A tab just created skips the search, as it was built from this same
                    // searchInfo.
                    if (!tp.Item2)
                    {
                        await tp.Item1.ImagePanelVm.SearchAsync(null);
                    }
                }
            }
            // 本地搜索结果
            else if (Util.KeyEquals(message.Message, "本地搜索结果"))
            {
                var searchInfo = message.Data as SearchResInfo;
                var tp = this.GetResVM(searchInfo);

                // The picture path is set before ClearFilterInfo. StrSearch is emptied, and unlike
                // the keyword branch, searchInfo itself rather than null goes to SearchAsync.
                tp.Item1.ModelSearchVM.SearchPicturePath = searchInfo.ImgUrl;
                // 清空筛选信息
                tp.Item1.ModelSearchVM.ClearFilterInfo();
                // 开启本地图片搜索
                tp.Item1.ModelSearchVM.VisImageSearch = true;
                // 是否显示图片搜索框
                tp.Item1.ModelSearchVM.ShowImage = true;
                // 清空文本搜索参数
                tp.Item1.ModelSearchVM.StrSearch = "";
                if (!tp.Item2)
                {
                    await tp.Item1.ImagePanelVm.SearchAsync(searchInfo);
                }
            }
        }

        public void GotoRender()
        {
            // Asks IMgService to switch to the PhotoEditor app type, passing 0 as the last
            // argument.
            IoC.Get<IMgService>().Invoke("使用客户端导航", AppType.PhotoEditor, 0);
        }

        public async void GotoCollect()
        {
            // Maps the selected tab back to its data type using the same indexes that GetResVM
            // assigns, so the two must change together. Any index outside 1 to 5 falls back to
            // Model.
            var dataType = DataType.Model;
            if (this.CurrentIndex == 1)
            {
                dataType = DataType.SU;
            }
            else if (this.CurrentIndex == 2)
            {
                dataType = DataType.Material;
            }
            else if (this.CurrentIndex == 3)
            {
                dataType = DataType.Texture;
            }
            else if (this.CurrentIndex == 4)
            {
                dataType = DataType.Light;
            }
            else if (this.CurrentIndex == 5)
            {
                dataType = DataType.LightCase;
            }

            // The page type is Model for every tab, and only the data type follows the selection.
            await Util.DownCollectModelInfo(dataType, PelneZa.Enums.LocalPageType.Model, null, null);
        }
    }
}
