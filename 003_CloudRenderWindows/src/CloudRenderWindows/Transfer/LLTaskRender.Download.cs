/*
 * Downloads a render task's output to local disk and reports progress to the shared render view
 * model. RenderDownload picks the local folder and then calls AliDownload once for each line
 * flagged IsUpdate, stopping at the first success. AliDownload and CosDownload first fetch
 * per-task transfer credentials from the Api. UCloudDownload lists the remote files, filters them
 * and downloads them one by one. IsInsideFolder guards every computed path so that no write lands
 * outside its base folder.
 */
using CloudRenderWindows.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa.Business.Render;
using Newtonsoft.Json;
using CloudRenderWindows.Model;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Threading;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Upload.OssSdk.Ucloud;
using PelneZa;

namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        public async Task<bool> AliDownload(RenderDownloadInfo downInfo, string localFilePath, CancellationTokenSource tokenSource)
        {
            // Credentials are fetched fresh on each call, so each attempt gets its own bucket, key
            // and secrets.
            var credentials = await Api.AutoUniSceneTransferData(
              new TransferDataPayload(downInfo.TaskId, downInfo.TaskId));

            var transferData = new TransferData
            {
                AccessKeyId = credentials.raw.Credentials.AccessKeyId,
                AccessKeySecret = credentials.raw.Credentials.AccessKeySecret,
                Bucket = credentials.raw.S3Bucket,
                ObjectKey = credentials.raw.S3ObjectKey,
                Md5 = credentials.raw.Md5,
                Account = GlobalInfo.UserInfo.UserId,
                AccountType = GlobalInfo.SoftwareMode.ToString(),
                SourcePath = downInfo.ServerFilePath,
                taskId = downInfo.TaskId,
                projectId = downInfo.TaskId
            };
            // Any existing file at the target path is removed first, so the transfer always writes
            // a fresh file.
            if (File.Exists(localFilePath))
            {
                File.Delete(localFilePath);
            }

                var isFinish = await UniSceneTransfer.Download(tokenSource, transferData, localFilePath);
            // Only the OSS marking step is inside the try, so a marking failure is swallowed and
            // the returned value reflects the download alone.
            try
            {
                var fileName = Path.GetFileName(localFilePath);

                var bucketPort = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(v => v.LineType == Render.CDN_OSS);
                await Api.OssMark(downInfo.TaskId, "filter", RalriLia.Shared.Render.Render3xUrl.OssMarkUrl);
            }
            catch (System.Exception ex)
            {
                
            }
            return isFinish;
        }
        public async Task<bool> CosDownload(RenderDownloadInfo downInfo, string localFilePath)
        {

            var credentials = await Api.AutoUniSceneTransferData(
              new TransferDataPayload(downInfo.TaskId, downInfo.TaskId));
            var transferData = new TransferData
            {
                AccessKeyId = credentials.raw.Credentials.AccessKeyId,
                AccessKeySecret = credentials.raw.Credentials.AccessKeySecret,
                Bearer_token = credentials.raw.Credentials.Bearer_token,
                Bucket = credentials.raw.S3Bucket,
                ObjectKey = credentials.raw.S3ObjectKey,
                Md5 = credentials.raw.Md5,
                Account = "EXAMPLE-ACCOUNT/SAMPLE-USER/new-folder/",
                AccountType = GlobalInfo.SoftwareMode.ToString(),
                SourcePath = downInfo.ServerFilePath,
                taskId = downInfo.TaskId,
                projectId = downInfo.TaskId
            };

            // The result is whatever DownloadData reports for the same download info and local
            // path.
            return await DownloadData(downInfo, localFilePath);
        }
        
        public bool UCloudDownload(RenderDownloadInfo downInfo, string localFilePath)
        {

            bool isSuccessful = false;

                try
                {
                    long sTotalFileBytes = 0L;
                    var downloadFiles = new List<ContentsItem>();
                    // The JSON returned by GetFileList is deserialized into FileRoot, and its
                    // Contents list drives the whole download.
                    var files = JsonConvert.DeserializeObject<FileRoot>(UcloudTransfer.GetFileList(downInfo.OssBucket, downInfo.ServerFilePath, downInfo.region));
                    foreach (var item in files.Contents)
                    {
                        // A key shorter than nine characters makes Substring throw, which reaches
                        // the catch below and fails the whole download.
                        if (item.Key.Substring(item.Key.Length - 9) == "<skip-suffix>")
                        {
                            continue;
                        }
                        if (item.Key.Contains("<skip-mark>"))
                        {
                            continue;
                        }
                        // Only kept files count toward the total, so progress is measured against
                        // the bytes actually downloaded.
                        sTotalFileBytes += Convert.ToInt64(item.Size);
                        downloadFiles.Add(item);
                    }

                    long sTotalBytes = 0L;
                    foreach (var item in downloadFiles)
                    {
                        if (!Directory.Exists(localFilePath))
                        {
                            Directory.CreateDirectory(localFilePath);
                        }

                        var fileName = item.Key.Split('/').Last();
                        // The task id is prefixed when the remote name lacks it, so files from
                        // different tasks stay distinguishable in one folder.
                        if (fileName.IndexOf(downInfo.TaskId.ToString()) < 0)
                        {
                            fileName = downInfo.TaskId.ToString() + "<name-separator>" + fileName;
                        }

                        // The callback is reassigned for each file, but sTotalBytes accumulates
                        // across all files, so the fraction is overall progress. For example,
                        // after 50 of 200 bytes it reports 0.25.
                        UcloudTransfer.downloadProgress = bytes =>
                        {
                            sTotalBytes += bytes;
                            Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId, Render3xStatus.RenderFinishTransitData, (double)sTotalBytes / sTotalFileBytes);
                        };

                        var targetFilePath = localFilePath + "<path-separator>" + fileName;
                        // The path check runs first, and short-circuiting means an escaping path
                        // is never passed to DownloadFile.
                        if (!IsInsideFolder(localFilePath, targetFilePath) || !UcloudTransfer.DownloadFile(downInfo.OssBucket, item.Key, downInfo.region, targetFilePath, Convert.ToInt64(item.Size)))
                        {
                            var bucketPort = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(v => v.LineType == Render.CDN_OSS);
                            // Any single failed file marks the task, resets progress to 0 and
                            // aborts the remaining files.
                            Api.OssMark(downInfo.TaskId, "filter", RalriLia.Shared.Render.Render3xUrl.OssMarkUrl).GetAwaiter().GetResult();
                            Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId, Render3xStatus.RenderFinishTransitData, (double)0);
                            isSuccessful = false;
                            return isSuccessful;
                        }
                    }
                    isSuccessful = true;
                }

                catch (Exception)
                {
                    // Any exception, including a parse or Substring failure, gets the same marking
                    // and progress reset as a failed file.
                    var bucketPort = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(v => v.LineType == Render.CDN_OSS);
                    Api.OssMark(downInfo.TaskId, "filter", RalriLia.Shared.Render.Render3xUrl.OssMarkUrl).GetAwaiter().GetResult();
                    Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId, Render3xStatus.RenderFinishTransitData, (double)0);
                    isSuccessful = false;
                }
            

                return isSuccessful;
        }

        public async Task RenderDownload(RenderDownloadInfo downloadInfo)
        {
                var tokenSource = new CancellationTokenSource();

                // The last path segment of the server path names the per-download subfolder when
                // no configured folder exists.
                var md5 = downloadInfo.ServerFilePath.Split('/').Last();
                // The folder setting is read from the IsShow value of the first LineInfo entry, so
                // LineInfo must not be empty here.
                var localFilePath = Render3xViewModel.Instance.LineInfo.Values.ToList()[0].IsShow;

                if (string.IsNullOrEmpty(localFilePath))
                {
                    // Default layout is RenderPath, then a fixed subfolder, then the user id, then
                    // md5, with the user folder acting as the containment boundary.
                    var accountFolder = Path.Combine(ConfigHelper.RenderPath, "渲染文件", GlobalInfo.UserInfo.UserId);
                    localFilePath = Path.Combine(accountFolder, md5);
                    if (!IsInsideFolder(accountFolder, localFilePath))
                    {
                        return;
                    }
                    if (!Directory.Exists(localFilePath))
                    {
                        Directory.CreateDirectory(localFilePath);
                    }
                }
                else
                {
                    localFilePath = Path.Combine(ConfigHelper.RenderPath, localFilePath);
                }
                var isSuccessful = false;
                // If ServerFilePath is rooted, Path.Combine returns it unchanged, and the check
                // below then rejects it unless it already lies under localFilePath.
                var outputFilePath = Path.Combine(localFilePath, downloadInfo.ServerFilePath);
                if (!IsInsideFolder(localFilePath, outputFilePath))
                {
                    return;
                }
                foreach(var item in Render3xViewModel.Instance.LineInfo.Values.Where(v => v.IsUpdate))
                {
                    // The same tokenSource is shared by every attempt, so cancelling it affects
                    // all of the remaining tries.
                    isSuccessful = await AliDownload(downloadInfo, outputFilePath, tokenSource);
                    if (isSuccessful)
                    {
                        break;
                    }
                }

        }

        /// <summary>
        /// Both paths are made absolute and stripped of trailing separators before comparing. An
        /// empty base means the current directory. The separator appended to root prevents prefix
        /// matches: with root C:\R\acc, the path C:\R\acc2 fails because it does not start with
        /// C:\R\acc\. Comparison ignores case, matching Windows path rules.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(full, root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
