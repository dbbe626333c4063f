/*
 * Wraps server calls that fetch a category list, cover upload details, and local resource download
 * details and URLs. Each method sends a request object built from its arguments, passing true as
 * the third argument. Three of the methods return only the data part of the WebResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Windows;
using LocalManagement.Models.Api;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi : IMyAddApi
    {
        public async Task<Category> GetOnlineClassList(DataType dataType)
        {
            // The enum is cast to int, so its numeric value is sent as type.
            var list = await GlobalInfo.Web.PostAsync<WebResult<Category>>(UrlMyAdd.OnlineClassList, new
            {
                type = (int)dataType
            }, true);

            // A missing response or one that is not ok both yield null, so callers must check for
            // null.
            if (list != null && list.IsOk)
            {
                return list.data;
            }
            else
            {
                return null;
            }
        }
        public async Task<GetCoverApiInfo> GetCoverOss(string fileExt, long fileSize, string fileHash, int width, int height)
        {
            var coverInfo = await GlobalInfo.Web.PostAsync<WebResult<GetCoverApiInfo>>(UrlMyAdd.GetCoverOss,
                new { fileExt, fileSize, fileHash, width, height }, true);


            // The null-conditional gives null when no response came back, and IsOk is not checked
            // here.
            return coverInfo?.data;
        }

        public async Task<LocalResDownDetailApiInfo> GetLocalResDownInfo(string idList)
        {
            // Goes through this class's HttpPostAsync rather than GlobalInfo.Web.
            var item = await HttpPostAsync<WebResult<LocalResDownDetailApiInfo>>(UrlMyAdd.GetLocalResDownInfo, new
            {
                idList
            }, true);

            return item.data;
        }


        /// <summary>
        /// 获取本地资源下载地址
        /// </summary>
        public async Task<WebResult<List<LocalResDownUrlApiInfo>>> GetLocalResDownUrl(string idList, int payType)
        {
            // The whole WebResult wrapper is returned, leaving the status check and data access to
            // the caller.
            return await GlobalInfo.Web.PostAsync<WebResult<List<LocalResDownUrlApiInfo>>>(UrlMyAdd.GetLocalResDownUrl, new
            {
                idList,
                payType
            }, true);
        }
    }
}
