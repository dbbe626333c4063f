/*
 * Drives the image viewer and social actions of an online resource detail screen. ImageItems and
 * SelImageItem hold the shown images: hover handlers and the next/previous commands move the
 * selection and toggle the arrow buttons. OldResRefTab retargets the collection, download and
 * comment panels to the current OnlineResDetailInfo, then syncs its love state into
 * DynamicDetailInfo. Love, Share, CopyID and Fans work on that same detail and show their results
 * through the clipboard or center tips. InitEvent wires download events to the download panel.
 */
using Caliburn.Micro;
using FirstPage.Model;
using PelneZa;
using PelneZa.Models;
using PelneZa.ViewModels;
using MImageWaterfallView;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace FirstPage.ViewModels
{
    public partial class OnlineResDetailViewModel : Screen
    {
        private bool isShowPreviousPictureBtn;
        private bool isShowNextPictureBtn;
        private ObservableCollection<DetailImageInfo> imageItems;
        private DetailImageInfo selImageItem;
        private RelayCommand nextCmd;
        private RelayCommand beforeCmd;
        private ImagePanelRightViewModel imagePanelRightVM;
        private OnlineResDetailDto onlineResDetailInfo;
        /// <summary>
        /// Starts as an empty collection rather than null, so bindings to OldResLst have a list
        /// before any assignment.
        /// </summary>
        private ObservableCollection<ResDto> oldResLst = new ObservableCollection<ResDto>();
        private RelayCommand oldResCmd;
        private System.Windows.Visibility visImageSearch;

        public void QueryContinueDrag()
        {
            // The count is kept when the download panel reports the item as not downloaded, and is
            // otherwise set to 3. This happens before the drag and the save, so the saved record
            // carries the new count.
            OnlineResDetailInfo.DownloadCount = DetailDownloadVM.IsUnDownload ? OnlineResDetailInfo.DownloadCount : 3;

            DragDropUtils.ContinueDrag(OnlineResDetailInfo, DetailDownloadVM.FilePaht);
            DownloadRecordUtils.Save(OnlineResDetailInfo);
        }
        public void MouseEnterImage()
        {
            // With one image there is nowhere to move, so both arrows stay hidden whatever the
            // selection.
            if (ImageItems.Count == 1)
            {
                IsShowPreviousPictureBtn = false;
                IsShowNextPictureBtn = false;
                return;
            }

            // The arrows follow the position of the selection. With 3 images, index 0 shows only
            // next, index 1 shows both, and index 2 shows only previous.
            int index = ImageItems.IndexOf(SelImageItem);

            IsShowPreviousPictureBtn = index > 0 ? true : false;
            IsShowNextPictureBtn = index < ImageItems.Count - 1 ? true : false;
        }
        public void MouseLeaveImage()
        {
            IsShowPreviousPictureBtn = false;
            IsShowNextPictureBtn = false;
        }

        public bool IsShowPreviousPictureBtn
        {
            get { return isShowPreviousPictureBtn; }
            set { Set(ref isShowPreviousPictureBtn, value); }
        }

        public bool IsShowNextPictureBtn
        {
            get { return isShowNextPictureBtn; }
            set { Set(ref isShowNextPictureBtn, value); }
        }

        public ObservableCollection<DetailImageInfo> ImageItems
        {
            get { return imageItems; }
            set { Set(ref imageItems, value); }
        }

        /// <summary>
        /// A new image queues RefMaxImage; the same image set again (as RefMaxImage does) queues nothing.
        /// </summary>
        public DetailImageInfo SelImageItem
        {
            get { return selImageItem; }
            set
            {
                // Set reports true only when the stored value actually changes, so a repeated
                // assignment does not queue more work.
                if (Set(ref selImageItem, value))
                    RefMaxImage();
            }
        }
        public void RefMaxImage()
        {
            if (SelImageItem == null) return;

            // The work is queued under a key built from this instance's hash code, so it is tied
            // to this view model rather than to a shared key.
            TaskQueue.DefaultTaskQueue.Do(this.GetHashCode().ToString(), () =>
            {
                // The item is looked up by its index and assigned back. Because it is the same
                // object, Set sees no change and the queue is not re-entered.
                int index = ImageItems.IndexOf(SelImageItem);
                SelImageItem = ImageItems[index];
                return Task.Delay(0);
            });
        }

        public RelayCommand NextCmd
        {
            get
            {
                return nextCmd ?? (nextCmd = new RelayCommand((e) =>
                {
                    // A move happens only while there is a later item. With 3 images, index 2
                    // stays put. A selection missing from the list gives -1, so the command moves
                    // to item 0.
                    int index = ImageItems.IndexOf(SelImageItem);
                    if (index < ImageItems.Count - 1)
                        SelImageItem = ImageItems[index + 1];
                }, null));
            }
        }

        public RelayCommand BeforeCmd
        {
            get
            {
                return beforeCmd ?? (beforeCmd = new RelayCommand((e) =>
                {
                    // The mirror of NextCmd: at index 0, or when the selection is missing (-1),
                    // nothing moves.
                    int index = ImageItems.IndexOf(SelImageItem);
                    if (index > 0)
                        SelImageItem = ImageItems[index - 1];
                }, null));
            }
        }

        public ImagePanelRightViewModel ImagePanelRightVM
        {
            get { return imagePanelRightVM; }
            set { Set(ref imagePanelRightVM, value); }
        }

        public OnlineResDetailDto OnlineResDetailInfo
        {
            get { return onlineResDetailInfo; }
            set { Set(ref onlineResDetailInfo, value); }
        }

        public ObservableCollection<ResDto> OldResLst
        {
            get { return oldResLst; }
            set { Set(ref oldResLst, value); }
        }

        public RelayCommand OldResCmd
        {
            get { return oldResCmd ?? (oldResCmd = new RelayCommand((e) => OldResRefTab(), null)); }
        }
        public void OldResRefTab()
        {
            // && binds tighter than ||. The block therefore runs for a detail-recommend tag only
            // while CollectVM is null, and for a community-recommend tag every time.
            if (Tag.Equals(CommonUtils.ConvertResTypeToString(ResType.theDetailRecommend)) && CollectVM == null || Tag.Equals(CommonUtils.ConvertResTypeToString(ResType.communityDetailRecommend)))
            {
                // CurrentRess is replaced with a single entry for this item, so later checks can
                // compare CurrentRess[0].LLID against the current LLID. With no collection panel
                // yet, the panel is made for this item (as the collection tab makes it).
                if (CollectVM == null || OnlineResDetailInfo.LLID != CollectVM.CurrentRess[0].LLID)
                {
                    var currentRess = new List<ResDto>() {
                new ResDto{
                    Metas = OnlineResDetailInfo.Metas,LLID=OnlineResDetailInfo.LLID
                }
            };
                    if (CollectVM == null)
                        CollectVM = new DetailCollectViewModel(currentRess, doDownMMTo);
                    else
                        CollectVM.CurrentRess = currentRess;
                }
            }


            // By this point a detail-recommend tag has a CollectVM, either an existing one or the
            // one just created above.
            if (Tag.Equals(CommonUtils.ConvertResTypeToString(ResType.theDetailRecommend)))
            {
                CollectVM.SelResType = ResType.theDetailDownload;
                CollectVM.ShowDownload();

            }
            else if (Tag.Equals(CommonUtils.ConvertResTypeToString(ResType.communityDetailRecommend)))
            {
                if (OnlineResDetailInfo.LLID != CollectVM.CurrentRess[0].LLID)
                {
                    CollectVM.CurrentRess = new List<ResDto>() {
                new ResDto{
                    Metas = OnlineResDetailInfo.Metas,LLID=OnlineResDetailInfo.LLID
                }
            };
                }
                // The type is set before ShowCommunity and RefreshSocial, so both run against the
                // community selection.
                CollectVM.SelResType = ResType.community;
                CollectVM.ShowCommunity();
                CollectVM.RefreshSocial();
            }

            // The download panel, once made, is retargeted only when its item, its type, or the
            // collection's selected type (once the collection is open) has changed.
            if (DetailDownloadVM != null && (DetailDownloadVM.LLID != OnlineResDetailInfo.LLID
                || OnlineResDetailInfo.ResType != DetailDownloadVM.ResType
                || CollectVM != null && (int)CollectVM.CurrentRess[0].ResType != (int)CollectVM.SelResType))
            {
                DetailDownloadVM.LLID = OnlineResDetailInfo.LLID;
                DetailDownloadVM.ResType = OnlineResDetailInfo.ResType;
                // The decompress and show-next flags are copied together with the item, so the
                // panel does not mix one item's settings with another item's id.
                DetailDownloadVM.IsDecompress = OnlineResDetailInfo.Decompress;
                DetailDownloadVM.IsShowNext = OnlineResDetailInfo.IsShowNext;
            }

            // The icon is set and the panel retargeted before InitData, so the download panel
            // loads the current item with the current image.
            if (DetailDownloadVM != null)
            {
                DetailDownloadVM.IconImage = OnlineResDetailInfo.ImageUrl;
                DetailDownloadVM.InitData();
            }

            // The comment panel reloads only when its item differs from the current one, so
            // returning to the same detail keeps its loaded comments.
            if (DetailCommnetVM != null && DetailCommnetVM.LLID != OnlineResDetailInfo.LLID)
            {
                DetailCommnetVM.LLID = OnlineResDetailInfo.LLID;
                DetailCommnetVM.InitData();
            }

            // Runs for every tag, so the shown love state follows the current detail even when no
            // panel was retargeted.
            UpdateLoveOfApp();
        }

        /// <summary>
        /// Shows the current item's love state (from the detail) on the dynamic info.
        /// </summary>
        private void UpdateLoveOfApp()
        {
            // Either object may not be loaded yet; the sync is skipped until both exist.
            if (DynamicDetailInfo != null && OnlineResDetailInfo != null)
                DynamicDetailInfo.is_like = OnlineResDetailInfo.IsLove;
        }

        /// <summary>
        /// AddOrRemove toggles the favourite on the server. IsLockUp is read afterwards, so the
        /// displayed count rises by one when the item became locked up and drops by one otherwise;
        /// a refused request changes nothing.
        /// </summary>
        public async void Love()
        {
            if (!await CollectImagesManager.AddOrRemove(OnlineResDetailInfo))
                return;
            // The love state is synced before the count changes, so the icon and the number update
            // together.
            UpdateLoveOfApp();
            if (OnlineResDetailInfo.IsLockUp)
            {
                DynamicDetailInfo.like_count = DynamicDetailInfo.like_count + 1;
            }
            else
            {
                DynamicDetailInfo.like_count = DynamicDetailInfo.like_count - 1;
            }
        }

        public void Share()
        {
            // The clipboard is cleared first. The link is built from the web address, the item key
            // and the current user id; the id becomes empty when no user is signed in.
            Clipboard.Clear();
            Clipboard.SetText($"{ApiAddress.WebUrl}/detail/{OnlineResDetailInfo.Key}?Utm_source=来自作者分享&Utm_medium={GlobalInfo.UserInfo?.userId}&Utm_campaign=share_creator");

            // UIAlert picks between the two language versions of the message.
            GlobalInfo.Tip.ShowCenterTip(CommonUtils.UIAlert("已成功创建分享链接，请您粘贴发送", "Link has been copied, please paste."));
        }
        public void CopyID()
        {

            // Copies the alias from the dynamic info, not the LLID of the detail.
            Clipboard.SetText(DynamicDetailInfo.ll_id_alias);
        }

        public void ShowCollect()
        {
            // Selects tab index 2 and then runs the tab-change handling with the "theDetail" tag,
            // so the tab and its content switch together.
            ItemIndex = 2;
            TabSelectionChanged("theDetail");
        }

        public async void Fans()
        {
            // A user who already follows only looks up follower records for this user, author and
            // key, and the first record's fan code is shown. An empty or null reply shows nothing.
            if (OnlineResDetailInfo.IsFans)
            {
                FollowInfo[] fansSerial = await GlobalInfo.Web.GetAsync<FollowInfo[]>(ApiAddress.WebUrl + "/self/followers", new { userID = GlobalInfo.UserInfo?.userId, followID = OnlineResDetailInfo.AuthorId, key = OnlineResDetailInfo.Key });
                if (fansSerial != null && fansSerial.Count() > 0)
                {
                    GlobalInfo.Tip.ShowCenterTip(CommonUtils.UIAlert($"你的账号已绑定粉丝码:" + fansSerial[0].FansSerial, "Your fan code has been: " + fansSerial[0].FansSerial));
                }
            }
            else
            {
                // A user who does not follow yet posts a follow request carrying the user id, the
                // item key and a fixed "website" platform.
                error_codes error_Codes = await GlobalInfo.Web.PostAsync<error_codes>(ApiAddress.WebUrl + "/self/toFollow", new
                {
                    main_userID = GlobalInfo.UserInfo?.userId,
                    userID = 0,
                    referSite = ApiAddress.WebUrl,
                    readKey = OnlineResDetailInfo.Key,
                    followTyp = FollowType.unknow.ToString(),
                    plat = "website"
                });
                if (error_Codes != null)
                {
                    // IsFans and the tip change only when the reply code is "1" and the detail has
                    // a serial other than "0". Any other reply leaves the state as it was.
                    if (error_Codes.error_code == "1" && OnlineResDetailInfo.Serial != "0")
                    {
                        OnlineResDetailInfo.IsFans = true;
                        GlobalInfo.Tip.ShowCenterTip(CommonUtils.UIAlert($"你的账号已绑定粉丝码:{OnlineResDetailInfo.Serial}", "Your fan code has been: " + OnlineResDetailInfo.Serial));
                    }
                }
            }
        }
        public void SearchImg()
        {

        }

        public System.Windows.Visibility VisImageSearch
        {
            get { return visImageSearch; }
            set { Set(ref visImageSearch, value); }
        }

        public void InitEvent()
        {
            // The first three handlers read DetailDownloadVM when an event fires, not when they
            // are subscribed, so events go to whatever panel is set at that time.
            DownloadManagement.DownloadOperation.OnDoDecompress += (p_LLID, p_Path) => DetailDownloadVM.Download_DoDecompress(p_LLID, p_Path);
            DownloadManagement.DownloadOperation.OnDownloadComplete += (p_File) => DetailDownloadVM.Download_DoDownloadComplete(p_File);
            DownloadManagement.DownloadOperation.OnDownloadError += (p_LLID, p_Target, p_Error, p_HttpMsg) => DetailDownloadVM.Download_DoDownloadError(p_LLID, p_Target, p_Error, p_HttpMsg);
            // Each call adds one more subscription to every event, so the handlers run once for
            // each time this method has been called.
            DownloadManagement.DownloadOperation.OnDownloadLog += DownloadOperation_OnDownloadLog;
            DownloadManagement.DownloadOperation.OnDownloadStateUpdated += DownloadOperation_OnDownloadStateUpdated;
            DownloadManagement.DownloadOperation.OnDownloadUpdated += DownloadOperation_OnDownloadUpdated;
        }
    }
}
