/*
 * Small closure classes carry values captured by RightMenuViewModel into callbacks and predicates
 * that act on resources, image files and renderer types. Each class reads public fields that the
 * caller must fill before invoking its method. ContinuationClosure and FileSizeChecker run checks
 * in order, and the first check that decides the outcome ends the method. ResItemContext is shared
 * state: RendererBinding holds one, and ImageFileCollector3 reaches its Thing and HasImages
 * through its Renderer field, so Renderer and its Holder must be set before CollectFiles runs.
 */
namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using PelneZa;
    using LocalManagement.Models;

    public partial class RightMenuViewModel : ScreenEx
    {
        private sealed partial class ContinuationClosure
        {
            /// <summary>
            /// The method ends silently when the Name check succeeds. A failed Path check shows a
            /// message and stops. Otherwise a status message is shown before the match call, and
            /// only a false result from that call opens the second message.
            /// </summary>
            internal void Run()
            {
                if (StringHelper.EaNHcWW6x(Name, StringHelper.nCjdSRM3N7))
                {
                    return;
                }

                if (!StringHelper.EaNHcWW6x(Path, StringHelper.hDy90EAsDF))
                {
                    MessagePresenter.OpenResource(Context.Owner.ViewModel, ResourceHost.StringTable.paDV34NEFW(27664), MessagePresenter.Aq89DfPiod);
                    return;
                }

                var prefix = ResourceHost.StringTable.paDV34NEFW(26988);
                Context.Owner.ViewModel.ResInfo.ShowStatusMsg(StringFormatter.EaNHcWW6x(prefix, ResourceHost.StringTable.paDV34NEFW(27478), StringFormatter.DwukpykJt), null, false);
                // global:: selects the top-level PathMatcher, not the nested PathMatcher class
                // declared below.
                if (global::PathMatcher.EaNHcWW6x(Path, Name, true, global::PathMatcher.DqgA5nXRjR))
                {
                    return;
                }

                MessagePresenter.OpenResource(Context.Owner.ViewModel, StringFormatter.EaNHcWW6x(prefix, ResourceHost.StringTable.paDV34NEFW(27444), StringFormatter.DwukpykJt), MessagePresenter.Aq89DfPiod);
            }
        }

        private sealed class FileSizeChecker
        {
            public string FilePath;

            internal bool IsLargeFile()
            {
                if (!StringHelper.EaNHcWW6x(FilePath, StringHelper.hDy90EAsDF))
                {
                    return false;
                }

                // The FileInfo-derived value, divided by 1024 twice, must stay below 30. For
                // example, 31,457,280 gives exactly 30, so the method returns false.
                if (qHQQpdA3yWSoCo8EkZG.EaNHcWW6x(new FileInfo(FilePath), qHQQpdA3yWSoCo8EkZG.t4Fo7O2hP1) / 1024d / 1024d >= 30d)
                {
                    return false;
                }

                var size = hlrIXcAj3LWkogdvby1.EaNHcWW6x(FilePath, hlrIXcAj3LWkogdvby1.HHLAYwsB5R);
                var width = (int)RSlUboAGG9KMHIEi80b.EaNHcWW6x(ref size, RSlUboAGG9KMHIEi80b.upiARQSq4y);
                var height = (int)RSlUboAGG9KMHIEi80b.EaNHcWW6x(ref size, RSlUboAGG9KMHIEi80b.coQAEVs4vc);
                // This check guards the division below, because a zero height would throw
                // DivideByZeroException.
                if (width == 0 || height == 0)
                {
                    return false;
                }

                // This is integer division. 4000x2000 gives 2 and passes, 5999x3000 gives 1 and
                // fails, and 6001x3000 also gives 2, so the ratio only has to fall in [2, 3).
                if (width / height != 2)
                {
                    return false;
                }

                if (width < 3000)
                {
                    return false;
                }

                // With the earlier checks, 4096x2048 passes, while 3000x1499 fails here.
                return height >= 1500;
            }
        }

        private sealed class LoveManyClosure
        {
            public bool IsLike;

            internal void SetLike(ThingInfo t)
            {
                // Used per item, this copies the captured IsLike onto each ThingInfo it is given.
                t.IsLikeOnlineRes = IsLike;
            }
        }

        private sealed class OnlineFilter
        {
            public bool OnlineState;

            internal bool Matches(ThingInfo t)
            {
                return t.IsOnline == OnlineState;
            }
        }

        private sealed class ResItemContext
        {
            public ThingInfo Thing;
            public bool HasImages;
        }

        private sealed class PathMatcher
        {
            public string Name;
            public string[] Patterns;

            internal bool MatchesPatterns()
            {
                return PatternMatcher.EaNHcWW6x(Name, Patterns, PatternMatcher.v3EANtsLoJ);
            }
        }

        private sealed class RendererBinding
        {
            public RendererPath RendererPath;
            public ResItemContext Holder;

            internal bool IsRendererValid(RendererTypeInfo t)
            {
                var id = t.Id;
                // The Id is passed by ref to IntFormatter, and that result goes, together with
                // RendererPath.RendererId, to SingletonHolder40. RendererPath must be set before
                // this runs.
                return SingletonHolder40.EaNHcWW6x(IntFormatter.EaNHcWW6x(ref id, IntFormatter.c7dTSK3UE), RendererPath.RendererId, SingletonHolder40.Slot1);
            }
        }

        private sealed class ImageFileCollector3
        {
            public string ImageName;
            public string Folder;
            public RendererBinding Renderer;

            internal void CollectFiles()
            {
                var files = new List<string>();
                if (Renderer.Holder.HasImages)
                {
                    files.AddRange(JPmgec9GIF3vameEklk.EaNHcWW6x(Folder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot3));
                    // List.Remove drops only the first entry equal to ImageName and does nothing
                    // when no entry matches.
                    files.Remove(ImageName);
                }
                else
                {
                    var data = new ImageCollectionData();
                    data.Files = JPmgec9GIF3vameEklk.EaNHcWW6x(Folder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot3).ToList();
                    // Each image in Thing.ImageList is handed to data.CKB4HkKw77, which works on
                    // data.Files before that list is copied into files.
                    CoreUtil.ForEachEx<LocalResImg>(Renderer.Holder.Thing.ImageList, data.CKB4HkKw77);
                    files.AddRange(data.Files);
                    files.Remove(ImageName);
                }

                // The remaining files go to OpenPath2 first. A second search of Folder, using
                // Slot2 instead of Slot3, is then passed to OpenFolder.
                files.ForEach(DelegateCache.Instance.OpenPath2);
                CoreUtil.ForEachEx<string>(JPmgec9GIF3vameEklk.EaNHcWW6x(Folder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot2), DelegateCache.Instance.OpenFolder);
            }
        }

        private sealed class FileNameMatcher
        {
            public List<string> Names;
            public ImageFileCollector3 Collector;

            internal bool MatchesNames()
            {
                // Names is copied to a new array on every call.
                return PatternMatcher.EaNHcWW6x(Collector.ImageName, Names.ToArray(), PatternMatcher.v3EANtsLoJ);
            }
        }

        private sealed partial class ImageFileCollector4
        {
            public List<string> Names;

            internal void RemoveImage(LocalResImg t)
            {
                // Only the first matching entry is removed, and a value that is absent from Names
                // leaves the list unchanged.
                Names.Remove((string)itSfF7FCcTodxUCR68e(t));
            }
        }
    }
}
