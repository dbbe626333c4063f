/*
 * Asks the user to confirm a fee query, then posts the task id, the download-file type setting and
 * an optional index to the back-fee endpoint. The returned pay info and its amount are stored on
 * this row. When pay_status is 1 and the task ended no more than 15 days ago by server time, the
 * row is set to Downloading and a download is queued from the task's storage and path fields.
 * Every other outcome only logs.
 */
using System.Net.Http;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Model;
using CloudRenderWindows.Transfer;
using CloudRenderWindows.ViewModels;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Utils;
using PelneZa.Business;
using PelneZa.Business.Render;
using System;
using System.Linq;

namespace CloudRenderWindows.ViewModels
{
    public partial class Render3xRow : NotifyBase
    {
        private async void Start()
        {
            var node = this;

            // Declining the prompt returns before any request is sent.
            if (!await GlobalInfo.MsgConfirm("确认查询费用？", "提示"))
                return;

            var param = new
            {
                oss_state_type = RenderSettingInfo.Render3xSaveDownloadFileType,
                task_id = node.TaskInfo.TaskId,
                list = !Render3xSetting.UseIndex ? "" : Render3xSetting.Instance.Index.ToString()
            };

            var line = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(o => o != null && o.nodes != null && o.nodes.Any(t => t.bucket_tagid == TaskInfo.Label));

            var url = Render3xUrl.BackFeeTaskUrl;

            var response = await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto<RenderPayInfo>>(url, param, HttpMethod.Post);

            // A null response changes nothing; a response with ApiResult false only logs its
            // Message.
            if (response != null && response.ApiResult)
            {
                node.RenderPayInfoDto = response.Data;
                // A null amount becomes an empty string, so RenderAmount is never null here.
                node.RenderAmount = node.RenderPayInfoDto.amount ?? "";
                if (response.Data.pay_status == 1)
                {
                    // Stays 103 when EndTime is missing or the task ended too long ago; only the
                    // download branch overwrites it.
                    node.TaskInfo.Status = 103;

                    if (node.TaskInfo.EndTime.HasValue)
                    {
                        var now = TimeHelper.FromUnixTime(await GlobalInfo.Web.GetServerTimeAsync());
                        var span = now - node.TaskInfo.EndTime.Value.ToLocalTime();

                        // Days counts whole days only, so 15 days 23 hours still gives 15 and
                        // queues the download, while 16 days is logged instead.
                        if (span.Days <= 15)
                        {
                            node.TaskInfo.Status = (int)Render3xStatus.Downloading;//下载发送中

                            var ldi = new RenderDownloadInfo();

                            ldi.TaskId = node.TaskInfo.TaskId;
                            ldi.OssBucket = node.TaskInfo.OssBucket;
                            ldi.Domain = node.TaskInfo.OssDomain;
                            ldi.SceneName = node.TaskInfo.SceneName;
                            ldi.SmallImgUrl = node.TaskInfo.SmallPic ?? "";
                            ldi.ServerFilePath = node.TaskInfo.ServerOutPutFilePath;
                            ldi.DownloadPath = node.TaskInfo.ClientOutPutFilePath;
                            ldi.aliStatus = node.TaskInfo.AliUcOssState;

                            LLTaskRender.AddDownload(ldi);
                        }
                        else
                        {
                            GlobalInfo.Log.Info(string.Format("自动转存查询费用错误：{0}，结束时间：{1}", now, node.TaskInfo.EndTime.Value.ToLocalTime()));
                            GlobalInfo.Log.Debug("自动转存超时");
                        }
                    }
                }
                else if (response.Data.pay_status == 2)
                {
                    // pay_status 2 is only logged, and any other value does nothing.
                    GlobalInfo.Log.Debug($"自动转存");
                }
            }
            else if (response != null && !response.ApiResult)
            {
                GlobalInfo.Log.Debug(response.Message);
            }
        }
    }
}
