/*
 * Builds the FileItems list shown in the detail sidebar for the current ResInfo, choosing which
 * folder or paths to scan from the selected renderer. LoadFileItems gathers three lists: attached
 * folders picked out by GetAttachedPaths, plain files, and the remaining folders. It then awaits
 * GetFileDetailInfo for each path in that order and appends the results. GetFileDetailInfo builds
 * each entry inside NasUtil.ExecuteTask and loads an icon for existing files after that task is
 * awaited.
 */
using PelneZa;
using LocalManagement.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    /// <summary>
    /// 文件侧边栏详情
    /// </summary>
    public partial class DetailViewModel: ScreenEx
    {
        private async void LoadFileItems()
        {
            // Nothing happens when ResInfo is null; otherwise FileItems is cleared first so
            // entries from an earlier load are not kept.
            if (null != this.ResInfo)
            {
                this.FileItems.Clear();
                List<string> ExcludedTags = new List<string>();
                List<string> matchedPaths = new List<string>();
                List<string> fileNames = new List<string>();
                var rendererInfo = this.SelRenderer?.Data;
                var rendererPath = rendererInfo as RendererPath;
                // When no renderer is selected or its Data is not a RendererPath, the whole
                // ResPath folder is scanned; a related resource instead takes its entries from
                // rendererPath.Paths.
                if (null == rendererPath)
                {
                    var resPath = this.ResInfo.ResPath;
                    // Only the top level is listed: files inside subfolders are not added, and
                    // subfolders appear as folder entries.
                    fileNames.AddRange(Directory.GetFiles(resPath));
                    var Tags = Directory.GetDirectories(resPath);
                    ExcludedTags.AddRange(NasUtil.Execute<List<string>>(() => GetAttachedPaths(Tags)));
                    // Example: with subfolders "A附属文档" (holding "x"), "B" and "2卷" (holding "y"),
                    // ExcludedTags becomes [A附属文档, A附属文档\x, 2卷\y] and matchedPaths becomes [B,
                    // 2卷], since a 卷 folder itself is not collected, only its subfolders.
                    matchedPaths.AddRange(Tags.Where(t => !ExcludedTags.Contains(t)));
                }
                else if (this.ResInfo.IsRelated)
                {
                    List<string> Items = new List<string>();
                    foreach (var path in rendererPath.Paths)
                    {
                        // Paths that exist as neither a folder nor a file are skipped without
                        // notice.
                        if (Directory.Exists(path))
                        {
                            Items.Add(path);
                        }
                        else if (File.Exists(path))
                        {
                            fileNames.Add(path);
                        }
                    }
                    ExcludedTags.AddRange(NasUtil.Execute<List<string>>(() => GetAttachedPaths(Items)));
                    matchedPaths.AddRange(Items.Where(t => !ExcludedTags.Contains(t)));
                }
                else
                {
                    var assistDocumentPath = this.ResInfo.ResPath;
                    // With several renderers each volume has its own subfolder named from the
                    // renderer's Number, so Number 3 gives ResPath\3卷; with a single renderer
                    // ResPath is scanned directly.
                    if (this.ResInfo.RendererList.Count > 1)
                    {
                        assistDocumentPath = Path.Combine(assistDocumentPath, $"{rendererPath.Number}卷");
                    }
                    fileNames.AddRange(Directory.GetFiles(assistDocumentPath));
                    var Entries = Directory.GetDirectories(assistDocumentPath);
                    ExcludedTags.AddRange(NasUtil.Execute<List<string>>(() => GetAttachedPaths(Entries)));
                    matchedPaths.AddRange(Entries.Where(t => !ExcludedTags.Contains(t)));
                }

                // Attached folders come first, then files, then the other folders; each await
                // completes before the next Add, so FileItems keeps this order.
                foreach (var path in ExcludedTags)
                {
                    this.FileItems.Add(await this.GetFileDetailInfo(true, path));
                }
                foreach (var path in fileNames)
                {
                    this.FileItems.Add(await this.GetFileDetailInfo(false, path));
                }
                foreach (var path in matchedPaths)
                {
                    this.FileItems.Add(await this.GetFileDetailInfo(true, path));
                }
            }

        }

        /// <summary>
        /// A folder whose path ends with 附属文档 or contains 参考文件 is returned together with its direct
        /// subfolders, while one ending with 卷 contributes only its direct subfolders. Matching is
        /// on the full path string, so 参考文件 in a parent folder's name also matches.
        /// </summary>
        private static List<string> GetAttachedPaths(IEnumerable<string> directories)
        {
            //接入附属文档
            var paths = directories.Where(t => t.EndsWith("附属文档"));
            List<string> pathes = new List<string>();
            foreach (var path in paths)
            {
                pathes.Add(path);
                pathes.AddRange(Directory.GetDirectories(path));
            }
            paths = directories.Where(t =>t.Contains("参考文件")) ;
            foreach (var path in paths)
            {
                pathes.Add(path);
                pathes.AddRange(Directory.GetDirectories(path));
            }
            //检查卷文件夹
            paths = directories.Where(t => t.EndsWith("卷"));
            foreach (var path in paths)
            {
                pathes.AddRange(Directory.GetDirectories(path));
            }
            return pathes;
        }


        /// <summary>
        /// 文件或文件夹的详情（路径不存在时只带原路径）
        /// </summary>
        private async Task<FileDetailInfo> GetFileDetailInfo(bool isFolder, string path)
        {
            var info = await NasUtil.ExecuteTask<FileDetailInfo>(() =>
            {
                var fileDetailInfo = new FileDetailInfo();

                if (isFolder)
                {
                    var folderInfo = new DirectoryInfo(path);
                    if (folderInfo.Exists)
                    {
                        fileDetailInfo.Path = folderInfo.FullName;
                        fileDetailInfo.Name = folderInfo.Name;
                        fileDetailInfo.IsFolder = true;

                        long size = NasUtil.GetDirectoryLength(folderInfo.FullName);
                        // A folder whose measured length is 0 or less gets an empty Size instead
                        // of a formatted zero.
                        fileDetailInfo.Size = size > 0 ? CoreUtil.GetFileSizeString(size) : "";
                        fileDetailInfo.LastWriteTime = folderInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");

                        return fileDetailInfo;
                    }
                }
                else
                {
                    var fileInfo = new FileInfo(path);

                    if (fileInfo.Exists)
                    {
                        fileDetailInfo.Path = fileInfo.FullName;
                        fileDetailInfo.Name = fileInfo.Name;
                        fileDetailInfo.Type = fileInfo.Extension;
                        // The extension is compared case-insensitively, so ".MAX" also sets
                        // IsMaxFile.
                        fileDetailInfo.IsMaxFile = string.Equals(fileInfo.Extension, ".max", StringComparison.OrdinalIgnoreCase);

                        // Zero-byte files likewise get an empty Size string.
                        fileDetailInfo.Size = fileInfo.Length > 0 ? CoreUtil.GetFileSizeString(fileInfo.Length) : "";
                        fileDetailInfo.LastWriteTime = fileInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");

                        return fileDetailInfo;
                    }
                }

                // A path that matches no existing file or folder is kept as the raw string in
                // Path, with Size and LastWriteTime left unset.
                fileDetailInfo.Path = path;
                return fileDetailInfo;
            });
            // The icon is made here, on the caller's thread, and only for existing files.
            if (!info.IsFolder && File.Exists(info.Path))
            {
                info.Icon = LoadFileIcon(info.Path);
            }
            return info;
        }
    }
}
