/*
 * Collapses resource storage to compressed packages alone wherever a folder and its package both
 * exist. Each entry in ResInfos is checked: related entries are skipped, online entries may have
 * their whole directory removed, and local entries without a source file only get a status
 * message. For each renderer location marked as folder-plus-package, a background FileCollector is
 * started when the package file exists, and the location is re-marked as package-only. Changed
 * sources are then written to the local database once each.
 */
using System.Windows;
using System;
using PelneZa;
using LocalManagement.Models;
using System.Linq;
using PelneZa.Models;
using LocalManagement.Enums;
using System.IO.Compression;
using System.IO;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 多选右键菜单视图
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        #region 内部方法
        /// <summary>
        /// 文件夹和压缩包同时存在时,只保留压缩包
        /// </summary>
        void KeepPackagesOnly()
        {
            // Fetched once before the loop and used only to look up the renderer SimpleName by
            // Number for messages.
            var rendererTypeList = GlobalCache.GetRendererTypeList(DataType, true);
            foreach (var source in ResInfos)
            {
                if (source.IsRelated) continue;
                var text = ResourceStrings.ResourceLookup.GetResource(21762);
                if (source.IsOnline)
                {
                    // The directory at ResPath is deleted recursively only when a sibling file
                    // with the same base name and the resource-string extension exists; the source
                    // is skipped either way.
                    var directory = Path.GetDirectoryName(source.ResPath) ?? "";
                    var name = Path.GetFileNameWithoutExtension(source.ResPath);
                    if (File.Exists(Path.Combine(directory, name + ResourceStrings.ResourceLookup.GetResource(21924))))
                    {
                        Directory.Delete(source.ResPath, true);
                    }
                    continue;
                }
                if (!source.IsHaveSourceFile)
                {
                    source.ShowStatusMsg(text + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22420), false);
                    continue;
                }
                if (!source.RendererList.Any()) continue;
                var localRes = (LocalRes)source.ResDetailInfo;
                // With several renderers, each location sits in a subfolder formatted from its
                // Number under resPath; with one renderer, resPath itself is used.
                var includeSubfolders = source.RendererList.Count > 1;
                var resPath = source.ResPath;
                var count = 0;
                foreach (var location in source.RendererList)
                {
                    try
                    {
                        if (location.StructType != StructType.FolderAndCompressPackage) continue;
                        var number = location.Number;
                        var folderPath = includeSubfolders
                            ? Path.Combine(resPath, string.Format(ResourceStrings.ResourceLookup.GetResource(22438), number))
                            : resPath;
                        var rendererTypeInfo = rendererTypeList.FirstOrDefault(x => x.Id == location.Number);
                        // Reassigned so later log and status messages name this renderer; it keeps
                        // this value into later iterations.
                        text = string.Format(ResourceStrings.ResourceLookup.GetResource(22678), number, rendererTypeInfo?.SimpleName);
                        var excludedName = Path.Combine(folderPath, localRes.Id + location.GetCompressExt());
                        if (File.Exists(excludedName))
                        {
                            // The task is not awaited, so collection runs in the background while
                            // the loop goes on.
                            Task.Run(new FileCollector { FolderPath = folderPath, ExcludedName = excludedName, Matcher = new RendererMatcher2 { Location = location, Options = new ThingSourceOptions { Source = source, IncludeSubfolders = includeSubfolders } } }.CollectFiles);
                        }
                        // Runs even when the package file is absent, so every such location is
                        // re-marked and counted.
                        location.StructType = StructType.CompressPackage;
                        count++;
                    }
                    catch (Exception ex)
                    {
                        GlobalInfo.Log.Error(text + ResourceStrings.ResourceLookup.GetResource(22540), ex);
                        source.ShowStatusMsg(text + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22540) + ex.Message, false);
                    }
                }
                // Saves once per source, and only when at least one location changed.
                if (count > 0)
                {
                    source.UpdateLocalResStructTypeToLocalDb();
                }
            }
        }
        #endregion
    }
}
