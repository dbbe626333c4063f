/*
 * Converts one renderer archive of the current resource into a folder structure from the
 * right-hand quick menu. An ItemContext carries this view model and the chosen item, and a
 * RendererPathChecker and a FileCopier link back to it through Owner so their callbacks can reach
 * the item. Online resources only get a background file copy. Local ones go through a
 * renderer-type lookup, folder and archive checks, then UpdateRendererValueAsync with
 * StructType.Folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd;
using LocalManagement.Views;
using LocalManagement.Views.MyAdd;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 右边快捷菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx 
    {

        /// <summary>
        /// 处理当前项的渲染器压缩包，并将渲染器结构更新为文件夹
        /// </summary>
        public async void DeleteRendererRar(CommonModel info)
        {
            var context = new ItemContext();
            context.ViewModel = this;
            context.CurrentModel = info;
            IsShowMenu = false;
            // This return sits outside the try, so the finally's HideStatusMsg does not run for
            // it.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.CloudReadDownload, true))
                return;
            var statusText = "";
            try
            {
                var checker = new RendererPathChecker();
                checker.Owner = context;
                if (ResInfo.IsRelated)
                {
                    ShowMessage(ResourceStrings.ResourceLookup.GetResource(44470));
                    return;
                }

                if (ResInfo.IsOnline)
                {
                    var copier = new FileCopier();
                    copier.Owner = checker;
                    // copier.Owner.Owner is context, so both paths come from info: Data is the
                    // target and ExtraData the source; a null there throws and is reported by the
                    // catch.
                    copier.TargetPath = copier.Owner.Owner.CurrentModel.Data.ToString();
                    copier.SourcePath = copier.Owner.Owner.CurrentModel.ExtraData.ToString();
                    await Task.Run(new Action(copier.CopyFileToTarget));
                    return;
                }

                var rendererType = GlobalCache.GetRendererTypeList(DataType, true).FirstOrDefault(context.MatchesRendererType);
                if (rendererType == null)
                    return;

                // The number is 1-based: an item at index 2 of RendererRarItems gives 3, and an
                // item missing from the list gives 0.
                checker.RendererNumber = RendererRarItems.IndexOf(info) + 1;
                statusText = string.Format(ResourceStrings.ResourceLookup.GetResource(44904), checker.RendererNumber, rendererType.SimpleName);
                ResInfo.ShowStatusMsg(statusText + ResourceStrings.ResourceLookup.GetResource(22376), null, false);

                var resPath = ResInfo.ResPath;
                string rendererFolder;
                // Only with several renderers does each get its own numbered subfolder; a single
                // renderer lives directly in ResPath.
                if (ResInfo.RendererList.Count > 1)
                    rendererFolder = resPath + string.Format(ResourceStrings.ResourceLookup.GetResource(22438), checker.RendererNumber);
                else
                    rendererFolder = resPath;

                if (!Directory.Exists(rendererFolder))
                {
                    ShowMessage(statusText + ResourceStrings.ResourceLookup.GetResource(44798) + rendererFolder + ResourceStrings.ResourceLookup.GetResource(18366));
                    return;
                }

                // First throws when no renderer matches, which lands in the catch.
                var rendererPath = ResInfo.RendererList.First(checker.MatchesPath);
                checker.FilePath = rendererFolder + (ResInfo.ResDetailInfo.Id + rendererPath.GetCompressExt());
                if (!await NasUtil.ExecuteTask<bool>(checker.FileExists))
                {
                    ShowMessage(statusText + ResourceStrings.ResourceLookup.GetResource(22342));
                    return;
                }

                await UpdateRendererValueAsync(statusText, rendererPath, StructType.Folder);
            }
            catch (Exception ex)
            {
                // statusText is still empty if the failure happens before it is built.
                GlobalInfo.Log.Error(statusText + ResourceStrings.ResourceLookup.GetResource(22540), ex);
                ShowMessage(statusText + ResourceStrings.ResourceLookup.GetResource(22342));
            }
            finally
            {
                // Runs on every exit inside the try, including the early returns, so the status
                // line is cleared.
                ResInfo.HideStatusMsg();
            }
        }
    }
}
