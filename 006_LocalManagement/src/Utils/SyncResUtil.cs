/*
 * Syncs local resource records to a cloud service through MyAddApi.PushLocalResInfoAsync, which
 * always receives a SyncParamInfo built from a LocalRes. PushResInfo builds a full record; the
 * other push methods fill only the LocalResId plus a subset of fields. Cover images and resource
 * files reach Aliyun OSS the same way: ask the service for upload info by extension, size and MD5;
 * if need_upload is 1, put the file with the returned temporary credentials; then confirm with the
 * matching Set call. Failures the code checks are logged and returned as false, null or a false
 * tuple.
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
using LocalManagement.Models;
using LocalManagement.Models.Api;

namespace LocalManagement.Utils
{
    /// <summary>
    /// Holds only static members; being abstract, it cannot be instantiated.
    /// </summary>
    public abstract class SyncResUtil
    {
        /// <summary>
        /// 将资源信息同步至资源云端
        /// </summary>
        /// <param name="isRelated">是否独立文件</param>
        /// <param name="resDir">资源目录</param>
        public static async Task<bool> PushResInfo(
            bool isRelated, LocalRes localRes, List<ImageInfo> imgList, string resDir, bool isShowTip = true)
        {
            // The cover is uploaded first, so if that fails nothing is pushed and false is
            // returned; the other fields are filled only after a cover URL exists.
            SyncParamInfo syncParamInfo = new SyncParamInfo();

            // Picks the first image flagged IsCover, else the first image. An empty list falls
            // back to default.png in the image directory, which GetImageOssUrl uploads without
            // cropping.
            var coverInfo = imgList.FirstOrDefault(t => t.IsCover) ?? imgList.FirstOrDefault();
            if (coverInfo == null)
            {
                coverInfo = new ImageInfo(Path.Combine(GlobalCache.LocalManagementImageDir, "default.png"));
            }
            // The tuple holds the service's file_url, the width and the height, copied below into
            // ResCover, ResCoverWidth and ResCoverHeight.
            var ossInfo = await GetImageOssUrl(coverInfo.ImageUrl, isShowTip);
            if (ossInfo == null)
            {
                return false;
            }

            // ResType is cast to DataType only so that ThingInfo.GetMaxInfo can build the renderer
            // version text below.
            var dataType = (DataType)localRes.ResType;

            syncParamInfo.LocalResId = localRes.Id;
            syncParamInfo.ResName = localRes.ResName ?? "";
            syncParamInfo.ResType = localRes.ResType;
            syncParamInfo.ResCover = ossInfo.Item1;
            syncParamInfo.ResCoverWidth = ossInfo.Item2;
            syncParamInfo.ResCoverHeight = ossInfo.Item3;

            var styleId = localRes.StyleId.ToInt32();
            // A style that converts to 0 is sent as -1, so "7" is sent as 7 and "0" as -1.
            // PushResBaseInfoToCloud sends the converted value unchanged.
            syncParamInfo.StyleId = styleId == 0 ? -1 : styleId;
            syncParamInfo.ClassId = localRes.ResClassifyId;

            // RendererList is stored as JSON text. The list it yields drives both the version
            // fields and the size calculation.
            var rendererList = PelneZa.JsonHelper.JsonDeserialize<List<RendererPath>>(localRes.RendererList);

            // Renderer ids are joined with semicolons, so ids 3 and 5 become "3;5".
            syncParamInfo.RendererVersionList = string.Join(";", rendererList.Select(t => t.RendererId));
            syncParamInfo.RendererVersionText = ThingInfo.GetMaxInfo(rendererList, dataType);

            // Passing true for isBase64 means each renderer path is Base64-decoded before it is
            // checked on disk. The work runs through NasUtil.ExecuteTask.
            long resFileSize = await NasUtil.ExecuteTask(() => GetResSize(isRelated, resDir, rendererList, true));

            syncParamInfo.FileSize = resFileSize;

            syncParamInfo.Remark = localRes.Remark ?? "";
            // Keeps at most the first 48 characters: a 60-character remark is sent as characters 0
            // to 47. PushResBaseInfoToCloud applies the same limit.
            if (syncParamInfo.Remark.Length > 48)
            {
                syncParamInfo.Remark = syncParamInfo.Remark.Substring(0, 48);
            }
            syncParamInfo.TagNameList = localRes.TagNameList ?? "";
            syncParamInfo.StarLevel = localRes.Stars;
            // IsTop and LocalFileStatus are always sent as 0 and 1 by this method.
            syncParamInfo.IsTop = 0;
            syncParamInfo.LocalAddTime = localRes.AddDate.ToInt64();

            syncParamInfo.LocalDbData = await LocalResDbCloudInfo.GetLocalResDbCloudInfoString(isRelated, localRes);

            var localFileStatus = 1;
            syncParamInfo.LocalFileStatus = localFileStatus;
            // Produces text such as "PC01(alice)": the machine name with the Windows user name in
            // parentheses.
            syncParamInfo.ComputerName = Environment.MachineName + "(" + Environment.UserName + ")";

            var result = await MyAddApi.GetMyAddApi().PushLocalResInfoAsync(syncParamInfo);

            if (result.IsOk)
            {
                return true;
            }
            else
            {
                // Failure is always logged. The centered tip appears only when isShowTip is true.
                GlobalInfo.Log.Debug($"上传无法成功：{result.msg}");
                if (isShowTip)
                {
                    GlobalInfo.Tip.ShowCenterTip($"上传无法成功：{result.msg}");
                }
                return false;
            }
        }
        /// <summary>
        /// 将当前资源的文件相关信息同步至资源云端
        /// </summary>
        public static async Task<bool> PushResFileInfoToCloud(ThingInfo tingInfo)
        {
            // Sends only the file-related fields: id, renderer id list, renderer version text and
            // LocalDbData. Every other SyncParamInfo field keeps its default.
            SyncParamInfo syncParamInfo = new SyncParamInfo();

            // ResDetailInfo must hold a LocalRes; any other type makes this cast throw
            // InvalidCastException.
            var localRes = (LocalRes)tingInfo.ResDetailInfo;

            syncParamInfo.LocalResId = localRes.Id;

            var rendererList = PelneZa.JsonHelper.JsonDeserialize<List<RendererPath>>(localRes.RendererList);

            syncParamInfo.RendererVersionList = string.Join(";", rendererList.Select(t => t.RendererId));
            // Uses the instance GetMaxInfo of the ThingInfo, not the static overload that
            // PushResInfo calls with the list and data type.
            syncParamInfo.RendererVersionText = tingInfo.GetMaxInfo();
            // Relatedness comes from the ThingInfo here, whereas PushResInfo takes it as a
            // parameter.
            syncParamInfo.LocalDbData = await LocalResDbCloudInfo.GetLocalResDbCloudInfoString(tingInfo.IsRelated, localRes);
            var result = await MyAddApi.GetMyAddApi().PushLocalResInfoAsync(syncParamInfo);

            if (result.IsOk)
            {
                return true;
            }
            else
            {
                GlobalInfo.Log.Debug($"上传无法成功：{result.msg}");
                return false;
            }
        }

        /// <summary>
        /// 将资源基本信息同步至资源云端
        /// </summary>
        /// <param name="tingInfo"></param>
        /// <returns></returns>
        public static async Task<bool> PushResBaseInfoToCloud(ThingInfo tingInfo)
        {
            // Sends only base fields: name, class, style, tags, stars and remark. Unlike
            // PushResInfo, ResName and TagNameList may be sent as null, and StyleId is not mapped
            // from 0 to -1.
            SyncParamInfo syncParamInfo = new SyncParamInfo();

            var localRes = (LocalRes)tingInfo.ResDetailInfo;

            syncParamInfo.LocalResId = localRes.Id;

            //资源名称
            syncParamInfo.ResName = localRes.ResName;

            syncParamInfo.ClassId = localRes.ResClassifyId;
            syncParamInfo.StyleId = localRes.StyleId.ToInt32();
            syncParamInfo.TagNameList = localRes.TagNameList;
            syncParamInfo.StarLevel = localRes.Stars;

            syncParamInfo.Remark = localRes.Remark ?? "";
            if (syncParamInfo.Remark.Length > 48)
            {
                syncParamInfo.Remark = syncParamInfo.Remark.Substring(0, 48);
            }

            // Hands the partial record to the overload below, which does the push and the logging.
            return await PushResBaseInfoToCloud(syncParamInfo);
        }
        /// <summary>
        /// 将资源基本信息同步至资源云端
        /// </summary>
        /// <param name="syncParamInfo"></param>
        /// <returns></returns>
        public static async Task<bool> PushResBaseInfoToCloud(SyncParamInfo syncParamInfo)
        {
            // Pushes whatever the caller has filled in. On failure it logs the service message and
            // returns false, without showing a tip.
            var result = await MyAddApi.GetMyAddApi().PushLocalResInfoAsync(syncParamInfo);

            if (result.IsOk)
            {
                return true;
            }
            else
            {
                GlobalInfo.Log.Debug($"上传无法成功：{result.msg}");
                return false;
            }
        }
        /// <summary>
        /// 返回新增封面图信息Tuple<OSS文件名, 封面图原始宽度, 封面图原始高度>
        /// </summary>
        /// <param name="tingInfo"></param>
        /// <param name="imgList"></param>
        /// <returns></returns>
        public static async Task<Tuple<string, int, int>> PushResCoverToCloud(ThingInfo tingInfo, List<ImageInfo> imgList)
        {
            // Uploads a new cover and records it against the local id. Unlike PushResInfo, an
            // empty image list returns null instead of falling back to the default image.
            SyncParamInfo syncParamInfo = new SyncParamInfo();

            var localRes = (LocalRes)tingInfo.ResDetailInfo;

            syncParamInfo.LocalResId = localRes.Id;

            var coverInfo = imgList.FirstOrDefault(t => t.IsCover) ?? imgList.FirstOrDefault();
            if (coverInfo == null)
            {
                return null;
            }

            // Tips are turned off here, so every failure in this method shows up only as a null
            // result.
            var ossInfo = await GetImageOssUrl(coverInfo.ImageUrl, false);

            if (ossInfo != null)
            {
                syncParamInfo.ResCover = ossInfo.Item1;
                syncParamInfo.ResCoverWidth = ossInfo.Item2;
                syncParamInfo.ResCoverHeight = ossInfo.Item3;
            }
            else
            {
                return null;
            }

            // The record carries just the id and the three cover fields.
            var result = await MyAddApi.GetMyAddApi().PushLocalResInfoAsync(syncParamInfo);

            if (!result.IsOk)
            {
                GlobalInfo.Log.Debug($"上传无法成功：{result.msg}");
                return null;
            }
            // Returns the same tuple GetImageOssUrl produced, so the caller gets the URL and size
            // that were stored in the cloud.
            return ossInfo;
        }
        /// <summary>
        /// 返回Tuple<OSS文件名, 封面图原始宽度, 封面图原始高度>
        /// </summary>
        /// <param name="originalPicture"></param>
        /// <param name="isShowTip"></param>
        /// <returns></returns>
        public static async Task<Tuple<string, int, int>> GetImageOssUrl(string originalPicture, bool isShowTip = true)
        {
            // Any exception in the steps below is caught, logged, shown as a tip if allowed, and
            // turned into a null result at the end.
            try
            {
                // A missing source file returns null before any temporary file is made.
                if (!File.Exists(originalPicture))
                {
                    if (isShowTip)
                    {
                        GlobalInfo.Tip.ShowCenterTip("封面图文件不存在");
                    }
                    return null;
                }

                string imageName = Path.GetFileNameWithoutExtension(originalPicture);

                // The target is a unique PNG in the temp folder: for photo.jpg it becomes
                // "<guid>_photo.png". The GUID keeps concurrent uploads of same-named images
                // apart.
                string fileName = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}.png", Guid.NewGuid(), imageName));

                //获取封面图宽高
                int imgWidth = 0;
                int imgHeight = 0;

                // Recognizes the default cover by exact path equality with the path PushResInfo
                // builds. That image is uploaded as it is, and its size is read with Bitmap, which
                // the using block disposes to release the file.
                if (originalPicture == Path.Combine(GlobalCache.LocalManagementImageDir, "default.png"))
                {
                    fileName = originalPicture;
                    using (var img = new Bitmap(originalPicture))
                    {
                        imgWidth = img.Width;
                        imgHeight = img.Height;
                    }
                }
                else if (CutImageUtil.LykRuleCropImage(originalPicture, fileName, out var x, out var y))
                {
                    imgWidth = x;
                    imgHeight = y;
                }
                else
                {
                    if (isShowTip)
                    {
                        GlobalInfo.Tip.ShowCenterTip("缩略图生成失败");
                    }
                    return null;
                }

                // Size and extension come from the file actually uploaded, either the temporary
                // PNG or the default image, not from the original picture.
                long fileSize = new FileInfo(fileName).Length;
                string fileExt = Path.GetExtension(fileName);

                //在云端里获取图片上传前的url
                GetCoverApiInfo result = await MyAddApi.GetMyAddApi().GetResCoverOssInfoAsync(
                     fileExt,
                     fileSize,
                     EncryptHelp.GetMD5HashFromFile(fileName),
                     imgWidth,
                     imgHeight);

                if (result == null)
                {
                    if (isShowTip)
                    {
                        GlobalInfo.Tip.ShowCenterTip("获取封面图OSS信息失败");
                    }
                    return null;
                }

                // Only need_upload equal to 1 triggers an OSS upload. Any other value skips the
                // upload, and the file_url from the first call is returned directly.
                if (result.need_upload == 1)
                {
                    var token = result.oss_token_info;
                    string bucketName = token.BucketName;

                    // The client is built from the service's token, including SecurityToken, so
                    // the upload uses the temporary credentials the service hands out.
                    var client = new OssClient(token.Endpoint, token.AccessKeyId, token.AccessKeySecret, token.SecurityToken);

                    string md5 = string.Empty;
                    // The stream is used only to compute the Content-MD5 header, which OSS checks
                    // against the received bytes. It is closed before PutObject reopens the file
                    // by path.
                    var stream = File.Open(fileName, FileMode.Open);
                    using (stream)
                    {
                        md5 = OssUtils.ComputeContentMd5(stream, stream.Length);
                    }

                    //上传封面图文件
                    var ossResult = client.PutObject(
                        bucketName,
                        result.file_uri,
                        fileName,
                        new ObjectMetadata()
                        {
                            ContentMd5 = md5
                        });
                    // Only HTTP 200 counts as a successful upload; any other status returns null.
                    if (ossResult.HttpStatusCode != HttpStatusCode.OK)
                    {
                        if (isShowTip)
                        {
                            GlobalInfo.Tip.ShowCenterTip("封面图上传失败");
                        }
                        return null;
                    }

                    // Confirms the upload to the service with the same extension, size, MD5 and
                    // dimensions plus file_url. A rejected confirmation is treated as a failed
                    // upload.
                    var coverResult = await MyAddApi.GetMyAddApi().SetResCoverOssInfoAsync(
                        fileExt,
                        fileSize,
                        EncryptHelp.GetMD5HashFromFile(fileName),
                        imgWidth,
                        imgHeight,
                        result.file_url);

                    if (!coverResult.IsOk)
                    {
                        if (isShowTip)
                        {
                            GlobalInfo.Tip.ShowCenterTip("封面图上传失败");
                        }
                        return null;
                    }
                }

                // Returned for both an uploaded file and a skipped upload.
                return Tuple.Create(result.file_url, imgWidth, imgHeight);
            }
            catch (Exception err)
            {
                GlobalInfo.Log.Error(err);
                if (isShowTip)
                {
                    GlobalInfo.Tip.ShowCenterTip("封面图上传失败");
                }
            }
            // Reached only after the catch block, so callers see null for every exception.
            return null;
        }
        /// <summary>
        /// Tuple<是否获取成功上传地址，OSS地址>
        /// </summary>
        /// <param name="resFile"></param>
        /// <returns></returns>
        public static async Task<Tuple<bool, string>> GetResFileOssUrl(string resFile)
        {
            // Item1 reports success. Item2 is the file URL on success and a user-facing error
            // message otherwise. Apart from cropping, the flow matches GetImageOssUrl.
            try
            {
                if (!File.Exists(resFile))
                {
                    return Tuple.Create(false, "当前资源文件不存在");
                }

                //在云端里获取文件上传前的url
                GetCoverApiInfo result = await MyAddApi.GetMyAddApi().GetResFileOssInfoAsync(
                     Path.GetExtension(resFile),
                     new FileInfo(resFile).Length,
                     EncryptHelp.GetMD5HashFromFile(resFile));

                // A null reply from the service returns the same failure message as a failed
                // upload.
                if (result != null)
                {
                    if (result.need_upload == 1)
                    {
                        var token = result.oss_token_info;

                        var client = new OssClient(token.Endpoint, token.AccessKeyId, token.AccessKeySecret, token.SecurityToken);

                        string md5 = string.Empty;
                        // As for covers, the stream is closed after hashing and before PutObject
                        // reads the file by path.
                        var stream = File.Open(resFile, FileMode.Open);
                        using (stream)
                        {
                            md5 = OssUtils.ComputeContentMd5(stream, stream.Length);
                        }

                        var ossSuccess = client.PutObject(
                            token.BucketName,
                            result.file_uri,
                            resFile,
                            new ObjectMetadata()
                            {
                                ContentMd5 = md5
                            });
                        // Only HTTP 200 continues to the confirmation call; any other status
                        // returns the failure message.
                        if (ossSuccess.HttpStatusCode == HttpStatusCode.OK)
                        {
                            var resultApi = await MyAddApi.GetMyAddApi().SetResFileOssInfoAsync(
                                Path.GetExtension(resFile),
                                new FileInfo(resFile).Length,
                                EncryptHelp.GetMD5HashFromFile(resFile),
                                result.file_url);
                            // Success requires both the OSS upload and the service confirmation.
                            if (resultApi.IsOk)
                            {
                                return Tuple.Create(true, result.file_url);
                            }
                            else
                            {
                                //文件上传失败
                                return Tuple.Create(false, "当前资源文件上传失败");
                            }

                        }
                        else
                        {
                            //文件上传失败
                            return Tuple.Create(false, "当前资源文件上传失败");
                        }
                    }
                    else
                    {
                        //文件上传成功
                        return Tuple.Create(true, result.file_url);
                    }
                }
                else
                {
                    return Tuple.Create(false, "当前资源文件上传失败");
                }
            }
            catch (Exception err)
            {
                // Exceptions, including I/O errors while hashing or uploading, are logged and
                // reported with the same failure message.
                GlobalInfo.Log.Error(err);
                return Tuple.Create(false, "当前资源文件上传失败");
            }

        }
        /// <summary>
        /// 获取资源文件(轨迹文件、模板文件)的字节大小
        /// </summary>
        /// <param name="isRelated"></param>
        /// <param name="resDir"></param>
        /// <param name="rendererList"></param>
        /// <returns></returns>
        public static long GetResSize(bool isRelated, string resDir, List<RendererPath> rendererList, bool isBase64)
        {
            // When isRelated is true, the size is the sum over the renderer paths. Otherwise the
            // whole resDir directory is measured.
            if (isRelated)
            {
                return GetMaxRendererSize(rendererList, isBase64);
            }
            else
            {
                //文件夹资源 需要把文件夹全部多少大小记下
                return NasUtil.GetDirectoryLength(resDir);
            }
        }
        //主版本大小
        private static long GetMaxRendererSize(List<RendererPath> list, bool is64)
        {
            // Adds up every path of every renderer, not just one version. A null list gives 0.
            long totalSize = 0;
            if (list == null)
            {
                return totalSize;
            }
            foreach (var item in list)
            {
                // An exception inside one renderer is logged and its remaining paths are skipped.
                // Sizes already added stay in the total, and the loop moves on to the next
                // renderer.
                try
                {
                    foreach (var path in item.Paths)
                    {
                        var filePath = path;
                        if (is64)
                        {
                            // With is64 set, each stored path is Base64-decoded before it is used.
                            filePath = StringUtil.DecodeBase64(path);
                        }
                        // An existing file adds its length; any other path is measured as a
                        // directory. For example, a 2,000-byte file plus a 5,000-byte folder gives
                        // 7,000.
                        if (File.Exists(filePath))
                        {
                            totalSize += new FileInfo(filePath).Length;
                        }
                        else
                        {
                            totalSize += NasUtil.GetDirectoryLength(filePath);
                        }
                    }

                }
                catch (Exception err)
                {
                    GlobalInfo.Log.Error(err);
                }

            }
            return totalSize;
        }
    }
}
