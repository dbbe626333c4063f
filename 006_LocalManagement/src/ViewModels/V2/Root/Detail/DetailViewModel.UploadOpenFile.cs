/*
 * Handles two detail-page actions: renaming the current resource and opening a selected file. A
 * rename is checked against the pulled API record's name, permission and length, then pushed to
 * the cloud. Only after the push succeeds are the in-memory copies updated, and the local database
 * too when the resource is local with a source file. Opening resolves a target path, which in
 * enterprise NAS mode is a same-named file in a cache directory, then starts it on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : ScreenEx
    {
        private async void UploadResource(string newResName)
        {
            // Without a loaded resource there is nothing to rename.
            if (ResInfo == null)
            {
                return;
            }

            // A null remote name becomes "", so a null new name and a null remote name compare
            // equal and return early.
            object obj = GetPullResApiInfo().res_name;
            if (obj == null)
            {
                obj = "";
            }
            string remoteResName = (string) obj;

            if (newResName == null)
            {
                newResName = "";
            }

            // An unchanged name records no behavior and pushes nothing.
            if (string.Equals(newResName, remoteResName))
            {
                return;
            }

            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo2);
            if (!PermissionUtil.IsCanOperate(ResInfo.DataType, PelneZa.Enums.OperateType.ModifyCNName, true))
            {
                // On refusal the bound name is reset to the remote name after a 500 ms pause,
                // discarding the edit.
                await Task.Delay(500);
                ResName = remoteResName;
                return;
            }

            // A 50-character name passes; 51 characters are rejected.
            if (newResName.Length > 50)
            {
                ShowSnackMsg(ResourceHost.StringTable.GetString(62764));
                await Task.Delay(500);
                ResName = remoteResName;
                return;
            }

            SyncParamInfo pushInfo = new SyncParamInfo { LocalResId = GetPullResApiInfo().local_res_id };
            pushInfo.ResName = newResName;
            // If the push fails, the API record, ResInfo and the database are left unchanged.
            if (!await SyncResUtil.PushResBaseInfoToCloud(pushInfo))
            {
                ShowSnackMsg("推送资源信息至服务器失败");
                return;
            }

            GetPullResApiInfo().res_name = newResName;
            ResInfo.ResName = newResName;
            if (ResInfo.IsLocalResAndHaveSourceFile())
            {
                ((LocalResBase) ResInfo.ResDetailInfo).ResName = newResName;
                // A non-empty result from ModifyRes counts as failure. Only the detail object's
                // name reverts; ResInfo and the API record keep the new name.
                List<ThingInfo> modifyResult = await MyAddDbUtil.ModifyRes(new ThingInfo[] { ResInfo });
                if (modifyResult.Any())
                {
                    ShowSnackMsg("保存至本地数据库失败");
                    ((LocalResBase) ResInfo.ResDetailInfo).ResName = remoteResName;
                }
            }
        }

        private async void OpenSelFileItem(bool isRecord)
        {
            FileSearchContext searchContext = new FileSearchContext();
            HideFileListRightMenu(isRecord);
            // The item's own path is the target unless enterprise NAS mode replaces it.
            searchContext.TargetPath = SelFileItem.Path;
            if (GlobalCache.IsEnterprise)
            {
                if (!GlobalCache.IsNasMode)
                {
                    if (!PermissionUtil.IsCanOperate(ResInfo.DataType, PelneZa.Enums.OperateType.OpenLocalFile, true))
                    {
                        return;
                    }
                }
                else
                {
                    if (!PermissionUtil.IsCanOperate(ResInfo.DataType, PelneZa.Enums.OperateType.OpenNasFile, true))
                    {
                        return;
                    }

                    // An empty cache directory result aborts the open.
                    string cacheDir = await GlobalCache.GetNasResFilesCache(ResInfo, false);
                    if (string.IsNullOrEmpty(cacheDir))
                    {
                        return;
                    }

                    // The first file found recursively whose name matches the selected item's name
                    // becomes the target. With no match it is null, and OpenTarget then does
                    // nothing.
                    string[] files = Directory.GetFiles(cacheDir, ResourceHost.StringTable.GetString(27490), SearchOption.AllDirectories);
                    searchContext.TargetPath = files.FirstOrDefault(searchContext.IsSamePath);
                }
            }

            // Starting the file is marshalled to the UI thread after the awaits above.
            Execute.OnUIThread(searchContext.OpenTarget);
        }

        /// <summary>
        /// 要打开的选中文件（在网络存储上按文件名查找）
        /// </summary>
        private sealed class FileSearchContext
        {
            public string TargetPath;

            public bool IsSamePath(string file)
            {
                // Only file names are compared, ignoring case and directories, so
                // "C:\a\Report.PDF" matches "D:\x\report.pdf".
                return string.Equals(Path.GetFileName(file), Path.GetFileName(TargetPath), StringComparison.OrdinalIgnoreCase);
            }

            public void OpenTarget()
            {
                if (string.IsNullOrEmpty(TargetPath))
                {
                    return;
                }
                System.Diagnostics.Process.Start(TargetPath);
            }
        }
    }
}
