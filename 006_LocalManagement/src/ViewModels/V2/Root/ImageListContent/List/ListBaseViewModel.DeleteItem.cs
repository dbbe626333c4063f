/*
 * Deletes one or more resources after a permission check and user confirmation, removing each from
 * cloud and local storage through a helper run by the NAS task runner. Items that delete
 * successfully leave Items, and image-search records are dropped whenever that database is
 * initialized. Cloud space info and the often-used total are then updated, and the panel reloads
 * only when no deletion failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.SearchImage;
using ThingInfo = LocalManagement.Models.ThingInfo;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        protected virtual async void DeleteItemInternal(params ThingInfo[] items)
        {
            if (!items.Any()) return;

            // Permission is checked only against the first item's data type, so a mixed selection
            // is judged by that type alone.
            if (!PermissionUtil.IsCanOperate(items.First().DataType, OperateType.Delete, true)) return;

            string s;
            if (items.Length == 1)
            {
                s = "确认要删除\n\n确定后会从云端和本地删除资源";
            }
            else
            {
                s = "确认要删除\n确定后会从云端和本地删除资源";
            }

            // The confirmation text gains one extra line per condition, so a selection holding
            // both cloud and local items gets both notes.
            if (items.Any(t => t.IsRelated))
            {
                s += "\n包含关联的资源";
            }

            if (items.Any(t => t.IsOnline))
            {
                s += "\n包含云端资源";
            }

            if (items.Any(t => !t.IsOnline))
            {
                s += "\n包含本地资源";
            }

            bool result = await GlobalInfo.MsgConfirm(s, "删除资源");

            // Cancelling returns before any resource is touched.
            if (!result) return;

            int failedCount = 0;
            var searchImageDbUtil = new SearchImageDbUtil();
            var searchImageServiceUtil = new SearchImageServiceUtil();

            foreach (ThingInfo item in items)
            {
                var helper = new DeleteResourceHelper { Thing = item };

                // ExecuteTask yields a task that wraps the helper's task, so both layers are
                // awaited to reach the bool.
                bool bp = await await NasUtil.ExecuteTask(helper.DeleteLocalResourceAsync);

                if (bp && Items.Contains(item))
                {
                    Items.Remove(item);
                }

                if (!bp)
                {
                    failedCount++;
                }

                // Search-index cleanup runs for every item, whether or not its deletion succeeded.
                if (searchImageDbUtil.IsDbInitialized())
                {
                    await searchImageDbUtil.DeleteRecord(item.ResApiInfo.ll_id);
                    searchImageServiceUtil.DeleteImage(item.DataType, item.ResApiInfo.ll_id, !item.IsOnline);
                }
            }

            if (items.Any(t => t.IsShowCloudIcon))
            {
                var rootViewModel = GlobalCache.GetRootViewModel();

                rootViewModel?.RefreshCloudSpaceInfo();
            }

            if (items.Any(t => t.IsOftenUse))
            {
                var classifyContent = GlobalCache.GetDataTypeContentPanel(DataType).ClassifyContent;
                // Subtracts every often-used item in the selection, including any whose deletion
                // failed.
                classifyContent.OftenUseResTotal =
                    classifyContent.OftenUseResTotal - items.Count(t => t.IsOftenUse);
            }

            // Any failure skips the refresh, leaving the failed items visible in Items.
            if (failedCount != 0) return;

            GlobalCache.GetDataTypeContentPanel(DataType)?.Refresh(true, false);
        }
    }
}
