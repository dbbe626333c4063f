/*
 * Walks every entry in ResInfos and turns compressed local resources back into folder form,
 * posting a status message on each host as it goes. Online hosts only need a sibling file next to
 * ResPath; that file is run and then deleted if the run succeeds. Offline hosts are handled one
 * renderer at a time: the renderer's source folder is worked out, compressed packages are run and
 * their max versions collected, then the archive file is removed and the renderer is marked as a
 * Folder. Local DB updates happen only after at least one renderer changed.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.ViewModels.MyAdd.Single;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private void ProcessResInfos()
        {
            // The prefix is reassigned per host and again per renderer, so the catch block uses
            // whichever value was set last before the failure.
            string prefix = null;
            foreach (var thing in ResInfos)
            {
                var res = new ResourceContext();
                res.Host = thing;
                // Hosts that match IsRelatedThing are skipped without any status message.
                if (IsRelatedThing(res.Host))
                {
                    continue;
                }

                prefix = GetResourceString(26988);
                if (IsThingOnline(res.Host))
                {
                    var folder = PathHelper.Invoke(res.Host.ResPath, PathHelper.DirectoryPart);
                    var name = PathHelper.Invoke(res.Host.ResPath, PathHelper.NamePart);
                    // If the directory part is null, it falls back to an empty string, so
                    // Path.Combine returns just the name plus its suffix.
                    res.TargetPath = Path.Combine(folder ?? "", name + GetResourceString(27006));
                    if (!File.Exists(res.TargetPath))
                    {
                        res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27664), false);
                        continue;
                    }

                    SingletonHolder9.Invoke(res.Host.ResPath, true, SingletonHolder9.Slot1);
                    // The target file is deleted only when the run returns true, but the status
                    // message reports the result either way.
                    var done = NasUtil.Execute<bool>(res.Run);
                    if (done)
                    {
                        File.Delete(res.TargetPath);
                    }
                    res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27688), done);
                    continue;
                }

                if (!HasSourceFile(res.Host))
                {
                    res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27522), false);
                    continue;
                }

                // A host with no renderers is skipped silently.
                if (!res.Host.RendererList.Any())
                {
                    continue;
                }

                var detail = res.Host.ResDetailInfo;
                // With several renderers, each one reads from its own numbered subfolder under
                // resPath; with a single renderer, resPath itself is the source.
                var multiple = res.Host.RendererList.Count > 1;
                var resPath = (string)GetResPath(res.Host);
                var changed = 0;
                // This point is reached only by hosts that are not online, so the online flag
                // passed here is always false.
                var typeList = GlobalCache.GetRendererTypeList(IsThingOnline(res.Host), DataType);
                foreach (var renderer in res.Host.RendererList)
                {
                    var itemContext = new ListItemContext();
                    itemContext.Item = renderer;
                    try
                    {
                        var pending = new PendingCopy();
                        var number = GetNumber(itemContext.Item);
                        pending.Source = multiple
                            ? Path.Combine(resPath, string.Format(GetResourceString(27540), number))
                            : resPath;
                        var typeInfo = typeList.FirstOrDefault(itemContext.Matches);
                        // When no type matches, typeInfo is null and the format gets a null
                        // SimpleName.
                        prefix = string.Format(GetResourceString(27710), number, typeInfo?.SimpleName);
                        if (!Directory.Exists(pending.Source))
                        {
                            res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27602) + pending.Source + GetResourceString(27620), false);
                            continue;
                        }

                        // The archive lives inside the source folder and is named by the detail Id
                        // followed by the renderer's compress extension.
                        pending.Destination = Path.Combine(pending.Source, detail.Id + itemContext.Item.GetCompressExt());
                        // Renderers of any other struct type skip extraction but are still cleaned
                        // up and marked as Folder below.
                        if (GetStructType(itemContext.Item) == StructType.CompressPackage)
                        {
                            res.Host.ShowStatusMsg(prefix + GetResourceString(27478), null, false);
                            if (!File.Exists(pending.Destination))
                            {
                                res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27746), false);
                                continue;
                            }

                            // A failed run leaves this renderer untouched, keeping its archive and
                            // struct type.
                            if (!NasUtil.Execute<bool>(pending.Run))
                            {
                                res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27766), false);
                                continue;
                            }

                            var pathInfos = DataTypeResolver.Invoke(DataType, new string[] { pending.Source }, DataTypeResolver.FindPaths)
                                .Select(DelegateCache.Instance.CreatePathInfo2)
                                .ToList();
                            // The HashSet drops duplicate versions, and the comma-joined list is
                            // stored only when it is non-empty.
                            var versions = new HashSet<string>(pathInfos.Select(DelegateCache.Instance.GetMaxVersion));
                            if (versions.Any())
                            {
                                SetMaxVersions(itemContext.Item, string.Join(',', versions));
                            }
                        }

                        if (File.Exists(pending.Destination))
                        {
                            File.Delete(pending.Destination);
                        }
                        SetCompressExt(itemContext.Item, null);
                        SetStructType(itemContext.Item, StructType.Folder);
                        // Only renderers that reach this point are counted; exceptions and early
                        // continues are not.
                        changed++;
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and shown on the host, and the loop then moves
                        // on to the next renderer.
                        Logger.Invoke(BinderFactory.Invoke(BinderFactory.Default), prefix + GetResourceString(27650), e, Logger.ErrorLevel);
                        res.Host.ShowStatusMsg(prefix + GetResourceString(27444), GetResourceString(27650) + ExceptionFormatter.Invoke(e, ExceptionFormatter.Describe), false);
                    }
                }

                // Persisting struct types and refreshing max info happen once per host, after all
                // of its renderers are done.
                if (changed > 0)
                {
                    res.Host.UpdateLocalResStructTypeToLocalDb();
                    res.Host.RefreshMaxInfo();
                }
            }
        }
    }
}
