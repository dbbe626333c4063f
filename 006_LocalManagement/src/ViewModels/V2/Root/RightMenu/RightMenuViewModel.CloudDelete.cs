/*
 * Removes the cloud mark from the current resource from a menu command. It hides the menu, then
 * stops early if delete permission is missing, the resource is online, its cloud icon is not
 * shown, or the user declines confirmation. Only after the remote delete succeeds does it update
 * local state and refresh cloud space info.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Views;
using Newtonsoft.Json;
using Console = System.Console;


namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void CloudDeleteClick()
        {
            HideMenu(true);

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
            {
                return;
            }

            if (ResInfo.IsOnline)
            {
                ShowMessage(ResourceHost.StringTable.GetString(60428));
                return;
            }

            if (!ResInfo.IsShowCloudIcon)
            {
                ShowMessage(ResourceHost.StringTable.GetString(60456));
                return;
            }

            if (!await GlobalInfo.MsgConfirm(
                    ResourceHost.StringTable.GetString(60496),
                    ResourceHost.StringTable.GetString(22120)))
            {
                return;
            }

            // The resource's ll_id is sent to the API as a string.
            var result = await MyAddApi.GetMyAddApi().DeleteResCloudMarkAsync(ResInfo.ResApiInfo.ll_id.ToString());
            if (!result.IsOk)
            {
                // On failure the server's msg is appended to the message, and local state stays
                // unchanged.
                ShowMessage(ResourceHost.StringTable.GetString(60526) + result.msg);
                return;
            }

            // Local flags change only after the server reports success, so the hidden cloud icon
            // matches the remote result.
            ResInfo.ResApiInfo.sync_status = 1;
            ResInfo.IsShowCloudIcon = false;
            // The refresh is skipped when no root view model is available.
            GlobalCache.GetRootViewModel()?.RefreshCloudSpaceInfo();
        }

    }
}
