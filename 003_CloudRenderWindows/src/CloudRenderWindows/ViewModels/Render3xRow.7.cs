using CloudRenderWindows.Model;
using CloudRenderWindows.Transfer;
using CloudRenderWindows.ViewModels;
using CommonPlatform;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Business;
using PelneZa.Business.Render;
using PelneZa.Business.User;
using PelneZa.Consts;
using PelneZa.Normal;
using PelneZa.WPF.Dialogs;
using System;
using System.Linq;

namespace CloudRenderWindows.ViewModels
{
    public partial class Render3xRow : NotifyBase
    {
        /// <summary>
        /// Runs only after the user confirms; a null response leaves the row untouched and logs
        /// nothing.
        /// </summary>
        private async void Start()
        {
            var node = this;

            if (!await DialogHelper.ConfirmAsync("提示", "确认查询费用？"))
                return;

            var param = new
            {
                oss_state_type = UserInfoManager.Instance.OssStateType,
                task_id = node.TaskInfo.TaskId,
                list = !Render3xSetting.UseIndex ? "" : Render3xSetting.Instance.Index.ToString()
            };

            var line = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(o => o.nodes.Any(t => t.bucket_tagid == TaskInfo.Label));

            var url = line.ex_Url + Render3xUrl.BackFeeTaskUrl;

            var response = await HttpRequester.Default.RenderAsyncEx<Render3xResultDto<RenderPayInfo>>(url, param, AESSecretKey.Render3x);

            if (response != null && response.ApiResult)
            {
                node.RenderPayInfoDto = response.Data;
                node.RenderAmount = node.RenderPayInfoDto.amount ?? "";
                // Any pay_status other than 1 or 2 leaves only the fee stored.
                if (response.Data.pay_status == 1)
                {
                    // Paid tasks get 103 first; it stays unless the end-time check below replaces
                    // it with 1009.
                    node.TaskInfo.Status = 103;

                    if (node.TaskInfo.EndTime.HasValue)
                    {
                        // Age is measured against server time, not the local clock, with the end
                        // time turned to local time so both sides match.
                        var now = TimeHelper.ToDateTime(await HttpRequester.Default.GetServerTimeAsync());
                        var span = now - node.TaskInfo.EndTime.Value.ToLocalTime();

                        // Days is the whole-day part of the span, so 15 days 23 hours counts as 15
                        // and passes; a negative span passes too.
                        if (span.Days <= 15)
                        {
                            node.TaskInfo.Status = 1009;//下载发送中

                            var ldi = new RenderDownloadInfo();

                            ldi.TaskId = node.TaskInfo.TaskId;
                            ldi.OSSBucket = node.TaskInfo.OssBucket;
                            ldi.OSSDomain = node.TaskInfo.OssDomain;
                            ldi.DownFileName = node.TaskInfo.SceneName;
                            ldi.SmallPic = node.TaskInfo.SmallPic ?? "";
                            ldi.ServerOutPutFilePath = node.TaskInfo.ServerOutPutFilePath;
                            ldi.LocalOutPutFilePath = node.TaskInfo.ClientOutPutFilePath;
                            ldi.AliUcOssState = node.TaskInfo.AliUcOssState;

                            LLTaskRender.AddDownload(ldi);
                        }
                        else
                        {
                            MgLogManager.Log.Info(string.Format("自动转存查询费用错误：{0}，结束时间：{1}", now, node.TaskInfo.EndTime.Value.ToLocalTime()));
                            Logger.Debug("自动转存超时");
                        }
                    }
                }
                else if (response.Data.pay_status == 2)
                {
                    Logger.Debug($"自动转存");
                }
            }
            else if (response != null && !response.ApiResult)
            {
                Logger.Debug(response.Message);
            }
        }
    }
}
