/*
 * Nested holder classes that carry values for predicates and actions used by the view model's
 * right-menu logic. Each holder keeps the values one operation needs, and an Owner, Filter or
 * Context field links it to an outer holder so it can reach the shared RightMenuViewModel and
 * CommonModel. The Matches* predicates compare an Id or Number field with one stored value, and
 * the Remove* actions drop one relative image path from a list. Import and FindFile run status and
 * message steps against the view model reached through that chain, so every link in the chain must
 * be set before they run.
 */
using PelneZa;
using LocalManagement.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private sealed class ImageFileCollector
        {
            /// <summary>
            /// Must be assigned before RemoveImage runs; the list itself is changed in place.
            /// </summary>
            public List<string> ImagePaths;

            /// <summary>
            /// List.Remove drops only the first entry equal to the image's relative path and does
            /// nothing if none matches.
            /// </summary>
            internal void RemoveImage(LocalResImg t)
            {
                ImagePaths.Remove(t.ImageRelativePath);
            }
        }

        private sealed class MenuContext
        {
            public RightMenuViewModel ViewModel;
            public CommonModel Model;

            /// <summary>
            /// True when the renderer type's Id equals the captured model's Id, so Model must be
            /// set first.
            /// </summary>
            internal bool MatchesModelType(RendererTypeInfo t)
            {
                return t.Id == Model.Id;
            }
        }

        private sealed class MenuItemState
        {
            public int Number;
            public string FolderPath;
            public MenuContext Owner;

            /// <summary>
            /// Compares only Number; FolderPath plays no part here.
            /// </summary>
            internal bool MatchesNumber(RendererPath t)
            {
                return t.Number == Number;
            }

            internal bool FolderExists()
            {
                return FileOpenService.EaNHcWW6x(FolderPath, false, true, FileOpenService.dV8qq96Kmi);
            }
        }

        private sealed class FileImportJob
        {
            public string SourceFolder;
            public string TargetFolder;
            public MenuItemState Filter;

            /// <summary>
            /// Returns early unless the check on SourceFolder passes. If the check on TargetFolder
            /// passes, it shows a status message, then opens a message built from the same title
            /// only when the FileOpenService call on SourceFolder returns false. If the
            /// TargetFolder check fails, it opens a different message instead. It reads the view
            /// model through Filter.Owner, so Filter, its Owner and that Owner's ViewModel must all
            /// be set.
            /// </summary>
            internal void Import()
            {
                if (!StringHelper.EaNHcWW6x(SourceFolder, StringHelper.hDy90EAsDF))
                {
                    return;
                }
                if (StringHelper.EaNHcWW6x(TargetFolder, StringHelper.nCjdSRM3N7))
                {
                    // The title is reused for both the status text and the later message, so the
                    // two read as one operation.
                    string title = ResourceHost.StringTable.paDV34NEFW(26952);
                    Filter.Owner.ViewModel.ResInfo.ShowStatusMsg(StringFormatter.EaNHcWW6x(title, ResourceHost.StringTable.paDV34NEFW(27478), StringFormatter.DwukpykJt), null, false);
                    if (FileOpenService.EaNHcWW6x(SourceFolder, false, true, FileOpenService.dV8qq96Kmi))
                    {
                        return;
                    }
                    MessagePresenter.OpenResource(Filter.Owner.ViewModel, StringFormatter.EaNHcWW6x(title, ResourceHost.StringTable.paDV34NEFW(27444), StringFormatter.DwukpykJt), MessagePresenter.Aq89DfPiod);
                    return;
                }
                MessagePresenter.OpenResource(Filter.Owner.ViewModel, ResourceHost.StringTable.paDV34NEFW(60068), MessagePresenter.Aq89DfPiod);
            }
        }

        private sealed class CommonModelFilter
        {
            public RightMenuViewModel ViewModel;
            public CommonModel Model;

            internal bool MatchesModelType(RendererTypeInfo t)
            {
                return t.Id == Model.Id;
            }
        }

        private sealed class MenuContext2
        {
            public string Pattern;
            public List<string> Names;
            public int Number;
            public CommonModelFilter Owner;

            /// <summary>
            /// Names is handed to the matcher as an array together with Pattern.
            /// </summary>
            internal bool ContainsName()
            {
                return PatternMatcher.EaNHcWW6x(Pattern, Names.ToArray(), PatternMatcher.v3EANtsLoJ);
            }

            internal bool MatchesNumber(RendererPath t)
            {
                return t.Number == Number;
            }
        }

        private sealed class DataCopyClosure
        {
            public string SearchPattern;
            public string RootFolder;
            public MenuContext2 Owner;

            /// <summary>
            /// Mirrors Import with the first check inverted, since here a passing check on
            /// SearchPattern ends the method. A failed RootFolder check opens a message and stops.
            /// Otherwise it shows a status, lists files under RootFolder in all subfolders and
            /// opens a message only when the matcher returns false for SearchPattern over that
            /// list.
            /// </summary>
            internal void FindFile()
            {
                if (StringHelper.EaNHcWW6x(SearchPattern, StringHelper.hDy90EAsDF))
                {
                    return;
                }
                if (!StringHelper.EaNHcWW6x(RootFolder, StringHelper.nCjdSRM3N7))
                {
                    MessagePresenter.OpenResource(Owner.Owner.ViewModel, ResourceHost.StringTable.paDV34NEFW(27454), MessagePresenter.Aq89DfPiod);
                    return;
                }
                string title = ResourceHost.StringTable.paDV34NEFW(26970);
                Owner.Owner.ViewModel.ResInfo.ShowStatusMsg(StringFormatter.EaNHcWW6x(title, ResourceHost.StringTable.paDV34NEFW(27478), StringFormatter.DwukpykJt), null, false);
                // SearchOption.AllDirectories makes the listing include every nested folder, not
                // only the top level.
                string[] files = JPmgec9GIF3vameEklk.EaNHcWW6x(RootFolder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot3);
                if (PatternMatcher.EaNHcWW6x(SearchPattern, files.ToArray(), PatternMatcher.v3EANtsLoJ))
                {
                    return;
                }
                MessagePresenter.OpenResource(Owner.Owner.ViewModel, StringFormatter.EaNHcWW6x(title, ResourceHost.StringTable.paDV34NEFW(27444), StringFormatter.DwukpykJt), MessagePresenter.Aq89DfPiod);
            }
        }

        private sealed class ImageFileCollector2
        {
            public List<string> Paths;

            /// <summary>
            /// Works like RemoveImage on its own list, so the two lists change independently.
            /// </summary>
            internal void RemovePath(LocalResImg t)
            {
                Paths.Remove(t.ImageRelativePath);
            }
        }

        private sealed class MenuContext3
        {
            public RightMenuViewModel ViewModel;
            public CommonModel Model;

            internal bool MatchesModelType(RendererTypeInfo t)
            {
                return t.Id == Model.Id;
            }
        }

        private sealed class FolderMatcher
        {
            public int Number;
            public string FolderPath;
            public string Pattern;
            public MenuContext3 Owner;

            internal bool MatchesNumber(RendererPath t)
            {
                return t.Number == Number;
            }

            /// <summary>
            /// Despite its name, it returns the PathMatcher result for FolderPath and Pattern.
            /// </summary>
            internal bool FolderExists()
            {
                return global::PathMatcher.EaNHcWW6x(FolderPath, Pattern, true, global::PathMatcher.DqgA5nXRjR);
            }
        }

        private sealed partial class ContinuationClosure
        {
            public string Name;
            public string Path;
            /// <summary>
            /// Links back to the FolderMatcher whose Number, FolderPath and Pattern travel with
            /// this holder.
            /// </summary>
            public FolderMatcher Context;
        }
    }
}
