/*
 * Loads the recommended resources for one detail item and exposes them to a Caliburn.Micro WPF
 * view. When the view loads, InitData takes a one-slot semaphore, clears the list on the first
 * page and calls SearchData. SearchData posts the detail parameters to a recommend endpoint keyed
 * by the resource id, sets a layout on each returned item and appends it to HomePageLst. Scrolling
 * to the bottom raises PageIndex and calls InitData again, but the IsBottom flag set after the
 * first successful reply stops further requests. SelectChanged updates the shared context and
 * waits on the same semaphore, and RefSearchInfo fills SearchInfoLst from a local database query.
 */
using Caliburn.Micro;
using KuWebHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using PelneZa.Enums;
using PelneZa.Models;
using Newtonsoft.Json;
using NLog;
using Microsoft.Win32;
using System.Data;
using System.Windows.Threading;

namespace PelneZa.ViewModels
{
    public class DetailRecommendImageViewModel : Screen
    {
        /// <summary>
        /// Starts at 1 so the first InitData clears HomePageLst; ScrollChanged raises it by one per
        /// bottom hit, even when that InitData call then returns early.
        /// </summary>
        private int PageIndex = 1;
        private int PageSize = 20;
        public bool IsBottom = false;
        private Dispatcher dispatcher;
        /// <summary>
        /// One slot, so at most one InitData load runs at a time; CurrentCount reads 0 while a load
        /// holds it.
        /// </summary>
        private SemaphoreSlim loadLock = new SemaphoreSlim(1, 1);
        public DetailRecommendImageViewModel(DetailRecommentParams param)
        {
            DetailParams = param;
        }

        /// <summary>
        /// 详情页的一项：resInfo 为其资源，type 为其资源类型
        /// </summary>
        public DetailRecommendImageViewModel(object resInfo, int type) : this(new DetailRecommentParams
        {
            ll_id = (resInfo as ResInfo)?.LLID ?? 0,
            res_name = (resInfo as ResInfo)?.ResName,
            ResType = (DataType)type
        })
        {
        }

        /// <summary>
        /// 加载锁：为 0 时正在加载
        /// </summary>
        public SemaphoreSlim HasLoadedMSL => loadLock;

        public object ResImagesViewModel { get; set; }

        /// <summary>
        /// InitData is async void, so CurrentSearchInfo is set as soon as the load reaches its
        /// first await, not after the data arrives.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            InitData();
            CurrentSearchInfo = "*";
        }


        private DetailRecommentParams _DetailParams;
        public DetailRecommentParams DetailParams
        {
            get => _DetailParams;
            set => _DetailParams = value;
        }

        public async void InitData()
        {
            if (_DetailParams == null)
                return;
            // A call made while a load holds the lock is dropped rather than queued behind it.
            if (loadLock.CurrentCount == 0)
            {
                return;
            }


            await loadLock.WaitAsync();

            if (PageIndex == 1)
            {
                // Clearing only on page 1 lets later pages append to what is already shown.
                HomePageLst.Clear();
            }
            await SearchData();
            loadLock.Release();
        }

        public async Task SearchData()
        {
            if (IsBottom)
            {
                return;
            }
            // Without a resource id there is nothing to ask for related resources about, so no
            // request is made.
            if (_DetailParams.ll_id == 0)
            {
                return;
            }
            // The whole parameter object is sent as the body, and the id is also appended to the
            // URL.
            var newres = await GlobalInfo.Web.PostAsync<WebResult<List<ResDto>>>(RalriLia.Shared.Render.ResUrl.DetailRecommend + _DetailParams.ll_id, _DetailParams, true);

            if (newres != null && newres.IsOk && newres.Data != null)
            {
                // The recommend list comes whole in one reply.
                IsBottom = true;
                // The margin row comes from the page counter at reply time, so items from one
                // reply all share the same top margin.
                int pageIndex = PageIndex;
                if (PageIndex == 1)
                {
                    pageIndex = 1;
                }
                foreach (var v in newres.Data)
                {
                    v.Width = 200;
                    v.Height = 230;
                    v.IsBottom = "0";
                    // The top margin grows by 45 per page, e.g. page 1 gives Top 45 and page 2
                    // gives Top 90, with Left fixed at 75.
                    double mMarginTop = 45 * pageIndex;
                    v.MarginTop = new Thickness() { Top = mMarginTop, Left = 75 };
                    HomePageLst.Add(v);
                }
                // Runs after the items are in HomePageLst, so the URL rewrite below edits objects
                // the view already holds.
                DownloadImg(newres.Data);
            }
        }

        private ObservableCollection<ResDto> _HomePageLst = new ObservableCollection<ResDto>();
        public ObservableCollection<ResDto> HomePageLst
        {
            get => _HomePageLst;
            set { _HomePageLst = value; }
        }

        private int _ItemPanelHeight;

        public int ItemPanelHeight
        {
            get => _ItemPanelHeight;
            set { _ItemPanelHeight = value; }
        }

        RelayCommand _DoubleClick;

        public RelayCommand DoubleClick { get => _DoubleClick; }


        public void DownloadImg(List<ResDto> homeRes)
        {
            // When dispatcher is null the null-conditional yields null, the comparison is false
            // and the method runs inline. When it is set and the caller is on another thread, the
            // call is re-posted to the dispatcher thread.
            if (false == dispatcher?.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => DownloadImg(homeRes)));
                return;
            }
            var ss = HomePageLst.OrderBy(o => o.AspectRatio).ToList();
            // Only the first PageSize items are looked at, e.g. with 25 items only indexes 0 to 19
            // get a prefix. Paths that do not start with "http" get a fixed host prefix.
            for (int i = 0; i < PageSize && i < homeRes.Count; i++)
            {
                if (!homeRes[i].ImageUrl.StartsWith("http"))
                {
                    homeRes[i].ImageUrl = $@"http://images.example/{homeRes[i].ImageUrl}";
                }
            }
        }


        private string _CurrentSearchInfo;
        public string CurrentSearchInfo
        {
            get => _CurrentSearchInfo;
            set { _CurrentSearchInfo = value; }
        }
        RelayCommand _SelectChangedCommand;
        public RelayCommand SelectChangedCommand { get => _SelectChangedCommand; }

        public async Task SelectChanged(string searchTxt)
        {
            // This menu value is set on every call, whatever the current search type is.
            PartsDistributeContext.Current.HomeMenu0 = HomeMenuType.优质工厂;
            if (PartsDistributeContext.Current.CurrentSearchType == DataType.ShopProducts1688)
            {
                PartsDistributeContext.Current.PublishType = PublishType.Detail;
                PartsDistributeContext.Current.IsJuageSearch = true;

                // Waits for a running load to end and gives the lock straight back, so the release
                // always follows a held wait.
                await loadLock.WaitAsync();
                loadLock.Release();
            }

        }


        RelayCommand _ImageSearchCmd2;
        public RelayCommand ImageSearchCmd2 { get => _ImageSearchCmd2; }
        private string _SearchTxt;
        public string SearchTxt
        {
            get
            {
                return _SearchTxt;
            }
            set { _SearchTxt = value; }
        }
        public void RefSearchInfo()
        {
            var searchList = new List<ExpoSearchItem>();

            using (DbHelperStock dbhelper = new DbHelperStock())
            {
                string sql = $"select * from {RalriLiaConstant.DB_SEARCH_STOCK_TABLE} where search_type='1688搜索' and is_ver='V108' and src!='*' and  payload!='{{\"keyWord\": \"首页搜索\"}}' order by id desc limit 10";
                ExpoSearchItem[] arry = dbhelper.ReadDataPerson<ExpoSearchItem>(sql);

                searchList.AddRange(arry);
            }

            // Replaces the whole collection with the payload of up to ten rows, newest id first.
            SearchInfoLst = new ObservableCollection<string>(searchList.Select(o => o.payload).ToList());
        }



        RelayCommand _SearchCmd;
        public RelayCommand SearchCmd { get => _SearchCmd; }
        public async void ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (IsVerticalScrollBarAtButtom((ScrollViewer)e.OriginalSource))
            {
                // Runs on the UI synchronization context, so the page bump and the list changes
                // happen on the UI thread. Because InitData is async void, this await ends before
                // the load itself finishes.
                await Task.Factory.StartNew(() =>
                {
                    PageIndex = PageIndex + 1;
                    InitData();
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());

            }
        }
        private Thickness _MarginTop;
        public Thickness MarginTop
        {
            get { return _MarginTop; }
            set { _MarginTop = value; }
        }
        public bool IsVerticalScrollBarAtButtom(ScrollViewer s)
        {
            // Counts as bottom within one pixel, e.g. ScrollableHeight 500 and offset 499.5 differ
            // by 0.5 and pass.
            return Math.Abs(s.ScrollableHeight - s.VerticalOffset) < 1;
        }

        private bool _IsShowTop = true;
        public bool IsShowTop
        {
            get => _IsShowTop;
            set { _IsShowTop = value; }
        }

        private Visibility _VisImageSearch;
        public Visibility VisImageSearch
        {
            get { return _VisImageSearch; }
            set { _VisImageSearch = value; }
        }


        private bool _isOpen;
        public bool IsOpen
        {
            get => _isOpen;
            set { _isOpen = value; }
        }
        private ObservableCollection<string> _SearchInfoLst = new ObservableCollection<string>();
        public ObservableCollection<string> SearchInfoLst
        {
            get => _SearchInfoLst;
            set { _SearchInfoLst = value; }
        }

        public void SliderBehavior()
        {
            _SelectChangedCommand.Execute(null);
        }

        private async void ApplyBianyiToOrder(object a)
        {

        }



        private void test(object a)
        {

        }
    }
}
