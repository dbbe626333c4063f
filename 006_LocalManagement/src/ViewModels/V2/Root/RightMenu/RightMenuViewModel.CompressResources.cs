/*
 * Goes through ResInfos and handles each resource that IsRelatedThing does not exclude. For an
 * online resource, it matches the files under its path against patterns and reports the result.
 * For a local resource, it works through each renderer path in turn: it checks the renderer's
 * folder, and for folder-structured renderers it also checks the file names. It then runs the
 * collector and marks the path as StructType.CompressPackage. Every outcome is reported through
 * ShowStatusMsg on the resource, and a failing renderer path is logged without stopping the
 * others.
 */
namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using PelneZa;
    using LocalManagement;
    using LocalManagement.Enums;
    using LocalManagement.Models;
    using LocalManagement.ViewModels.V2.Tool.BigImageBrowse;
    using LocalManagement.Views.V2.Tool.BigImageBrowse;
    using LocalManagement.Views.V2.Tool.ResDetailTool;
    using LocalManagement.Views.V2.Tool.ResRenameTool;
    using LocalManagement.Views.V2.Tool.ResSelectPath;

    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Resources are independent: each loop pass finishes its resource, and every early exit
        /// uses continue, so a skipped resource never stops the rest.
        /// </summary>
        private void ProcessResources()
        {
            foreach (ThingInfo info in ResInfos)
            {
                ResItemContext item = new ResItemContext();
                item.Thing = info;
                // Related things are skipped silently, with no status message.
                if (IsRelatedThing(item.Thing))
                {
                    continue;
                }

                // This is the base status text. Later messages append a suffix to it, and inside
                // the renderer loop it is replaced with a per-renderer prefix.
                string message = ResourceHost.StringTable.GetString(26970);
                // Online resources take a separate branch and end with continue, so the renderer
                // handling below applies only to non-online resources.
                if (IsThingOnline(item.Thing))
                {
                    PathMatcher matcher = new PathMatcher();
                    string first = PathHelper.Invoke((string)GetResPath(item.Thing), PathHelper.Slot1);
                    string second = PathHelper.Invoke((string)GetResPath(item.Thing), PathHelper.Slot2);
                    // The matcher name combines two parts taken from the resource path; a null
                    // first part becomes an empty string.
                    matcher.Name = StringFormatter.Invoke(first ?? "", StringFormatter.Invoke(second, GetResourceString(27006), StringFormatter.Slot1), StringFormatter.Slot2);
                    // If StringHelper rejects ResPath, a failure status is shown and no search is
                    // made.
                    if (!StringHelper.Invoke(item.Thing.ResPath, StringHelper.Slot1))
                    {
                        item.Thing.ShowStatusMsg(StringFormatter.Invoke(message, GetResourceString(27444), StringFormatter.Slot1), ResourceHost.StringTable.GetString(27454), false);
                        continue;
                    }

                    item.Thing.ShowStatusMsg(StringFormatter.Invoke(message, ResourceHost.StringTable.GetString(27478), StringFormatter.Slot1), null, false);
                    // The search covers every subdirectory below the resource path.
                    matcher.Patterns = FileSearcher.Invoke((string)GetResPath(item.Thing), GetResourceString(27490), SearchOption.AllDirectories, FileSearcher.Slot1);
                    // NasUtil.Execute runs MatchesPatterns and returns its result.
                    bool matched = NasUtil.Execute<bool>(new Func<bool>(matcher.MatchesPatterns));
                    if (matched)
                    {
                        // SingletonHolder9 is called with the path and true only when the match
                        // succeeded.
                        SingletonHolder9.Invoke((string)GetResPath(item.Thing), true, SingletonHolder9.Slot1);
                    }

                    // The outcome flag passed to ShowStatusMsg is the match result itself.
                    item.Thing.ShowStatusMsg(StringFormatter.Invoke(message, GetResourceString(27444), StringFormatter.Slot1), GetResourceString(27500), matched);
                    continue;
                }

                // A local resource without a source file gets a failure status; one with an empty
                // RendererList (next check) is skipped with no message.
                if (!HasSourceFile(item.Thing))
                {
                    item.Thing.ShowStatusMsg(StringFormatter.Invoke(message, ResourceHost.StringTable.GetString(27444), StringFormatter.Slot1), GetResourceString(27522), false);
                    continue;
                }

                if (!item.Thing.RendererList.Any())
                {
                    continue;
                }

                LocalRes detail = item.Thing.ResDetailInfo;
                // HasImages decides the folder layout below. For example, a path count of 3 means
                // each renderer uses its own numbered subfolder, while a count of 1 means every
                // renderer uses resPath directly.
                item.HasImages = GetRendererPathCount(item.Thing.RendererList) > 1;
                string resPath = (string)GetResPath(item.Thing);
                int processed = 0;
                // Renderer types are fetched once per resource and shared by all of its renderer
                // paths.
                List<RendererTypeInfo> rendererTypes = GlobalCache.GetRendererTypeList(IsThingOnline(item.Thing), DataType);

                foreach (RendererPath rendererPath in item.Thing.RendererList)
                {
                    RendererBinding binding = new RendererBinding();
                    binding.Holder = item;
                    binding.RendererPath = rendererPath;
                    // The try block wraps one renderer path, so an exception skips only that path
                    // and processed is not incremented for it.
                    try
                    {
                        ImageFileCollector3 collector = new ImageFileCollector3();
                        collector.Renderer = binding;
                        int number = collector.Renderer.RendererPath.Number;
                        collector.Folder = collector.Renderer.Holder.HasImages
                            ? StringFormatter.Invoke(resPath, TextFormatter.Invoke(GetResourceString(27540), number, TextFormatter.Slot1), StringFormatter.Slot2)
                            : resPath;
                        // If no renderer type satisfies IsRendererValid, rendererType is null and
                        // the message receives a null simple name.
                        RendererTypeInfo rendererType = rendererTypes.FirstOrDefault(collector.Renderer.IsRendererValid);
                        message = NameFormatter.Invoke(GetResourceString(27566), number, rendererType?.SimpleName, NameFormatter.Slot1);

                        // If the folder check fails, that renderer is skipped, and the status
                        // names the folder.
                        if (!StringHelper.Invoke(collector.Folder, StringHelper.Slot1))
                        {
                            collector.Renderer.Holder.Thing.ShowStatusMsg(StringFormatter.Invoke(message, GetResourceString(27444), StringFormatter.Slot1), StringFormatter2.Invoke(GetResourceString(27602), collector.Folder, GetResourceString(27620), StringFormatter2.Slot1), false);
                            continue;
                        }

                        // The image name combines the folder, the resource Id and the compression
                        // extension for this renderer path.
                        collector.ImageName = StringFormatter.Invoke(collector.Folder, StringFormatter.Invoke(detail.Id, (string)GetCompressExt2(collector.Renderer.RendererPath), StringFormatter.Slot1), StringFormatter.Slot2);
                        // Name matching happens only for folder-structured renderer paths; other
                        // structure types go straight to collection.
                        if (GetStructType(collector.Renderer.RendererPath) == StructType.Folder)
                        {
                            FileNameMatcher nameMatcher = new FileNameMatcher();
                            nameMatcher.Collector = collector;
                            nameMatcher.Collector.Renderer.Holder.Thing.ShowStatusMsg(StringFormatter.Invoke(message, GetResourceString(27478), StringFormatter.Slot1), null, false);
                            nameMatcher.Names = new List<string>();
                            // With multiple renderers, every file found in the renderer's
                            // subfolder is a candidate.
                            if (nameMatcher.Collector.Renderer.Holder.HasImages)
                            {
                                nameMatcher.Names.AddRange(FileSearcher.Invoke(nameMatcher.Collector.Folder, GetResourceString(27490), SearchOption.AllDirectories, FileSearcher.Slot1));
                            }
                            else
                            {
                                ImageFileCollector4 imageNames = new ImageFileCollector4();
                                imageNames.Names = FileSearcher.Invoke(nameMatcher.Collector.Folder, GetResourceString(27490), SearchOption.AllDirectories, FileSearcher.Slot1).ToList();
                                // With a single renderer, each entry of the thing's ImageList is
                                // passed to RemoveImage against a copied file list, and only what
                                // remains is added to the candidates.
                                CoreUtil.ForEachEx<LocalResImg>(nameMatcher.Collector.Renderer.Holder.Thing.ImageList, new Action<LocalResImg>(imageNames.RemoveImage));
                                nameMatcher.Names.AddRange(imageNames.Names);
                            }

                            // A failed name match shows a failure status and leaves this
                            // renderer's structure type unchanged.
                            if (!NasUtil.Execute<bool>(new Func<bool>(nameMatcher.Matches)))
                            {
                                nameMatcher.Collector.Renderer.Holder.Thing.ShowStatusMsg(StringFormatter.Invoke(message, GetResourceString(27444), StringFormatter.Slot1), GetResourceString(27628), false);
                                continue;
                            }
                        }

                        // CollectFiles runs through UiDispatcher. The structure type is changed
                        // only afterwards, so a throw here leaves it as it was.
                        UiDispatcher.Invoke(new Action(collector.CollectFiles), UiDispatcher.Slot1);
                        SetStructType(collector.Renderer.RendererPath, StructType.CompressPackage);
                        processed++;
                    }
                    catch (Exception ex)
                    {
                        // The message may carry the renderer number and type name if they were set
                        // before the failure.
                        Logger.Invoke(BinderFactory.Invoke(BinderFactory.Slot1), StringFormatter.Invoke(message, ResourceHost.StringTable.GetString(27650), StringFormatter.Slot1), ex, Logger.Slot1);
                        binding.Holder.Thing.ShowStatusMsg(StringFormatter.Invoke(message, GetResourceString(27444), StringFormatter.Slot1), StringFormatter.Invoke(GetResourceString(27650), ExceptionFormatter.Invoke(ex, ExceptionFormatter.Slot1), StringFormatter.Slot1), false);
                    }
                }

                // For example, if two of three renderer paths succeed, processed is 2 and the
                // resource's structure type is updated once. If none succeed, it is not updated.
                if (processed > 0)
                {
                    UpdateLocalResStructType2(item.Thing);
                }
            }
        }
    }
}
