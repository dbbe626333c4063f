/*
 * Shows or hides this row's fee details, and queues this row's task for upload only if it already
 * has an upload entry, then marks it uploading.
 */
using Caliburn.Micro;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Model;
using CloudRenderWindows.Upload.OssSdk.Ucloud;
using CloudRenderWindows.Util;
using PelneZa;
using PelneZa.Business.Render;
using PelneZa.Models.DataBase;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;


namespace CloudRenderWindows.ViewModels
{
    public partial class Render3xRow : NotifyBase
    {
        private void ToggleFeeInfo(object b)
        {
            // Without pay info the toggle does nothing, so the fee panel stays in its current
            // state.
            if (RenderPayInfoDto == null)
            {
                return;
            }
            if (!VisFeeInfo)
            {
                VisFeeInfo = true;
            }
            else
            {
                VisFeeInfo = false;
            }
        }

        /// <summary>
        /// Matches upload entries to this row by task id.
        /// </summary>
        private bool IsThisTask(UploadRenderInfo b)
        {
            return b.TaskId == TaskInfo.TaskId;
        }

        private void EnqueueUpload(object b)
        {
            // A task with no entry in the upload list is neither queued nor given a new status.
            if (RenderData.UploadRender3xLst.FirstOrDefault(IsThisTask) == null)
            {
                return;
            }
            RenderData.Render3xEnqueue(TaskInfo.TaskId);
            // 3010 is the status this row uses for "uploading"; it is set once the task is queued.
            TaskInfo.Status = (int)Render3xStatus.Uploading;
        }
    }
}
