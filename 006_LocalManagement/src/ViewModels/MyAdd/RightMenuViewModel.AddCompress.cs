/*
 * Handles three right-menu actions. Adding pictures queues the default image's path in GlobalCache
 * and opens the add view. Compressing checks permission and a resource-text prompt, then runs
 * ProcessResInfos off the UI thread. Removing asks for confirmation, deletes the file, then drops
 * its entries from both index databases.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Tools;
using Microsoft.Xaml.Behaviors;
using System;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows;
using LocalManagement.EventAggregatorExt;
using LocalManagement.LocalManagements;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyChild;
using LocalManagement.Views.Popups;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private async void AddPictures()
        {
            HideMenu();
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true)) return;

            // Null when ResInfo has no image marked IsDefault; that null is still added to the
            // list.
            string path = ResInfo.ImageList.FirstOrDefault(o => o.IsDefault)?.ImageRelativePath;
            GlobalCache.FastPicPathList.Add(path);
            // The path is queued before the add view is awaited.
            await AddMainViewModel.Show(DataType);
        }

        private async void Compress()
        {
            IsShowMultipleMenu = false;
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Compress, true)) return;
            // A false result from this call ends the action before any work starts.
            if (!LoopController.Iterations(InstanceHolder08.InstanceSlot11(),
                    ResourceStrings.ResourceLookup.GetResource(44404),
                    ResourceStrings.ResourceLookup.GetResource(28814),
                    ResourceStrings.ResourceLookup.GetResource(28822),
                    ResourceStrings.ResourceLookup.GetResource(28830),
                    null)) return;
            // Task.Run keeps ProcessResInfos off the UI thread.
            await Task.Run(ProcessResInfos);
        }

        private async void Remove(CommonModel info)
        {
            try
            {
                // A null item only closes the menu; no prompt is shown.
                if (info == null)
                {
                    HideMenu();
                    return;
                }
                var result = await PopupsHelper.ShowConfirm("您确定要删除该资源？", "删除资源", "取消", "确定");
                if (result)
                {
                    // The file is removed before the index entries, and both index deletes use the
                    // same relative FolderFilePath.
                    UI.RemoveFile(PathHelper.Combine(SelectedFolder.FullPath, info.FolderFilePath));
                    using var fastDb = BaseDataOperate.GetDataIndex();
                    using var alltimeDb = BaseDataOperate.GetAllTimeUse();
                    await fastDb.FastPicProvider.DeleteFastIndex(info.FolderFilePath);
                    await alltimeDb.AllTimeUseProvider.DeleteAllTimeIndex(info.FolderFilePath);
                }
            }
            catch (Exception e)
            {
                // Failures from the prompt, the file removal or either index delete are logged,
                // not rethrown.
                EventLogger.Error(e);
            }
        }
    }
}
