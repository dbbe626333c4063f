/*
 * Runs the decompress action for one renderer entry of the current resource, picked from the
 * right-hand menu. Edit permission and the company Decompress permission are checked first.
 * Related resources are refused, and online ones are copied on a background thread from the
 * model's Data path to its ExtraData path. Local ones are located on disk, checked, processed
 * through NasUtil, and then have their max versions recorded and the renderer value updated. The
 * finally block hides the status message on every exit from the try, early returns included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using Caliburn.Micro;
using LocalManagement.Models;
using LocalManagement.Utils;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void DecompressRendererRar(CommonModel info)
        {
            var context = new ContextHolder();
            context.ViewModel = this;
            context.CurrentModel = info;
            // The menu closes before the permission checks, so it also closes when the action is
            // denied.
            IsShowMenu = false;
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
                return;
            if (!GlobalInfo.IsHaveCompanyPermission(Permissions.Decompress, false, true))
                return;
            string msg = "";
            try
            {
                var 当前选中 = new AddOwner();
                当前选中.Owner = context;
                if (ResInfo.IsRelated)
                {
                    this.ShowMessage(ResourceStrings.ResourceLookup.GetResource(44470));
                    return;
                }
                if (ResInfo.IsOnline)
                {
                    var handler = new AddResourceHandler();
                    handler.Owner = 当前选中;
                    handler.SourcePath = Convert.ToString(handler.Owner.Owner.CurrentModel.Data);
                    handler.TargetPath = Convert.ToString(handler.Owner.Owner.CurrentModel.ExtraData);
                    // The online path ends here, with no status message and no renderer update.
                    await Task.Run(() => handler.CopyData());
                    return;
                }
                var rendererType = GlobalCache.GetRendererTypeList(DataType, true).FirstOrDefault(context.MatchesRendererType);
                if (rendererType == null)
                    return;
                // This number is the 1-based position of the clicked model in DecompressItems: the
                // third item (index 2) gets 3. A model not in the list gets 0, because IndexOf
                // returns -1.
                当前选中.RendererNumber = DecompressItems.IndexOf(当前选中.Owner.CurrentModel) + 1;
                msg = string.Format(ResourceStrings.ResourceLookup.GetResource(22600), 当前选中.RendererNumber, rendererType.SimpleName);
                ResInfo.ShowStatusMsg(msg + ResourceStrings.ResourceLookup.GetResource(22376), null, false);
                var hasManyRenderers = ResInfo.RendererList.Count > 1;
                var resPath = ResInfo.ResPath;
                // With more than one renderer, each renderer has its own subfolder under ResPath,
                // named from a format string and the renderer number. With a single renderer,
                // ResPath itself is used.
                当前选中.FileName = hasManyRenderers
                    ? Path.Combine(resPath, string.Format(ResourceStrings.ResourceLookup.GetResource(22438), 当前选中.RendererNumber))
                    : resPath;
                if (!Directory.Exists(当前选中.FileName))
                {
                    this.ShowMessage(ResourceStrings.ResourceLookup.GetResource(44590) + 当前选中.FileName + ResourceStrings.ResourceLookup.GetResource(18366));
                    return;
                }
                // First throws if no renderer matches the number, and the catch block below then
                // reports the failure.
                var renderPath = ResInfo.RendererList.First(当前选中.MatchesRendererNumber);
                当前选中.FilePath = Path.Combine(当前选中.FileName, ResInfo.ResDetailInfo.Id + renderPath.GetCompressExt());
                if (!File.Exists(当前选中.FilePath))
                {
                    this.ShowMessage(ResourceStrings.ResourceLookup.GetResource(44618) + 当前选中.FilePath + ResourceStrings.ResourceLookup.GetResource(18366));
                    return;
                }
                // A false result ends the run with the failure message, and no versions or
                // renderer values are written.
                var result = await NasUtil.ExecuteTask<bool>(当前选中.MatchesFileName);
                if (!result)
                {
                    this.ShowMessage(msg + ResourceStrings.ResourceLookup.GetResource(22342));
                    return;
                }
                var pathInfos = KuCommonLibrary.PathUtil.GetResPaths(DataType, new string[] { 当前选中.FileName })
                    .Select(t => new PathInfo(t, Path.GetExtension(t)))
                    .ToList();
                // The HashSet drops duplicates, so two paths with the same MaxVersion add it only
                // once to the comma-joined MaxVersions.
                var visitedPaths = new HashSet<string>(pathInfos.Select(t => t.MaxVersion));
                if (visitedPaths.Any())
                {
                    renderPath.MaxVersions = string.Join(",", visitedPaths);
                }
                await UpdateRendererValueAsync(msg, renderPath, StructType.FolderAndCompressPackage);
                if (visitedPaths.Any())
                {
                    // The max info is refreshed only when MaxVersions was set above.
                    ResInfo.RefreshMaxInfo();
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error(msg + ResourceStrings.ResourceLookup.GetResource(22540), e);
                this.ShowMessage(msg + ResourceStrings.ResourceLookup.GetResource(22342));
            }
            finally
            {
                ResInfo.HideStatusMsg();
            }
        }
    }
}
