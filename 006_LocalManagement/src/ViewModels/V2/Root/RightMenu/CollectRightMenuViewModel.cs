/*
 * Runs the right-click menu for items in a favorites list. LoadData builds the menu item models
 * once, and Show then reads the selected items from ImageListVm and opens either the single-item
 * or the multi-item menu. Each action hides the menu and then works on ResInfo (one item) or
 * ResInfos (several), using FavoritesNode as the source folder. A node whose Id is -1 is treated
 * as the liked list, where unfavoriting clears a like flag; for any other node the collect API
 * deletes the entries. After a successful unfavorite the items leave the list and the content
 * panel for the data type is refreshed. LoadData must run before Show, because the menu models
 * stay null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using Caliburn.Micro;
using PelneZa.ViewModels.Detail;
using LocalManagement.Apis.MyAdd;
using LocalManagement.ViewModels.V2.Root.Collect;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 收藏的右键菜单信息
    /// </summary>
    public class CollectRightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Only the data type and the list view model are stored here; the menu models are created
        /// later in LoadData.
        /// </summary>
        public CollectRightMenuViewModel(DataType dataType, ImageListContent.ImageViewModel vm)
        {
            DataType = dataType;
            ImageListVm = vm;
        }

        /// <summary>
        /// 资源类型
        /// </summary>
        public DataType DataType { get; }

        /// <summary>
        /// 列表界面ViewModel
        /// </summary>
        public ImageListContent.ImageViewModel ImageListVm { get; }


        /// <summary>
        /// 要下载的资源列表
        /// </summary>
        public List<ThingInfo> ResInfos { get; set; }

        /// <summary>
        /// 右键菜单所在的数据
        /// </summary>
        public ThingInfo ResInfo
        {
            get => _resInfo;
            set => _resInfo = value;
        }
        private ThingInfo _resInfo;

        public FavoritesNode FavoritesNode
        {
            get => _favoritesNode;
            set => _favoritesNode = value;
        }
        private FavoritesNode _favoritesNode;

        /// <summary>
        /// A null FavoritesNode yields false, because a null Id never equals -1.
        /// </summary>
        public bool IsLike => FavoritesNode?.Id == -1;

        /// <summary>
        /// 是否已加载数据
        /// </summary>
        private bool IsDataLoaded { get; set; }

        /// <summary>
        /// 是否显示右键菜单
        /// </summary>
        public bool IsShowMenu
        {
            get => _isShowMenu;
            set => Set(ref _isShowMenu, value);
        }
        private bool _isShowMenu;

        /// <summary>
        /// 仅在APP中使用：下载资源
        /// </summary>
        public CommonModel DownLoadModel
        {
            get => _downLoadModel;
            set => Set(ref _downLoadModel, value);
        }
        private CommonModel _downLoadModel;
        /// <summary>
        /// 查看详情
        /// </summary>
        public CommonModel ShowDetailModel
        {
            get => _showDetailModel;
            set => Set(ref _showDetailModel, value);
        }
        private CommonModel _showDetailModel;

        /// <summary>
        /// 取消收藏
        /// </summary>
        public CommonModel CancelCollectModel
        {
            get => _cancelCollectModel;
            set => Set(ref _cancelCollectModel, value);
        }
        private CommonModel _cancelCollectModel;

        /// <summary>
        /// 复制到
        /// </summary>
        public CommonModel DoCopyModel
        {
            get => _doCopyModel;
            set => Set(ref _doCopyModel, value);
        }
        private CommonModel _doCopyModel;

        /// <summary>
        /// 移动到
        /// </summary>
        public CommonModel DoMoveModel
        {
            get => _doMoveModel;
            set => Set(ref _doMoveModel, value);
        }
        private CommonModel _doMoveModel;

        /// <summary>
        /// 是否显示批量菜单
        /// </summary>
        public bool IsShowMultipleMenu
        {
            get => _isShowMultipleMenu;
            set => Set(ref _isShowMultipleMenu, value);
        }
        private bool _isShowMultipleMenu;

        /// <summary>
        /// 批量取消收藏
        /// </summary>
        public CommonModel CancelCollectManyModel
        {
            get => _cancelCollectManyModel;
            set => Set(ref _cancelCollectManyModel, value);
        }

        private CommonModel _cancelCollectManyModel;


        /// <summary>
        /// 批量复制
        /// </summary>
        public CommonModel DoCopyManyModel
        {
            get => _doCopyManyModel;
            set => Set(ref _doCopyManyModel, value);
        }
        private CommonModel _doCopyManyModel;

        /// <summary>
        /// 批量移动
        /// </summary>
        public CommonModel DoMoveManyModel
        {
            get => _doMoveManyModel;
            set => Set(ref _doMoveManyModel, value);
        }

        private CommonModel _doMoveManyModel;

        /// <summary>
        /// 仅在APP中使用：批量下载
        /// </summary>
        public CommonModel DownLoadManyModel
        {
            get => _downLoadManyModel;
            set => Set(ref _downLoadManyModel, value);
        }

        private CommonModel _downLoadManyModel;

        /// <summary>
        /// 是否VIP
        /// </summary>
        public bool IsNoble
        {
            get => _isNoble;
            set => Set(ref _isNoble, value);
        }
        private bool _isNoble;

        public override void LoadData()
        {
            base.LoadData();
            // Each call creates new model instances, so any IsEnabled changes made earlier by Show
            // are lost.
            DownLoadModel = new CommonModel(0, "下载", true, true);
            ShowDetailModel = new CommonModel(0, "详情", true, true); 
            #region 单选相关
            CancelCollectModel = new CommonModel(0, "取消收藏", true, true);
            DoCopyModel = new CommonModel(0, "复制到", true, true);
            DoMoveModel = new CommonModel(0, "移动到", true, true);
            #endregion

            # region 多选相关
            CancelCollectManyModel = new CommonModel(0, "取消收藏", true, true);
            DoCopyManyModel = new CommonModel(0, "复制到", true, true);
            DoMoveManyModel = new CommonModel(0, "移动到", true, true);
            DownLoadManyModel = new CommonModel(0, "批量下载", true, true);

            #endregion
            // Set only after every model exists, so Show never touches a null model.
            IsDataLoaded = true;
        }

        /// <summary>
        /// 显示右键菜单 (单选)
        /// </summary>
        public async void Show(FavoritesNode node)
        {
            if (node == null)
            {
                return;
            }

            // The node is stored before the IsDataLoaded check, so IsLike follows the latest node
            // even when no menu opens.
            FavoritesNode = node;
            if (!IsDataLoaded)
            {
                return;
            }

            // Closes both menus without recording a behavior, so a menu from an earlier click
            // never stays open next to the new one.
            HideMenu(false);

            // If login cannot be ensured, both menus stay hidden and the selection is not read.
            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }

            if (GlobalInfo.UserInfo.IsLogin)
            {
                // True only when logged in and SigninData reports is_res_noble equal to 1; a null
                // SigninData gives false.
                IsNoble = GlobalInfo.UserInfo.IsLogin && GlobalInfo.SigninData?.is_res_noble == 1;
            }
            else
            {
                IsNoble = GlobalInfo.UserInfo.IsLogin && GlobalInfo.SigninData?.is_res_noble == 1;
            }

            //更改“复制到”“移动到”可见性
            DoCopyModel.IsEnabled = !IsLike;
            // Copy and move are disabled in the liked list for both the single and the multi menu,
            // so only download, detail and unfavorite stay active there.
            DoMoveModel.IsEnabled = !IsLike;
            DoCopyManyModel.IsEnabled = !IsLike;
            DoMoveManyModel.IsEnabled = !IsLike;

            // Both are cleared so that actions never run on the selection from an earlier opening.
            ResInfo = null;
            ResInfos = null;

            // The selection comes from the IsSelected flags. For example, one selected item fills
            // ResInfo, while three fill ResInfos with three entries; with none, no menu opens.
            var infos = ImageListVm.Items.Where(t => t.IsSelected).ToList();
            if (!infos.Any())
            {
                return;
            }

            if (infos.Count == 1)
            {
                //只有一个数据被选中时
                ResInfo = infos.First();
                //设置右键菜单
                ShowSingleMenu();
            }
            else
            {
                //多选数据时
                ResInfos = infos;
                //更改右键菜单按钮
                ShowMultipleMenu();
            }
        }

        /// <summary>
        /// 隐藏右键菜单
        /// </summary>
        /// <param name="isRecord">是否记录用户操作</param>
        public void HideMenu(bool isRecord = true)
        {
            // Clears both flags, whichever menu was open.
            IsShowMenu = IsShowMultipleMenu = false;
            if (!isRecord) return;
            // The List14 behavior is recorded only when isRecord is true, which is the default
            // used by every action handler here.
            GlobalCache.RecordUserBehavior(BehaviorUid.List14);
        }

        /// <summary>
        /// 设置右键菜单 (单选)
        /// </summary>
        private void ShowSingleMenu()
        {
            //如果是提示类型的则不显示菜单
            if (!ResInfo.IsShowMessage)
            {
                // Items of the message type open no menu, even though ResInfo is already set.
                IsShowMenu = true;
            }
        }

        /// <summary>
        /// 设置右键菜单 (多选)
        /// </summary>
        private void ShowMultipleMenu()
        {
            IsShowMultipleMenu = true;
        }

        /// <summary>
        /// 下载资源
        /// </summary>
        public void DownLoad()
        {
            // Downloads the single item without the IsNoble check that DownLoadMany applies.
            HideMenu();
            // ReSharper disable once CoVariantArrayConversion
            RightMenuViewModel.DoDownloadRes(new[] { ResInfo });
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        public void ShowDetail()
        {
            HideMenu();
            // ResInfo is read once, so the rest of the method works on that one item.
            var current = ResInfo;

            // Online items open the detail view with their online DTO and the OnlineWallpaperList
            // channel, unless they are flagged as not downloadable, in which case only a message
            // is shown.
            if (current.IsOnline)
            {
                if (current.IsOnlineResCannotDown)
                {
                    this.ShowMessage("该资源无法在线下载，请前往后台添加");
                    return;
                }

                Caliburn.Micro.IoC.Get<PelneZa.ViewModels.Detail.ResDetailMainViewModel>().LoadData(
                    current.GetOnlineResDto(),
                    PelneZa.ViewModels.Detail.ResDetailMainViewModel.EntryChannel.OnlineWallpaperList);
                return;
            }

            // Local items are passed as they are, with the CollectList channel.
            Caliburn.Micro.IoC.Get<PelneZa.ViewModels.Detail.ResDetailMainViewModel>().LoadData(
                current,
                PelneZa.ViewModels.Detail.ResDetailMainViewModel.EntryChannel.CollectList);
        }

        /// <summary>
        /// 取消收藏
        /// </summary>
        public async void CancelCollect()
        {
            HideMenu();
            if (IsLike)
            {
                // In the liked list the flag is cleared and the like routine is called; the code
                // then waits one second before the local removal, and no result is checked on this
                // path.
                ResInfo.IsLikeOnlineRes = false;
                RightMenuViewModel.DoLikeRes(new[] { ResInfo });
                await Task.Delay(1000);
            }
            else
            {
                // Outside the liked list the entry is deleted by its ll_id within the node's Id;
                // on failure the method returns and the item stays in the list.
                var result = await MyAddApi.GetCollectApi().DeleteResAsync(
                    ResInfo.ResApiInfo.ll_id.ToString(),
                    FavoritesNode.Id.GetNotNull());
                if (!result.IsOk)
                {
                    return;
                }
            }

            //本地移除
            ImageListVm.Items.Remove(ResInfo);

            // The refresh targets the panel for the item's own DataType, and a missing panel is
            // skipped.
            var vm = GlobalCache.GetDataTypeContentPanel(ResInfo.DataType);

            if (vm != null)
            {
                vm.Refresh(true, false);
            }
        }

        /// <summary>
        /// 复制到
        /// </summary>
        public void DoCopy()
        {
            HideMenu();
            // Opens the folder picker with the current node as the source; true selects copy.
            new SelectCollectFolderViewModel(FavoritesNode, new[] { ResInfo }, true).Show();
        }

        /// <summary>
        /// 移动到
        /// </summary>
        public void DoMove()
        {
            HideMenu();
            // Same as DoCopy, but false selects move.
            new SelectCollectFolderViewModel(FavoritesNode, new[] { ResInfo }, false).Show();
        }

        /// <summary>
        /// 批量取消收藏
        /// </summary>
        public async void CancelCollectMany()
        {
            HideMenu();
            if (IsLike)
            {
                // Every selected item is cleared before all of them are passed to the like routine
                // together.
                ResInfos.ForEachEx(t => t.IsLikeOnlineRes = false);
                RightMenuViewModel.DoLikeRes(ResInfos.ToArray());
                await Task.Delay(1000);
            }
            else
            {
                // Selected items with ll_id 5 and 9 give "5,9", so a single request deletes all of
                // them.
                string ids = string.Join(",", ResInfos.Select(t => t.ResApiInfo.ll_id));
                var data = await MyAddApi.GetCollectApi().DeleteResAsync(ids, FavoritesNode.Id.GetNotNull());
                if (!data.IsOk)
                {
                    return;
                }
            }

            // Removal happens only after the liked path or a successful delete, so a failed
            // request leaves every item in place.
            ResInfos.ForEachEx(t => ImageListVm.Items.Remove(t));
            // This uses the menu's own DataType, whereas the single-item path uses the item's
            // DataType.
            var vm = GlobalCache.GetDataTypeContentPanel(DataType);
            vm?.Refresh(true, false);
        }

        /// <summary>
        /// 批量复制
        /// </summary>
        public void DoCopyMany()
        {
            HideMenu();
            // Passes the whole ResInfos list; true selects copy.
            new SelectCollectFolderViewModel(FavoritesNode, ResInfos, true).Show();
        }

        /// <summary>
        /// 批量移动
        /// </summary>
        public void DoMoveMany()
        {
            HideMenu();
            // Same as DoCopyMany, but false selects move.
            new SelectCollectFolderViewModel(FavoritesNode, ResInfos, false).Show();
        }

        /// <summary>
        /// 仅在APP中使用：批量下载
        /// </summary>
        public void DownLoadMany()
        {
            HideMenu();
            // Users without IsNoble get the recharge window, opened with argument 2, and nothing
            // is downloaded.
            if (!IsNoble)
            {
                GlobalCache.ShowRechargeWindow(2);
                return;
            }

            // All selected items go to the download routine in one array.
            RightMenuViewModel.DoDownloadRes(ResInfos.ToArray());
        }
    }
}
