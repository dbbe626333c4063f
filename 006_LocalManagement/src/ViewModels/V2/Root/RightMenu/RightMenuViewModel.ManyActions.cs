/*
 * Right-menu actions for a resource list, split into single-item actions on ResInfo and batch
 * actions on the selection in ResInfos. Most actions first close the menu with HideMenu(true),
 * then narrow the input and hand it to a Do* helper, an extension method or a window's Show. Most
 * batch actions filter through EditNameVM, which keeps only the user's own online resources and
 * shows a tip when none qualify. The batch actions that skip it (download, decompress, folder
 * cleaning, delete, merge) do their own filtering or checks.
 */
using System.Linq;
using System.Collections.Generic;
using PelneZa;
using PelneZa.Utils;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using LocalManagement.Views.V2.MessageBox;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        #region 公开方法
        /// <summary>
        /// 删除云端资源
        /// </summary>
        public async void DeleteCloud()
        {
            // Only an explicit Yes from the confirmation dialog continues to the deletion; any
            // other result returns without touching the resource.
            var result = await DialogBox.ShowDialog("确定要删除该云端资源吗？");
            if (result != MessageResult.Yes)
                return;

            await DoDeleteCloud(ResInfo);
        }

        /// <summary>
        /// 下载资源
        /// </summary>
        public void DownloadRes()
        {
            HideMenu(true);
            DoDownloadRes(new[] { ResInfo });
        }

        /// <summary>
        /// 喜欢资源
        /// </summary>
        public void LikeRes()
        {
            HideMenu(true);
            // The flag is flipped before DoLikeRes, so the helper receives the item already
            // carrying its new like state.
            ResInfo.IsLikeOnlineRes = !ResInfo.IsLikeOnlineRes;
            DoLikeRes(new[] { ResInfo });
        }

        /// <summary>
        /// 对比资源
        /// </summary>
        public void CompareRes()
        {
            HideMenu(true);
            // A single ResInfo wins over the selection; when both are null, nothing happens beyond
            // hiding the menu.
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
            // Only Item1 and Item3 of the tuple are used: Item1 goes to DoDownloadRes and Item3 to
            // DownloadLocalResViewModel. For example, two items in Item1 and none in Item3 start a
            // direct download; items in both lists start nothing and only show the tip.
            var tuple = ThingInfo.DistinguishRes(ResInfos);
            var resInfos = tuple.Item1;
            var lastResInfos = tuple.Item3;
            if (!resInfos.Any() && !lastResInfos.Any()) return;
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

            MessagePresenter.OpenResource(this, "no_download_res_tip", MessagePresenter.TipHandle);
        }
        /// <summary>
        /// 批量喜欢
        /// </summary>
        public void LoveMany()
        {
            HideMenu(true);
            // Passing true keeps only resources that are already liked, so this batch starts from
            // liked items.
            if (!EditNameVM(true, out var resInfoList)) return;
            // With one item the flag is flipped before DoLikeRes, the same as LikeRes.
            if (resInfoList.Count == 1)
            {
                var info = resInfoList.First();
                info.IsLikeOnlineRes = !info.IsLikeOnlineRes;
            }

            DoLikeRes(resInfoList.ToArray());
            if (resInfoList.Count <= 1) return;
            // For several items, the flags are set after DoLikeRes: each becomes the opposite of
            // "all are liked". For example, three liked items all end up unliked, while a mix ends
            // up all liked.
            var b = resInfoList.All(x => x.IsLikeOnlineRes);
            resInfoList.ForEachEx(info => info.IsLikeOnlineRes = !b);
        }
        /// <summary>
        /// 批量对比
        /// </summary>
        public void CompareMany()
        {
            HideMenu(true);
            if (!EditNameVM(true, out var resInfoList)) return;
            DoCompareRes(resInfoList.ToArray());
        }
        /// <summary>
        /// 批量收录
        /// </summary>
        public void CollectMany()
        {
            HideMenu(true);
            if (!EditNameVM(true, out var resInfoList)) return;
            DoCollectRes(resInfoList.ToArray());
        }
        /// <summary>
        /// 批量编辑标签
        /// </summary>
        public async void EditTagsMany()
        {
            HideMenu(true);
            // False means only the user's own online resources qualify, whether liked or not.
            if (!EditNameVM(false, out var resInfoList)) return;
            await resInfoList.ShowEditTagWd(this);
        }
        /// <summary>
        /// 批量编辑风格
        /// </summary>
        public async void EditStyleMany()
        {
            HideMenu(true);
            if (!EditNameVM(false, out var resInfoList)) return;
            await resInfoList.ShowEditStyleWd(this);
        }

        /// <summary>
        /// 筛选选中资源中符合条件的资源，没有符合条件的资源时给出提示
        /// </summary>
        /// <param name="needLove">是否要求资源已被喜欢</param>
        /// <param name="resInfos">符合条件的资源列表，没有时为 null</param>
        bool EditNameVM(bool needLove, out List<ThingInfo> resInfos)
        {
            // Each item must pass three checks in turn: it is an OnlineResInfo, its UserId matches
            // UserUtil.UserId, and, when needLove is set, it is liked.
            resInfos = ResInfos.Where(info =>
            {
                //不是可编辑的类型
                if (!(info is OnlineResInfo onlineRes))
                    return false;

                //不是自己的资源
                if (onlineRes.UserId != UserUtil.UserId)
                    return false;

                //需要喜欢
                if (needLove && !info.IsLikeOnlineRes)
                    return false;

                return true;
            }).ToList();
            var anyResInfo = resInfos.Any();
            if (!anyResInfo)
            {
                // The tip text joins two string-table entries around a key chosen by needLove, so
                // the message tells apart a missing liked resource from a missing eligible one.
                MessagePresenter.OpenResource(this,
                    StringFormatter2.Concat(ResourceHost.StringTable.GetString(27318),
                        needLove ? "eligible_res_tip" : "no_eligible_res_tip",
                        ResourceHost.StringTable.GetString(27358), StringFormatter2.ConcatHandle),
                    MessagePresenter.TipHandle);
                // The out list is set to null on failure; every caller returns on false before
                // reading it.
                resInfos = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 批量编辑名称
        /// </summary>
        public void EditNameMany()
        {
            HideMenu(true);
            // The edit permission for the current DataType is checked before filtering, so a
            // refusal stops the action before the eligibility tip can appear.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true)) return;
            if (!EditNameVM(false, out var resInfoList)) return;
            // An EditNameViewModel over the filtered list is sent through RequestClient, with a
            // 380 by 260 size pair built by ParameterBuilder.
            RequestClient.Send(ApiRoutes.Resolve(ApiRoutes.ResolveHandle), new EditNameViewModel(resInfoList), null,
                ParameterBuilder.Build(new SizePair<int, int>(380, 260), true, ParameterBuilder.BuildHandle),
                RequestClient.SendHandle);
        }

        /// <summary>
        /// 显示编辑类别对话框
        /// </summary>
        public async void EditClassifyMany()
        {
            HideMenu(true);
            if (!EditNameVM(false, out var resInfoList)) return;
            await resInfoList.ShowEditClassifyWd(this);
        }
        /// <summary>
        /// 批量上传云端 
        /// </summary>
        public void UploadToCloudMany()
        {
            HideMenu(true);
            if (!EditNameVM(false, out var resInfoList)) return;
            UploadLocalResViewModel.Show(resInfoList.ToArray());
        }
        /// <summary>
        /// 批量导出
        /// </summary>
        public void ExportMany()
        {
            // The filtered list is discarded; Export runs only as a gate when at least one
            // eligible resource exists, and the menu is not hidden here.
            if (!EditNameVM(false, out _)) return;
            Export();
        }
        /// <summary>
        /// 批量压缩
        /// </summary>
        public async void CompressMany()
        {
            HideMenu(true);
            if (!EditNameVM(false, out var resInfoList)) return;
            // Every item must be a directory or a file; a single other type cancels the whole
            // batch and shows the folder tip instead.
            var isIllegal = resInfoList.Any(info => !(info.CurrentFileType == FileType.Dir || info.CurrentFileType == FileType.File));
            if (isIllegal)
            {
                MessagePresenter.OpenResource(this, "not_but_folder_tip", MessagePresenter.TipHandle);
                return;
            }

            // ConfigureAwait(true) resumes on the captured context after compression.
            await resInfoList.ToArray().Compress().ConfigureAwait(true);
        }
        /// <summary>
        /// 批量解压
        /// </summary>
        public async void DecompressMany()
        {
            HideMenu(true);
            // Unlike the other batches, an empty online set returns silently without a tip.
            var resInfoList = ThingInfo.GetOnlineRes(ResInfos);
            if (!resInfoList.Any()) return;
            await resInfoList.ToArray().Decompress();
        }
        /// <summary>
        /// 批量清理资源夹
        /// </summary>
        public async void CleanFolderMany()
        {
            HideMenu(true);
            // Folders are kept before the OnlineResInfo type filter, so only online folders are
            // cleaned.
            var dirInfos = ResInfos.Where(info => info.IsDir).OfType<OnlineResInfo>().ToArray();
            if (!dirInfos.Any())
            {
                MessagePresenter.OpenResource(this, "not_but_folder_tip", MessagePresenter.TipHandle);
                return;
            }

            // Folders are cleaned one after another; each await finishes before the next folder
            // starts.
            foreach (var dirInfo in dirInfos)
            {
                await dirInfo.CleanFolder().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public void DeleteResMany()
        {
            HideMenu(true);
            // The whole selection is passed without eligibility filtering; when ImageListVm is
            // null, the call is skipped.
            ImageListVm?.DeleteSourceFile(ResInfos.ToArray());
        }
        /// <summary>
        /// 批量合并
        /// </summary>
        public async void MergeResMany()
        {
            HideMenu(true);
            var resInfos = ThingInfo.GetOnlineRes(ResInfos);

            //无在线资源信息则返回
            if (!resInfos.Any()) return;
            // Only the first online resource in selection mode is merged; any later ones in the
            // selection are ignored.
            var resInfo = resInfos.FirstOrDefault(info => info.IsSelectModel);
            if (resInfo == null)
            {
                // When no online resource is in selection mode, a tip asks for selection mode and
                // nothing is merged.
                MessagePresenter.OpenResource(this, "selection_mode_tip", MessagePresenter.TipHandle);
                return;
            }

            await resInfo.MergeFile().ConfigureAwait(true);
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
