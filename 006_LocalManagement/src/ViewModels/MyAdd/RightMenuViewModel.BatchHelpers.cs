/*
 * Nested helper classes hold the fields a batch step needs and expose one method that reads them,
 * so callers must set the fields before calling it. ImageFileValidator checks a file's size and
 * pixel dimensions. The state classes set or test a ThingInfo's online flags. The packaging
 * classes pass folder names and file lists to NasUtil.CmdCompress, or to a FileCollector built
 * from the renderer and resource selection.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private sealed class ImageFileValidator
        {
            public string FilePath;

            /// <summary>
            /// The checks run cheapest first: existence, then file size, then the image header. For
            /// example, a 4000×2000 file of 12 MB passes, and 3000×1500 is the smallest size
            /// accepted.
            /// </summary>
            internal bool IsValidImageFile()
            {
                if (!File.Exists(FilePath))
                {
                    return false;
                }

                // Bytes are converted to MiB, so a file of exactly 31,457,280 bytes (30 MiB) is
                // already refused.
                if (new FileInfo(FilePath).Length / 1024d / 1024d >= 30d)
                {
                    return false;
                }

                var size = GetImageSize(FilePath);
                var width = (int) size.Width;
                var height = (int) size.Height;
                // This must come before the ratio test, or a zero width and height would
                // pass it.
                if (width == 0 || height == 0)
                {
                    return false;
                }

                // The image must be exactly 2:1, so 4000×2000 passes but 4000×2001 fails.
                if (width != height * 2)
                {
                    return false;
                }

                if (width < 3000)
                {
                    return false;
                }

                return height >= 1500;
            }

            private static Size GetImageSize(string path)
            {
                using (var stream = File.OpenRead(path))
                {
                    // DelayCreation lets the pixel size come from the header without decoding the
                    // image, and both values are read before the stream is closed.
                    var frame = BitmapFrame.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
                    return new Size(frame.PixelWidth, frame.PixelHeight);
                }
            }
        }

        private sealed class LikeBatchState
        {
            public bool IsLikeOnline;

            internal void ApplyLikeState(ThingInfo t)
            {
                t.IsLikeOnlineRes = IsLikeOnline;
            }
        }

        private sealed class LikedFilterState
        {
            public bool ExpectedOnline;

            internal bool MatchesOnlineState(ThingInfo t)
            {
                // Used as a filter that keeps the items whose IsOnline equals ExpectedOnline.
                return t.IsOnline == ExpectedOnline;
            }
        }

        private sealed class ResourceState
        {
            public ThingInfo Thing;
            public bool IncludeSubFolders;
        }

        private sealed class PathInfo2
        {
            public string FileName;
            public string[] Suffixes;

            internal bool MatchesSuffix()
            {
                // Packs the folder's files into the package FileName.
                return NasUtil.CmdCompress(FileName, Suffixes);
            }
        }

        private sealed class ItemContext2
        {
            public RendererPath Path;
            public ResourceState Selection;

            internal bool MatchesRenderer(RendererTypeInfo t)
            {
                // Compares text, so an Id of 7 matches "7" but not "07".
                return t.Id.ToString() == Path.RendererId;
            }
        }

        private sealed class ItemOperation
        {
            public string FolderName;
            public string RootPath;
            public ItemContext2 RendererSelection;

            /// <summary>
            /// RendererSelection, with its Path and Selection, must be set before this runs,
            /// because all of them are read here.
            /// </summary>
            internal void Compress()
            {
                // The package FolderName is in place: the unpacked files beside it are removed
                // (the resource's images stay), so only the package remains.
                new FileCollector
                {
                    FolderPath = RootPath,
                    ExcludedName = FolderName,
                    Matcher = new RendererMatcher2
                    {
                        Location = RendererSelection.Path,
                        Options = new ThingSourceOptions { Source = RendererSelection.Selection.Thing, IncludeSubfolders = RendererSelection.Selection.IncludeSubFolders }
                    }
                }.CollectFiles();
            }
        }

        private sealed class BatchState
        {
            public List<string> Names;
            public ItemOperation Folder;

            /// <summary>
            /// Names is copied into an array when this is called, so later changes to the list
            /// don't reach that call, and Folder must already be set.
            /// </summary>
            internal bool IsFolderMatched()
            {
                // Packs the renderer folder's files into its package.
                return NasUtil.CmdCompress(Folder.FolderName, Names.ToArray());
            }
        }

        private sealed partial class ImageCollector2
        {
            public List<string> Items;
        }
    }
}
