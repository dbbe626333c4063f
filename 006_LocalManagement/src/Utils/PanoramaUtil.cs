/*
 * Tracks a resource's panorama job from the panorama id stored on its LocalRes record. The id's
 * numeric tail is parsed, and a few stored prefixes settle the status at once. Otherwise a
 * background task polls the panorama API once a minute for up to ten minutes. When the job is
 * ready, it downloads the panorama images, saves them as new resource images with the first one as
 * cover, and persists the changes. A static token lets newer work make older polling tasks drop
 * their results.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.Utils
{
    public abstract class PanoramaUtil
    {
        /// <summary>
        /// Shared across all items: a polling task keeps working only while this value equals the
        /// token stored on its own ThingInfo, so changing it makes earlier tasks quit before they
        /// write anything.
        /// </summary>
        public static string PanoramaTaskToken;

        public static void HandlePanorama(ThingInfo thingInfo, string taskToken)
        {
            var local = (LocalRes)thingInfo.ResDetailInfo;
            var panoramaId = local.PanoramaId;
            if (string.IsNullOrEmpty(panoramaId))
                return;

            // The numeric upload id is the text after the last '-', so "x-42" yields 42; an id
            // with no '-' is parsed whole, and a non-numeric tail leaves the item untouched.
            if (!int.TryParse(panoramaId.Split('-').LastOrDefault(), out var id))
                return;

            // These fields are set before the prefix checks, so items with a recognised prefix
            // still get their id, token and panorama flag.
            thingInfo.IsPanorama = true;
            thingInfo.PanoramaUploadId = id;
            thingInfo.PanoramaTaskToken = taskToken;
            thingInfo.PanoramaStatus = SuccessState.Running;

            // Ids carrying one of these three prefixes already hold a final outcome, so no polling
            // starts for them.
            if (panoramaId.StartsWith(ResourceStrings.ResourceLookup.GetResource(30452)))
            {
                thingInfo.PanoramaStatus = SuccessState.Fail;
                return;
            }
            if (panoramaId.StartsWith(ResourceStrings.ResourceLookup.GetResource(30478)))
            {
                thingInfo.PanoramaStatus = SuccessState.Fail;
                return;
            }
            if (panoramaId.StartsWith(ResourceStrings.ResourceLookup.GetResource(30508)))
            {
                thingInfo.PanoramaStatus = SuccessState.Success;
                return;
            }

            //获取全景数据
            _ = Task.Run(async () =>
            {
                var stopwatch = Stopwatch.StartNew();
                // Each pass waits 60 seconds at its end, so the ten-minute budget allows roughly
                // ten checks.
                while (stopwatch.Elapsed.TotalMinutes < 10)
                {
                    // Stops polling once the WPF application object is gone.
                    if (Application.Current == null)
                        return;

                    var isOk = await PanoramaApi.CheckPanoramaAsync(id);
                    if (isOk.IsOk)
                    {
                        // A status of 1 means the images can be fetched; a status of 2 marks the
                        // job as failed.
                        if (isOk.data == 1)
                        {
                            var details = await PanoramaApi.GetPanoramaDetailAsync(id);
                            if (!details.IsOk)
                            {
                                GlobalInfo.Log.Error(ResourceStrings.ResourceLookup.GetResource(55210) + details.msg, null);
                                return;
                            }

                            // The downloads run through NasUtil.Execute, and the files are
                            // numbered from 1 in the resource folder; a failed download is
                            // skipped, so the list may be shorter than vr_imgs.
                            var list = await PelneZa.NasUtil.Execute(async () =>
                            {
                                var imgs = new List<string>();
                                var index = 0;
                                foreach (var vr in details.data.vr_imgs)
                                {
                                    index++;
                                    var path = Path.Combine(thingInfo.ResPath, string.Format(ResourceStrings.ResourceLookup.GetResource(55360), index));
                                    if (await WebDownloadUtil.DownloadImageAsync(vr, path))
                                        imgs.Add(path);
                                }
                                return imgs;
                            });

                            // If no image downloaded, control falls through to the message check
                            // and the delay, so the next pass retries.
                            if (list.Any())
                            {
                                if (PanoramaTaskToken != thingInfo.PanoramaTaskToken)
                                    return;

                                #region 存储封面图
                                var panoramaSave = new MyAddDbUtil(thingInfo.IsRelated);
                                // Clears the cover flag on existing images in the database first,
                                // so only the new first panorama image acts as cover.
                                foreach (var cover in thingInfo.ImageList)
                                {
                                    cover.IsCover = 0;
                                    await panoramaSave.Db.UpdateLocalResImage(cover);
                                }

                                var lstImgs = new List<LocalResImg>();
                                for (int i = 0; i < list.Count; i++)
                                {
                                    var path = list[i];
                                    var relativePath = "";
                                    // Outside NAS mode the first two characters are dropped, so
                                    // "D:\res\1.jpg" is stored as "\res\1.jpg"; the drive letter
                                    // alone is passed to GetDbFilePath to find the database.
                                    if (GlobalCache.IsNasMode)
                                        relativePath = local.Id + ResourceStrings.ResourceLookup.GetResource(16478) + Path.GetFileName(path);
                                    else
                                        relativePath = path.Substring(2);
                                    // True is passed only for index 0, the first downloaded image.
                                    var img = new LocalResImg(local.Id, relativePath, i == 0);
                                    if (PanoramaTaskToken != thingInfo.PanoramaTaskToken)
                                        break;

                                    var dbPath = "";
                                    if (!GlobalCache.IsNasMode)
                                        dbPath = await panoramaSave.Db.GetDbFilePath(thingInfo.ResPath.Substring(0, 1), false);
                                    await panoramaSave.Db.AddLocalResImage(img, dbPath);
                                    // After the insert, the in-memory copy switches back to the
                                    // full path, which the ThingInfo list and the cloud push use.
                                    img.ImageRelativePath = path;
                                    lstImgs.Add(img);
                                }

                                if (PanoramaTaskToken != thingInfo.PanoramaTaskToken)
                                    return;

                                thingInfo.PanoramaStatus = SuccessState.Success;
                                thingInfo.CoverImageUrl = list.First();
                                thingInfo.ImageList.ForEach(a => a.IsCover = 0);
                                thingInfo.ImageList.AddRange(lstImgs);
                                // Rewrites the stored id with a different marker so later calls
                                // see a settled state and skip polling.
                                local.PanoramaId = string.Format(ResourceStrings.ResourceLookup.GetResource(55234), id);
                                await MyAddDbUtil.ModifyRes(new ThingInfo[] { thingInfo });
                                await thingInfo.PushResCoverToCloud(lstImgs.Select(a => new ImageInfo(a.ImageRelativePath)).ToList());
                                #endregion
                                return;
                            }
                        }
                        if (isOk.data == 2)
                        {
                            thingInfo.PanoramaStatus = SuccessState.Fail;
                            local.PanoramaId = string.Format(ResourceStrings.ResourceLookup.GetResource(55274), id);
                            await MyAddDbUtil.ModifyRes(new ThingInfo[] { thingInfo });
                            return;
                        }
                    }

                    // A reply whose message contains this resource text is treated as a final
                    // failure, even when IsOk is false.
                    if (!string.IsNullOrEmpty(isOk.msg) && isOk.msg.Contains(ResourceStrings.ResourceLookup.GetResource(55308)))
                    {
                        thingInfo.PanoramaStatus = SuccessState.Fail;
                        local.PanoramaId = string.Format(ResourceStrings.ResourceLookup.GetResource(55322), id);
                        await MyAddDbUtil.ModifyRes(new ThingInfo[] { thingInfo });
                        return;
                    }

                    await Task.Delay(60 * 1000);
                }
            });
        }
    }
}
