/*
 * Handles the stop and resubmit buttons of one task row. Each handler asks for confirmation, sends
 * the task's id with the client app sign to the render service, and on success updates the row's
 * TaskInfo.Status and tells the user. Stop posts to StopTaskUrl and sets status 1; resubmit puts
 * to ReSubmitTaskUrl and sets status 101. Both handlers read the line table of the shared
 * Render3xViewModel.Instance.
 */
using CloudRenderWindows.Enum;
using Caliburn.Micro;
using CloudRenderWindows.Model;
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using CloudRenderWindows.Views;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using PelneZa;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// Render3x行对象
    /// </summary>
    public partial class Render3xRow : NotifyBase
    {
        private async void StopButon_Click(object sender, RoutedEventArgs e)
        {
            bool isConfirmed = await GlobalInfo.MsgConfirm("确定要停止任务吗？", "提示");
            // Declining the dialog ends the handler before any request is built or sent.
            if (!isConfirmed) return;
            var reqObj = new
            {
                cft_AppSign = (int)Render3xAppSign.RalriLiaClient,
                TaskId = this.TaskInfo.TaskId
            };
            // The render line is found by matching the task's BucketPortNo against ex_No.
            var bucketPortInfo = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(x => x.ex_No == this.TaskInfo.BucketPortNo);
            var taskResult = await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto>(Render3xUrl.StopTaskUrl, reqObj, HttpMethod.Post);
            // A null response ends the handler silently and leaves Status unchanged.
            if (taskResult == null) return;
            if (taskResult.ApiResult)
            {
                // Status changes only after the service reports success, so a failed call leaves
                // the row as it was.
                this.TaskInfo.Status = 1;
                MessageBox.Show(Application.Current.MainWindow, "停止成功！", null);
            }
            else
            {
                // On failure the service's own message is shown and Status is left as is.
                MessageBox.Show(Application.Current.MainWindow, taskResult.Message, null);
            }
        }
        private async void SubmitButon_Click(object sender, RoutedEventArgs e)
        {
            GlobalInfo.Log.Info("重新提交任务");
            bool isConfirmed = await GlobalInfo.MsgConfirm("确定要提交任务吗？", "提示");
            if (!isConfirmed) return;

            var reqObj = new
            {
                cft_AppSign = (int)Render3xAppSign.RalriLiaClient,
                this.TaskInfo.TaskId
            };
            // Null entries in the line table are skipped before ex_No is compared.
            var bucketPortInfo = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(x => x != null && x.ex_No == this.TaskInfo.BucketPortNo);

            var taskInfo = await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto>(Render3xUrl.ReSubmitTaskUrl, reqObj, HttpMethod.Put);
            if (taskInfo == null) return;
            // Only success is reported; a false ApiResult returns without any message.
            if (taskInfo.ApiResult)
            {
                this.TaskInfo.Status = 101;
                MessageBox.Show(Application.Current.MainWindow, "提交成功！", null);
            }
        }
    }
}
