/*
 * Sends the inspiration requests: a paged list, OSS data for image groups, a detail by id and a
 * download by ids. Each method starts from the UrlInspiration address and swaps in the
 * UrlInspirationEnterprise one when App.IsEnterpriseContext is set. It then posts through
 * HttpRequest.PostAsync and returns the WebResult as received.
 */
using PelneZa;
using LocalManagement.Models.Api.Inspiration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Apis.Inspiration
{
    public partial class InspirationApi : Interfaces.IInspirationApi
    {
        /// <summary>
        /// 获取列表参数
        /// </summary>
        /// <param name="paramInfo"></param>
        /// <returns></returns>
        public async Task<WebResult<PelneZa.PageData<InspirationApiInfo>>> GetListRes(InspirationListParamInfo paramInfo)
        {
            var sendUrl = UrlInspiration.GetInspirationList;

            // The enterprise check runs on each call, so a context switch affects the next request
            // without any cached URL.
            if (App.IsEnterpriseContext)
            {
                sendUrl = UrlInspirationEnterprise.GetInspirationList;
            }

            // The list parameters are posted as they are, with no wrapping body.
            return await HttpRequest.PostAsync<WebResult<PelneZa.PageData<InspirationApiInfo>>>(sendUrl, paramInfo);
        }

        /// <summary>
        /// 获取oss信息
        /// </summary>
        /// <param name="imgInfoList"></param>
        /// <returns></returns>
        public async Task<WebResult<InspirationOssInfo>> GetOssRes(List<List<ImgLocalInfo>> imgInfoList)
        {
            var sendUrl = UrlInspiration.GetImgOss;

            if (App.IsEnterpriseContext)
            {
                sendUrl = UrlInspirationEnterprise.GetImgOss;
            }

            var imgList = new List<Dictionary<string, object>>();
            // Each inner list is one image group and must be non-empty, because First and Last
            // throw on an empty sequence.
            foreach (var item in imgInfoList)
            {
                var firstImg = item.First();
                var lastImg = item.Last();

                var addParam = new Dictionary<string, object>();
                addParam["extension"] = lastImg.Extension;
                addParam["hash"] = lastImg.Hash;

                // For a group [A, B] the entry gets extension B.Extension and hash A.Hash. With a
                // single image both values come from that same image.
                if (item.Count > 1)
                {
                    addParam["hash"] = firstImg.Hash;
                }

                imgList.Add(addParam);
            }

            // The whole array is serialized to one JSON string and wrapped together with
            // Constant.CommKey.
            var sendParam = new JsonRequestBody<string>(JsonHelper.JsonSerializer(imgList), Constant.CommKey);

            return await HttpRequest.PostAsync<WebResult<InspirationOssInfo>>(sendUrl, sendParam, true);
        }

        /// <summary>
        /// 发送详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult<InspirationAddInfo>> DetailRes(int id)
        {
            var sendUrl = UrlInspiration.DetailRes;

            if (App.IsEnterpriseContext)
            {
                sendUrl = UrlInspirationEnterprise.DetailRes;
            }

            // The single id is wrapped in an id body instead of being posted bare.
            var sendParam = new IdRequestBody<int>(id);

            return await HttpRequest.PostAsync<WebResult<InspirationAddInfo>>(sendUrl, sendParam, true);
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<WebResult<List<object>>> DownloadRes(string ids)
        {
            var sendUrl = UrlInspiration.DownloadRes;

            if (App.IsEnterpriseContext)
            {
                sendUrl = UrlInspirationEnterprise.DownloadRes;
            }

            // The ids go as one string, so any joining of several ids is left to the caller.
            var sendParam = new IdListRequestBody<string>(ids);

            return await HttpRequest.PostAsync<WebResult<List<object>>>(sendUrl, sendParam, true);
        }
    }
}
