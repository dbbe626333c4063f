using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Aliyun.OSS;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.Utils;
using LocalManagement.Models;
using LocalManagement.Usings;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Editor;
using LocalManagement.ViewModels.MyAdd.Inspiration;
using LocalManagement.Views.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 删除井喷原图
        /// </summary>
        public async void DeleteRendererRar(CommonModel info)
        {
            if (await new ConfirmWindowFileRelated(this, GlobalManager.GetLanguage("DeleteTip")).ShowDialogAsync())
            {
                // The delete and model update run on a worker thread; the notice below is shown
                // only after they finish.
                await Task.Run(() =>
                {
                    // The archive is removed from OSS storage or from the local import folder,
                    // depending on the OssStorageEnable setting, never from both.
                    if (SettingManager.SettingUserInfo.CommonSetting.OssStorageEnable)
                    {
                        OssHelper.DeleteObject(SettingManager.SettingUserInfo.OssStorageSetting.OssEndPoint, SettingManager.SettingUserInfo.OssStorageSetting.AccessKeyId, SettingManager.SettingUserInfo.OssStorageSetting.AccessKeySecret, SettingManager.SettingUserInfo.OssStorageSetting.BucketName, info.RendererOssFileName);
                    }
                    else
                    {
                        // The local archive sits at
                        // ImportFilePath/JalvoDorIdAlias/DirCompressorName/RendererRarName.
                        string filePath = Path.Combine(SettingManager.SettingUserInfo.AssetSetting.ImportFilePath, info.JalvoDorIdAlias, JalvoDorStrs.DirCompressorName, info.RendererRarName);
                        IOUtil.DeleteFile(filePath);
                    }

                    // Only images obtained from the renderer are dropped; images from other
                    // sources stay in the list.
                    var imgList = info.ImageList.Where(x => x.HowGetImage == (int)HowGetImage.Renderer).ToList();
                    // The matches are copied into a separate list first, because removing from
                    // ImageList while enumerating it would invalidate the enumeration.
                    imgList.ForEach(x =>
                    info.ImageList.Remove(x));
                    // The item is marked as modified so the removal of its renderer images is
                    // picked up by sync; UpdateCommonModel then persists the change.
                    info.JalvoDorSyncState = (int)JalvoDorSyncStateEnum.Modify;
                    UpdateCommonModel(info);
                });

                NoticeManager.ShowTipNotice(RelateStr.Delete);
            }
        }

        /// <summary>
        /// 压缩源文件
        /// </summary>
        public async void CompressRendererFolder(CommonModel info)
        {
            // A count of -1 is treated as the renderer folder being absent, so nothing further is
            // asked.
            if (file_details.GetRendererFolderFileCount(info) == -1)
            {
                MessageBoxUtil.Show(PelneZa.GlobalManager.GetLanguage("FileNotExist"));
                return;
            }

            // The confirmation result is awaited but not used.
            await new ConfirmWindowFileRelated(this, GlobalManager.GetLanguage("CompressTip")).ShowDialogAsync();
        }

        /// <summary>
        /// 解压井喷原图压缩包
        /// </summary>
        public async void DecompressRendererRar(CommonModel info)
        {
            if (await new ConfirmWindowFileRelated(this, GlobalManager.GetLanguage("DecompressTip")).ShowDialogAsync())
            {
            }
        }

        /// <summary>
        /// 刷新图片
        /// </summary>
        public void RefreshPicture()
        {
            HideMenu();

            // A single target (ResInfo) takes precedence over a multi-selection (ResInfos).
            if (ResInfo != null)
            {
                RefreshResUrl(ResInfo);
                return;
            }

            if (ResInfos == null) return;
            RefreshResUrl(ResInfos.ToArray());
        }

        /// <summary>
        /// 查看大图
        /// </summary>
        public void LookBigPicture()
        {
            HideMenu();

            var info = ResInfo;
            if (info == null)
            {
                if (ResInfos == null) return;
                // With a multi-selection, only the first item is shown; an empty selection ends
                // the method at the next check.
                info = ResInfos.FirstOrDefault();
            }

            if (info == null) return;
            new BigPictureView(info, DetailVm?.SelImageItem).Do(x => x.Show());
        }

        /// <summary>
        /// 复制编号
        /// </summary>
        public void CopyId()
        {
            HideMenu();

            string copyStr = "";
            // Clipboard text is chosen by priority: the single item's OverInspiration, then every
            // non-null OverInspiration of the selection joined by newlines, then the single item's
            // JalvoDorIdAlias.
            if (ResInfo?.OverInspiration.IsNotNull() == true)
                copyStr = (string)ResInfo.OverInspiration;
            else if (ResInfos?.Any(x => (bool)x.OverInspiration.IsNotNull()) == true) 
                copyStr = string.Join('\n', ResInfos.Where(x => (bool)x.OverInspiration.IsNotNull()).Select(x => (string)x.OverInspiration));
            else if (ResInfo?.JalvoDorIdAlias.IsNotNull() == true)
                copyStr = ResInfo.JalvoDorIdAlias;
            // If none of the sources yields a value, the clipboard and the notice are left
            // untouched.
            if (copyStr.IsNotNull())
            {
                Clipboard.SetDataObject(copyStr);
                NoticeManager.ShowTipNotice(RelateStr.Copy2Board);
            }
        }

        /// <summary>
        /// 收录管理
        /// </summary>
        public void CollectMgnt()
        {
            CollectRes();
        }

        /// <summary>
        /// 查看缓存源文件
        /// </summary>
        public void LookNasCacheSourceFile()
        {
            IsShowMenu = false;
            OpenNasCacheFile(ResInfo);
        }

        /// <summary>
        /// 取消所有置顶
        /// </summary>
        public async void SetTop()
        {
            // -1 clears the pin state on all items, as the summary states; the same value applies
            // to tags and stars below.
            await _doSetTop(-1);
        }

        /// <summary>
        /// 取消所有标签
        /// </summary>
        public async void SetTag()
        {
            await _doSetTag(-1);
        }

        /// <summary>
        /// 取消所有五星
        /// </summary>
        public async void SetStar()
        {
            await _doSetStar(-1);
        }

        /// <summary>
        /// 执行导出
        /// </summary>
        public void Export()
        {
            HideMenu();
            var infos = new List<ThingInfo>();
            // A single target is exported alone; otherwise the selection is used after null
            // entries are removed.
            if (ResInfo.IsNotNull()) infos.Add(ResInfo);
            else
            {
                if (ResInfos?.Any() != true)
                {
                    MessageBoxUtil.ShowToast(RelateStr.NotSelectedExportAssets);
                    return;
                }
                infos.AddRange(ResInfos.Where(x => x != null).ToList());
                // This catches a selection that held only null entries.
                if (!infos.Any())
                {
                    MessageBoxUtil.ShowToast(RelateStr.NotSelectedExportAssets);
                    return;
                }
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.EXPORT, true)) return;
            // The permission, feature and login checks run before any export window opens, so a
            // failed check leaves no half-loaded window.
            if (!DataUtil.IsUseJalvoDorFeatures(this, "33201", FeatureNames.ExportAssets)) return;

            if (!UserManager.IsLogin())
            {
                MessageBoxUtil.Show(RelateStr.PhotoNotLoginNotCanExport);
                return;
            }

            // Community data opens its own export window sized 380×220; the server-save check
            // below applies only to the other data types.
            if (DataType == DataType.SynchronousCommunity)
            {
                if (!PermissionUtil.IsCanOperate(DataType, OperateType.EXPORT, true)) return;
                var tuple = WindowUtil.GetWindowDataContext<ExportInspirationViewModel>();
                if (tuple == null) return;
                var winCache = tuple.Item1;
                var vm = tuple.Item2;
                vm.LoadData(infos);
                winCache.Do(x => WindowUtil.ShowWindow(x, 380, 220));
                return;
            }

            // One unsaved item blocks the whole batch.
            if (infos.Any(x => !x.IsSave2Server))
            {
                MessageBoxUtil.Show(RelateStr.NotSave2ServerCantExport2Lingxiantu);
                return;
            }
            ExportInspirationViewModel.Instance.LoadData(infos);
        }

        /// <summary>
        /// 是否能进行合成全景图
        /// </summary>
        public bool CanCompositePanorama()
        {
            // Items that are already panoramas are excluded.
            if (ResInfo.IsPanorama) return false;
            // The main image is the first one with the Normal compression type. Its relative path
            // is resolved under ImportFilePath/JalvoDorIdAlias/DirCompressorName.
            string mainImageFileKey = ResInfo.ImageList.FirstOrDefault(x => x.ImageType == (int)CompressType.Normal)?.ImageRelativePath;
            if (StringUtil.IsNullOrEmpty(mainImageFileKey))
            {
                return false;
            }

            // The file-existence check runs through NasUtil.Execute.
            return NasUtil.Execute<bool>(() =>
            {
                string file = Path.Combine(SettingManager.SettingUserInfo.AssetSetting.ImportFilePath, ResInfo.JalvoDorIdAlias, JalvoDorStrs.DirCompressorName, mainImageFileKey);
                return FileUtil.CheckFileExist(file);
            });
        }

        /// <summary>
        /// 合成全景图
        /// </summary>
        public async void CompositePanorama()
        {
            if (!await new ConfirmWindowFileRelated(this, GlobalManager.GetLanguage("CompositePanoramaTip")).ShowDialogAsync()) return;

            // The check runs again after the user confirms, and it returns quietly if the file has
            // gone.
            if (!CanCompositePanorama()) return;

            int resultCode = await ResModifyService.CompositePanorama(ResInfo);
            // A result of 1 means success; any other code shows the failure warning.
            if (resultCode == 1)
            {
                DetailVm?.RefreshDetail(ResInfo);
                CommonRefreshView(ResInfo, ResModifyType.Property, false);
                return;
            }

            MessageBoxUtil.ShowWarning("合成失败");
        }

        /// <summary>
        /// 编辑全景图
        /// </summary>
        public async void EditPanorama()
        {
            // The dialog result is ignored, so editing goes ahead whichever way the user answers.
            await new ConfirmWindowTalk(this, GlobalManager.GetLanguage("EditPanoramaTip")).ShowDialogAsync();

            IsShowMenu = false;
            await _genEditPanoramaImg(ResInfo);
        }
    }
}
