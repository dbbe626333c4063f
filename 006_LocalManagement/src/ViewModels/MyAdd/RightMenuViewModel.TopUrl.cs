/*
 * Handles three right-menu actions: pinning a resource, filing the selected resources into a local
 * classification, and copying a panorama edit link to the clipboard. Pinning and the panorama link
 * both check edit permission for the data type first. Pinning changes local state only after the
 * server reports success, then updates the item, its database record and its place in the visible
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Windows;
using PelneZa;
using PelneZa.Enums;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 置顶
        /// </summary>
        private async Task<bool> SetTopAsync(ThingInfo thingInfo)
        {
            WebResult webResult = null;

            // Returns false without contacting the server when the user may not edit this data
            // type.
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.editRes, true))
            {
                return false;
            }

            webResult = await MyAddApi.GetMyAddApi()
                .ResSetTopAsync(thingInfo.IsOnline, thingInfo.ResApiInfo.ll_id, true);

            if (webResult is { IsOk: true })
            {
                thingInfo.IsSetTop = true;
                thingInfo.ResApiInfo.is_top = 1;

                if (thingInfo.IsLocalResAndHaveSourceFile())
                {
                    // Milliseconds since the Unix epoch, plus 1000 because IsSetTop was just set
                    // to true; at epoch+5000 ms the stored value is "6000".
                    long timestamp = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds + (thingInfo.IsSetTop ? 1000 : 0);
                    (thingInfo.ResDetailInfo as LocalResBase).SetTopTimestamp = timestamp.ToString();
                }

                // Persists the pinned flag and, for local files with a source, the timestamp set
                // above.
                await LocalManagement.Utils.DataBase.MyAddDbUtil.ModifyRes(thingInfo);

                AppViewModel appViewModel = GlobalCache.GetAppViewModel(thingInfo.DataType);
                MyAddListViewModel myAddItemListViewModel = appViewModel?.MyAddListViewModel;
                // Moves the item to the top only if that list already shows it, so the pinned item
                // appears first without a reload.
                if (myAddItemListViewModel != null && myAddItemListViewModel.Items.Contains(thingInfo))
                {
                    myAddItemListViewModel.Items.Remove(thingInfo);
                    myAddItemListViewModel.Items.Insert(0, thingInfo);
                }
                return true;
            }
            else
            {
                // msg is read with ?. because the request may return null, which leaves the code
                // blank.
                MessageBox.Show("置顶操作失败，错误代码：" + webResult?.msg, "警告", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            return false;
        }

        async void CopyResUrlAsync()
        {
            HideMenu();

            List<ThingInfo> thingInfos;
            if (TryGetFilteredRes(false, out thingInfos))
            {
                // Uses the first item's data type for the whole selection; the classify tree is
                // refreshed only when Item1 is true.
                Tuple<bool, TreeNode> classifyResult = await SelectLocalClassifyViewModel.OpenClassifyView(thingInfos, thingInfos.First().DataType);
                if (classifyResult.Item1)
                {
                    GlobalCache.GetAppViewModel(thingInfos.First().DataType)?.LocalClassifyViewModel.RefreshViewData();
                }
            }
        }

        async void ShowPanoramaUrl(object e)
        {
            HideMenu();

            if (!LocalManagement.Utils.PermissionUtil.IsCanOperate(DataType, OperateType.editRes, true))
                return;
            PanoramaDetailApiInfo panoramaDetailApiInfo = await DetailViewModel.GetPanoramaDetailAsync(ResInfo);
            string panoramaUrl;
            // With no panorama detail, the link to copy is null.
            if (panoramaDetailApiInfo == null)
            {
                panoramaUrl = null;
            }
            else
            {
                panoramaUrl = panoramaDetailApiInfo.edit_url;
            }

            System.Windows.Clipboard.SetText(panoramaUrl);
        }
    }
}
