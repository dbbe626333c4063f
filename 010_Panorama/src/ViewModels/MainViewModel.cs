/*
 * Backs the panorama list window. It fills the member and category lists, then loads panoramas one
 * page at a time from DynamicServices and appends each page to PanoramaCollections. The page count
 * comes from a total with eight items per page. Category, member and keyword changes go through
 * ResetSelection and reload from page 1, and scrolling to the bottom requests the next page.
 * LoadedData and the scroll handler share currentPage and morePages to keep paging in order.
 * Panoramas built in the composite window arrive through HandleAsync, and the window won't close
 * while any item is still rendering.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using Panorama.Models;

namespace Panorama.ViewModels
{
    [LiuYunKuMetadata(AppType.Panorama)]
    public partial class MainViewModel : Screen, IApp, IHandle<CompositeViewModel>
    {
        bool EventEnabled = false;
        /// <summary>
        /// The next page to request, counting from 1. ResetSelection sets it back to 1, and each
        /// finished load sets it to the loaded page plus one.
        /// </summary>
        int currentPage = 1;
        // Whether a page after the ones shown remains; false while a page is loading.
        bool morePages = false;
        bool isInitialized = false;
        #region Properties

        bool indeterminateState = true;
        /// <summary>
        /// Captured from the first scroll event. Until then, ResetSelection skips scrolling to the
        /// top.
        /// </summary>
        ScrollViewer panoramaScroller = null;

        AppType appType;
        public AppType AppType
        {
            get { return appType; }
            set { appType = value; }
        }

        /// <summary>
        /// The dispatcher of the thread that built this view model. LoadedData hands it to every
        /// PanoramaViewModel it creates.
        /// </summary>
        Dispatcher dispatcher;
        public Dispatcher AppDispatcher
        {
            get { return dispatcher; }
            set
            {
                dispatcher = value;
            }
        }

        public bool Indeterminate
        {
            get { return indeterminateState; }
            set { Set(ref indeterminateState, value); }
        }

        bool enterpriseEnabled = false;
        public bool EnterpriseMode
        {
            get { return enterpriseEnabled; }
            set { Set(ref enterpriseEnabled, value); }
        }

        bool allSelectedState = false;
        public bool AllSelectedCheck
        {
            get { return allSelectedState; }
            set { Set(ref allSelectedState, value); }
        }

        ObservableCollection<PanoramaViewModel> panoramaItems = new ObservableCollection<PanoramaViewModel>();
        public ObservableCollection<PanoramaViewModel> PanoramaCollections
        {
            get { return panoramaItems; }
            set { Set(ref panoramaItems, value); }
        }

        ObservableCollection<PanoramaType> panoramaTypeItems = new ObservableCollection<PanoramaType>();
        public ObservableCollection<PanoramaType> PanoramaTypeCollections
        {
            get { return panoramaTypeItems; }
            set { Set(ref panoramaTypeItems, value); }
        }

        PanoramaType selectedType = null;
        public PanoramaType TypeSelected
        {
            get { return selectedType; }
            set
            {
                Set(ref selectedType, value);
            }
        }

        ObservableCollection<MemberData> memberItems = new ObservableCollection<MemberData>();
        public ObservableCollection<MemberData> MemberCollections
        {
            get { return memberItems; }
            set { Set(ref memberItems, value); }
        }

        MemberData selectedMember = null;
        public MemberData MemberSelected
        {
            get { return selectedMember; }
            set
            {
                Set(ref selectedMember, value);
            }
        }

        string keywordText = string.Empty;
        public string Keyword
        {
            get { return keywordText; }
            set { Set(ref keywordText, value); }
        }

        Advertising advertising;
        public Advertising Ads
        {
            get { return advertising; }
            set { Set(ref advertising, value); }
        }

        #endregion

        #region Constructor

        public MainViewModel()
        {
            AppDispatcher = Dispatcher.CurrentDispatcher;
            EnterpriseMode = GlobalInfo.IsEnterprise;

            if (EnterpriseMode)//加载公告（企业版）
            {
                // Invoke runs LoadAds synchronously on the UI thread before the constructor
                // returns.
                Application.Current.Dispatcher.Invoke(() => { LoadAds(); });
            }
        }

        #endregion

        #region Methods

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Members and the category change handler are set up before AfterViewLoaded runs.
            InitializeData();
            AfterViewLoaded();
        }

        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Closing is allowed only when no item is rendering. Otherwise a message asks the user
            // to wait, and returning false keeps the window open.
            bool rt = PanoramaCollections.Any(p => p.Rendering);
            if (rt)
            {
                System.Windows.MessageBox.Show("请等待任务完成后再关闭窗口！", "提示");
            }

            return Task.FromResult(rt == false);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public async void InitializeData()
        {
            // The categories are filled once, by activation (OnActivateAsync).

            #region 加载成员记录

            CoreUtil.ForEachEx(LicenseNo.Where(c => !string.IsNullOrWhiteSpace(c)), m =>
            {
                // Only the first member record for each license number is kept, and a number with
                // no record is skipped. A member's Marked event reloads through LoadedData.
                var member = DynamicServices.GetMemberData(m, AppType).FirstOrDefault();
                if (member != null)
                {
                    member.Marked += (s, e) => { LoadedData(); };
                    MemberCollections.Add(member);
                }
            });
            // This is null when no member was found, and LoadedData then sends an empty member
            // key.
            MemberSelected = MemberCollections.FirstOrDefault();

            #endregion
            // Subscribed only after the members load, so a later addition or removal of a category
            // resets the selection to the first category.
            PanoramaTypeCollections.CollectionChanged += PanoramaTypeCollections_CollectionChanged;
        }

        private void PanoramaTypeCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Take(1).FirstOrDefault gives the first category, or null when the list is empty,
                // and a null selection sends an empty type value.
                TypeSelected = PanoramaTypeCollections.Take(1).FirstOrDefault();
            }
        }

        void ResetSelection()
        {
            // Called before every fresh search. It returns paging to page 1, clears the select-all
            // box and scrolls the list to the top when a scroller is known.
            currentPage = 1;
            AllSelectedCheck = false;
            if (panoramaScroller != null) panoramaScroller.ScrollToHome();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="scroll">是否滚动到列表顶部</param>
        public async void LoadedData(bool scroll = false)
        {
            // The page asked for: the answer is read against it, not against a later request's.
            int page = currentPage;
            // Cleared before the await, so scroll events during the request can't start a second
            // load.
            morePages = false;
            morePages = await DynamicServices.GetPanorama(AuthHelper.License.LiceseKey, Keyword, AppType, page, MemberSelected != null ? MemberSelected.LiceseKey : string.Empty, TypeSelected != null ? TypeSelected.Value : string.Empty, (p, t) =>
            {
                p.AppDispatcher = AppDispatcher;
                // The page count is the total divided by eight, rounded up. With t = 17, 17 / 8 =
                // 2 plus 1 for the remainder gives 3 pages; with t = 16 it is exactly 2.
                int partePages = (t / 8 + ((0 == t % 8) ? 0 : 1));
                // Page 1 (a new search) drops the selection and the list shown; a later page is
                // appended to the ones already shown.
                if (page == 1)
                {
                    CoreUtil.ForEachEx(PanoramaCollections.Where(c => c.Selected), r => { r.Selected = false; });
                    PanoramaCollections.Clear();
                }
                CoreUtil.ForEachEx(p.Select(r =>
                {
                    // Index is the item's place in the list.
                    PanoramaViewModel o = new PanoramaViewModel(r) { Index = PanoramaCollections.Count + 1 };
                    // Marking an item reloads through LoadedData.
                    o._MarkedChanged += (s, e) => { LoadedData(); };
                    return o;
                }), (m) =>
                {
                    PanoramaCollections.Add(m);
                });
                // With t = 17, loading page 1 sets this to 2, and 2 <= 3 returns true. After page
                // 3 it becomes 4, which returns false and ends paging.
                currentPage = page + 1;
                LoadAds();
                // scroll is true only when the caller wants the list put back at its top after the
                // load.
                if (scroll) panoramaScroller.ScrollToHome();
                // The returned flag tells whether the next page is within the page count, so the
                // caller sees whether more remain.
                return currentPage <= partePages;
            });
        }

        /// <summary>
        /// A scroll to the bottom of the list, or a page that leaves it short of the bottom, loads
        /// the next page while one remains.
        /// </summary>
        public void PanoramaScroll(ScrollChangedEventArgs e)
        {
            panoramaScroller = e.OriginalSource as ScrollViewer;
            // The bottom is in view when the offset plus the visible height reaches the full
            // content height. For example, offset 400 plus viewport 300 reaches extent 700, so the
            // next page loads.
            if (morePages && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight) LoadedData();
        }

        public void TypeSelectedChanged()
        {
            // These handlers do nothing until EventEnabled is true, nor while activation fills the
            // lists (isLoaded false), so setting the selections there triggers no reload.
            if (!EventEnabled || !isLoaded) return;
            ResetSelection();
            LoadedData();
        }

        public void MemberSelectedChanged()
        {
            if (!EventEnabled || !isLoaded) return;
            ResetSelection();
            LoadedData();
        }

        public void KeywordEnter(KeyEventArgs e)
        {
            // Pressing Enter runs a fresh search from page 1 with the current Keyword.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                ResetSelection();
                LoadedData();
            }
        }

        public void KeywordChanged(TextChangedEventArgs e)
        {
            if (e.Changes.First() == null)
            {
                return;
            }
            // Reloads from page 1 when the first change only removes text starting at offset 0, as
            // when the whole box is cleared. A change that adds text doesn't reload here.
            if (e.Changes.First().RemovedLength > 0 && e.Changes.First().AddedLength == 0 && e.Changes.First().Offset == 0)
            {
                ResetSelection();
                LoadedData();
            }
        }

        public void AllSelected(int i)
        {
            if (i == 0)
            {
                CoreUtil.ForEachEx(PanoramaCollections, r => { r.Selected = false; });
                return;
            }
            // Take(100) is applied before the Live filter, so only the first 100 items are
            // considered, and the Live items among them stay unselected. With 100 shown and 3 of
            // them Live, 97 are selected.
            CoreUtil.ForEachEx(PanoramaCollections.Take(100).Where(c => !c.Live), r => { r.Selected = true; });
        }

        public void ToWeb(string url)
        {
            IoC.Get<IBrowserService>().Open(url);
        }

        public void CompositePanorama()
        {
            // The window opens only when the company permission check passes.
            if (GlobalInfo.IsHaveCompanyPermission(Permissions.鹰眼, false, true))
            {
                Dictionary<string, object> setting = new Dictionary<string, object>();
                setting.Add("Topmost", true);
                setting.Add("Width", 480);
                setting.Add("Height", 620);
                setting.Add("ResizeMode", ResizeMode.NoResize);
                setting.Add("Title", "资源归集");
                // The composite window receives the category list. This class handles
                // CompositeViewModel messages in HandleAsync.
                var cvm = new CompositeViewModel(PanoramaTypeCollections);
                Caliburn.Micro.IoC.Get<IWindowManager>().ShowWindowAsync(cvm, null, setting);
            }
        }

        public Task HandleAsync(CompositeViewModel message, CancellationToken cancellationToken)
        {
            PanoramaViewModel vm = new PanoramaViewModel();
            // The committed panorama built by the composite window becomes the model.
            vm.Model = message.NewPanorama;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The render list is copied on the UI thread, because that collection is read
                // there; each image is numbered by its place, which names its upload part.
                vm.Renders = message.RenderCollections.Select((x, i) => { x.order = i; return x; }).ToList();
            });
            CopyPanorama(vm);

            // The work is done synchronously, so an already completed task is returned.
            return Task.FromResult(true);
        }

        #endregion

    }
}
