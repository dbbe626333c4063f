/*
 * Handles a right-menu action on a renderer archive: after closing the menu and checking delete
 * permission, it either runs a file import job for online resources or finds the renderer's
 * compressed file on disk and, if present, updates the renderer's structure to Folder. A
 * MenuContext wraps this view model and the clicked model, and a MenuItemState built on it carries
 * the parsed number and file path between steps and serves as filter and matcher. Failures are
 * logged and shown to the user.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// As async void it cannot be awaited by callers, so errors are caught and reported here.
        /// </summary>
        public async void DeleteRendererRar(CommonModel info)
        {
            var context = new MenuContext();
            context.ViewModel = this;
            context.Model = info;
            // The menu closes before the permission check, so it closes even when the action is
            // denied.
            HideMenu(true);
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
            {
                return;
            }

            // Declared outside the try so the catch can prefix its log text; it is still empty if
            // failure comes before formatting.
            string title = "";
            try
            {
                var state = new MenuItemState();
                state.Owner = context;
                if (ResInfo.IsRelated)
                {
                    ShowMessage(ResourceHost.StringTable.GetString(60252));
                    return;
                }

                if (ResInfo.IsOnline)
                {
                    var job = new FileImportJob();
                    job.Filter = state;
                    job.TargetFolder = state.Owner.Model.Data.ToString();
                    // Null Data or ExtraData makes ToString throw, which the catch reports.
                    job.SourceFolder = state.Owner.Model.ExtraData.ToString();
                    await Task.Run(job.Import);
                    return;
                }

                var rendererType = GlobalCache.GetRendererTypeList(ResInfo.IsOnline, DataType).FirstOrDefault(state.Owner.MatchesModelType);
                if (rendererType == null)
                {
                    return;
                }

                state.Number = -1;
                // Data "3" gives Number 3; null or "abc" ends the action without a message.
                if (!int.TryParse(state.Owner.Model.Data?.ToString(), out var number))
                {
                    return;
                }
                state.Number = number;

                title = string.Format(ResourceHost.StringTable.GetString(60686), state.Number, rendererType.SimpleName);
                ResInfo.ShowStatusMsg(title + ResourceHost.StringTable.GetString(27478), null, false);

                var resPath = ResInfo.ResPath;
                // With several renderers a numbered subfolder of ResPath is used; with one,
                // ResPath itself.
                var folder = ResInfo.RendererList.Count > 1
                    ? Path.Combine(resPath, string.Format(ResourceHost.StringTable.GetString(27540), state.Number))
                    : resPath;
                if (!Directory.Exists(folder))
                {
                    ShowMessage(title + ResourceHost.StringTable.GetString(60580) + folder + ResourceHost.StringTable.GetString(27620));
                    return;
                }

                var renderer = ResInfo.RendererList.FirstOrDefault(state.MatchesRenderer);
                if (renderer == null)
                {
                    return;
                }

                // The file name is the detail Id followed by the renderer's compression extension.
                state.FolderPath = Path.Combine(folder, ResInfo.ResDetailInfo.Id + renderer.GetCompressExt());
                if (await NasUtil.ExecuteTask<bool>(state.FolderExists))
                {
                    await UpdateRendererStructAsync(title, renderer, StructType.Folder);
                }
                else
                {
                    ShowMessage(title + ResourceHost.StringTable.GetString(27444));
                }
            }
            catch (Exception e1)
            {
                LogUtil.GetLogger().Error(title + ResourceHost.StringTable.GetString(27650), e1);
                ShowMessage(title + ResourceHost.StringTable.GetString(27444));
            }
            finally
            {
                // Runs on every exit from the try, including early returns, clearing the status
                // shown earlier.
                ResInfo.HideStatusMsg();
            }
        }
    }
}
