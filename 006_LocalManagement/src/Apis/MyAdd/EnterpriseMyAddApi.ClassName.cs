/*
 * Wraps enterprise MyAdd endpoints as async calls that post a request body through the shared
 * LoginApi.HttpClient and read back a WebResult. Callers get either the raw result, a list of
 * class id and name pairs, or just a success flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;

using LocalManagement.Interfaces;
using LocalManagement.Models.Post;
using System.Net.Http;
using LocalManagement.Models.Api;
using LocalManagement.Contants;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 获取可以上传内容
        /// </summary>
        public async Task<WebResult<CanUploadResApiInfo>> GetUploadInfo(string ids)
        {
            // The WebResult is returned unchanged, so the caller must check IsOk itself.
            return await LoginApi.HttpClient.PostAsync<WebResult<CanUploadResApiInfo>>(UrlMyAddEnterprise.GetUploadInfo, new CloudMarkIdsBody<string>(ids));
        }

        /// <summary>
        /// 获取分类
        /// </summary>
        public async Task<List<Tuple<int,string>>> GetTag(DataType dataType)
        {
            List<Tuple<int, string>> list = new();
            var res = await LoginApi.HttpClient.PostAsync<WebResult<List<object>>>(UrlMyAddEnterprise.TagList, new PostBase<int>((int)dataType));
            // A failed response or null data gives an empty list rather than an error.
            if (res.IsOk)
            {
                if (res.data != null)
                {
                    foreach (var item in res.data)
                    {
                        // An item is added only when both classID and className are read from it;
                        // any other item is skipped without notice.
                        if(CoreUtil.TryGetProperty(item,"classID",out int classid)&& CoreUtil.TryGetProperty(item, "className", out string classname))
                        {
                            list.Add(Tuple.Create(classid, classname));
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 修改分类
        /// </summary>
        public async Task<bool> EditClassName(int classId, string newName)
        {
            var res=await LoginApi.HttpClient.PostAsync<WebResult>(UrlMyAddEnterprise.EditClassName, new PostBase<int, string>(classId,newName));
            // Only success is reported; any response content is dropped.
            return res.IsOk;
        }
        /// <summary>
        /// 修改分类
        /// </summary>
        public async Task<bool> EditClassName(int classId, int toClassId, int? targetClassId, string direction)
        {
            var data = Param.Create(("classId", classId), ("toClassId", toClassId));
            // targetClassId is sent only when it has a value, so the key is left out rather than
            // sent as null.
            if (targetClassId != null)
            {
                data["targetClassId"] = targetClassId;
            }
            data["direction"] = direction;
            // This overload posts to AdjustAddr, not to the EditClassName endpoint.
            var res = await LoginApi.HttpClient.PostAsync<WebResult>(UrlMyAddEnterprise.AdjustAddr, data);
            return res.IsOk;
        }
    }
}
