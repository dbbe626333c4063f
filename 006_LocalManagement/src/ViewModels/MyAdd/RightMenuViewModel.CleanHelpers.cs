/*
 * Small helper objects for the right menu view model, each holding fields that one method works
 * on. Several remove an image's relative path from a list they hold, so the list must be assigned
 * before the method runs once per image. The matchers compare a renderer type's id, as text, with
 * a stored renderer id. FileCollector deletes every file under a folder except an excluded name
 * and, when subfolders are not included, the source's images; then it deletes the subfolders.
 */
using LocalManagement.Utils.DataBase;
using DownloadManagement;
using PelneZa;
using LocalManagement.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private sealed partial class ImageCollector2
        {
            internal void RemoveImagePath(LocalResImg t)
            {
                // List.Remove drops only the first equal entry and does nothing when the path is
                // absent.
                Items.Remove(t.ImageRelativePath);
            }
        }

        private sealed class ScanResult
        {
            public List<string> Paths;

            internal void RemoveThumbnailPath(LocalResImg t)
            {
                Paths.Remove(t.ImageRelativePath);
            }
        }

        private sealed class ResourceContext
        {
            public ThingInfo Thing;
            public string ResourcePath;

            internal bool ThingFileExists()
            {
                // Unpacks the packaged copy back into the resource folder.
                return NasUtil.CmdDecompress(ResourcePath, Thing.ResPath);
            }
        }

        private sealed class RendererTypeMatcher
        {
            public RendererPath Location;

            internal bool MatchesRendererType(RendererTypeInfo t)
            {
                // The id is compared as text with ordinal equality, so an id of 42 matches "42"
                // but not "042" or " 42".
                var id = t.Id;
                return id.ToString() == Location.RendererId;
            }
        }

        private sealed class PathBuilder
        {
            public string FirstPath;
            public string SecondPath;

            internal bool ArePathsEqual()
            {
                // Unpacks the renderer's package (FirstPath) into its folder (SecondPath).
                return NasUtil.CmdDecompress(FirstPath, SecondPath);
            }
        }

        private sealed class ThingSourceOptions
        {
            public ThingInfo Source;
            public bool IncludeSubfolders;
        }

        private sealed class RendererMatcher2
        {
            public RendererPath Location;
            public ThingSourceOptions Options;

            internal bool MatchesRendererId(RendererTypeInfo t)
            {
                var id = t.Id;
                return id.ToString() == Location.RendererId;
            }
        }

        private sealed class FileCollector
        {
            public string FolderPath;
            /// <summary>
            /// Kept only when it equals a collected path exactly, since removal uses string
            /// equality.
            /// </summary>
            public string ExcludedName;
            public RendererMatcher2 Matcher;

            internal void CollectFiles()
            {
                var fileList = new List<string>();
                // True deletes everything found. False first strips each path in Source.ImageList
                // from the list, so those files survive.
                if (Matcher.Options.IncludeSubfolders)
                {
                    fileList.AddRange(Directory.GetFiles(FolderPath, "*", SearchOption.AllDirectories));
                    fileList.Remove(ExcludedName);
                }
                else
                {
                    var cleaner = new FileListCleaner();
                    // Files must be set before RemoveFile runs, because RemoveFile works on this
                    // list.
                    cleaner.Files = Directory.GetFiles(FolderPath, "*", SearchOption.AllDirectories).ToList();
                    CoreUtil.ForEachEx(Matcher.Options.Source.ImageList, cleaner.RemoveFile);
                    fileList.AddRange(cleaner.Files);
                    fileList.Remove(ExcludedName);
                }

                // Files go first, then the folder tree.
                fileList.ForEach(path => NasUtil.DeleteFile(path));
                CoreUtil.ForEachEx(Directory.GetDirectories(FolderPath, "*", SearchOption.AllDirectories), path => NasUtil.DeleteFolder(path));
            }
        }

        private sealed class FileListCleaner
        {
            public List<string> Files;

            internal void RemoveFile(LocalResImg t)
            {
                Files.Remove(t.ImageRelativePath);
            }
        }

        private sealed partial class MenuCommandHelper
        {
            /// <summary>
            /// Shared state for the menu command helper.
            /// </summary>
            public IMyAddDb Database;
            public string Name;
            public LocalRes Resource;
            public List<ImageInfo> Images;
            public List<ThingInfo> Things;
        }
    }
}
