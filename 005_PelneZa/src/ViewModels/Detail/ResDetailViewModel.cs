/*
 * Hosts a resource detail screen built from three child view models (main info, appended search
 * results, recommended images), all created from the same resource info and type. Once the view
 * has loaded, scrolling the outer viewer near its bottom starts loading the next unloaded
 * HTML-collector search list with the current search text. SetTop wires a waterfall layout's
 * scroll to fetch recommended images. The close helpers act on the parent conductor's list of
 * children, keeping only items that expose an IsSelected property.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MImageWaterfallView.Controls;
using Caliburn.Micro;
using PelneZa.Models;
using PelneZa.ViewModels.Detail;
using System.Diagnostics;
using Newtonsoft.Json;
using NLog.Config;
using Microsoft.Xaml.Behaviors;
using PelneZa.Helpers;
using PelneZa.Views.Search;
using KuWebHelper;

namespace PelneZa.ViewModels.Detail {
    public class ResDetailViewModel : ScreenEx {
        private Grid mainViewer;
        private Grid MainViewer {
            get {
                // The view root must be a Grid, or this cast throws.
                if (mainViewer == null)//防止mainViewer未及时加载
                {
                    mainViewer = (Grid)this.GetView();
                }
                return mainViewer;
            }
        }

        readonly object imageHandler = new object();
        private readonly int pageSize = 50;
        //先对已有的资源进行查询，然后进行搜索，把搜索结果显示出来用以浏览
        //1.找到远程的图像组
        //2.对图像进行缓存
        //3.显示缓存后的图像组

        object resDetLeftVM;
        DetailAppendSearchViewModel resDetAppSearchVM;//显示搜索的外部资源列表
        DetailRecommendImageViewModel resDetRecommVM;//显示相关图片列表
        /// <summary>
        /// Created with three slots in OnViewLoadedEx, which must run before ScrollChanged waits on
        /// it.
        /// </summary>
        SemaphoreSlim recImgsSemaphore;
        /// <summary>
        /// While true, ScrollChanged returns before any loading, though it still makes sure the
        /// translate panel is attached.
        /// </summary>
        bool autoScroll = false;

        /// <summary>
        /// ImageSearchCmd is set by its property initializer, so it already exists when this body
        /// hands its Command to the search list as the click callback.
        /// </summary>
        public ResDetailViewModel(object resInfo, int type) {//resInfo:explore：ItemsViewItemEx和localalbum:AlbumItemEx，
            this.DetailInfoViewModel = new ResDetailMainViewModel(resInfo, type);
            this.DetailAppendSearchVM = new DetailAppendSearchViewModel(resInfo, type) { RelatedResClickCallback = this.ImageSearchCmd.Command };
            this.RecommendViewModel = new DetailRecommendImageViewModel(resInfo, type);
        }
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view) {
            base.OnViewLoadedEx(isFirstLoadView, view);
            resDetRecommVM = (DetailRecommendImageViewModel)this.RecommendViewModel;
            resDetAppSearchVM = (DetailAppendSearchViewModel)this.DetailAppendSearchVM;
            resDetLeftVM = this.DetailInfoViewModel;
            recImgsSemaphore = new SemaphoreSlim(3);
        }

        /// <summary>
        /// Trims items from the end of the parent's Source while the last one has no IsSelected
        /// property, then activates the new last item. For example, [A(has IsSelected), B, C]
        /// removes C and B, then activates A. If every item is removed, nothing is activated.
        /// </summary>
        public async void CloseCurrentItem() {
            var views = ((IConductor)this.Parent).GetChildren();
            CachListEx lst = views as CachListEx;
            var vv = lst.Source;
            while (vv.Count > 0 && vv.LastOrDefault().GetType().GetProperty("IsSelected") == null) {
                vv.RemoveAt(vv.Count - 1);
            }
            if (vv.Count > 0) {
                this.PreForActivatedItem(vv.LastOrDefault());
            }
        }

        /// <summary>
        /// Items without IsSelected are skipped; each remaining child is closed in turn, and each
        /// close is awaited before the next starts.
        /// </summary>
        public async void CloseOtherAllItem() {
            var views = ((IConductor)this.Parent).GetChildren();
            CachListEx lst = views as CachListEx;
            foreach (var subView in lst) {
                if (subView.GetType().GetProperty("IsSelected") == null) {
                    continue;
                }
                await ((IScreen)subView).TryCloseAsync();
            }
        }

        /// <summary>
        /// Requires DetailInfoViewModel to be a ResDetailMainViewModel, or the cast throws.
        /// </summary>
        private int Type => ((ResDetailMainViewModel)DetailInfoViewModel).Type;
        public object DetailInfoViewModel { set => resDetLeftVM = value; get => resDetLeftVM; }
        public DetailAppendSearchViewModel DetailAppendSearchVM { set => resDetAppSearchVM = value; get => resDetAppSearchVM; }
        public DetailRecommendImageViewModel RecommendViewModel { set => resDetRecommVM = value; get => resDetRecommVM; }

        /// <summary>
        /// Attaches the shared translate panel before the autoScroll check, so it is put back even
        /// when loading is skipped.
        /// </summary>
        public async void ScrollChanged(object sender, ScrollChangedEventArgs e) {
            var s = sender as ScrollViewer;
            if (!this.MainViewer.Children.Contains(MTranslatePanel.GetInstance())) {
                this.MainViewer.Children.Add(MTranslatePanel.GetInstance());
            }
            if (autoScroll) {
                return;
            }
            if (IsVerticalScrollBarAtButtom(s) == true) {
                // Stops when the recommendation list's HasLoadedMSL count has reached zero.
                if (resDetRecommVM.HasLoadedMSL.CurrentCount <= 0) {
                    return;
                }
                // Waiting and then releasing at once holds no slot. It only delays until one of
                // the three slots is free.
                await recImgsSemaphore.WaitAsync();
                recImgsSemaphore.Release();
                foreach (var vm in this.DetailAppendSearchVM.ViewModelLst) {
                    if (vm == null) { continue; }
                    // IniType is read by reflection, so each list view model must have that
                    // property with a non-null value.
                    var str = vm.GetType().GetProperty("IniType").GetValue(vm).ToString();
                    var resVM = vm as ResourcesViewModelBase;
                    if (str == "SearchForHtmlHtmlCollector") {
                        if (!resVM.HasLoadedMSL.IsSet) {
                            resVM.LoadData(this.CurrentSearchInfo);
                            // The break limits each scroll event to starting one list load.
                            break;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Returns true within 200 units of the end. With extent 2000 and height 800, offset 1000
        /// gives 2000 &gt;= 2000 (true), while offset 999 gives false. An offset of 0 never counts,
        /// so content that has not been scrolled never triggers loading.
        /// </summary>
        public bool IsVerticalScrollBarAtButtom(ScrollViewer s) {
            if (s.VerticalOffset > 0 && s.ExtentHeight != 0 && s.ActualHeight != 0) {
                if (((s.VerticalOffset + s.ActualHeight + 200) >= s.ExtentHeight)) {

                    return true;
                }
            }
            return false;
        }

        public RelayCommand SelectChangedCommand { get; } = new RelayCommand(o => {
        });

        /// <summary>
        /// The parameter must be null or a ResDetailViewModel, or the cast throws. The callback
        /// always receives null.
        /// </summary>
        public RelayCommand SearchCmd { get; } = new RelayCommand(async (o) => {
            ResDetailViewModel a = (ResDetailViewModel)o;
            await AppendSearchImageClickCallback(null);
        });

        //是否处于输入时
        public bool IsOpen {
            set {
                isOpen = value;
            }
            get {
                return isOpen;
            }
        }
        bool isOpen;
        //输入内容
        public string SearchTxt {
            set {
                this.search_txt = value;

            }
            get {
                return search_txt;
            }
        }
        string search_txt;
        //关联
        public ObservableCollection<string> SearchInfoLst {
            set {
                bottomViewModel = value;
            }
            get {
                return bottomViewModel;
            }
        }
        ObservableCollection<string> bottomViewModel;
        /// <summary>
        /// Passed to LoadData of the search list that ScrollChanged picks.
        /// </summary>
        public string CurrentSearchInfo {
            set {
                currentSearchInfo = value;
            }
            get {
                return currentSearchInfo;
            }
        }

        private string currentSearchInfo;
        private bool showTop;
        private static ResDetailViewModel resDetailVM;

        /// <summary>
        /// Only this property raises change notification. SetTop reads and clears the backing field
        /// directly.
        /// </summary>
        public bool IsShowTop { set { showTop = value; NotifyOfPropertyChange(() => IsShowTop); } get { return showTop; } }

        /// <summary>
        /// Unlike SearchCmd, the callback's task is not awaited.
        /// </summary>
        public RelayCommand ImageSearchCmd { get; } = new RelayCommand((o) => {
            ResDetailViewModel resDetailViewModelCx = (ResDetailViewModel)o;
            AppendSearchImageClickCallback(null);
        });
        /// <summary>
        /// Both child lists get the main info view model as their ResImagesViewModel before the
        /// translate panel is attached.
        /// </summary>
        public override void LoadData() {
            this.resDetRecommVM.ResImagesViewModel = this.DetailInfoViewModel;
            this.resDetAppSearchVM.ResImagesViewModel = this.DetailInfoViewModel;
            this.MainViewer.Children.Add(MTranslatePanel.GetInstance());
        }

        /// <summary>
        /// Every call adds another handler. The test fires when the offset is within 1 unit of the
        /// end: with extent 3000 and viewport 1000, that means offsets of 1999 or more.
        /// </summary>
        public void SetTop(MImageWaterfallView.Controls.MUllayout sc) {
            sc.ScrollChanged += (async (s, args) => {
                if (args.VerticalOffset + 1 >= sc.ExtentHeight - sc.ViewportHeight) {//ScrollChanged在resDetAppSearchVM.ImagesLoadCounterMSL.IsSet == false也产生触发，因此需要增加判断resDetAppSearchVM.ImagesLoadCounterMSL.IsSet == false条件。
                    if (showTop) {
                        System.Diagnostics.Debug.Print($"detailviewmodel-{sc.Name}{sc.ViewportHeight}{sc.ExtentHeight}{args.VerticalOffset + 1}{args.ExtentHeightChange}", new object[0]);
                        resDetAppSearchVM.OnGetRecommondImage();
                    }
                    // Each event that reaches the bottom starts its own 15-second delay. After it,
                    // showTop is cleared and the counter reset, whether or not images were
                    // requested.
                    await Task.Delay(15000);
                    showTop = false;
                    resDetAppSearchVM.ImagesLoadCounterMSL.Reset();
                }
            });
        }

        async void MergeResources(object a) {
            // Reset before the merge starts, so anything that checks HasLoadedMSL sees the list as
            // not loaded while the merge runs.
            HasLoadedMSL.Reset();

            //更新云库的录数
            await mSQL.ResMergeOperateAsync(this);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            await Task.Delay(1000);
        }
        /// <summary>
        /// ShowDialog blocks until the bar closes, so SearchCmd runs afterwards, using the dialog's
        /// DataContext as its parameter. This view model stays a logical child of the bar only
        /// while the dialog is open.
        /// </summary>
        async Task ShowSearchBarAsync() {
            var command = this.SearchCmd.Command;
            SearchTxtBar searchTxtBar = new SearchTxtBar();
            searchTxtBar.Owner = System.Windows.Application.Current.MainWindow;
            searchTxtBar.AddLogicalChild(this);
            searchTxtBar.ShowDialog();
            var searchViewModel = searchTxtBar.DataContext as ResDetailViewModel;
            if (command.CanExecute(searchViewModel)) {
                command.Execute(searchViewModel);
            }
            searchTxtBar.RemoveLogicalChild(this);
        }

        /// <summary>
        /// Accepts an ItemsViewItemEx or an AlbumItemEx, like the constructor. Any other argument
        /// leaves resTmp null, and the check below then throws.
        /// </summary>
        void PrepareResImages(object a) {
            ItemsViewItemEx iteminfo = a as ItemsViewItemEx;
            AlbumItemEx iteminfo1 = a as AlbumItemEx;
            ResDto resTmp = null;
            if (iteminfo != null) {
                resTmp = (ResDto)iteminfo.dto2;
            } else if (iteminfo1 != null) {
                resTmp = (ResDto)iteminfo1.dto2;
            }
            if (resTmp.ImgSrcs == null) {
                // ImgSrcs is filled only when empty, from the first element of ImgSrcs2's result
                // for this resource and the root path.
                resTmp.ImgSrcs = resTmp.ImgSrcs2.GetValue(new object[] { resTmp, GlobalData.RootPath })[0];
            }
        }
    }
}
