/*
 * Nested classes of RightMenuViewModel, each holding the values one right-menu operation needs and
 * exposing the predicate or action that uses them. Owner chains link them: FileCopier reaches the
 * view model through RendererPathChecker and ItemContext, ClosureContext through ExtensionFilter
 * and RendererModelMatcher, and AddResourceHandler holds an AddOwner whose ContextHolder has the
 * view model. Renderer lookups compare RendererTypeInfo.Id with the current model's Id, and
 * RendererPath.Number with a stored number. The file actions check NasUtil paths first, post a
 * status line to ResInfo, then report failure through ShowMessage.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using System.Net.Http;
using System.IO;
using DownloadManagement;
using System.Web;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 右键菜单视图模型
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        private sealed partial class ImageCollector
        {
            /// <summary>
            /// Takes object so it fits untyped lists; a non-LocalResImg throws
            /// InvalidCastException, and null passes the cast but throws on the property read.
            /// </summary>
            internal static string GetImageRelativePath(object image)
            {
                return ((LocalResImg)image).ImageRelativePath;
            }
        }

        private sealed class ItemContext
        {
            public RightMenuViewModel ViewModel;
            public CommonModel CurrentModel;

            /// <summary>
            /// CurrentModel must be set before this runs; the same Id test appears in
            /// RendererModelMatcher and ContextHolder.
            /// </summary>
            internal bool MatchesRendererType(RendererTypeInfo t)
            {
                return t.Id == CurrentModel.Id;
            }
        }

        private sealed class RendererPathChecker
        {
            public int RendererNumber;
            public string FilePath;
            public ItemContext Owner;

            /// <summary>
            /// For example, RendererNumber 3 matches only paths whose Number is 3.
            /// </summary>
            internal bool MatchesPath(RendererPath t)
            {
                return t.Number == RendererNumber;
            }

            /// <summary>
            /// Returns FileUtil.TryDeleteFile's result for FilePath with flags false and true.
            /// </summary>
            internal bool FileExists()
            {
                return FileUtil.TryDeleteFile(FilePath, false, true);
            }
        }

        private sealed class FileCopier
        {
            public string SourcePath;
            public string TargetPath;
            public RendererPathChecker Owner;

            /// <summary>
            /// Owner, its Owner and ViewModel must all be set, or the dereference below throws
            /// NullReferenceException.
            /// </summary>
            internal void CopyFileToTarget()
            {
                // A missing source ends silently with no message, unlike a missing target folder.
                if (!NasUtil.IsExistFile(SourcePath))
                {
                    return;
                }
                RightMenuViewModel viewModel = Owner.Owner.ViewModel;
                if (!NasUtil.IsExistFolder(TargetPath))
                {
                    // A missing target folder is reported to the user and nothing more is done.
                    viewModel.ShowMessage(ResourceStrings.ResourceLookup.GetResource(44286));
                    return;
                }
                string message = ResourceStrings.ResourceLookup.GetResource(21870);
                // The status line is the operation text from 21870 followed by the suffix from
                // 22376; the failure message below reuses the same operation text with the suffix
                // from 22342.
                viewModel.ResInfo.ShowStatusMsg(string.Concat(message, ResourceStrings.ResourceLookup.GetResource(22376)), null, false);
                if (!FileUtil.TryDeleteFile(SourcePath, false, true))
                {
                    viewModel.ShowMessage(string.Concat(message, ResourceStrings.ResourceLookup.GetResource(22342)));
                }
            }
        }

        private sealed class RendererModelMatcher
        {
            public RightMenuViewModel ViewModel;
            public CommonModel CurrentModel;

            internal bool MatchesRendererType(RendererTypeInfo t)
            {
                return t.Id == CurrentModel.Id;
            }
        }

        private sealed class ExtensionFilter
        {
            public string FileName;
            public List<string> Extensions;
            public int RendererNumber;
            public RendererModelMatcher Owner;

            /// <summary>
            /// Extensions must be non-null; the list is copied to an array for the call.
            /// </summary>
            internal bool MatchesAnyExtension()
            {
                return NasUtil.CmdCompress(FileName, Extensions.ToArray());
            }

            internal bool MatchesPathNumber(RendererPath t)
            {
                return t.Number == RendererNumber;
            }
        }

        private sealed class ClosureContext
        {
            public string FolderName;
            public string FolderPath;
            public ExtensionFilter Owner;

            /// <summary>
            /// Owner, its Owner and ViewModel must be set before this runs.
            /// </summary>
            internal void ScanFolderForFiles()
            {
                // The scan stops when a file already exists at FolderName.
                if (NasUtil.IsExistFile(FolderName))
                {
                    return;
                }
                RightMenuViewModel viewModel = Owner.Owner.ViewModel;
                if (!NasUtil.IsExistFolder(FolderPath))
                {
                    viewModel.ShowMessage(ResourceStrings.ResourceLookup.GetResource(22352));
                    return;
                }
                string message = ResourceStrings.ResourceLookup.GetResource(21888);
                viewModel.ResInfo.ShowStatusMsg(string.Concat(message, ResourceStrings.ResourceLookup.GetResource(22376)), null, false);
                // Searches FolderPath recursively with the pattern from resource 22388, so files
                // in subfolders are included.
                string[] files = NasUtil.GetFiles(FolderPath, ResourceStrings.ResourceLookup.GetResource(22388), SearchOption.AllDirectories);
                // FolderName and the found files go to CmdCompress; a false result shows the
                // failure message, while success shows nothing beyond the earlier status line.
                if (!NasUtil.CmdCompress(FolderName, files.ToArray()))
                {
                    viewModel.ShowMessage(string.Concat(message, ResourceStrings.ResourceLookup.GetResource(22342)));
                }
            }
        }

        private sealed class ItemBatch
        {
            public List<string> SelectedImages;

            internal void RemoveImage(LocalResImg t)
            {
                // List.Remove drops only the first equal path; an absent path is a no-op, and
                // duplicates keep their other copies.
                SelectedImages.Remove(t.ImageRelativePath);
            }
        }

        private sealed class ContextHolder
        {
            public RightMenuViewModel ViewModel;
            public CommonModel CurrentModel;

            internal bool MatchesRendererType(RendererTypeInfo t)
            {
                return t.Id == CurrentModel.Id;
            }
        }

        private sealed class AddOwner
        {
            public int RendererNumber;
            public string FilePath;
            public string FileName;
            public ContextHolder Owner;

            internal bool MatchesRendererNumber(RendererPath t)
            {
                return t.Number == RendererNumber;
            }

            internal bool MatchesFileName()
            {
                // Returns CmdDecompress's result for FilePath and FileName in that order.
                return NasUtil.CmdDecompress(FilePath, FileName);
            }
        }

        private sealed partial class AddResourceHandler
        {
            public string SourcePath;
            public string TargetPath;
            public AddOwner Owner;

            /// <summary>
            /// CopyData passes TargetPath first, the reverse of the field order above.
            /// </summary>
            internal bool CopyData()
            {
                // Online item: its package TargetPath is unpacked into its folder SourcePath.
                return NasUtil.CmdDecompress(TargetPath, SourcePath);
            }
        }
    }
}
