/*
 * Synchronizes inspiration resources between the local database and the cloud in one direction,
 * chosen by isSyncToCloud, and returns how many items failed. When the flag is set, the first loop
 * uploads each resource in ResList that relationDic does not already link to a cloud collection,
 * then records the link and bumps CloudCount. When the flag is clear, the second loop downloads
 * each collection in syncList into a new local directory and database entry, records the link and
 * bumps LocalCount. The flag is checked on every iteration, so changing it stops the running loop.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.DataBase;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        public async Task<int> Sync()
        {
            // Counts failures only; skipped items are not counted.
            int index = 0;
            IMyAddApi myAddApi = MyAddApi.GetMyAddApi();
            IMyAddDb myAddDb = new MyAddDbUtil(false).Db;
            // The flag check comes first, so with isSyncToCloud false this loop exits at once and
            // only the download loop runs.
            foreach (var currentThing in ResList)
            {
                if (!isSyncToCloud)
                {
                    break;
                }
                try
                {
                    // Resources that already have a cloud link are skipped.
                    if (relationDic.ContainsKey(currentThing.ResDetail.ResId))
                    {
                        continue;
                    }
                    SetOperationMessage(ResourceStrings.ResourceLookup.GetResource(46958), currentThing.ResPath);
                    string resName = currentThing.ResDetail.ResName;
                    string styleId = currentThing.ResDetail.StyleId;
                    // An empty style id, or one equal to a particular resource value, is replaced
                    // with a default resource value; the classify id below gets the same
                    // substitution.
                    if (string.IsNullOrEmpty(styleId) || styleId == ResourceStrings.ResourceLookup.GetResource(46972))
                    {
                        styleId = ResourceStrings.ResourceLookup.GetResource(46980);
                    }
                    string classifyId = currentThing.ResDetail.ResClassifyId.ToString();
                    if (string.IsNullOrEmpty(classifyId) || classifyId == ResourceStrings.ResourceLookup.GetResource(46972))
                    {
                        classifyId = ResourceStrings.ResourceLookup.GetResource(46980);
                    }
                    string tags = currentThing.ResDetail.KeyWords ?? "";
                    string textExtra = currentThing.ResDetail.ResDescription ?? "";
                    var images = new List<ImageOnlineInfo>();
                    foreach (var localImage in currentThing.ImageList)
                    {
                        var image = new ImageOnlineInfo();
                        image.is_cover = localImage.IsCover;
                        // The hash is the file name without its extension; for "a/b/abc.jpg" the
                        // hash is "abc" and the extension is "jpg".
                        image.file_hash = Path.GetFileNameWithoutExtension(localImage.RelativePath);
                        image.file_ext = Path.GetExtension(localImage.RelativePath).TrimStart('.');
                        // Images whose relative path yields no file name are dropped.
                        if (string.IsNullOrEmpty(image.file_hash))
                        {
                            continue;
                        }
                        images.Add(image);
                    }
                    // A resource with no usable image is not uploaded and is not counted as a
                    // failure.
                    if (!images.Any())
                    {
                        continue;
                    }
                    var syncResult2 = await myAddApi.SyncInspirationInfo(0, resName, styleId, classifyId, tags, textExtra, images);
                    if (syncResult2 == null)
                    {
                        // A null upload result is skipped without counting a failure.
                        continue;
                    }
                    var relationResults = await ProcessSyncResultAsync(syncResult2, currentThing);
                    // ProcessSyncResultAsync yields one flag per result; the link is stored if at
                    // least one is true.
                    if (relationResults.Exists(r => r))
                    {
                        long id = 0;
                        // The stored time is the update_time of the first entry pulled for this
                        // collection, or the current timestamp when nothing comes back.
                        var syncInfo = await myAddApi.PullSyncList(1, 50, syncResult2.coll_id);
                        if (syncInfo != null && syncInfo.list.Count > 0)
                        {
                            id = syncInfo.list.First().update_time;
                        }
                        else
                        {
                            id = TimeHelper.GetTimeStamp(DateTime.Now, 0);
                        }
                        if (relationResults.Exists(r => !r))
                        {
                            // If any result failed, the stored time is one past the server's, e.g.
                            // 1000 becomes 1001.
                            id = id + 1;
                        }
                        var onlineRel = new LocalInspirationOnlineRel(currentThing.ResDetail.ResId, syncResult2.coll_id, id);
                        // The first character of the resource path is passed along with the new
                        // link.
                        await myAddDb.AddInspirationOnlineRel(onlineRel, currentThing.ResPath.Substring(0, 1));
                        CloudCount++;
                    }
                    else
                    {
                        // When no result succeeded, the uploaded collection is deleted from the
                        // cloud and counted as a failure.
                        await myAddApi.DeleteInspirationSyncInfo(syncResult2.coll_id);
                        index++;
                    }
                }
                catch (Exception e)
                {
                    // An exception counts as a failure and is logged, and the loop moves on to the
                    // next resource.
                    index++;
                    XLogSdk.XLog.WriteException(TagsConfig.MyAddTab, $"{nameof(Sync)} SyncList.Id:{currentThing.ResDetail.Id} foreach ", e);
                }
            }

            // Maps each online collection id to its linked local resource id; if two links share
            // an online id, the later one wins.
            var pathById = new Dictionary<int, string>();
            foreach (var rel in relationDic.Values)
            {
                pathById[rel.OnlineResId] = rel.RelResId;
            }
            foreach (var currentCollection in syncList)
            {
                if (isSyncToCloud)
                {
                    break;
                }
                try
                {
                    // An already linked collection is skipped while its local resource is still in
                    // ResList. Otherwise the stale link is deleted and the collection is
                    // downloaded again as a new resource.
                    if (pathById.ContainsKey(currentCollection.coll_id))
                    {
                        string keyword = pathById[currentCollection.coll_id];
                        if (ResList.FirstOrDefault(t => t.ResDetail.ResId == keyword) != null)
                        {
                            continue;
                        }
                        await myAddDb.DeleteInspirationOnlineRel(relationDic[keyword].DiskName, keyword);
                    }
                    // Empty collections are skipped, but only after any stale link has been
                    // removed.
                    if (!currentCollection.list.Any())
                    {
                        continue;
                    }
                    string dbPath = await myAddDb.GetDbFilePath(null, false);
                    // Every download gets a fresh directory, built from the first two characters
                    // of the database path, ResRelDir and a new Guid.
                    string collectionPath = string.Format(ResourceStrings.ResourceLookup.GetResource(47038), dbPath.Substring(0, 2), myAddDb.ResRelDir, Guid.NewGuid());
                    if (!Directory.Exists(collectionPath))
                    {
                        Directory.CreateDirectory(collectionPath);
                    }
                    SetOperationMessage(ResourceStrings.ResourceLookup.GetResource(47066), collectionPath);
                    // The last backslash-separated segment of the directory becomes the local
                    // resource id.
                    string resourcePath = collectionPath.Split('\\').Last();
                    string name = currentCollection.name;
                    // A class id of 0 is stored as -1; style_id gets the same mapping below.
                    int classifyId = currentCollection.class_id == 0 ? -1 : currentCollection.class_id;
                    string tags = currentCollection.tags;
                    string extra = currentCollection.extra;
                    var resFile = new LocalRes(resourcePath, name, DataType.Inspiration, classifyId, string.Concat(myAddDb.ResRelDir, ResourceStrings.ResourceLookup.GetResource(16478), resourcePath), tags);
                    resFile.ResDescription = extra;
                    resFile.StyleId = (currentCollection.style_id == 0 ? -1 : currentCollection.style_id).ToString();
                    // An empty id from AddLocalRes means the insert failed; it is logged and the
                    // collection skipped, leaving the directory in place.
                    if (string.IsNullOrEmpty(await myAddDb.AddLocalRes(resFile, dbPath)))
                    {
                        XLogSdk.XLog.WriteException(TagsConfig.MyAddTab, $"{nameof(Sync)} AddLocalResFileAsync error {collectionPath}", null);
                        continue;
                    }
                    foreach (var currentImage in currentCollection.list)
                    {
                        // Each image is saved under its URL's file name inside the collection
                        // directory.
                        string imagePath = Path.GetFullPath(Path.Combine(collectionPath, Path.GetFileName(currentImage.file_url)));
                        if (!await HttpHelper.DownloadFileAsync(currentImage.file_url, imagePath))
                        {
                            // Failed downloads are skipped, and the collection is still linked
                            // even if no image is saved.
                            continue;
                        }
                        // The first two characters are cut from the stored path, so "D:\x\y.jpg"
                        // becomes "\x\y.jpg"; is_cover equal to 1 marks the cover.
                        var localResImg = new LocalResImg(resourcePath, imagePath.Substring(2, imagePath.Length - 2), currentImage.is_cover == 1);
                        if (!await myAddDb.AddLocalResImage(localResImg, collectionPath.Substring(0, 2)))
                        {
                            // A downloaded file whose database insert fails is removed from disk.
                            File.Delete(imagePath);
                        }
                    }
                    long updateTime = 0;
                    // Same update-time rule as the upload loop, without the one-step offset.
                    var syncInfo = await myAddApi.PullSyncList(1, 50, currentCollection.coll_id);
                    if (syncInfo != null && syncInfo.list.Count > 0)
                    {
                        updateTime = syncInfo.list.First().update_time;
                    }
                    else
                    {
                        updateTime = TimeHelper.GetTimeStamp(DateTime.Now, 0);
                    }
                    var onlineRel = new LocalInspirationOnlineRel(resourcePath, currentCollection.coll_id, updateTime);
                    await myAddDb.AddInspirationOnlineRel(onlineRel, collectionPath.Substring(0, 1));
                    LocalCount++;
                }
                catch (Exception e)
                {
                    index++;
                    XLogSdk.XLog.WriteException(TagsConfig.MyAddTab, $"{nameof(Sync)} syncList.Id:{currentCollection.coll_id} foreach ", e);
                }
            }
            // The total counts both loops' failures.
            return index;
        }
    }
}
