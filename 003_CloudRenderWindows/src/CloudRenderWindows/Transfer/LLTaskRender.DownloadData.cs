/*
 * Downloads the objects listed under a render task's server path from a Tencent COS bucket into a
 * local folder. The list is filtered and its sizes are summed into a total. A progress callback
 * writes into the same completed-byte counter that the loop adds to. Each object gets up to four
 * attempts. If an object runs out of attempts, or any exception escapes, the task is reported
 * through Api.OssMark and its status is set from whether that report succeeded.
 */
using PelneZa;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Model;
using CloudRenderWindows.ViewModels;
using PelneZa.Business;
using PelneZa.Business.Render;
using PelneZa.Models.DataBase;
using RalriLia.Shared.Render;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

using COSXML.Model.Tag;
using System.IO;
using System.Security.Cryptography;


namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        /// <summary>
        /// 下载任务数据
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DownloadData(RenderDownloadInfo downInfo,string localFilePath)
        {
            try
            {
                // Lists every object under ServerFilePath in the task's bucket, using its
                // engine-version prefix.
                TencentTransfer tencentTransfer = new TencentTransfer(downInfo.OssBucket, downInfo.engineVersionBucketPrex);
                COSXML.Model.Tag.ListBucket result = tencentTransfer.ListObjects(downInfo.ServerFilePath);
                List<COSXML.Model.Tag.ListBucket.Contents> contentsList = new List<ListBucket.Contents>();
                foreach (ListBucket.Contents content in result.contentsList)
                {
                    // Keys whose last nine characters match the excluded suffix, or that end with
                    // the excluded mark, are dropped before sizing and download.
                    if (!content.key.Substring(content.key.Length - 9).Equals("<skipped-suffix>")
                        && !content.key.EndsWith("<skipped-key-mark>"))
                    {
                        contentsList.Add(content);
                    }
                }

                // completedSize is shared with the callback below, which overwrites it with the
                // transfer's byte count while the loop also adds whole object sizes.
                long taskSumSize = contentsList.Sum(p => p.size);
                long completedSize = 0;
                tencentTransfer.TransferProgressChangedHandler = delegate (long nCompleteBytes)
                {
                    completedSize = nCompleteBytes;
                };

                foreach (ListBucket.Contents content in contentsList)
                {
                    // For key "/a/b.png" and TaskId 42, "a/b.png" lacks "42", so it becomes
                    // "42\a/b.png". The parts are joined by plain concatenation, so localFilePath
                    // needs its own trailing separator.
                    string filePathAss = content.key.TrimStart('/');
                    if (filePathAss.IndexOf(downInfo.TaskId.ToString()) < 0)
                    {
                        filePathAss = downInfo.TaskId.ToString() + @"\" + filePathAss;
                    }
                    string destFilePath = localFilePath + filePathAss;
                    // An object whose local file already exists counts as done and is skipped, so
                    // a rerun resumes without fetching it again.
                    if (File.Exists(destFilePath))
                    {
                        completedSize += content.size;
                        continue;
                    }
                    // errorCount reaches 1, 2 and 3 over the first three failed attempts. A fourth
                    // failure, seen with errorCount at 3, ends the whole download.
                    int errorCount = 0;
                    while (true)
                    {
                        var v = await tencentTransfer.TransitDataDownload(content.key, localFilePath, filePathAss);

                        if (v == true)
                        {
                            completedSize += content.size;
                            break;
                        }
                        else if (errorCount < 3)
                        {
                            errorCount++;
                            completedSize += content.size;
                            continue;
                        }
                        else
                        {
                            string failTxt = nameof(LLTaskRender) + ".DownloadData 下载失败:" + downInfo.TaskId;
                            GlobalInfo.Log.Error(failTxt);
                            var port = CloudRenderWindows.ViewModels.Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(p => p.key == downInfo.engineVersionBucketPrex);
                            //向服务器汇报
                            bool marked = await Api.OssMark(downInfo.TaskId, "OssMarkSingle",
                                Render3xUrl.OssMarkUrl);
                            // A successful report moves the task to RenderFinishTransitData and a
                            // failed one sets UploadFail. Either way the method returns false and
                            // leaves any remaining objects.
                            if (marked)
                            {
                                CloudRenderWindows.ViewModels.Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId,
                                    CloudRenderWindows.Enum.Render3xStatus.RenderFinishTransitData, 0);
                            }
                            else
                            {
                                CloudRenderWindows.ViewModels.Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId,
                                    CloudRenderWindows.Enum.Render3xStatus.UploadFail, 0);
                            }
                            return (false);
                        }
                    }
                }
                return (true);
            }
            catch (Exception ex)
            {
                string txt = nameof(LLTaskRender) + ".DownloadData:" + ex.ToString();
                GlobalInfo.Log.Error(txt);
                var port = CloudRenderWindows.ViewModels.Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(p => p.key == downInfo.engineVersionBucketPrex);
                //向服务器汇报
                if (Api.OssMark(downInfo.TaskId, "OssMarkSingle",
                    Render3xUrl.OssMarkUrl).GetAwaiter().GetResult())
                {
                    CloudRenderWindows.ViewModels.Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId,
                        CloudRenderWindows.Enum.Render3xStatus.RenderFinishTransitData, 0);
                }
                else
                {
                    string markTxt = nameof(LLTaskRender) + ".DownloadData 汇报失败:" + downInfo.TaskId;
                    GlobalInfo.Log.Error(markTxt);
                    CloudRenderWindows.ViewModels.Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId,
                        CloudRenderWindows.Enum.Render3xStatus.UploadFail, 0);
                }
            }
            // Reached only after the catch block, so any exception yields false.
            return (false);
        }
    }
}
