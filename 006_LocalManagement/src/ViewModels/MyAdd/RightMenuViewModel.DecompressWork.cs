/*
 * Converts each listed resource's renderer locations from compressed packages back into plain
 * folders, reporting every outcome through ShowStatusMsg on the resource. Online resources take a
 * separate branch built around a companion file next to the resource path. Offline resources need
 * a source file and at least one renderer location. Each location runs inside its own try block,
 * so a failure is logged and the next location still runs; the struct type and max info are
 * refreshed only when at least one location was converted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private void ProcessResources()
        {
            // The renderer type list is fetched once before the loop and reused to match every
            // location of every resource.
            var rendererTypes = GlobalCache.GetRendererTypeList(DataType, true);
            foreach (var res in ResInfos)
            {
                var context = new ResourceContext();
                context.Thing = res;
                // Related resources are skipped without any status message.
                if (context.Thing.IsRelated) continue;
                var statusMsg = ResourceStrings.ResourceLookup.GetResource(21906);

                if (GetIsOnline(context.Thing))
                {
                    var dir  = Path.GetDirectoryName((string)GetResPath(context.Thing));
                    var name = Path.GetFileNameWithoutExtension((string)GetResPath(context.Thing));
                    // The companion path keeps the resource's directory and file name but swaps
                    // the extension for a fixed suffix; a null directory becomes "", which leaves
                    // the path relative.
                    context.ResourcePath = Path.Combine(dir ?? "", name + ResourceStrings.ResourceLookup.GetResource(21924));
                    if (!File.Exists(context.ResourcePath))
                    {
                        context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22554), false);
                        continue;
                    }

                    // Any directory at the resource path is removed recursively before
                    // ThingFileExists runs.
                    if (Directory.Exists((string)GetResPath(context.Thing)))
                        Directory.Delete((string)GetResPath(context.Thing), true);
                    var done = NasUtil.Execute<bool>(context.ThingFileExists);
                    // The companion file is deleted only when ThingFileExists returns true, and
                    // that same flag is passed as the success value of the status message.
                    if (done)
                        File.Delete(context.ResourcePath);
                    context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22578), done);
                    continue;
                }

                if (!GetHasSourceFile(context.Thing))
                {
                    context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22420), false);
                    continue;
                }

                // A resource with no renderer locations is skipped silently, unlike one with a
                // missing source file.
                if(!context.Thing.RendererList.Any())continue;

                var vm            = (LocalRes)GetResDetailInfo(context.Thing);
                // With more than one renderer path, each location gets its own subfolder named
                // from its Number (for example, Number 3 formats into ResPath/<name for 3>);
                // otherwise every location shares ResPath.
                var canBeModified = GetRendererPathCount(context.Thing.RendererList) > 1;
                var path          = context.Thing.ResPath;
                // Counts locations converted to folders; a location that fails or is skipped does
                // not add to it.
                var count         = 0;
                foreach (var location in context.Thing.RendererList)
                {
                    var matcher = new RendererTypeMatcher();
                    matcher.Location = location;
                    try
                    {
                        var pathBuilder = new PathBuilder();
                        var pNum        = matcher.Location.Number;
                        pathBuilder.SecondPath = canBeModified
                            ? Path.Combine(path, string.Format(ResourceStrings.ResourceLookup.GetResource(22438), pNum))
                            : path;
                        var rendererType = rendererTypes.FirstOrDefault(matcher.MatchesRendererType);
                        // statusMsg is rebuilt for each location, so the catch block logs with the
                        // current location's prefix; an unmatched renderer type formats as an
                        // empty name.
                        statusMsg        = string.Format(ResourceStrings.ResourceLookup.GetResource(22600), pNum, rendererType?.SimpleName);

                        if (!Directory.Exists(pathBuilder.SecondPath))
                        {
                            context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342),
                                string.Format(ResourceStrings.ResourceLookup.GetResource(22500), pathBuilder.SecondPath, ResourceStrings.ResourceLookup.GetResource(18366)), false);
                            continue;
                        }

                        // The archive path is built from the base id and the location's compress
                        // extension, so it has to be built before SetCompressExt clears that
                        // extension.
                        pathBuilder.FirstPath = Path.Combine(pathBuilder.SecondPath,
                            (string)GetLocalResBaseId(vm) + (string)GetCompressExt2(matcher.Location));

                        // Only CompressPackage locations must have an existing archive and pass
                        // ArePathsEqual; other struct types go straight to the reset below.
                        if (matcher.Location.StructType == StructType.CompressPackage)
                        {
                            context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22376), null, false);
                            if (!File.Exists(pathBuilder.FirstPath))
                            {
                                context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22636), false);
                                continue;
                            }

                            if (!NasUtil.Execute<bool>(pathBuilder.ArePathsEqual))
                            {
                                context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22656), false);
                                continue;
                            }

                            // Collects the distinct MaxVersion values of the resource paths found
                            // in the folder and joins them with commas, for example "2,5"; an
                            // empty set leaves the stored max versions as they are.
                            var ps = new HashSet<string>(KuCommonLibrary.PathUtil.GetResPaths(DataType, new[] {pathBuilder.SecondPath}).Select(X => new PathInfo(X, Path.GetExtension(X)))
                                .Select(X => X.MaxVersion));
                            if (ps.Any())
                            {
                                SetMaxVersions(matcher.Location, string.Join(",", ps));
                            }
                        }

                        // The location is marked as a plain Folder with no compress extension,
                        // after any leftover archive file is deleted.
                        if (File.Exists(pathBuilder.FirstPath))
                            File.Delete(pathBuilder.FirstPath);
                        SetCompressExt(matcher.Location, null);
                        SetStructType(matcher.Location, StructType.Folder);
                        count++;
                    }
                    catch (Exception e)
                    {
                        // count is not incremented here, and the loop continues with the next
                        // location.
                        GlobalInfo.Log.Error(statusMsg + ResourceStrings.ResourceLookup.GetResource(22540), e);
                        context.Thing.ShowStatusMsg(statusMsg + ResourceStrings.ResourceLookup.GetResource(22342), ResourceStrings.ResourceLookup.GetResource(22540) + e.Message, false);
                    }
                }

                // The resource is refreshed only if at least one location changed.
                if (count > 0)
                {
                    UpdateLocalResStructType(context.Thing);
                    context.Thing.RefreshMaxInfo();
                }
            }
        }
    }
}
