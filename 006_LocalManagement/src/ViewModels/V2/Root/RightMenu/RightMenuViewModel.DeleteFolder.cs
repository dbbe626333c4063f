/*
 * Deletes the loose files of one numbered renderer folder for the current resource while keeping
 * its compressed package, then records the renderer as a compressed package. It checks delete
 * permission, refuses related resources, and passes online resources with the model's two paths to
 * a background continuation. For local resources it resolves the renderer type and number from the
 * model, finds the folder, confirms the package exists, collects the files to delete and deletes
 * them off the UI thread. The status message is hidden in the finally block once the try block is
 * entered.
 */
using DownloadManagement.Model;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using LocalManagement.Enums;
using LocalManagement.Model;
using LocalManagement.Models;
using LocalManagement.Services;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private async void DeleteRendererFolder(CommonModel info)
        {
            RendererTypeMatcher matcher = new RendererTypeMatcher { Owner = this, Model = info };
            HideMenu(true);
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
            {
                return;
            }
            string res = "";
            LocalManagement.Models.RendererPath renderer = null;
            try
            {
                PathListProcessor processor = new PathListProcessor { TypeMatcher = matcher };
                if (ResInfo.IsRelated)
                {
                    // A related resource is never deleted here; the user only gets a message.
                    ShowMessage(ResourceHost.StringTable.GetString(60252));
                    return;
                }
                if (ResInfo.IsOnline)
                {
                    ContinuationState operation = new ContinuationState
                    {
                        Parent = processor,
                        FirstPath = info.Data.ToString(),
                        SecondPath = info.ExtraData.ToString()
                    };
                    // Online resources stop after the continuation runs, so none of the local
                    // folder checks below apply to them.
                    await Task.Run(operation.RunResourceOperation);
                    return;
                }
                RendererTypeInfo rendererType = GlobalCache.GetRendererTypeList(ResInfo.IsOnline, DataType).FirstOrDefault(matcher.MatchesModelType);
                if (rendererType == null)
                {
                    return;
                }
                processor.ExpectedNumber = -1;
                // The model's Data must parse as an integer renderer number, e.g. "3" gives 3;
                // null or non-numeric data ends the method without a message.
                if (!int.TryParse(info.Data?.ToString(), out int number))
                {
                    return;
                }
                processor.ExpectedNumber = number;
                res = string.Format(ResourceHost.StringTable.GetString(60544), processor.ExpectedNumber, rendererType.SimpleName);
                ResInfo.ShowStatusMsg(res + ResourceHost.StringTable.GetString(27478), null, false);
                string path = ResInfo.ResPath;
                // With several renderers each has its own numbered subfolder under the resource
                // path; with one renderer the resource path itself is the folder.
                bool isMultPath = ResInfo.RendererList.Count > 1;
                if (isMultPath)
                {
                    path = Path.Combine(path, string.Format(ResourceHost.StringTable.GetString(27540), processor.ExpectedNumber));
                }
                if (!Directory.Exists(path))
                {
                    ShowMessage(string.Concat(res, ResourceHost.StringTable.GetString(60580), path, ResourceHost.StringTable.GetString(27620)));
                    return;
                }
                renderer = ResInfo.RendererList.FirstOrDefault(processor.MatchesPathNumber);
                if (renderer == null)
                {
                    return;
                }
                // The package file is named after the resource id plus the renderer's compression
                // extension, and its absence aborts before anything is deleted.
                string packagePath = Path.Combine(path, ResInfo.ResDetailInfo.Id + renderer.GetCompressExt());
                if (!File.Exists(packagePath))
                {
                    ShowMessage(string.Format(ResourceHost.StringTable.GetString(60604), processor.ExpectedNumber, rendererType.SimpleName));
                    return;
                }
                processor.Paths = new List<string>();
                if (isMultPath)
                {
                    processor.Paths.AddRange(Directory.GetFiles(path, ResourceHost.StringTable.GetString(27490), SearchOption.AllDirectories));
                    // Taking the package out of the list keeps it from being deleted with the
                    // other files.
                    processor.Paths.Remove(packagePath);
                }
                else
                {
                    ImageFileCollector collector = new ImageFileCollector();
                    collector.ImagePaths = Directory.GetFiles(path, ResourceHost.StringTable.GetString(27490), SearchOption.AllDirectories).ToList();
                    // In the single-folder case, files held in the resource's image list are
                    // dropped from the candidates, so they survive the deletion.
                    ResInfo.ImageList.ForEachEx(collector.RemoveImage);
                    processor.Paths.AddRange(collector.ImagePaths);
                    processor.Paths.Remove(packagePath);
                }
                await Task.Run(processor.ProcessAllPaths);
                // The renderer's structure is updated only after every collected path has been
                // processed.
                await UpdateRendererStructAsync(res, renderer, StructType.CompressPackage);
                renderer = null;
            }
            catch (Exception ex)
            {
                // The status prefix may still be empty if the failure happened before it was
                // formatted.
                ConsoleManage.WriteLine(res + ResourceHost.StringTable.GetString(27650), ex, ConsoleColor.Red);
                ShowMessage(res + ResourceHost.StringTable.GetString(27444));
            }
            finally
            {
                ResInfo.HideStatusMsg();
            }
        }
    }
}
