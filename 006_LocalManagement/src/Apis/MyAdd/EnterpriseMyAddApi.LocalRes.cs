/*
 * Wraps the enterprise-side resource requests as async calls that each post an anonymous parameter
 * object to a fixed address through the shared GlobalInfo.Web client and then read the WebResult
 * reply. GetCategorys and GetLocalCoverUrl unwrap the data and turn a failed reply into null.
 * GetLocalCoverUrl alone catches exceptions and logs them through GlobalInfo.Log.
 * ModifyLocalResName and GetLocalResDownUrl hand the whole WebResult back to the caller.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 企业端-添加资源
    /// </summary>
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>
        ///  获取分类
        /// </summary>
        /// <param name="dataType">资源类型</param>
        /// <returns></returns>
        public async Task<Category> GetCategorys(DataType dataType)
        {
            // The enum is sent as its integer value, so the member with value 2 posts { dataType =
            // 2 }.
            var resu = await GlobalInfo.Web.PostAsync<WebResult<Category>>(
                UrlMyAddEnterprise.OnlineClassList,
                new { dataType = (int)dataType },
                true
                );
            // A reply with IsOk false becomes null, so callers must treat null as failure;
            // exceptions from the post are not caught here and reach the caller.
            if (!resu.IsOk)
            {
                return null;
            }
            return resu.data;
        }

        /// <summary>
        /// 获取封面图片上传地址
        /// </summary>
        /// <param name="fileExt">文件扩展名</param>
        /// <param name="fileSize">文件大小</param>
        /// <param name="fileHash">文件MD5</param>
        ///  <param name="width">宽</param>
        ///  <param name="height">高</param>
        /// <returns></returns>
        public async Task<GetCoverApiInfo> GetLocalCoverUrl(string fileExt, long fileSize, string fileHash, int width, int height)
        {
            // Any exception from the request is logged and converted to the null return below, so
            // failure reaches the caller only as null.
            try
            {
                //上传封面
                var resu = await GlobalInfo.Web.PostAsync<WebResult<GetCoverApiInfo>>(
                UrlMyAddEnterprise.EditTag,
                new { fileExt, fileSize, fileHash, width, height },
                true);
                if (!resu.IsOk)
                {
                    // Only a fixed message is logged for a failed reply, not the reply's content.
                    GlobalInfo.Log.Error($"EnterpriseMyAddApi.GetLocalCoverUrl:resu.IsOk:false");
                    return null;
                }
                return resu.data;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// 修改企业本地资源名称
        /// </summary>
        /// <param name="id">本地唯一标识</param>
        /// <param name="newName">新名称</param>
        /// <returns></returns>
        public async Task<WebResult> ModifyLocalResName(int id, string newName)
        {
            var resu = await GlobalInfo.Web.PostAsync<WebResult>(
            UrlMyAddEnterprise.EditTag,
            new { id,newName },
            true);

            // The reply is returned without checking IsOk, leaving success handling to the caller.
            return resu;
        }



        /// <summary>
        /// 获取资源文件下载信息
        /// </summary>
        /// <param name="idList">资源编号，多个用“,”分割</param>
        /// <param name="payType">设备类型【1：网页端，2：android机顶盒，3：电视端apk，4：PC端】</param>
        /// <returns></returns>
        public async Task<WebResult<List<LocalResDownUrlApiInfo>>> GetLocalResDownUrl(string idList, int payType)
        {
            // Several ids travel as one comma-joined string, such as "3,7"; the caller must check
            // IsOk before reading the list.
            return await GlobalInfo.Web.PostAsync<WebResult<List<LocalResDownUrlApiInfo>>>(
                UrlMyAddEnterprise.GetLocalResDownUrl,
                new { idList, payType },
                true);
        }

        /// <summary>
        /// 获取资源文件下载信息详情
        /// </summary>
        /// <param name="idList">资源编号，多个用“,”分割</param>
        /// <returns></returns>
        public async Task<LocalResDownDetailApiInfo> GetLocalResDownInfo(string idList)
        {
            var resu = await GlobalInfo.Web.PostAsync<WebResult<LocalResDownDetailApiInfo>>(
              UrlMyAddEnterprise.GetLocalResDownInfo,
              new { idList },
              true);
            return resu.data;
        }
    }
}
