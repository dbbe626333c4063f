/*
 * Uploads local images and generated thumbnails to Aliyun OSS, then reports each uploaded image's
 * details through the MyAdd API. Sync walks the server's item list and the local image list
 * together by index. For each item that needs upload, it maps local files to OSS object keys and
 * uploads them. Temporary thumbnails are deleted afterwards, but the original file is kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Aliyun.OSS;
using Aliyun.OSS.Util;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using Newtonsoft.Json;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        /// <summary>
        /// Expects res.ImageList to have at least as many entries as syncResult.list, since both
        /// are read with the same index i.
        /// </summary>
        public async Task<List<bool>> Sync(SyncResult syncResult, ThingInfo res)
        {
            var resList = new List<bool>();
            var myAddApi = (IMyAddApi) MyAddApi.GetMyAddApi();

            var ossToken = syncResult.oss_token_info;
            // Without OSS credentials nothing is uploaded, and a single true is returned however
            // many items the list holds.
            if (ossToken == null)
            {
                return new List<bool> {true};
            }

            var bucket = (string) ossToken.BucketName;
            var endpoint = (string) ossToken.Endpoint;
            var accessKeyId = (string) ossToken.AccessKeyId;
            var accessKeySecret = (string) ossToken.AccessKeySecret;
            var securityToken = (string) ossToken.SecurityToken;
            // One client built from the temporary credentials and security token is shared by
            // every upload below.
            var client = new OssClient(endpoint, accessKeyId, accessKeySecret, securityToken);

            var coll_id = syncResult.coll_id;
            for (var i = 0; i < syncResult.list.Count; i++)
            {
                var s = res.ImageList[i];
                var item = syncResult.list[i];
                // Items not flagged with need_upload equal to 1 count as done.
                if (item.need_upload != 1)
                {
                    resList.Add(true);
                    continue;
                }

                var filePath = (string) s.ImageRelativePath;
                var dict = new Dictionary<string, string>();
                foreach (var thumb in item.file_thumbnail_list)
                {
                    try
                    {
                        // A new GUID in each name keeps thumbnail files distinct, and the source
                        // file's extension is kept.
                        var tn = Path.Combine(Path.GetTempPath(),
                            string.Format(ResourceStrings.ResourceLookup.GetResource(47800), Guid.NewGuid(),
                                Path.GetExtension(filePath)));
                        if (File.Exists(tn))
                        {
                            File.Delete(tn);
                        }

                        var size = thumb.file_thumbnail_size;
                        var isMade = false;
                        // The direction value picks one of two mode strings for MakeThumbnail, and
                        // the size is used for both width and height.
                        if (thumb.file_thumbnail_direction != 1)
                        {
                            isMade = ImageHelper.MakeThumbnail(filePath, tn, size, size,
                                ResourceStrings.ResourceLookup.GetResource(30180));
                        }
                        else
                        {
                            isMade = ImageHelper.MakeThumbnail(filePath, tn, size, size,
                                ResourceStrings.ResourceLookup.GetResource(30174));
                        }

                        // Only thumbnails reported as made are mapped, so a failure shows up in
                        // the count check below.
                        if (isMade)
                        {
                            dict[tn] = thumb.file_thumbnail_url;
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.Info($"缩略图上传失败--{filePath}--{thumb.file_thumbnail_size},{thumb.file_thumbnail_direction},", e);
                    }
                }

                // Every requested thumbnail must exist before any upload: three requested and two
                // made marks the item false.
                if (item.file_thumbnail_list.Count != dict.Count)
                {
                    resList.Add(false);
                    continue;
                }

                try
                {
                    var uploadResults = new List<bool>();
                    // The original image is added to the same map, so an item with two thumbnails
                    // makes three uploads.
                    dict[filePath] = item.file_url;
                    foreach (var localTName in dict.Keys)
                    {
                        var md5 = "";
                        using (var fs = File.Open(localTName, FileMode.Open))
                        {
                            md5 = OssUtils.ComputeContentMd5(fs, fs.Length);
                        }

                        var metadata = new ObjectMetadata
                        {
                            ContentMd5 = md5
                        };
                        // Any status other than 200 OK counts as failed, while an exception leaves
                        // the try block and is logged below.
                        if (client.PutObject(bucket, dict[localTName], localTName, metadata).HttpStatusCode !=
                            HttpStatusCode.OK)
                        {
                            uploadResults.Add(false);
                        }
                        else
                        {
                            uploadResults.Add(true);
                        }

                        // Thumbnails are removed after their upload attempt, but the source image
                        // never is.
                        if (localTName != filePath)
                        {
                            File.Delete(localTName);
                        }
                    }

                    // The API is called only when every file of the item uploaded with 200 OK.
                    if (uploadResults.All(r => r))
                    {
                        var isCover = s.IsCover;
                        var file_url = item.file_url;
                        var file_hash = (string) item.file_hash;
                        int cover_width;
                        int cover_height;
                        using (var img = new Bitmap(filePath))
                        {
                            cover_width = img.Size.Width;
                            cover_height = img.Size.Height;
                        }

                        // The extension is sent without its dot, so ".jpg" becomes "jpg".
                        var ext = Path.GetExtension(filePath).TrimStart('.');
                        var file_size = (long) new FileInfo(filePath).Length;

                        // The loop index i is sent as the image's position, and the API's boolean
                        // answer becomes this item's entry.
                        var imgOss = await myAddApi.UploadSyncInspirationInfo(coll_id, i, isCover,
                            file_url, file_hash, cover_width, cover_height, ext, file_size);

                        resList.Add(imgOss);
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Info("失败", e);
                }
            }

            return resList;
        }
    }
}
