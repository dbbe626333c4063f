/*
 * Removes a renderer's unpacked files from the current resource and keeps only its compressed
 * package. Online resources hand the path and key from the menu item to DeleteOnlineRendererFolder
 * on a background thread. Local resources locate the renderer's folder from its 1-based position
 * and confirm that the folder and package exist. They then gather matching files, drop the package
 * from that list, delete the rest off the UI thread and record the renderer as
 * StructType.CompressPackage. A status message is shown during the work and hidden in the finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Controls;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Brushes = System.Windows.Media.Brushes;
using Clipboard = System.Windows.Clipboard;
using Point = System.Drawing.Point;
using DragDropEffects = System.Windows.DragDropEffects;
using Stream = System.IO.Stream;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void RemoveRendererToRes(CommonModel info)
        {
            IsShowMenu = false;
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true)) return;

            string statusText = "";
            try
            {
                // Related resources are refused before any file is touched.
                if (ResInfo.IsRelated)
                {
                    ShowMessage(ResourceStrings.ResourceLookup.GetResource(44470));
                    return;
                }

                if (ResInfo.IsOnline)
                {
                    // For online items, Data carries the folder path and ExtraData the key.
                    var filePath = info.Data.ToString();
                    var key = info.ExtraData.ToString();
                    await Task.Run(() => DeleteOnlineRendererFolder(filePath, key));
                }
                else
                {
                    var rendererType = GlobalCache.GetRendererTypeList(DataType, true)
                        .FirstOrDefault(it => it.Id == info.Id);
                    if (rendererType == null) return;

                    // The number is the item's 1-based position, so the third entry gives 3. That
                    // value formats the subfolder name and must match a RendererList entry's
                    // Number.
                    int number = RendererFolderItems.IndexOf(info) + 1;
                    statusText = string.Format(ResourceStrings.ResourceLookup.GetResource(44762), number, rendererType.SimpleName);
                    ResInfo.ShowStatusMsg(statusText + ResourceStrings.ResourceLookup.GetResource(22376), null, false);

                    string resPath = ResInfo.ResPath;
                    // With a single renderer its files sit directly in ResPath, so no numbered
                    // subfolder is used.
                    bool hasMultiple = ResInfo.RendererList.Count > 1;
                    string dir = hasMultiple
                        ? Path.Combine(resPath, string.Format(ResourceStrings.ResourceLookup.GetResource(22438), number))
                        : resPath;
                    if (!Directory.Exists(dir))
                    {
                        ShowMessage(statusText + ResourceStrings.ResourceLookup.GetResource(44798) + dir +
                                    ResourceStrings.ResourceLookup.GetResource(18366));
                        return;
                    }

                    // First throws if no entry has this number; the catch below logs it and shows
                    // an error message.
                    var rendererPath = ResInfo.RendererList.First(it => it.Number == number);
                    var packagePath = Path.Combine(dir, ResInfo.ResDetailInfo.Id + rendererPath.GetCompressExt());
                    if (!File.Exists(packagePath))
                    {
                        ShowMessage(string.Format(ResourceStrings.ResourceLookup.GetResource(44822), number, rendererType.SimpleName));
                        return;
                    }

                    var files = new List<string>();
                    if (hasMultiple)
                    {
                        files.AddRange(Directory.GetFiles(dir, ResourceStrings.ResourceLookup.GetResource(22388),
                            SearchOption.AllDirectories));
                    }
                    else
                    {
                        // Because this folder is shared with the resource itself, entries equal to
                        // each image's ImageRelativePath are taken out of the deletion list.
                        var names = Directory.GetFiles(dir, ResourceStrings.ResourceLookup.GetResource(22388),
                            SearchOption.AllDirectories).ToList();
                        CoreUtil.ForEachEx(ResInfo.ImageList, (LocalResImg img) => names.Remove(img.ImageRelativePath));
                        files.AddRange(names);
                    }
                    // The package is excluded so that it survives the deletion.
                    files.Remove(packagePath);

                    await Task.Run(() => DeleteFileList(files));
                    // This runs only after the deletion task completes.
                    await UpdateRendererValueAsync(statusText, rendererPath, StructType.CompressPackage);
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error(statusText + ResourceStrings.ResourceLookup.GetResource(22540), e);
                ShowMessage(statusText + ResourceStrings.ResourceLookup.GetResource(22342));
            }
            finally
            {
                // This runs on every exit from the try, including the early returns, so the status
                // message never stays visible.
                ResInfo.HideStatusMsg();
            }
        }
    }
}
