/*
 * Goes through the right-click menu's resource items and reconciles their on-disk layout. Online
 * items are handled by deleting their resource directory when a matching package file sits beside
 * it. Local renderers with folder-and-package structure whose compressed package exists have their
 * folders deleted in the background and are switched to package-only. Any structure changes are
 * then saved to the local database.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Enums;
using LocalManagement.Models;
using PelneZa;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 右键列表视图实例
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        private void RefreshMenuItems()
        {
            foreach (var item in ResInfos)
            {
                // Related items are skipped entirely and never get a status message.
                if (item.IsRelated) continue;
                var title = GetResourceString(26844);
                if (item.IsOnline)
                {
                    var onlinePath = item.ResPath as string;
                    var directory = Path.GetDirectoryName(onlinePath) ?? "";
                    var name = Path.GetFileNameWithoutExtension(onlinePath);
                    // The sibling file's name is the path's own file name plus a suffix from the
                    // string table; the recursive delete runs synchronously here.
                    if (File.Exists(Path.Combine(directory, name + GetResourceString(27006))))
                        Directory.Delete(onlinePath, true);
                    continue;
                }
                if (!item.IsHaveSourceFile)
                {
                    // Items without a source file only get a status message and are otherwise left
                    // unchanged.
                    item.ShowStatusMsg(title + GetResourceString(27444), GetResourceString(27522), false);
                    continue;
                }
                if (!item.RendererList.Any()) continue;
                var itemDetail = (LocalRes)item.ResDetailInfo;
                var isMultiple = item.RendererList.Count > 1;
                var path = item.ResPath as string;
                var n = 0;
                var rendererTypeList =
                    GlobalCache.GetRendererTypeList(DataType, item.IsOnline);
                foreach (var renderer in item.RendererList)
                {
                    try
                    {
                        if (renderer.StructType != StructType.FolderAndCompressPackage) continue;
                        var pathNum = renderer.Number;
                        // With several renderers, each one has its own subfolder built from its
                        // Number; with a single renderer, the item path itself is used.
                        var folder = isMultiple
                            ? Path.Combine(path, string.Format(GetResourceString(27540), pathNum))
                            : path;
                        // The match compares Id as a string, so when nothing matches rendererType
                        // is null and SimpleName shows as empty in the title.
                        var rendererType = rendererTypeList.FirstOrDefault(x => x.Id.ToString() == renderer.RendererId);
                        title = string.Format(GetResourceString(27788), pathNum, rendererType?.SimpleName);
                        var compressFile = Path.Combine(folder, itemDetail.Id + renderer.GetCompressExt());
                        if (File.Exists(compressFile))
                        {
                            // As for online items above: with the package on disk the renderer's
                            // folder is removed, leaving the package only.
                            Task.Run(() =>
                            {
                                // The deletion task is not awaited, so StructType is changed
                                // before the folders are actually gone.
                                renderer.Paths?.ForEach(p => NasUtil.DeleteFolder(p));
                            });
                            renderer.StructType = StructType.CompressPackage;
                        }
                        else
                        {
                            continue;
                        }
                        n++;
                    }
                    catch (Exception e)
                    {
                        // An exception only affects the current renderer; the loop moves on to the
                        // next one.
                        LogUtil.Logger.Error(e, title + GetResourceString(27650));
                        item.ShowStatusMsg(title + GetResourceString(27444),
                            GetResourceString(27650) + e.Message, false);
                    }
                }
                // The database is written only when at least one renderer changed.
                if (n > 0) item.UpdateLocalResStructTypeToLocalDb();
            }
        }

        internal static string GetResourceString(int id)
        {
            return ResourceHost.StringTable.GetString(id);
        }
    }
}
