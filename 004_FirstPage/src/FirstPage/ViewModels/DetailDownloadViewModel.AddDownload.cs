/*
 * Opens the selected file of a resource, choosing a route by mode. After a permission check,
 * non-network mode opens the item's path directly. A remote server hands off to Download on the UI
 * thread when online and downloading is allowed. Otherwise the file is looked up in a local
 * resource folder, copied in from the remote share on a background task if absent, and opened if
 * it exists.
 */
using Caliburn.Micro;
using DownloadManagement;
using FirstPage.Model;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models.DataBase;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        private const string DriveSeparator = "";
        private const string PathSeparator = "";
        private const string OfflineMessage = "";

        async void AddDownLoad()
        {
            // The menu is hidden first, so it closes even when a later check returns early.
            IsShowFileListRightMenu = false;

            var resInfo = new CommonResInfo();
            resInfo.TypeId = (int)ResType;
            resInfo.ResourceId = OnlineResDetailInfo.LLID;
            // A failed check ends the method before any mode is consulted.
            if (!resInfo.CheckOperate(true))
            {
                return;
            }

            if (!CommonUtils.IsNetworkMode)
            {
                CommonUtils.OpenFile(SelFileItem.Path);
                return;
            }

            if (CommonUtils.IsRemoteServer)
            {
                if (!CommonUtils.IsOnline)
                {
                    GlobalInfo.Tip.ShowCenterTip(OfflineMessage);
                    return;
                }
                if (ResType.IsContain(OperateType.Download, true))
                {
                    // Download is marshalled to the UI thread via Execute.OnUIThread.
                    Execute.OnUIThread(new Action(Download));
                }
                return;
            }

            if (!ResType.IsContain(OperateType.Open, true))
            {
                return;
            }

            var llid = LLID.ToString();
            var savePath = GlobalData.DefaultDownloadPath;
            // The first candidate folder uses the drive letter of the default download path; the
            // fallback below uses LocalResourcePath, both ending in the LLID.
            var localPath = string.Concat(savePath.Substring(0, 1), DriveSeparator, PelneZa.Runing.Instance.ResourceFolder, PathSeparator, llid);
            if (!Directory.Exists(localPath))
            {
                localPath = string.Concat(CommonUtils.LocalResourcePath, PathSeparator, llid);
                if (!Directory.Exists(localPath) && CommonUtils.IsOnline)
                {
                    var sourcePath = string.Concat(CommonUtils.RemoteSharePath, PelneZa.Runing.Instance.ShareName, PathSeparator, llid);
                    // Awaiting the copy keeps it off the UI thread while ensuring the lookup below
                    // sees the copied folder.
                    await Task.Run(new Action(() => MapRemoteResource(sourcePath)));
                }
            }

            // A null converted path becomes empty, so filePath is the folder itself and
            // File.Exists fails, opening nothing.
            var filePath = Path.Combine(localPath, CommonUtils.ToLocalPath(SelFileItem.Path) ?? string.Empty);
            if (File.Exists(filePath))
            {
                CommonUtils.OpenFile(filePath);
            }
        }

        /// <summary>
        /// Copies the resource's folder from the company share into the local resource folder.
        /// </summary>
        private void MapRemoteResource(string sourcePath)
        {
            // A missing share folder is skipped without error.
            if (Directory.Exists(sourcePath))
                KuCommonLibrary.CommonHelper.CopyFolder(sourcePath, Path.Combine(CommonUtils.LocalResourcePath, LLID.ToString()), true);
        }
    }
}
