/*
 * Wraps the enterprise-side list, cover and resource-file endpoints: each method posts through
 * GlobalInfo.Web and unwraps the WebResult payload. GetResListAsync picks among three request
 * shapes depending on the image and keyword fields in ListParamInfo. GetCover and
 * GetResFileOssToken post file metadata and return the GetCoverApiInfo payload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>企业端API</summary>
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>加载结果列表</summary>
        /// <param name="paramInfo">提交参数</param>
        /// <returns>资源列表</returns>
        public async Task<List<ResApiInfo>> GetResListAsync(ListParamInfo paramInfo)
        {
            WebResult<List<ResApiInfo>> webResult;
            // No SearchImage means a form post; any other value is sent as a multipart file
            // in the "Image" field to the search endpoint.
            if (string.IsNullOrEmpty(paramInfo.SearchImage))
            {
                // An empty or null Keyword lists all resources; any keyword switches to the search
                // endpoint with the same form fields.
                var url = string.IsNullOrEmpty(paramInfo.Keyword) ? UrlMyAddEnterprise.ResList : UrlMyAddEnterprise.SearchResList;
                webResult = await GlobalInfo.Web.PostAsync<WebResult<List<ResApiInfo>>>(url, paramInfo.GetDictionary(), true);
            }
            else
            {
                var dictionary = new Dictionary<string, List<string>>() { { "Image", new List<string>() { paramInfo.SearchImage } } };
                var formFields = paramInfo.GetDictionary();
                // The form fields are built before Task.Run, so GetDictionary runs on the calling
                // thread and only the upload call runs on the thread pool.
                webResult = await Task.Run(() => GlobalInfo.Web.PostFilesAsync<WebResult<List<ResApiInfo>>>(UrlMyAddEnterprise.SearchResList, formFields, dictionary));
            }

            var list = webResult?.data;
            // A null response, null data or a not-OK result all collapse to an empty list, so
            // callers never receive null.
            if (list == null || !webResult.IsOk)
            {
                return new List<ResApiInfo>();
            }
            return webResult.data;
        }

        public async Task<GetCoverApiInfo> GetCover(string fileExt, long fileSize, string fileHash, int width = 0, int height = 0)
        {
            // Width and height default to 0 and are always sent, even when the caller omits them.
            var res = await GlobalInfo.Web.PostAsync<WebResult<GetCoverApiInfo>>(UrlMyAddEnterprise.GetCoverOss, new
            {
                fileExt,
                fileSize,
                fileHash,
                width = width,
                height = height
            }, true);
            // The payload is returned without checking IsOk.
            return res.data;
        }

        public async Task<GetCoverApiInfo> GetResFileOssToken(string fileExt, long fileSize, string fileHash)
        {
            // Posts the same metadata as GetCover, minus dimensions, to the resource-file
            // endpoint.
            var res = await GlobalInfo.Web.PostAsync<WebResult<GetCoverApiInfo>>(UrlMyAddEnterprise.GetResFileOss, new
            {
                fileExt,
                fileSize,
                fileHash
            }, true);
            return res.data;
        }
    }
}
