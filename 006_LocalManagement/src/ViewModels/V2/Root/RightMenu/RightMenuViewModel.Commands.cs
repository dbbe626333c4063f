/*
 * Builds and runs the right-click menu for resource items in an image list. LoadResources reads
 * the current selection and stores either one item in ResInfo or several in ResInfos. It then
 * fills the single-item menu through InitializeMenuItems, or the multi-select menu through
 * UpdateMultipleMenuState. The public actions then work on whichever of the two fields is set, and
 * most of them first call HideMenu and then pass an array of items to a Do… helper, a dialog or
 * another view model. LoadResources has to run for the current right-click before any action,
 * because ResInfo and ResInfos are the state shared between building the menu and running its
 * actions.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;
using PelneZa.Enums;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using LocalManagement.Views.V2.Root.RightMenu;
using Path = System.IO.Path;
using System.Security;
using LocalManagement.Enums;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 复制ID: the item's id, or the ids of the selected items one a line. (RightMenuViewModel.ItemActions,
        /// which held this menu's other actions, is another product's and stays out.)
        /// </summary>
        public void CopyId()
        {
            HideMenu(true);
            // A set ResInfo wins over ResInfos, so ResInfos is ignored whenever a single item is
            // present; wrapping the single item in a list lets one path handle both cases, and
            // with neither set nothing happens.
            var infos = ResInfo != null ? new System.Collections.Generic.List<ThingInfo> { ResInfo } : ResInfos;
            if (infos == null)
            {
                return;
            }
            // Items whose JalvoDorIdAlias is null or empty are dropped before joining, so items
            // with aliases "12", "" and "34" copy as "12\n34" and leave no blank line.
            string id = string.Join("\n", infos.Where(p => !string.IsNullOrEmpty(p.JalvoDorIdAlias)).Select(p => p.JalvoDorIdAlias));
            // Nothing is copied when no item has an id.
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            Clipboard.SetText(id);
            ShowSnackMsg("已复制到剪贴板");
        }

        /// <summary>
        /// 修改资源: the edit window, as the old menu's Modify opens it.
        /// </summary>
        public void Modify()
        {
            HideMenu(true);
            // The edit window opens only for a single item and only when the update permission for
            // the current DataType passes.
            if (ResInfo == null || !PermissionUtil.IsCanOperate(DataType, OperateType.Update, true))
            {
                return;
            }
            LocalManagement.ViewModels.MyAdd.EditMainViewModel.Show(ResInfo);
        }

        public async void ModifyTags()
        {
            HideMenu(true);
            await TagViewModel.ModifyResTags(ResInfo);
        }

        public async void SetTop()
        {
            HideMenu(true);
            // The command toggles: an item already on top has that cancelled through
            // CancelSetTopRes, and any other item is set on top through SetTopAsync.
            if (ResInfo.IsSetTop)
            {
                CancelSetTopRes(ResInfo);
                return;
            }
            await SetTopAsync(ResInfo);
        }

        public async void LoadResources()
        {
            // The menu is prepared only when GetIsBusy returns true; otherwise an error is logged
            // and nothing, including ResInfo and the submenus, is touched.
            if (!GetIsBusy())
            {
                LogUtil.Logger.Error(ResourceHost.StringTable.GetString(59986));
                return;
            }
            // While old data is being converted the menu is not built, and the method returns
            // before the login check.
            if (OldDataToNewDataTipViewModel.IsOldDataConverting(true))
            {
                return;
            }
            HideMenu(false);
            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }
            // The submenu collections and Stars are reset first because InitializeMenuItems only
            // adds entries, so without this the entries from earlier right-clicks would pile up.
            MaxVersionItems.Clear();
            RendererFolderItems.Clear();
            RendererRarItems.Clear();
            CompressionItems.Clear();
            DecompressItems.Clear();
            Stars = 0;
            // Without an image list the ResInfo already assigned by the caller is used as is, so
            // it must be non-null here.
            if (ImageListVm == null)
            {
                Stars = ResInfo.Stars;
                InitializeMenuItems();
                return;
            }
            // Both selections are cleared before reading the list so that actions such as CopyId,
            // which prefer ResInfo, never act on an item from an earlier right-click.
            ResInfo = null;
            ResInfos = null;
            var items = ImageListVm.Items.Where(o => o.IsSelected).ToList();
            // With nothing selected the method returns before IsShowMenu or IsShowMultipleMenu is
            // set, so no menu appears and both ResInfo and ResInfos stay null.
            if (!items.Any())
            {
                return;
            }
            // Exactly one selected item gets the single-item menu and its Stars; two or more items
            // go to ResInfos and the multi-select menu.
            if (items.Count == 1)
            {
                ResInfo = items.First();
                Stars = ResInfo.Stars;
                InitializeMenuItems();
                return;
            }
            ResInfos = items;
            UpdateMultipleMenuState();
        }

        /// <summary>
        /// 是否能进行合成全景图 (RightMenuViewModel.ItemActions, which held it, is another product's and
        /// stays out): a resource that is not a panorama already and has an image.
        /// </summary>
        public bool CanCompositePanorama()
        {
            if (ResInfo == null || ResInfo.IsPanorama)
                return false;
            // A null ImageList makes the comparison null == true, which is false; a list whose
            // entries all have empty ImageRelativePath also gives false.
            return ResInfo.ImageList?.Any(x => !string.IsNullOrEmpty(x.ImageRelativePath)) == true;
        }

        // InitializeMenuItems, UpdateMultipleMenuState and UpdateOnlineNotDownMenu were moved here
        // from RightMenuViewModel.MenuItems, whose other members are another product's and stay out.

        /// <summary>
        /// 构建右键菜单项
        /// </summary>
        private void InitializeMenuItems()
        {
            // Each early return here leaves IsShowMenu unset, so the single-item menu stays
            // hidden.
            if (ResInfo.IsShowMessage)
            {
                return;
            }

            if (!PermissionUtil.IsCanUseClassify(ResInfo, true))
            {
                return;
            }

            IsShowMenu = true;

            // NAS mode decides both the NAS-cache selection and which label the source-file item
            // shows.
            if (GlobalCache.IsNasMode)
            {
                LookNasCacheSourceFileModel.IsSelected = true;
                LookSourceFileModel.Name = GetResourceString(26886);
            }
            else
            {
                LookNasCacheSourceFileModel.IsSelected = false;
                LookSourceFileModel.Name = GetResourceString(26498);
            }

            // 以图查图菜单项
            // The installed 3ds Max versions (version number, program path).
            foreach (var version in GlobalData.DefaultMaxInfo.Select(t => Tuple.Create(Convert.ToInt32(t.MaxVersion), t.MaxPath)))
            {
                // One entry is added per DefaultMaxInfo record; the version number goes into the
                // label through resource format 26908, and the program path is carried as data.
                MaxVersionItems.Add(new CommonModel(version.Item1, string.Format(GetResourceString(26908), version.Item1), true, ResInfo.IsHaveSourceFile, version.Item2, null));
            }

            // Whether the item is online decides the split below: online-only actions are enabled
            // for online items, and the upload action is enabled only for items that are not
            // online.
            var defaultEnableYun = ResInfo.IsOnline;

            // 单个素材操作
            CollectMgntModel.IsEnabled = defaultEnableYun;
            ModifyModel.IsEnabled = true;
            ConvertMyAddModel.IsEnabled = defaultEnableYun;
            ExportModel.IsEnabled = true;
            CompositePanoramaModel.IsEnabled = false;
            EditPanoramaModel.IsEnabled = false;
            UploadToCloudModel.IsEnabled = !defaultEnableYun;
            // Deleting from the cloud also needs the item to show the cloud icon, so a local item
            // without it gets the entry disabled.
            DeleteCloudModel.IsEnabled = !defaultEnableYun && ResInfo.IsShowCloudIcon;
            MoveToRecycleModel.IsEnabled = defaultEnableYun;
            DeleteSourceFileModel.IsEnabled = true;
            IsShowOnlineFuncBtn = defaultEnableYun;

            // An online item gets one unnamed-slot entry in each of the four submenus, all created
            // disabled and enabled only by what exists on disk.
            if (ResInfo.IsOnline)
            {
                var folderItem = new CommonModel(0, GetResourceString(26934), true, false, null, null);
                var rarItem = new CommonModel(0, GetResourceString(26952), true, false, null, null);
                var compressItem = new CommonModel(0, GetResourceString(26970), true, false, null, null);
                var decompressItem = new CommonModel(0, GetResourceString(26988), true, false, null, null);

                RendererFolderItems.Add(folderItem);
                RendererRarItems.Add(rarItem);
                CompressionItems.Add(compressItem);
                DecompressItems.Add(decompressItem);

                if (!ResInfo.IsHaveSourceFile)
                {
                    return;
                }

                // The package path sits next to the resource: a ResPath of "D:\a\res1.v2" gives
                // directory "D:\a" and name "res1", and the suffix from resource 27006 is appended
                // to the name.
                var directory = Path.GetDirectoryName(ResInfo.ResPath) ?? "";
                var fileName = Path.GetFileNameWithoutExtension(ResInfo.ResPath);
                var packagePath = Path.Combine(directory, fileName + GetResourceString(27006));
                var isExistPackage = File.Exists(packagePath);
                var isExistFolder = Directory.Exists(ResInfo.ResPath);

                // Both the folder and the package present enable the two output entries; only the
                // folder enables compress; only the package enables decompress; if neither exists,
                // all four stay disabled.
                folderItem.IsEnabled = isExistPackage && isExistFolder;
                rarItem.IsEnabled = isExistPackage && isExistFolder;
                compressItem.IsEnabled = isExistFolder && !isExistPackage;
                decompressItem.IsEnabled = !isExistFolder && isExistPackage;

                // Each entry carries the folder path as Data and the package path as ExtraData, so
                // the handler gets both paths without working them out again.
                folderItem.Data = ResInfo.ResPath;
                folderItem.ExtraData = packagePath;
                rarItem.Data = ResInfo.ResPath;
                rarItem.ExtraData = packagePath;
                compressItem.Data = ResInfo.ResPath;
                compressItem.ExtraData = packagePath;
                decompressItem.Data = ResInfo.ResPath;
                decompressItem.ExtraData = packagePath;

                // Online items stop here, so the panorama entries stay disabled and no
                // per-renderer slots are listed.
                return;
            }

            // The panorama entries are enabled only for local resources that have a source file;
            // composing needs an image and a resource that is not a panorama yet, while editing
            // needs a panorama.
            if (DataType == DataType.Local && ResInfo.IsHaveSourceFile)
            {
                CompositePanoramaModel.IsEnabled = CanCompositePanorama();
                EditPanoramaModel.IsEnabled = ResInfo.IsPanorama;
            }

            #region 多层次菜单：输出文件格式菜单集合、输出到压缩包的文件格式菜单集合

            // The renderer types are fetched once, outside the loop, for the current DataType and
            // online state.
            var renderers = GlobalCache.GetRendererTypeList(DataType, ResInfo.IsOnline);

            // Each pass filters for the current slot, 1 to 3. The guard below does not change
            // between passes, so it skips either all three slots or none.
            for (var expectedNumber = 1; expectedNumber <= 3; expectedNumber++)
            {
                if (ResInfo.IsRelated || !ResInfo.IsHaveSourceFile)
                {
                    continue;
                }

                var number = expectedNumber;
                // Only the first RendererList entry with the slot's Number is used, and a missing
                // slot is skipped; because expectedNumber is stored in each entry, the slots that
                // remain keep their real numbers even if the list has a gap.
                var path = ResInfo.RendererList.FirstOrDefault(t => t.Number == number);
                if (path == null)
                {
                    continue;
                }

                // The renderer Id is compared as text with RendererId, so a RendererId that does
                // not match a known type drops the slot.
                var rendererType = renderers.FirstOrDefault(t => t.Id.ToString() == path.RendererId);
                if (rendererType == null)
                {
                    continue;
                }

                var displayName = string.Format(GetResourceString(27016), expectedNumber, rendererType.SimpleName);

                // 输出到文件菜单
                var folderItem = new CommonModel(rendererType.Id, GetResourceString(27042) + displayName + GetResourceString(27050), true, false, expectedNumber, null);
                // StructType decides the enabled entry: FolderAndCompressPackage enables the two
                // output entries, Folder enables compress, and CompressPackage enables decompress.
                folderItem.IsEnabled = path.StructType == StructType.FolderAndCompressPackage;

                // 输出到压缩包菜单
                var rarItem = new CommonModel(rendererType.Id, GetResourceString(27042) + displayName + GetResourceString(27060), true, false, expectedNumber, null);
                rarItem.IsEnabled = path.StructType == StructType.FolderAndCompressPackage;

                // 压缩菜单
                var compressItem = new CommonModel(rendererType.Id, GetResourceString(27070) + displayName + GetResourceString(27050), true, false, expectedNumber, null);
                compressItem.IsEnabled = path.StructType == StructType.Folder;

                // 解压菜单
                var decompressItem = new CommonModel(rendererType.Id, GetResourceString(27078) + displayName + GetResourceString(27060), true, false, expectedNumber, null);
                decompressItem.IsEnabled = path.StructType == StructType.CompressPackage;

                // The four collections grow in step, so the same index in each refers to the same
                // renderer slot.
                RendererFolderItems.Add(folderItem);
                RendererRarItems.Add(rarItem);
                CompressionItems.Add(compressItem);
                DecompressItems.Add(decompressItem);
            }

            #endregion
        }

        /// <summary>
        /// 勾选模式下的菜单操作
        /// </summary>
        private void UpdateMultipleMenuState()
        {
            if (!PermissionUtil.IsCanUseClassify(ResInfos))
            {
                return;
            }

            IsShowMultipleMenu = true;

            // A mixed selection enables both groups; for example, two online items and one local
            // item make isAnyOnline and isAnyOffline both true.
            var isAnyOnline = ResInfos.Any(d => d.IsOnline);
            var isAnyOffline = ResInfos.Any(d => !d.IsOnline);

            LoveManyModel.IsEnabled = isAnyOnline;
            CompareManyModel.IsEnabled = isAnyOnline;
            CollectManyModel.IsEnabled = isAnyOnline;
            EditStyleManyModel.IsEnabled = isAnyOffline;
            EditNameManyModel.IsEnabled = isAnyOffline;

            EditClassifyManyModel.IsEnabled = isAnyOffline;

            UploadToCloudManyModel.IsEnabled = isAnyOffline;
        }

        /// <summary>
        /// 构建右键菜单项
        /// </summary>
        private void UpdateOnlineNotDownMenu()
        {
            // 收集箱操作
            IsShowOnlineNotDownResMenu = true;
            CollectMgntModel.IsEnabled = true;
        }

        // The menu's actions below were moved here from RightMenuViewModel.ManyActions, whose remaining
        // members (export, compress, decompress, folder cleaning, merge) are another product's and
        // stay out.

        #region 公开方法
        /// <summary>
        /// 删除云端资源
        /// </summary>
        public void DeleteCloud()
        {
            // The cloud delete action asks for confirmation and removes the cloud mark.
            CloudDeleteClick();
        }

        /// <summary>
        /// 下载资源
        /// </summary>
        public void DownloadRes()
        {
            HideMenu(true);
            // Only ResInfo is downloaded here; a multi-select download goes through DownLoadMany.
            DoDownloadRes(new[] { ResInfo });
        }

        /// <summary>
        /// 喜欢资源
        /// </summary>
        public void LikeRes()
        {
            HideMenu(true);
            // The flag flips before DoLikeRes runs, so DoLikeRes sees the new liked state.
            ResInfo.IsLikeOnlineRes = !ResInfo.IsLikeOnlineRes;
            DoLikeRes(new[] { ResInfo });
        }

        /// <summary>
        /// 对比资源
        /// </summary>
        public void CompareRes()
        {
            HideMenu(true);
            // As in the actions below, ResInfo is preferred over ResInfos; with neither set, the
            // menu is only hidden.
            if (ResInfo != null)
            {
                DoCompareRes(new[] { ResInfo });
            }
            else if (ResInfos != null)
            {
                DoCompareRes(ResInfos.ToArray());
            }
        }

        /// <summary>
        /// 收录资源
        /// </summary>
        public void CollectRes()
        {
            HideMenu(true);
            if (ResInfo != null)
            {
                DoCollectRes(new[] { ResInfo });
            }
            else if (ResInfos != null)
            {
                DoCollectRes(ResInfos.ToArray());
            }
        }

        /// <summary>
        /// 跳转到网页
        /// </summary>
        public void GoToWebRes()
        {
            HideMenu(true);
            if (ResInfo != null)
            {
                DoGoToWebRes(new[] { ResInfo });
            }
            else if (ResInfos != null)
            {
                DoGoToWebRes(ResInfos.ToArray());
            }
        }

        /// <summary>
        /// 分享资源
        /// </summary>
        public void ShareRes()
        {
            HideMenu(true);
            if (ResInfo != null)
            {
                DoShareRes(new[] { ResInfo });
            }
            else if (ResInfos != null)
            {
                DoShareRes(ResInfos.ToArray());
            }
        }
        #endregion

        #region 批量操作
        /// <summary>
        /// 批量下载
        /// </summary>
        public void DownLoadMany()
        {
            HideMenu(true);
            // DistinguishRes splits the selection: Item1 goes to DoDownloadRes, Item3 goes to
            // DownloadLocalResViewModel, and Item2 is not used here.
            var tuple = ThingInfo.DistinguishRes(ResInfos);
            var resInfos = tuple.Item1;
            var lastResInfos = tuple.Item3;
            if (!resInfos.Any() && !lastResInfos.Any()) return;
            // With only Item1 items they are downloaded directly, and with only Item3 items the
            // local download window opens; a selection that has both kinds runs neither and only
            // shows the snack message.
            if (!lastResInfos.Any())
            {
                DoDownloadRes(resInfos.ToArray());
                return;
            }

            if (!resInfos.Any())
            {
                DownloadLocalResViewModel.Show(lastResInfos.ToArray());
                return;
            }

            ShowSnackMsg("no_download_res_tip");
        }
        /// <summary>
        /// 批量喜欢
        /// </summary>
        public void LoveMany()
        {
            HideMenu(true);
            // Only the online items are liked; a single item flips its flag before DoLikeRes sees
            // it.
            if (!TryGetFilteredRes(true, out var resInfoList)) return;
            if (resInfoList.Count == 1)
            {
                var info = resInfoList.First();
                info.IsLikeOnlineRes = !info.IsLikeOnlineRes;
            }

            DoLikeRes(resInfoList.ToArray());
            if (resInfoList.Count <= 1) return;
            // With several items, DoLikeRes runs first and the flags change afterwards: when all
            // were liked every flag ends up false, otherwise every flag ends up true.
            var b = resInfoList.All(x => x.IsLikeOnlineRes);
            resInfoList.ForEachEx(info => info.IsLikeOnlineRes = !b);
        }
        /// <summary>
        /// 批量对比
        /// </summary>
        public void CompareMany()
        {
            HideMenu(true);
            if (!TryGetFilteredRes(true, out var resInfoList)) return;
            DoCompareRes(resInfoList.ToArray());
        }
        /// <summary>
        /// 批量收录
        /// </summary>
        public void CollectMany()
        {
            HideMenu(true);
            if (!TryGetFilteredRes(true, out var resInfoList)) return;
            DoCollectRes(resInfoList.ToArray());
        }
        /// <summary>
        /// 批量编辑标签
        /// </summary>
        public async void EditTagsMany()
        {
            HideMenu(true);
            if (!TryGetFilteredRes(false, out var resInfoList)) return;
            // The batch tag editor gets the menu's DataType and the filtered items, and it is
            // awaited so the menu's async flow ends when the edit ends.
            await TagViewModel.BatchModifyResTags(DataType, resInfoList);
        }
        /// <summary>
        /// 批量编辑风格
        /// </summary>
        public async void EditStyleMany()
        {
            HideMenu(true);
            if (!TryGetFilteredRes(false, out var resInfoList)) return;
            // The style view is opened for the filtered items with -1 as its third argument.
            await StyleViewModel.OpenStyleView(resInfoList, DataType, -1);
        }

        /// <summary>
        /// 批量编辑名称
        /// </summary>
        public void EditNameMany()
        {
            HideMenu(true);
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true)) return;
            if (!TryGetFilteredRes(false, out var resInfoList)) return;
            // The dialog size is fixed to 380 by 260 through window settings; the result is
            // discarded with _, so the method returns without waiting for the dialog to close.
            var settings = new System.Collections.Generic.Dictionary<string, object> { ["Width"] = 380, ["Height"] = 260 };
            _ = IoC.Get<IWindowManager>().ShowDialogAsync(new EditNameViewModel(resInfoList), null, settings);
        }

        /// <summary>
        /// 显示编辑类别对话框
        /// </summary>
        public async void EditClassifyMany()
        {
            HideMenu(true);
            if (!TryGetFilteredRes(false, out var resInfoList)) return;
            // The classify view takes the DataType of the first filtered item rather than the
            // menu's DataType property.
            await LocalManagement.ViewModels.V2.Root.ClassifyContent.SelectMyAddClassifyViewModel.OpenClassifyView(resInfoList, resInfoList.First().DataType);
        }
        /// <summary>
        /// 批量上传云端 
        /// </summary>
        public void UploadToCloudMany()
        {
            HideMenu(true);
            if (!TryGetFilteredRes(false, out var resInfoList)) return;
            // Only the filtered items are passed to the upload window, which the multi-select menu
            // enables when any item is not online.
            UploadLocalResViewModel.Show(resInfoList.ToArray());
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public void DeleteResMany()
        {
            HideMenu(true);
            // With the null-conditional call, a null ImageListVm skips both the delete and the
            // ResInfos.ToArray() argument, so nothing is evaluated.
            ImageListVm?.DeleteSourceFile(ResInfos.ToArray());
        }
        #endregion

        #region 充值VIP
        /// <summary>
        /// 充值VIP
        /// </summary>
        public void RechargeMoney(CommonModel info)
        {
        }

        /// <summary>
        /// 购买VIP
        /// </summary>
        public void BuyNoble(CommonModel info)
        {
        }
        #endregion
    }
}
