/*
 * Walks every entry of ResInfos and tries to compress each resource's renderer outputs, reporting
 * progress and results through the resource's ShowStatusMsg. Related resources are skipped. Online
 * resources only get a pattern search over their folder, and on a match Explorer opens with that
 * folder selected. Local resources need a source file and a non-empty renderer list. Each renderer
 * path then gets a root folder, an optional folder check, a Compress call run through OnUIThread,
 * and a StructType of CompressPackage. UpdateLocalResStructType runs only when at least one
 * renderer path was compressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        #region 命令
        private void ProcessResInfos()
        {
            // Fetched once for DataType before the loop and reused to look up the renderer type
            // for every renderer path of every resource.
            var rendererTypes = GlobalCache.GetRendererTypeList(DataType, true);
            foreach (var info in ResInfos)
            {
                // The state object carries the resource and its IncludeSubFolders flag, and every
                // ItemContext2 built below shares it.
                var state = new ResourceState();
                state.Thing = info;
                if (GetIsRelated(state.Thing))
                {
                    continue;
                }

                // Reset for each resource but overwritten per renderer path further down, so error
                // messages use the title of the renderer being processed.
                var title = ResourceStrings.ResourceLookup.GetResource(21888);

                if (GetIsOnline(state.Thing))
                {
                    var pathInfo = new PathInfo2();
                    var directory = Path.GetDirectoryName((string)GetResPath(state.Thing));
                    var name = Path.GetFileNameWithoutExtension((string)GetResPath(state.Thing));
                    // Builds a sibling name from the resource path. For example "D:\res\item.dat"
                    // gives directory "D:\res" and name "item", and a resource suffix is appended.
                    // A null directory, as for a root path, falls back to an empty string.
                    pathInfo.FileName = Path.Combine(directory ?? "",
                        name + ResourceStrings.ResourceLookup.GetResource(21924));

                    if (!Directory.Exists(state.Thing.ResPath))
                    {
                        state.Thing.ShowStatusMsg(title + ResourceStrings.ResourceLookup.GetResource(22342),
                            ResourceStrings.ResourceLookup.GetResource(22352), false);
                        continue;
                    }

                    state.Thing.ShowStatusMsg(title + ResourceStrings.ResourceLookup.GetResource(22376), null, false);
                    // Collects every file under the resource folder, recursively, that matches the
                    // resource pattern.
                    pathInfo.Suffixes = Directory.GetFiles((string)GetResPath(state.Thing),
                        ResourceStrings.ResourceLookup.GetResource(22388), SearchOption.AllDirectories);
                    // The same result decides whether Explorer is opened and is passed as the
                    // third argument of the final status message.
                    var matched = NasUtil.Execute<bool>(pathInfo.MatchesSuffix);
                    if (matched)
                    {
                        System.Diagnostics.Process.Start("explorer", "/select,\"" + state.Thing.ResPath + "\"");
                    }

                    state.Thing.ShowStatusMsg(title + ResourceStrings.ResourceLookup.GetResource(22342),
                        ResourceStrings.ResourceLookup.GetResource(22398), matched);
                    continue;
                }

                if (!GetHasSourceFile(state.Thing))
                {
                    state.Thing.ShowStatusMsg(title + ResourceStrings.ResourceLookup.GetResource(22342),
                        ResourceStrings.ResourceLookup.GetResource(22420), false);
                    continue;
                }

                // A resource with no renderer paths is skipped without any status message.
                if (!state.Thing.RendererList.Any())
                {
                    continue;
                }

                var pi = (LocalRes)GetResDetailInfo(state.Thing);
                // True only when the count exceeds one, for example with two renderer paths, and
                // then each path is given its own numbered subfolder.
                state.IncludeSubFolders = GetRendererPathCount(state.Thing.RendererList) > 1;
                var resPath = state.Thing.ResPath;
                // Counts successful compressions so the refresh at the end runs only when
                // something changed.
                var compressedCount = 0;

                foreach (var rendererPath in state.Thing.RendererList)
                {
                    var context = new ItemContext2();
                    context.Selection = state;
                    context.Path = rendererPath;
                    try
                    {
                        var operation = new ItemOperation();
                        operation.RendererSelection = context;
                        var number = GetNumber(operation.RendererSelection.Path);
                        // With subfolders, the root is the resource path plus a folder name
                        // formatted from the renderer number. Otherwise the root is the resource
                        // path itself.
                        operation.RootPath = operation.RendererSelection.Selection.IncludeSubFolders
                            ? Path.Combine(resPath,
                                string.Format(ResourceStrings.ResourceLookup.GetResource(22438), number))
                            : resPath;
                        var rendererType =
                            rendererTypes.FirstOrDefault(operation.RendererSelection.MatchesRenderer);
                        title = string.Format(ResourceStrings.ResourceLookup.GetResource(22464), number,
                            rendererType?.SimpleName);

                        // A missing root reports an error and skips only this renderer path,
                        // without counting it.
                        if (!Directory.Exists(operation.RootPath))
                        {
                            operation.RendererSelection.Selection.Thing.ShowStatusMsg(
                                title + ResourceStrings.ResourceLookup.GetResource(22342),
                                string.Concat(ResourceStrings.ResourceLookup.GetResource(22500), operation.RootPath,
                                    ResourceStrings.ResourceLookup.GetResource(18366)), false);
                            continue;
                        }

                        // The target name is the root joined with the resource base id plus the
                        // compression extension for this renderer path.
                        operation.FolderName = Path.Combine(operation.RootPath,
                            (string)GetLocalResBaseId(pi) +
                            (string)GetCompressExt2(operation.RendererSelection.Path));

                        if (GetStructType(operation.RendererSelection.Path) == StructType.Folder)
                        {
                            var batch = new BatchState();
                            batch.Folder = operation;
                            batch.Folder.RendererSelection.Selection.Thing.ShowStatusMsg(
                                title + ResourceStrings.ResourceLookup.GetResource(22376), null, false);
                            batch.Names = new List<string>();
                            // With subfolders, every matching file under the root is a candidate.
                            // Otherwise each ImageList entry is passed to RemoveImagePath, and
                            // whatever remains in Items becomes the candidate list.
                            if (batch.Folder.RendererSelection.Selection.IncludeSubFolders)
                            {
                                batch.Names.AddRange(Directory.GetFiles(batch.Folder.RootPath,
                                    ResourceStrings.ResourceLookup.GetResource(22388), SearchOption.AllDirectories));
                            }
                            else
                            {
                                var collector = new ImageCollector2();
                                collector.Items = Directory.GetFiles(batch.Folder.RootPath,
                                    ResourceStrings.ResourceLookup.GetResource(22388), SearchOption.AllDirectories).ToList();
                                CoreUtil.ForEachEx<LocalResImg>(
                                    batch.Folder.RendererSelection.Selection.Thing.ImageList,
                                    collector.RemoveImagePath);
                                batch.Names.AddRange(collector.Items);
                            }

                            // If the folder check fails, the failure is reported and this path is
                            // not compressed.
                            if (!NasUtil.Execute<bool>(batch.IsFolderMatched))
                            {
                                batch.Folder.RendererSelection.Selection.Thing.ShowStatusMsg(
                                    title + ResourceStrings.ResourceLookup.GetResource(22342),
                                    ResourceStrings.ResourceLookup.GetResource(22518), false);
                                continue;
                            }
                        }

                        // After Compress returns, the path is marked as a compressed package and
                        // counted.
                        Caliburn.Micro.Execute.OnUIThread(new Action(operation.Compress));
                        SetStructType(operation.RendererSelection.Path, StructType.CompressPackage);
                        compressedCount++;
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and shown on the resource, and the loop continues
                        // with the next renderer path without counting this one.
                        GlobalInfo.Log.Error(
                            title + ResourceStrings.ResourceLookup.GetResource(22540), ex);
                        context.Selection.Thing.ShowStatusMsg(title + ResourceStrings.ResourceLookup.GetResource(22342),
                            ResourceStrings.ResourceLookup.GetResource(22540) + ex.Message, false);
                    }
                }

                // Refreshes the resource's structure type only if at least one renderer path was
                // compressed.
                if (compressedCount > 0)
                {
                    UpdateLocalResStructType(state.Thing);
                }
            }
        }
        #endregion
    }
}
