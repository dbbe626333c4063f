/*
 * Sends resource, remark, pin and upload requests as POSTs, each through a client from
 * Heatmap.CreateClient(Heatmap.Palette) with true as the third argument. Most methods hand back
 * the parsed WebResult, but PullRes returns only its data and SetComputerRemark reduces it to
 * IsOk. PushRes picks its endpoint by counting entries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Extensions;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Request;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        public async Task<PullResApiInfo> PullRes(int resId)
        {
            WebResult<PullResApiInfo> result = await Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult<PullResApiInfo>>(UrlMyAddEnterprise.PullRes, new
            {
                fileId = resId
            }, true);
            // Only the payload is returned, so the caller does not see the WebResult status.
            return result.data;
        }

        public async Task<WebResult> PushRes(SyncParamInfo paramInfo)
        {
            string apiUrl;
            Dictionary<string, object> postData = paramInfo.GetDictionary();
            // This compares counts, not names: with three dictionary entries and three separated
            // pieces under FieldKey, PushRes is used; with two entries against three pieces,
            // SelectivePushRes is used.
            if (postData.Count == StringUtil.Split(ParamAccessor.GetValue(paramInfo, ParamAccessor.FieldKey), StringUtil.Separator).Length)
            {
                apiUrl = UrlMyAddEnterprise.PushRes;
            }
            else
            {
                apiUrl = UrlMyAddEnterprise.SelectivePushRes;
            }
            return await Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(apiUrl, postData, true);
        }

        public async Task<bool> SetComputerRemark(int id, string remark)
        {
            WebResult result = await Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.SetComputerRemark, new
            {
                id, remark
            }, true);
            return result.IsOk;
        }

        public async Task<WebResult> SetTop(int id, bool isOnline, bool isSetTop)
        {
            object postInfo;
            // isOnline picks both the id key and the endpoint: true sends computerId to
            // DownResTop, false sends fileId to LocalResTop.
            if (isOnline)
            {
                postInfo = new
                {
                    computerId = id, isSetTop = isSetTop ? 1 : 0
                };
            }
            else
            {
                postInfo = new
                {
                    fileId = id, isSetTop = isSetTop ? 1 : 0
                };
            }
            string url = isOnline ? UrlMyAddEnterprise.DownResTop : UrlMyAddEnterprise.LocalResTop;
            WebResult result = await Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(url, postInfo, true);
            return result;
        }

        public async Task<WebResult> UploadCustomFile(
            string fileExt, long fileSize, string fileHash, int width, int height, string ossUrl
            )
        {
            // The anonymous object's property names become the posted keys, and the six values are
            // sent unchanged.
            return await Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.UploadDesktopFile, new
            {
                fileExt, fileSize, fileHash, width, height, ossUrl
            }, true);
        }
    }
}
