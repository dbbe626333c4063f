/*
 * Wraps the enterprise "MyAdd" server endpoints for registering uploaded files and covers by their
 * OSS URL, syncing resource info, recording class up/down actions and checking whether a resource
 * can be used. Each method posts an anonymous object to GlobalInfo.Web.PostAsync with the flag
 * true. The first three return the whole WebResult, and the last two return only its IsOk.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Controls;
using PelneZa;
using LocalManagement.Interfaces;
using Newtonsoft.Json;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 异步上传文件
        /// </summary>
        public async Task<WebResult> SetResFileOssAsync(string fileExt, long fileSize, string fileHash, string ossUrl)
        {
            // The anonymous object's property names become the request field names, so renaming a
            // parameter changes what the server receives.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.SetResFileOss,
                new { fileExt, fileSize, fileHash, ossUrl }, true);
        }

        /// <summary>
        /// 异步上传封面
        /// </summary>
        public async Task<WebResult> SetCoverOssAsync(string fileExt, long fileSize, string fileHash, int width, int height, string ossUrl)
        {
            // Sends the same fields as the file upload, plus the cover's width and height.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.SetCoverOss,
                new { fileExt, fileSize, fileHash, width, height, ossUrl }, true);
        }

        /// <summary>
        /// 同步数据
        /// </summary>
        /// <param name="LocalId">资源id</param>
        /// <param name="ossUrl">封面url</param>
        /// <param name="computerName">当前主机名</param>
        /// <param name="autoClear">是否自动解除占用：0 不清除 1 清除</param>
        public async Task<WebResult> SyncFileInfoAsync(int LocalId, string ossUrl, string computerName, int autoClear)
        {
            // LocalId is sent under the field name llId, unlike the other parameters, which keep
            // their own names.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.SyncFileInfo,
                new { llId = LocalId, ossUrl, computerName, autoClear }, true);
        }

        /// <summary>
        /// 上传/下载
        /// </summary>
        /// <param name="classId">分类id</param>
        /// <param name="isUp">是否上传，否则下载</param>
        public async Task<bool> UpOrDownRecordAsync(int classId, bool isUp)
        {
            // isUp true sends "Up" and false sends "Down" as upOrDown.
            var res = await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.UpOrDownClass, new { classId, upOrDown = isUp ? "Up" : "Down" }, true);
            // Any message or data in the response is dropped, so callers see only success or
            // failure.
            return res.IsOk;
        }

        /// <summary>
        /// 是否可操作(资源占用)
        /// </summary>
        /// <param name="isOnline">是否联机的</param>
        /// <param name="id">资源id</param>
        public async Task<bool> CanActionResAsync(bool isOnline, int id)
        {
            // Both endpoints receive the same body, and only the URL differs with isOnline.
            var url = isOnline ? UrlMyAddEnterprise.CheckExclusiveRes : UrlMyAddEnterprise.ExclusiveRes;
            var res = await GlobalInfo.Web.PostAsync<WebResult>(url, new { id }, true);
            return res.IsOk;
        }
    }
}
