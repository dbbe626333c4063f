/*
 * Uploads a render task's files to cloud storage and moves the task through its statuses in the
 * main window's view model. UploadTask picks a transfer object by platform and tries the upload up
 * to three times. It then reports the storage stage as finished to the server and submits the
 * task. On success the status goes to Sorting, then Uploading; a failure at any stage, including
 * an exception, logs an error and sets UploadFail.
 */
using CloudRenderWindows.ViewModels;
using RalriLia.Shared;
using RalriLia.Shared.Render;
using PelneZa.Business;
using PelneZa.Business.Render;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using static PelneZa.Business.AliyunTransfer;

namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        public async Task UploadTask(UploadRenderInfo uploadRenderDto)
        {
            // Starts with the shared _renderTaskUpload instance; for Tencent a new TencentTransfer
            // built from the task's bucket and region replaces it for this call only.
            var uploadTask = _renderTaskUpload;
            try
            {
                if (uploadRenderDto.RenderPlatform== EPlatform.Tencent)
                {
                    uploadTask = new PelneZa.Business.TencentTransfer(uploadRenderDto.bucket, uploadRenderDto.region);
                    WriteRecord.Record($"--TaskId:{uploadRenderDto.taskId} 开始提交腾讯 SDK");
                }
                else
                {
                    WriteRecord.Record($"--TaskId:{uploadRenderDto.taskId} 开始提交阿里 SDK");
                }           

                // A blank or whitespace-only endpoint is stored as an empty string.
                if (string.IsNullOrWhiteSpace(uploadRenderDto.ossEndpoint))
                {
                    uploadTask.ossEndpoint = "";
                }
                else
                {
                    uploadTask.ossEndpoint = uploadRenderDto.ossEndpoint;
                    // AliyunTransfer.taskId is static, so it is shared by every transfer instance,
                    // and it is set only when an endpoint was given.
                    AliyunTransfer.taskId=uploadRenderDto.taskId;
                }
                // Retries until success, at most three calls: results false, false, true stop
                // after the third call, and three falses end with index 3 and uploadResult false.
                int index = 0;
                bool uploadResult;
                do
                {
                    uploadResult = uploadTask.AliyunUploadTask(uploadRenderDto);
                    index++;
                }
                while (!uploadResult && index < 3);


                if (uploadResult)
                {
                    bool ossResult;
                    if (uploadRenderDto.RenderPlatform == EPlatform.Tencent)
                    {
                        // Looks up the view model's LineInfo entry whose id equals the task's
                        // region; if none matches, an empty BucketPortInfo is used instead.
                        var port = ((Render3xViewModel)Application.Current.MainWindow
                               .DataContext)
                               ?.LineInfo.Values
                               .FirstOrDefault(m => m.id == uploadRenderDto.region)
                               ?? new Model.BucketPortInfo();

                        // Tencent uploads are marked "cos_end" against the region's ex_Url, while
                        // others are marked "oss_end" against the task's own endpoint.
                        ossResult = await Api.OssMark(uploadRenderDto.taskId, "cos_end", port.ex_Url + Render3xUrl.OssMarkUrl);
                    }
                    else
                    {
                        ossResult = await Api.OssMark(uploadRenderDto.taskId, "oss_end", uploadRenderDto.ossEndpoint + Render3xUrl.OssMarkUrl);
                    }

                    if (ossResult)
                    {
                        // The task is recorded as current and shown as Sorting before SubmitTask
                        // runs, so the status is visible while the submission is awaited.
                        CurrentUploadTaskId = uploadRenderDto.taskId;
                        (Application.Current.MainWindow.DataContext as Render3xViewModel)
                            .InsertOrUpdateTask(uploadRenderDto.taskId, Enum.Render3xStatus.Sorting);

                        ///提交上传的文件到中渲服务端
                        var submitResult = await uploadTask.SubmitTask(uploadRenderDto.taskId);

                        // Only a successful submit moves the task to Uploading; otherwise the
                        // error is logged and the task is set to UploadFail.
                        if (submitResult)
                            (Application.Current.MainWindow.DataContext as Render3xViewModel)
                                .InsertOrUpdateTask(uploadRenderDto.taskId, Enum.Render3xStatus.Uploading);
                        else
                        {
                            Render3xLogger.Download(Render3xUrl.Download + uploadRenderDto.taskId, "中渲服务器文件汇总数据失败，taskId:" + uploadRenderDto.taskId, Render3xLogger.LogType.Error);
                            (Application.Current.MainWindow.DataContext as Render3xViewModel)
                            .InsertOrUpdateTask(uploadRenderDto.taskId, Enum.Render3xStatus.UploadFail);

                        }

                    }
                    else
                    {
                        // Each failure branch logs a distinct message, so the log shows whether
                        // the mark, the upload or the submit failed.
                        Render3xLogger.Download(Render3xUrl.Download + uploadRenderDto.taskId, "中渲服务器阿里云进度成功后通知失败，taskId:" + uploadRenderDto.taskId, Render3xLogger.LogType.Error);
                        (Application.Current.MainWindow.DataContext as Render3xViewModel)
                            .InsertOrUpdateTask(uploadRenderDto.taskId, Enum.Render3xStatus.UploadFail);

                    }



                }
                else
                {
                    Render3xLogger.Download(Render3xUrl.Download + uploadRenderDto.taskId, "中渲服务器阿里云上传出现问题，taskId:" + uploadRenderDto.taskId, Render3xLogger.LogType.Error);
                    (Application.Current.MainWindow.DataContext as Render3xViewModel)
                        .InsertOrUpdateTask(uploadRenderDto.taskId, Enum.Render3xStatus.UploadFail);


                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message and stack trace and is not rethrown, so
                // a caller awaiting this method sees normal completion.
                Render3xLogger.Download(Render3xUrl.Download + uploadRenderDto.taskId, "中渲服务器阿里上传出现问题，taskId:" + uploadRenderDto.taskId + $",exMessage:{ex.Message}," +
                    $"exStackTrace:{ex.StackTrace}", Render3xLogger.LogType.Error);
                (Application.Current.MainWindow.DataContext as Render3xViewModel)
                    .InsertOrUpdateTask(uploadRenderDto.taskId, Enum.Render3xStatus.UploadFail);
            }

        }
    }
}
