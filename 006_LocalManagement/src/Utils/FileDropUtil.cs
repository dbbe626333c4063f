/*
 * Gathers file paths from a drag-and-drop payload or from open-file dialogs, and filters paths
 * down to compressed archives. GetDropImageFiles prefers the dropped file list from GetDropFiles.
 * Otherwise it passes the dragged HTML to WebDownloadUtil to resolve one image path, then
 * de-duplicates the result. The dialog and suffix helpers build their patterns from
 * ImageUtil.PictureExtensions or from a DataType's extensions. Methods returning lists give an
 * empty list, not null, when nothing is found or the dialog is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PelneZa;
using Microsoft.Win32;

namespace LocalManagement.Utils
{
    public abstract class FileDropUtil
    {
        public static async Task<List<string>> GetDropImageFiles(object sender, DragEventArgs e)
        {
            var paths = new List<string>();
            // A file drop takes precedence, so HTML is only read when no file list is present.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                paths.AddRange(GetDropFiles(sender, e));
            }
            else
            {
                // The HTML is null when the drag carries no HTML format, and it is passed on as
                // is.
                var html = e.Data.GetData(DataFormats.Html)?.ToString();
                var src = await WebDownloadUtil.GetImagePathByHtml(html);
                if (string.IsNullOrEmpty(src))
                {
                    // An unresolved HTML image returns an empty list here, without the message box
                    // shown below.
                    return paths;
                }

                paths.Add(src);
            }

            var ress = paths.Distinct().ToList(); //去重
            // This can only be empty when a file drop carried no entries.
            if (!ress.Any())
            {
                MessageBox.Show(Application.Current.MainWindow, "没有可用的文件", null);
                return new List<string>();
            }

            return ress;
        }

        public static List<string> GetDropFiles(object sender, DragEventArgs e)
        {
            var ret = new List<string>();
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return ret;
            var filePaths = e.Data.GetData(DataFormats.FileDrop) as string[];
            // The `as` cast gives null when the payload is not a string array, which yields an
            // empty list.
            if (filePaths == null) return ret;

            return filePaths.ToList();
        }

        public static List<string> SelectImageFilesDialog()
        {
            // If PictureExtensions held jpg and png, the loop builds "*.jpg;*.png;" and TrimEnd
            // drops the final semicolon.
            var filter = "";
            foreach (var ext in ImageUtil.PictureExtensions)
            {
                filter += $"*.{ext};";
            }

            filter = filter.TrimEnd(';');

            // The filter has the form "description|patterns", with one combined image entry.
            var openFileDialog = new OpenFileDialog
            {
                Title = "选择图片",
                Filter = $"图片({filter})|{filter}",
                RestoreDirectory = true,
                Multiselect = true,
                CheckFileExists = true,
                CheckPathExists = true,
            };
            if (openFileDialog.ShowDialog() == true)
            {
                return openFileDialog.FileNames.ToList();
            }

            return new List<string>();
        }

        /// <summary>
        /// The data type's file suffixes, each with its leading dot (".max").
        /// </summary>
        public static List<string> GetFileSuffixesInfo(DataType dataType)
        {
            // For example, an extension "max" becomes ".max".
            return dataType.TypeExtensions().Select(t => $".{t}").ToList();
        }

        /// <summary>
        /// The compressed-file suffixes that can be decompressed; a new list each call.
        /// </summary>
        public static List<string> GetFilterFileList()
        {
            // Lowercase with a leading dot, to match Path.GetExtension after the lowercasing in
            // GetCompressFiles.
            return new List<string> { ".zip", ".rar", ".7z" };
        }

        /// <summary>
        /// The compressed files among paths; with isSearchDir, folders are searched too.
        /// </summary>
        public static List<string> GetCompressFiles(bool isSearchDir, IEnumerable<string> paths)
        {
            var allowExt = GetFilterFileList();
            var files = new List<string>();
            foreach (var path in paths)
            {
                // Existing files are kept. A directory is searched recursively only when
                // isSearchDir is set, and paths that are neither are dropped silently.
                if (System.IO.File.Exists(path))
                    files.Add(path);
                else if (isSearchDir && System.IO.Directory.Exists(path))
                    files.AddRange(System.IO.Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories));
            }
            // Lowercasing the extension makes the match case-insensitive, so "A.ZIP" is kept.
            return files.Where(f => allowExt.Contains(System.IO.Path.GetExtension(f).ToLowerInvariant())).ToList();
        }

        /// <summary>
        /// The data type's name, placed before the "select path or file" tip.
        /// </summary>
        public static string GetDropFileTip(DataType dataType)
        {
            return dataType.GetEnumDescription();
        }

        public static List<string> SelectFilesDialog(DataType dataType, string initDir)
        {
            var dlg = new OpenFileDialog();
            if (!string.IsNullOrEmpty(initDir))
            {
                dlg.InitialDirectory = initDir;
            }

            var ext = new List<string>();
            ext.AddRange(dataType.TypeExtensions());
            // Video extensions are always appended to those of the given data type.
            ext.AddRange(DataType.Video.TypeExtensions());
            var extDistinc = ext.Select(t => $"*.{t}").ToList();
            dlg.Title = "选择文件";
            // Patterns *.a and *.b give "支持文件(*.a,*.b)|*.a;*.b|*.a|*.a|*.b|*.b": one combined
            // entry, then one entry per pattern.
            dlg.Filter =
                $"支持文件({String.Join(",", extDistinc)})|{String.Join(";", extDistinc)}|{String.Join("|", extDistinc.Select(t => $"{t}|{t}"))}";
            dlg.RestoreDirectory = true;
            dlg.Multiselect = true;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;

            // ShowDialog returns a nullable bool, and only true counts as confirmed.
            if (dlg.ShowDialog() == true)
            {
                return dlg.FileNames.ToList();
            }

            return new List<string>();
        }
    }
}
