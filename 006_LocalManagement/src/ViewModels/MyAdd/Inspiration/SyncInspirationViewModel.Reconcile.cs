/*
 * Reconciles each local inspiration resource in ResList with its matching cloud collection, in the
 * direction chosen by isSyncToCloud. Online ids are linked to local ids through relationDic, and
 * then to the cloud collections in syncList, so each resource can find its collection by local id.
 * For each match, the differing text fields are gathered into a payload. When uploading, the local
 * values and image hashes are sent only if the text or the images differ. When downloading, the
 * cloud values are written to the local database and all images are replaced when the image lists
 * differ. Items that finish successfully run OnInspirationSynced, and the count of unfinished
 * items is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Events;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Utils.DataBase;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        /// <summary>
        /// Returns how many resources were left unfinished: uploads whose processed results were
        /// not all true, plus any resource that threw. Resources with no cloud match, a null upload
        /// result or a failed download are skipped without being counted. For example, with three
        /// matched resources where one throws and one upload partly fails, the method returns 2.
        /// </summary>
        private async Task<int> SyncInspirationAsync(Dictionary<string, LocalInspirationOnlineRel> relationDic, List<CollectionInfo> syncList, bool isSyncToCloud)
        {
            var pendingIndex = 0;
            // An empty relation set returns 0 before any database handle is opened or any message
            // is shown.
            if (!relationDic.Any())
            {
                return pendingIndex;
            }

            //先查对应关系
            var onlineRelation = new Dictionary<int, string>();
            foreach (var item in relationDic.Values)
            {
                // Keyed by online id; if two relations share an OnLineId, the later one wins.
                onlineRelation[item.OnLineId] = item.ResId;
            }

            //获取云端合集
            var collectionMap = new Dictionary<string, CollectionInfo>();
            foreach (var item in syncList)
            {
                // Cloud collections with no recorded relation are ignored entirely.
                if (!onlineRelation.ContainsKey(item.id))
                {
                    continue;
                }

                // Re-keying by local resource id lets the ResList loop look up each resource's
                // collection directly; a repeated cloud id keeps the last entry.
                collectionMap[onlineRelation[item.id]] = item;
            }

            var api = MyAddApi;
            // A single database handle serves every resource and is also captured by each
            // continuation.
            var database = new MyAddDbUtil(false).Db;
            foreach (var thing in ResList)
            {
                // Each resource has its own try, so one failure is logged and counted without
                // stopping the rest of the loop.
                try
                {
                    //云端没有，就跳过
                    if (!collectionMap.ContainsKey(thing.ResDetailInfo.Id))
                    {
                        continue;
                    }

                    var collection = collectionMap[thing.ResDetailInfo.Id];

                    var localName = thing.ResDetailInfo.ResName;
                    var styleId = thing.ResDetailInfo.StyleId;
                    // An empty style id, or one equal to that resource value, is replaced by a
                    // fixed default before comparison, so the cloud value is compared against the
                    // normalized form.
                    if (string.IsNullOrEmpty(styleId) || styleId == ResourceStrings.ResourceLookup.GetResource(46972))
                    {
                        styleId = ResourceStrings.ResourceLookup.GetResource(46980);
                    }

                    var classifyId = thing.ResDetailInfo.ClassifyId.ToString();
                    if (string.IsNullOrEmpty(classifyId) || classifyId == ResourceStrings.ResourceLookup.GetResource(46972))
                    {
                        classifyId = ResourceStrings.ResourceLookup.GetResource(46980);
                    }

                    // A null local keyword or description compares as an empty string.
                    var keyWords = thing.ResDetailInfo.KeyWords ?? "";
                    var description = thing.ResDetailInfo.ResDescription ?? "";

                    // Each payload key is a resource-string field name that maps to the cloud
                    // value.
                    var payload = new Dictionary<string, object>();
                    // Each differing field is recorded in payload and, when downloading, copied
                    // from the cloud onto the local details, so an empty payload means the text
                    // details already match.
                    if (collection.name != localName)
                    {
                        if (!isSyncToCloud)
                            thing.ResDetailInfo.ResName = collection.name;
                        payload[ResourceStrings.ResourceLookup.GetResource(16698)] = collection.name;
                    }

                    if (collection.style_id.ToString() != styleId)
                    {
                        if (!isSyncToCloud)
                            thing.ResDetailInfo.StyleId = collection.style_id.ToString();
                        payload[ResourceStrings.ResourceLookup.GetResource(47470)] = collection.style_id;
                    }

                    if (collection.class_id.ToString() != classifyId)
                    {
                        if (!isSyncToCloud)
                            thing.ResDetailInfo.ClassifyId = collection.class_id;
                        payload[ResourceStrings.ResourceLookup.GetResource(47488)] = collection.class_id;
                    }

                    if (collection.tags != keyWords)
                    {
                        if (!isSyncToCloud)
                            thing.ResDetailInfo.KeyWords = collection.tags;
                        payload[ResourceStrings.ResourceLookup.GetResource(29056)] = collection.tags;
                    }

                    if (collection.extra != description)
                    {
                        if (!isSyncToCloud)
                            thing.ResDetailInfo.ResDescription = collection.extra;
                        payload[ResourceStrings.ResourceLookup.GetResource(47518)] = collection.extra;
                    }

                    // The continuation captures this iteration's collection and resource, and is
                    // invoked only on the success paths below.
                    Action continuation = () => OnInspirationSynced(collection, api, database, thing);

                    if (isSyncToCloud)
                    {
                        SetOperationMessage(ResourceStrings.ResourceLookup.GetResource(47550), thing.ResPath);

                        // In this direction, the local values (localName, styleId, classifyId,
                        // keyWords, description) are what get uploaded.
                        var onlineImages = new List<ImageOnlineInfo>();
                        // Images whose hash comes back empty are left out of the upload list,
                        // which also affects the count comparison below.
                        foreach (var img in thing.ImageList)
                        {
                            var info = new ImageOnlineInfo();
                            info.is_cover = img.IsCover;
                            info.file_hash = LocalResUtil.GetFileHash(img.RelativePath);
                            info.file_ext = Path.GetExtension(img.RelativePath).TrimStart('.');
                            if (!string.IsNullOrEmpty(info.file_hash))
                            {
                                onlineImages.Add(info);
                            }
                        }

                        var changed = false;
                        // A change is detected when any text differs, the image counts differ, or
                        // any position has a different hash or cover flag; because the check is
                        // positional, the same images in a new order still count as a change.
                        if (payload.Any())
                        {
                            changed = true;
                        }
                        else if (onlineImages.Count != collection.list.Count)
                        {
                            changed = true;
                        }
                        else
                        {
                            for (var i = 0; i < onlineImages.Count; i++)
                            {
                                var localImage = onlineImages[i];
                                var onlineImage = collection.list[i];
                                if (localImage.file_hash != onlineImage.file_hash || localImage.is_cover != onlineImage.is_cover)
                                {
                                    changed = true;
                                    break;
                                }
                            }
                        }

                        if (changed)
                        {
                            // The normalized styleId and classifyId are uploaded, not the raw
                            // local values.
                            var syncResult = await api.SyncInspirationInfo(collection.id, localName, styleId, classifyId, keyWords, description, onlineImages);
                            if (syncResult == null)
                            {
                                // A null result skips this resource without counting it as pending
                                // or running the continuation.
                                continue;
                            }

                            var results = await ProcessSyncResultAsync(syncResult, thing);
                            // All() on an empty result list is true, so an empty result still runs
                            // the continuation.
                            if (results.All(x => x))
                            {
                                continuation();
                            }
                            else
                            {
                                pendingIndex++;
                            }
                        }
                    }
                    else
                    {
                        SetOperationMessage(ResourceStrings.ResourceLookup.GetResource(47564), thing.ResPath);

                        // flag decides whether the continuation runs; a non-empty string from
                        // UpdateLocalRes is taken as a successful save.
                        var flag = false;
                        if (payload.Any())
                        {
                            // The update time is stamped just before the text changes copied from
                            // the cloud are saved.
                            thing.ResDetailInfo.UpdateTime = DateTime.Now.ToString(ResourceStrings.ResourceLookup.GetResource(4222), CultureInfo.GetCultureInfo(ResourceStrings.ResourceLookup.GetResource(47578)));
                            var updateResult = await database.UpdateLocalRes(thing.ResDetailInfo);
                            flag = !string.IsNullOrEmpty(updateResult);
                        }

                        //检查是否要补
                        var imageChanged = false;
                        // Local images are hashed from their relative paths and compared position
                        // by position with the cloud list.
                        if (thing.ImageList.Count != collection.list.Count)
                        {
                            imageChanged = true;
                        }
                        else
                        {
                            for (var i = 0; i < thing.ImageList.Count; i++)
                            {
                                var img = thing.ImageList[i];
                                var onlineImage = collection.list[i];
                                if (LocalResUtil.GetFileHash(img.RelativePath) != onlineImage.file_hash || img.IsCover != onlineImage.is_cover)
                                {
                                    imageChanged = true;
                                    break;
                                }
                            }
                        }

                        //再同步和下载图片
                        if (imageChanged)
                        {
                            // flag is set true for the image pass, and any download or record
                            // failure below clears it again.
                            flag = true;
                            // All existing image records are deleted first, so the cloud list
                            // fully replaces the local one.
                            await database.DeleteLocalResImages(thing.ResDetailInfo, null);

                            foreach (var currentImage in collection.list)
                            {
                                // Each download is saved under ResPath, using the file name taken
                                // from the image URL.
                                var currentName = Path.GetFullPath(Path.Combine(thing.ResPath, Path.GetFileName(currentImage.file_url)));
                                if (!await LocalResUtil.DownloadImageAsync(currentImage.file_url, currentName))
                                {
                                    flag = false;
                                    continue;
                                }

                                // The first two characters of ResPath are removed here and passed
                                // separately to AddLocalResImage; for example, a path starting
                                // "D:" gives a stored path without "D:", with "D:" as the second
                                // argument.
                                var imgPath = string.Concat(thing.ResPath.Substring(2), ResourceStrings.ResourceLookup.GetResource(16478), Path.GetFileName(currentName));
                                var newImage = new LocalResImg(thing.ResDetailInfo.Id, imgPath, currentImage.is_cover == 1);
                                if (!await database.AddLocalResImage(newImage, thing.ResPath.Substring(0, 2)))
                                {
                                    // The downloaded file is deleted when its record cannot be
                                    // added, so the folder keeps no image without a database row.
                                    File.Delete(currentName);
                                    flag = false;
                                }
                            }

                            // A text update has already stamped and saved the time; otherwise it
                            // is stamped here so that an image-only change is still recorded. The
                            // save result is not checked.
                            if (!payload.Any())
                            {
                                thing.ResDetailInfo.UpdateTime = DateTime.Now.ToString(ResourceStrings.ResourceLookup.GetResource(4222), CultureInfo.GetCultureInfo(ResourceStrings.ResourceLookup.GetResource(47578)));
                                await database.UpdateLocalRes(thing.ResDetailInfo);
                            }
                        }

                        if (flag)
                        {
                            continuation();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception counts the resource as pending and logs it with the resource
                    // id.
                    pendingIndex++;
                    LogUtil.Instance.Error(string.Concat(ResourceStrings.ResourceLookup.GetResource(47592), thing.ResDetailInfo.Id, ResourceStrings.ResourceLookup.GetResource(47030)), ex);
                }
            }

            return pendingIndex;
        }
    }
}
