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
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {


        /// <summary>
        /// 筛选选中资源中符合条件的资源，没有符合条件的资源时给出提示
        /// </summary>
        /// <param name="needLove">是否要求资源已被喜欢</param>
        /// <param name="resInfos">符合条件的资源列表，没有时为 null</param>
        bool EditNameVM(bool needLove, out List<ThingInfo> resInfos)
        {
            // Only OnlineResInfo items owned by the current user pass, and when needLove is set
            // they must also be liked. A null ResInfos is not guarded here.
            resInfos = ResInfos.Where(info =>
            {
                //不是可编辑的类型
                if (!(info is OnlineResInfo resInfo2))
                    return false;

                //不是自己的资源
                if (resInfo2.UserId != UserUtil.UserId)
                    return false;

                //需要喜欢
                if (needLove && !info.IsLikeOnlineRes)
                    return false;

                return true;
            }).ToList();
            var anyResInfo = resInfos.Any();
            if (!anyResInfo)
            {
                ShowSnackMsg(string.Concat(ResourceHost.StringTable.GetString(27318), needLove ? "eligible_res_tip" : "no_eligible_res_tip", ResourceHost.StringTable.GetString(27358)));
                // Callers must not use the out list when this returns false. It is null then, and
                // the tip has already been shown.
                resInfos = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 批量导出
        /// </summary>
        public void ExportMany()
        {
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
            // One item that is neither a directory nor a file blocks the whole batch.
            var isIllegal = resInfoList.Any(info => !(info.CurrentFileType == FileType.Dir || info.CurrentFileType == FileType.File));
            if (isIllegal)
            {
                ShowSnackMsg("not_but_folder_tip");
                return;
            }

            await ResInfos.ToArray().Compress().ConfigureAwait(true);
        }
        /// <summary>
        /// 批量解压
        /// </summary>
        public async void DecompressMany()
        {
            HideMenu(true);
            var resInfoList = ThingInfo.GetOnlineRes(ResInfos);
            // With no online resources in the selection, this returns silently with no tip.
            if (!resInfoList.Any()) return;
            await resInfoList.ToArray().Decompress();
        }
        /// <summary>
        /// 批量清理资源夹
        /// </summary>
        public async void CleanFolderMany()
        {
            HideMenu(true);
            var dirInfos = ResInfos.Where(info => info.IsDir).OfType<OnlineResInfo>().ToArray();
            // Only OnlineResInfo directories count. Any other selected items are ignored.
            if (!dirInfos.Any())
            {
                ShowSnackMsg("not_but_folder_tip");
                return;
            }

            // Folders are cleaned one at a time, in selection order. ConfigureAwait(true) brings
            // each continuation back to the captured context, which is the UI thread when the menu
            // action runs there.
            foreach (var dirInfo in dirInfos)
            {
                await dirInfo.CleanFolder().ConfigureAwait(true);
            }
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
            // Only the first online item in selection mode is merged, even if several are in that
            // mode.
            var resInfo = resInfos.FirstOrDefault(info => info.IsSelectModel);
            if (resInfo == null)
            {
                ShowSnackMsg("selection_mode_tip");
                return;
            }

            await resInfo.MergeFile().ConfigureAwait(true);
        }

        #endregion

    }
}
