/*
 * Removes the cloud mark from the resource this right-click menu was opened for. It first closes
 * the menu, then checks permission, online state and prior upload, asking the user to confirm
 * before doing anything. Only then does it call the remote API. The local resource state is
 * changed only when the call succeeds.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.Download;
using LocalManagement.Views.MyAdd;
using LocalManagement.Views.RightMenus;
using LocalManagement.Views.Users;
using System;
using System.Windows.Controls;
using ImageViewLib.Model;
using static LocalManagement.Utils.BtnUtil;
using LocalManagement.Views.Common;
using Newtonsoft.Json;
using LocalManagement.UploadDownload;
using static LocalManagement.ViewModels.Download.DownloadUtil;
using LocalManagement.ViewModels.Cmd;
using LocalManagement.Views.Windows;
using LocalManagement.Enums;
using LocalManagement.Models.Ue;
using LocalManagement.DataBases;
using LocalManagement.Apis.setting;
using LocalManagement.HttpUtils;
using LocalManagement.Utils.E80;
using LocalManagement.Utils.FenFa;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 操作和打开菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 取消云端标记
        /// </summary>
        private async void DeleteCloudClick()
        {
            var model = this;
            // The menu is hidden first, so it is gone even when a check below stops the action.
            model.HideMenu();

            // Removing the cloud mark counts as a delete operation for permission purposes. If
            // permission is refused, nothing else happens.
            if (!PermissionUtil.IsCanOperate(model.DataType, PelneZa.Enums.OperateType.Delete, true))
                return;

            // A resource that is online is rejected before any upload or confirmation checks.
            if (model.ResInfo.IsOnline)
            {
                MessageBox.Show("The resource is online.");
                return;
            }

            // A hidden cloud icon means the resource was never uploaded, so there is no mark to
            // remove.
            if (model.ResInfo.IsShowCloudIcon == false)
            {
                //本地没有上传过
                MessageBox.Show(LocalLang.Lang.TipShareFirst);
                return;
            }

            //去取消
            if (!MsgQtWindow.ShowConfirmWindow(LocalLang.Lang.Tips_QuestCloudTitle, LocalLang.Lang.Tips_QuestCloudContent1, "确定", "取消", null))
                return;

            // The resource id is sent as a string. The method returns to the UI flow only after
            // this await finishes.
            var result = await MyAddApi.GetMyAddApi().DeleteResCloudMarkAsync(model.ResInfo.ResApiInfo.ll_id.ToString());
            if (result.IsOk)
            {
                // The local model is updated to match the server, so the cloud icon disappears
                // without reloading.
                model.ResInfo.ResApiInfo.sync_status = 1;
                model.ResInfo.IsShowCloudIcon = false;
            }
            else
            {
                // The message returned by the server is added to the localized failure text.
                MessageBox.Show(LocalLang.Lang.Tips_CancelFaild + result.msg);
            }
        }
    }
}
