/*
 * Compresses the folder behind a renderer entry from the right-hand menu, after permission checks.
 * A CommonModelFilter holds this view model and the clicked model. A MenuContext2 wraps the filter
 * and carries the parsed number, the collected entry names and the target archive path to its own
 * callbacks. Once the archive step succeeds, the matching RendererPath records the archive
 * extension and the renderer structure is updated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using PelneZa;
using PelneZa.Attr;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// The method is async void, so callers cannot await it or catch its errors; the catch
        /// block below handles every exception.
        /// </summary>
        public async void CompressRendererFolder(CommonModel info)
        {
            CommonModelFilter filter = new CommonModelFilter();
            filter.ViewModel = this;
            filter.Model = info;
            this.HideMenu(true);
            if (!PermissionUtil.IsCanOperate(this.DataType, OperateType.Open, true))
            {
                return;
            }

            if (!PermissionChecker.HasPermission(Permissions.CompressFile, false, true))
            {
                return;
            }

            string statusMsg = "";
            try
            {
                MenuContext2 context = new MenuContext2();
                context.Owner = filter;
                if (this.ResInfo.IsRelated)
                {
                    InformUtil.Error(this, "请先打开库");
                    return;
                }

                // For online resources no archive is made here; the copy runs on a worker thread,
                // with Model.Data as the root folder and Model.ExtraData as the search pattern.
                if (this.ResInfo.IsOnline)
                {
                    DataCopyClosure copy = new DataCopyClosure();
                    copy.Owner = context;
                    copy.RootFolder = copy.Owner.Owner.Model.Data.ToString();
                    copy.SearchPattern = copy.Owner.Owner.Model.ExtraData.ToString();
                    await Task.Run(new Action(copy.CopyData));
                    return;
                }

                RendererTypeInfo rendererType = GlobalCache.GetRendererTypeList(this.ResInfo.IsOnline, this.DataType).FirstOrDefault(context.Owner.MatchesModelType);
                if (rendererType == null)
                {
                    return;
                }

                // The number is reset to -1 first, so a model whose Data is null or not an integer
                // leaves -1 behind and the method stops.
                context.Number = -1;
                if (!int.TryParse(context.Owner.Model.Data?.ToString(), out int number))
                {
                    return;
                }

                context.Number = number;
                statusMsg = string.Format("压缩{1}({0})", context.Number, rendererType.SimpleName);
                this.ResInfo.ShowStatusMsg(statusMsg + "中...", null, false);
                bool rendererTypeCount = this.ResInfo.RendererList.Count > 1;
                string resPath = this.ResInfo.ResPath;
                // With more than one renderer, each renderer has its own numbered subfolder, e.g.
                // ResPath "D:\res" and number 3 give "D:\res\3"; with a single renderer the
                // resource root itself is used.
                string folderPath = rendererTypeCount ? resPath + string.Format("\\{0}", context.Number) : resPath;
                if (!Directory.Exists(folderPath))
                {
                    InformUtil.Error(this, "目录" + folderPath + "不存在");
                    return;
                }

                context.Names = new List<string>();
                if (rendererTypeCount)
                {
                    context.Names.AddRange(Directory.GetFileSystemEntries(folderPath, "*", SearchOption.AllDirectories));
                }
                else
                {
                    // In the single-renderer case the root also holds the resource's images, so
                    // every ImageList entry is removed from the recursive listing before it is
                    // archived.
                    ImageFileCollector2 collector = new ImageFileCollector2();
                    collector.Paths = Directory.GetFileSystemEntries(folderPath, "*", SearchOption.AllDirectories).ToList();
                    this.ResInfo.ImageList.ForEachEx(collector.RemovePath);
                    context.Names.AddRange(collector.Paths);
                }

                // The archive is named after the resource detail Id and placed inside the folder
                // being compressed.
                context.Pattern = folderPath + "\\" + (this.ResInfo.ResDetailInfo.Id + ".zip");
                if (!await NasUtil.ExecuteTask<bool>(context.ContainsName))
                {
                    InformUtil.Error(this, statusMsg + "失败");
                    return;
                }

                RendererPath rendererPath = this.ResInfo.RendererList.FirstOrDefault(context.MatchesRendererPath);
                if (rendererPath == null)
                {
                    return;
                }

                // The extension comes from the archive path, so with the pattern above it is
                // always ".zip".
                rendererPath.CompressExt = Path.GetExtension(context.Pattern);
                await this.UpdateRendererStructAsync(statusMsg, rendererPath, StructType.FolderAndCompressPackage);
            }
            catch (Exception e)
            {
                Debug.Error(MethodBase.GetCurrentMethod(), statusMsg + "出错", e);
                InformUtil.Error(this, statusMsg + "失败");
            }
            finally
            {
                // This runs on every exit, including the early returns and the online branch, so
                // the status message is cleared even if it was never shown.
                this.ResInfo.HideStatusMsg();
            }
        }
    }
}
