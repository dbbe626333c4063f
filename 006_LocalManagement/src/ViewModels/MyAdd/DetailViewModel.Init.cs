/*
 * Rebuilds the detail page's file list for the current resource, picking source paths by the
 * selected renderer: the whole resource folder when none is selected, the renderer's own listed
 * paths for related resources, or otherwise that renderer's segment folder. Entries are sorted
 * into non-empty folders, files and remaining folders, then added to FileItems in that order
 * through GetFileDetail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 细节页面
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// Being async void, callers cannot await completion; FileItems fills one entry at a time
        /// as each awaited GetFileDetail call finishes.
        /// </summary>
        private async void Init()
        {
            if (this.ResInfo == null)
                return;

            // Clearing first makes a repeat call replace the list rather than append to it.
            FileItems.Clear();

            var nonEmptyFolders = new List<string>();
            var otherFolders = new List<string>();
            var addFiles = new List<string>();

            RendererPath path = this.SelRenderer?.Data as RendererPath;

            if (path == null)
            {
                var t = this.ResInfo.ResPath;
                // Only top-level entries are listed here and in the other branches; subfolder
                // contents are not expanded.
                addFiles.AddRange(Directory.GetFiles(t, "*.*", SearchOption.TopDirectoryOnly));
                var folders = Directory.GetDirectories(t, "*.*", SearchOption.TopDirectoryOnly);
                // A folder counts as non-empty if it has any file or subfolder; every folder not
                // picked here lands in otherFolders, so empty folders sort last.
                nonEmptyFolders.AddRange(NasUtil.Execute(() => folders.Where(p => Directory.EnumerateFileSystemEntries(p).Any()).ToList()));
                otherFolders.AddRange(folders.Where(p => !nonEmptyFolders.Contains(p)));
            }
            else if (ResInfo.IsRelated)
            {
                var folders = new List<string>();
                foreach (var p in path.Paths)
                {
                    // Paths that are neither an existing folder nor an existing file are dropped
                    // without notice.
                    if (Directory.Exists(p))
                        folders.Add(p);
                    else if (File.Exists(p))
                        addFiles.Add(p);
                }

                nonEmptyFolders.AddRange(NasUtil.Execute(() => folders.Where(p => Directory.EnumerateFileSystemEntries(p).Any()).ToList()));
                otherFolders.AddRange(folders.Where(p => !nonEmptyFolders.Contains(p)));
            }
            else
            {
                // With more than one renderer, each renderer's items sit in the subfolder
                // "<number>_分段" that CopyFiles writes; with a single renderer they sit
                // directly in the resource folder.
                var filePath = this.ResInfo.RendererList.Count > 1 ? Path.Combine(this.ResInfo.ResPath, $"{path.Number}_分段") : this.ResInfo.ResPath;

                addFiles.AddRange(Directory.GetFiles(filePath, "*.*", SearchOption.TopDirectoryOnly));
                var folders = Directory.GetDirectories(filePath, "*.*", SearchOption.TopDirectoryOnly);
                nonEmptyFolders.AddRange(NasUtil.Execute(() => folders.Where(p => Directory.EnumerateFileSystemEntries(p).Any()).ToList()));
                otherFolders.AddRange(folders.Where(p => !nonEmptyFolders.Contains(p)));
            }

            foreach (var f in nonEmptyFolders)
            {
                FileItems.Add(await GetFileDetail(false, f));
            }

            //本地文件
            foreach (var f in addFiles)
            {
                FileItems.Add(await GetFileDetail(true, f));
            }

            foreach (var f in otherFolders)
            {
                FileItems.Add(await GetFileDetail(false, f));
            }
        }
    }
}
