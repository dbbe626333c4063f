/*
 * Lets a task row delete its render task or its upload task. Both actions ask the user to confirm,
 * then post the current user id and the task id to the delete endpoint, and then remove this row
 * from the shared Render3xViewModel.Instance task list. The upload path also records the id in
 * RenderData.DeleteUpload3xLst and signals LLTaskRender.CancelAction.
 */
using CloudRenderWindows.Transfer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Media.Animation;
using PelneZa;
using CloudRenderWindows.Model;
using RalriLia.Shared.Render;
using PelneZa.Business;
using PelneZa.Business.Render;
using RalriLia.Shared.Model;

namespace CloudRenderWindows.ViewModels
{
    public partial class Render3xRow : NotifyBase
    {
        public async void Cancel()
        {
            // Only the task's owner, or a user with the team task management permission, may
            // cancel; anyone else returns silently without being prompted.
            if (TaskInfo.UserId.ToString() != GlobalInfo.UserInfo.UserId
                && !GlobalInfo.IsHaveCompanyPermission(Permissions.ManageTeamTask, false, true))
                return;

            GlobalInfo.Log.Info("取消任务");
            if (await GlobalInfo.MsgConfirm("确定要删除该任务吗？", "提示") == false)
                return;

            var data = new { UserId = GlobalInfo.UserInfo.UserId, TaskId = this.TaskInfo.TaskId };
            var line = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(MatchesTaskLine);
            var result = await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto>(Render3xUrl.DeleteTaskUrl, data, HttpMethod.Post);
            // A null or failed result leaves the row in place, so it is removed only after the
            // server accepts the delete.
            if (result == null || !result.ApiResult)
                return;

            var view = Render3xViewModel.Instance;
            view.TaskInfos.Remove(this);
            GlobalInfo.Tip.ShowCenterTip("任务已删除");
        }

        public async void DeleteUpload()
        {
            GlobalInfo.Log.Info("删除上传任务");
            if (await GlobalInfo.MsgConfirm("确定要删除该任务吗？", "提示") == false)
                return;

            var data = new { UserId = GlobalInfo.UserInfo.UserId, TaskId = this.TaskInfo.TaskId };
            var line = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(MatchesUploadLine);
            // Unlike Cancel, the result is not checked, and the row is removed whatever the server
            // answers.
            await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto>(Render3xUrl.DeleteTaskUrl, data, HttpMethod.Post);

            RenderData.DeleteUpload3xLst.Add(this.TaskInfo.TaskId);
            var view = Render3xViewModel.Instance;
            view.TaskInfos.Remove(this);
            // NoData follows the remaining count, so removing the last row sets it to true.
            if (view.TaskInfos.Count == 0)
                view.NoData = true;
            else
                view.NoData = false;

            LLTaskRender.CancelAction.Invoke(this.TaskInfo.TaskId);
        }

        private bool MatchesTaskLine(BucketPortInfo line)
        {
            // A line matches when its ex_No equals the task's BucketPortNo, and null entries are
            // skipped.
            return line != null && line.ex_No == TaskInfo.BucketPortNo;
        }

        private bool MatchesUploadLine(BucketPortInfo line)
        {
            return line != null && line.ex_No == TaskInfo.BucketPortNo;
        }
    }
}
