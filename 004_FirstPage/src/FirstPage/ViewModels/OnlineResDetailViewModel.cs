/*
 * View model for a resource's detail screen. It is built from a ResDto, fetches the full detail
 * through ApiPlatform in InitData (or replaces it from a URL in RefDetail), and keeps the result
 * in OnlineResDetailInfo. Switching tabs creates the download, compare, collection and comment
 * child view models on first use. On later visits it points existing children at the current
 * resource when its LLID or DetailUUID has changed. Mouse handlers choose a download channel and
 * pass the current detail on to EventCenter or to the right-hand image panel.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace FirstPage.ViewModels
{
    public partial class OnlineResDetailViewModel : Screen
    {
        #region 属性

        private DetailImageInfo _DetailImageInfo;
        /// <summary>
        /// The resource the screen was opened with; it stays fixed even after the detail is
        /// refreshed, and it seeds the collection tab.
        /// </summary>
        private ResDto _OldResDetailInfo;
        private ResDto OldResDetailInfo
        {
            get
            {
                return _OldResDetailInfo;
            }
            set
            {
                _OldResDetailInfo = value;
            }
        }

        /// <summary>
        /// Both are captured in the constructor, so they refer to the thread that created the view
        /// model.
        /// </summary>
        private TaskScheduler _UIThreadSchedule;
        private Dispatcher _UiThreadDisptcher;

        #endregion


        /// <summary>
        /// 构造
        /// </summary>
        public OnlineResDetailViewModel(ResDto resInfo)
        {
            this.OldResDetailInfo =  resInfo;
            OldResLst.Add(this.OldResDetailInfo);
            // FromCurrentSynchronizationContext throws when the current thread has no
            // synchronization context, so the constructor must run on the UI thread.
            _UIThreadSchedule = TaskScheduler.FromCurrentSynchronizationContext();
             _UiThreadDisptcher = Application.Current.Dispatcher;
            ImagePanelRightVM = new ImagePanelRightViewModel();
            // The right panel view model must exist before it is handed to SimpleMonitor together
            // with RefMaxImage.
            SimpleMonitor.Instance.Invoke(ImagePanelRightVM, RefMaxImage);

            ImageItems = new ObservableCollection<DetailImageInfo>();

        }

        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            return base.OnDeactivateAsync(close, cancellationToken);
        }


        /// <summary>
        /// 初始化详情数据
        /// </summary>
        /// <returns></returns>
        public async Task InitData()
        {
            //获取视频详情信息
            var newRes = await ApiPlatform.Instance.GetResDetail(OldResDetailInfo);
            // If the API returns null, OnlineResDetailInfo becomes null and TabSelectionChanged
            // ignores every tab until a detail is loaded.
            OnlineResDetailInfo = newRes;

            var detailUrl = newRes?.OnlineDetailReq.DetailReqUrl;
            {
                Console.WriteLine("详情界面：详情数据获取成功");
            }

        }


        //刷新详情
        public async Task RefDetail(string detaiUrl)
        {
            // The refreshed detail replaces OnlineResDetailInfo, and the next tab switch compares
            // its LLID and DetailUUID against the child view models to decide whether they reload.
            var newDetailInfo = await ApiPlatform.Instance.RefDetail(detaiUrl);

            OnlineResDetailInfo = newDetailInfo;


        }

        #region 属性变化区域

        /// <summary>
        /// 下载按钮列表
        /// </summary>
        private DetailDownloadViewModel _DetailDownloadVM;


        public DetailDownloadViewModel DetailDownloadVM
        {
            get
            {
                return _DetailDownloadVM;
            }
            set
            {
                // Set assigns the field and raises PropertyChanged only when the value differs,
                // returning whether it did.
                if (this.Set(ref _DetailDownloadVM, value, nameof(DetailDownloadVM)))
                {
                }
            }
        }

        /// <summary>
        /// 对比列表
        /// </summary>
        private DetailComparViewModel _DetailComparVM;
        public DetailComparViewModel DetailComparVM
        {
            get
            {
                return _DetailComparVM;
            }
            set
            {
                if (this.Set(ref _DetailComparVM, value, nameof(DetailComparVM)))
                {
                }
            }
        }

        /// <summary>
        /// 合集列表
        /// </summary>
        private DetailCollectViewModel _CollectVM;
        public DetailCollectViewModel CollectVM
        {
            get
            {
                return _CollectVM;
            }
            set
            {
                if (this.Set(ref _CollectVM, value, nameof(CollectVM)))
                {
                }
            }
        }


        //评论
        private DetailCommentViewModel _DetailCommnetVM;
        public DetailCommentViewModel DetailCommnetVM
        {
            get { return _DetailCommnetVM; }
            set { this.Set(ref _DetailCommnetVM, value); }
        }

        private RelayCommand tabMouseLeftCmd;
        /// <summary>
        /// The command is built on first read and then cached.
        /// </summary>
        public RelayCommand TabMouseLeftCmd => tabMouseLeftCmd ?? (tabMouseLeftCmd = new RelayCommand(TabMouseLeft, null));

        /// <summary>
        /// A compared image was clicked: it becomes the image shown, when it is one of this resource's.
        /// </summary>
        private void ComparCallBack(string imageUrl)
        {
            // An image URL that matches none of ImageItems leaves the current selection unchanged.
            SelImageItem = ImageItems.FirstOrDefault(i => i.res_img == imageUrl) ?? SelImageItem;
        }

        private void TabMouseLeft(object tag)
        {
            // A click's tag is treated as the tab name.
            TabSelectionChanged(tag as string);
        }

        /// <summary>
        /// Last tab name accepted by TabSelectionChanged; it is not updated while no detail is
        /// loaded.
        /// </summary>
        private string Tag = "";
        public void TabSelectionChanged(string tag)
        {

            // Before InitData has produced a detail there is nothing to bind the tabs to.
            if (OnlineResDetailInfo == null)
            {
                return;
            }
            Tag = tag;


            if (tag.Equals("DownTab"))
            {
                Debug.WriteLine("详情界面：切换到下载标签");
                if (DetailDownloadVM != null)
                {
                    // Same LLID means the panel already shows this resource, so no reload happens.
                    if (DetailDownloadVM.LLID == OnlineResDetailInfo.LLID)
                    {
                        return;
                    }

                    // An existing download view model is pointed at the new resource and reloaded
                    // instead of being recreated.
                    DetailDownloadVM.DetailUUID = OnlineResDetailInfo.DetailUUID;
                    DetailDownloadVM.LLID = OnlineResDetailInfo.LLID;
                    DetailDownloadVM.ResName = OnlineResDetailInfo.ResName;
                    DetailDownloadVM.InitData();
                    return;
                }
                // The download view model is created on the first visit only. A tab opened before
                // the dynamic info has loaded gives no alias (the panel sets it when it loads).
                DetailDownloadVM = new DetailDownloadViewModel(OnlineResDetailInfo.LLID, OnlineResDetailInfo.ResType, OnlineResDetailInfo.ResName, DynamicDetailInfo?.ll_id_alias, OnlineResDetailInfo);
                // InitEvent runs only on this creation path, not when an existing download view
                // model is reused.
                InitEvent();
            }
            else if (tag.Equals("ComparTab"))
            {
                Debug.WriteLine("详情界面：切换到对比标签");
                if (DetailComparVM == null)
                {
                    // Created once; the callback lets a click in the compare list select the
                    // matching image on this screen.
                    DetailComparVM = new DetailComparViewModel(ComparCallBack);
                }
            }
            else if (tag.Equals("CollectTab"))
            {
                Debug.WriteLine("详情界面：切换到合集标签");

                if (CollectVM == null)
                {
                    // On first creation the list holds the resource passed to the constructor
                    // rather than the loaded detail, and later checks read CurrentRess[0], so the
                    // list must stay non-empty.
                    CollectVM = new DetailCollectViewModel(new List<ResDto>() { OldResDetailInfo }, doDownMMTo);
                }
                else if (OnlineResDetailInfo.DetailUUID != CollectVM.CurrentRess[0].DetailUUID)
                {
                    // For example, after RefDetail loads another work, its DetailUUID differs, so
                    // the list is replaced by a minimal ResDto carrying only DetailUUID and LLID
                    // and reloaded.
                    CollectVM.CurrentRess = new List<ResDto>() { new ResDto() { DetailUUID = OnlineResDetailInfo.DetailUUID, LLID = OnlineResDetailInfo.LLID } };
                    CollectVM.InitData();
                }
                else if (OnlineResDetailInfo.LLID != CollectVM.CurrentRess[0].LLID)
                {
                    // If only the LLID changed under the same DetailUUID, the entry is replaced
                    // without calling InitData.
                    CollectVM.CurrentRess = new List<ResDto>() { new ResDto() { DetailUUID = OnlineResDetailInfo.DetailUUID, LLID = OnlineResDetailInfo.LLID } };
                }
            }
            else if (tag.Equals("CommentTab"))
            {
                Debug.WriteLine("详情界面：切换到评论标签");
                // An existing comment view model is retargeted: paging restarts at 0 before
                // reloading for the new LLID.
                if (DetailCommnetVM != null && DetailCommnetVM.LLID != OnlineResDetailInfo.LLID)
                {
                    DetailCommnetVM.LLID = OnlineResDetailInfo.LLID;
                    DetailCommnetVM.PageNum = 0;
                    DetailCommnetVM.InitData();
                }
                // The check runs after the retarget step, so a view model created here is not
                // reinitialised in the same call.
                if (DetailCommnetVM == null)
                {
                    DetailCommnetVM = new DetailCommentViewModel(OnlineResDetailInfo.LLID);
                }
            }
          
        }


        /// <summary>
        /// 头像地址
        /// </summary>
        private string _HeadImageUrl;
        public string HeadImageUrl
        {
            get
            {
                return _HeadImageUrl;
            }
            set
            {
                if (this.Set(ref _HeadImageUrl, value))
                {
                }
            }
        }

        /// <summary>
        /// 动态信息
        /// </summary>
        FirstPage.Model.DetailDynamicInfo _DynamicDetailInfo;

        public FirstPage.Model.DetailDynamicInfo DynamicDetailInfo
        {
            get
            {
                return _DynamicDetailInfo;
            }
            set
            {
                if (this.Set(ref _DynamicDetailInfo, value, nameof(DynamicDetailInfo)))
                {
                }
            }
        }

       

        #endregion

        #region 点击交互
        /// <summary>
        /// 菜单的点击事件
        /// </summary>
        public void OnMouseDownImage(object sender, MouseButtonEventArgs e)
        {
            // Relies on the download tab having been opened, because DetailDownloadVM is only
            // created there; IsD3DownloadEnable selects Bendi, otherwise Yunku.
            OnlineResDetailInfo.DownChannel = DetailDownloadVM.IsD3DownloadEnable ? (int)DownChannelEnum.Bendi : (int)DownChannelEnum.Yunku;

            // The channel is written onto the detail first, so the receiver sees the choice made
            // above.
            EventCenter.Instance.RefImgCard(sender,OnlineResDetailInfo);

            return;
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        public void OpenRightMenu()
        {
            // The current detail is sent as a one-item list with the ScaleRender channel and no
            // download source.
            ImagePanelRightVM.ScaleImage(new List<ResDto>() { OnlineResDetailInfo }, DownChannelEnum.ScaleRender, DownSourceEnum.None);
        }



        #endregion
    }
}
