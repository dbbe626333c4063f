/*
 * Merges two or more selected inspiration or image resources into one new resource. It gathers
 * every file under each usable resource's folder, puts the first resource's cover first, and joins
 * keywords and inspiration web data. It then uploads the combined resource, pushes its record and
 * deletes the originals. The first selected resource supplies the path, tags and cover. Each stage
 * returns early on failure, so the originals are deleted only after the upload yields an image URL
 * and the push succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void MergeResInfos()
        {
            HideMenu(true);
            // The edit permission check comes before the type check, so a user without rights is
            // stopped whatever the data type.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
            {
                return;
            }
            if (DataType != DataType.Inspiration && DataType != DataType.Image)
            {
                return;
            }

            var resInfos = ResInfos.Where(val => val.IsSelected).ToList();
            if (resInfos.Count < 2)
            {
                this.ShowMessage("请至少选择两个资源");
                return;
            }
            // Two selections are not enough on their own: resources without a source file are
            // skipped in every later loop, so at least two must actually contribute files.
            if (resInfos.Count(val => val.IsHaveSourceFile) < 2)
            {
                this.ShowMessage("至少需要两个带源文件的资源");
                return;
            }

            var firstResInfo = resInfos.First();
            var resPath = firstResInfo.ResPath;
            var coverPath = firstResInfo.ImageList?.FirstOrDefault()?.ImageRelativePath;
            var tags = firstResInfo.Tags.ToList();
            List<string> strs = new List<string>();
            // Maps each gathered file path to the resource it came from; later it is only used to
            // check that an inspiration's image belongs to a merged folder.
            Dictionary<string, ThingInfo> pairs = new Dictionary<string, ThingInfo>();
            foreach (var resInfo in resInfos)
            {
                if (!resInfo.IsHaveSourceFile)
                {
                    continue;
                }
                // A resource flagged as having a source file but whose folder is missing
                // contributes nothing and is skipped silently.
                if (!Directory.Exists(resInfo.ResPath))
                {
                    continue;
                }

                var setFileTo = Directory.GetFiles(resInfo.ResPath, "*", SearchOption.AllDirectories).ToList();
                foreach (var setFileFrom in setFileTo)
                {
                    pairs[setFileFrom] = resInfo;
                }
                // Inserting at index 0 moves the cover to the front of the whole merged list, even
                // when it comes from a later resource; for files [a, cover, b] the list becomes
                // [cover, …, a, b].
                if (setFileTo.Contains(coverPath))
                {
                    setFileTo.Remove(coverPath);
                    strs.AddRange(setFileTo);
                    strs.Insert(0, coverPath);
                }
                else
                {
                    strs.AddRange(setFileTo);
                }
            }

            // Reached when every usable folder was empty, so there is nothing to merge.
            if (!strs.Any())
            {
                return;
            }

            var syncDir = Guid.NewGuid().ToString("Ä£>");
            var newPixelDb = new MyAddDbUtil(false).Db;
            var resRelDir = "";
            var dbFilePath = "";
            // In NAS mode the database file path and relative folder stay empty and are passed on
            // that way.
            if (!NasUtil.IsNasMode)
            {
                dbFilePath = await newPixelDb.GetDbFilePath(null, true);
                resRelDir = newPixelDb.ResRelDir + "/" + syncDir;
            }

            string keyWords = "";
            var inspirationJson = "";
            var inspirationInfos = new List<InspirationImageInfo>();
            foreach (var resInfo in resInfos)
            {
                if (!resInfo.IsHaveSourceFile)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(resInfo.ResDetailInfo.KeyWords))
                {
                    // Each keyword string gets a full-width comma appended; for "sky" and "sea"
                    // this builds "sky，sea，", trimmed later to "sky，sea".
                    keyWords = keyWords + resInfo.ResDetailInfo.KeyWords + "，";
                }
                if (resInfo.DataType != DataType.Inspiration)
                {
                    continue;
                }

                var webUrl = resInfo.ResDetailInfo.WebUrl;
                if (string.IsNullOrWhiteSpace(webUrl))
                {
                    continue;
                }
                var inspirationInfo = InspirationImageInfo.TryGetObject(webUrl);
                // A result with an empty WebUrl means the stored value is read as a list instead,
                // and those entries are kept without a local path.
                if (string.IsNullOrWhiteSpace(inspirationInfo.WebUrl))
                {
                    inspirationInfos.AddRange(InspirationImageInfo.TryGetObjectList(webUrl));
                    continue;
                }

                var imagePath = resInfo.ImageList.FirstOrDefault(val => !string.IsNullOrEmpty(val.ImageRelativePath))?.ImageRelativePath;
                // Only an inspiration whose first image is among the gathered files gets a local
                // path and is kept.
                if (imagePath == null || !pairs.ContainsKey(imagePath))
                {
                    continue;
                }
                var localPath = NasUtil.Execute<string>(() => GetSyncImagePath(imagePath));
                if (string.IsNullOrWhiteSpace(localPath))
                {
                    continue;
                }
                inspirationInfo.LocalPath = localPath;
                inspirationInfos.Add(inspirationInfo);
            }

            if (inspirationInfos.Any())
            {
                inspirationJson = InspirationImageInfo.ListToJsonString(inspirationInfos);
            }
            keyWords = keyWords.TrimEnd('，');

            var localRes = new LocalRes(syncDir, resPath, DataType, tags, resRelDir, null);
            var imageInfos = new List<ImageInfo>(strs.Select(val => new ImageInfo(val)));
            // The list is never empty here because strs was checked above; the first entry is the
            // cover path if it was found, otherwise the first file of the first usable resource.
            imageInfos.First().IsCover = true;
            localRes.KeyWords = keyWords;
            localRes.WebUrl = inspirationJson;

            var imgUrl = await NasUtil.Execute<Task<string>>(() => UploadMergedRes(localRes, imageInfos, newPixelDb, dbFilePath));
            if (string.IsNullOrWhiteSpace(imgUrl))
            {
                this.ShowMessage("获取图片地址失败");
                return;
            }

            // The record is pushed only once the upload has returned a non-blank image URL.
            var ok = await SyncResUtil.PushResInfo(false, localRes, imageInfos, imgUrl, true, false);
            if (!ok)
            {
                this.ShowMessage("操作失败");
                return;
            }

            // The outer await finishes the NAS-wrapped call and the inner await waits for the
            // deletion itself, so the success message and refresh come after the originals are
            // gone.
            await await NasUtil.ExecuteTask<Task>(() => DeleteMergedResInfos(resInfos));
            this.ShowMessage("操作成功");
            DataTypeContent.GetContent(DataType)?.GetImageListContent()?.RefreshImageList(false, null, null);
        }
    }
}
