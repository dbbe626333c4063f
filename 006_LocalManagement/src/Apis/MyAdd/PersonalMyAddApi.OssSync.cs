/*
 * Posts upload and sync records to the MyAdd endpoints listed in UrlMyAdd. Each method wraps its
 * arguments in an anonymous object whose property names come from the parameter names, so renaming
 * a parameter changes the posted field. SetCoverOss, SetResFileOss and SyncFileInfo return the raw
 * WebResult, while SyncInspiration unwraps its reply.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi : IMyAddApi
    {
        public async Task<WebResult> SetCoverOss(string fileExt, long fileSize,
                                                       string fileHash, int width, int height, string ossUrl)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.SetCoverOss,
                new { fileExt, fileSize, fileHash, width, height, ossUrl }, true);
        }

        public async Task<WebResult> SetResFileOss(string fileExt, long fileSize, string fileHash, string ossUrl)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.SetResFileOss,
                new { fileExt, fileSize, fileHash, ossUrl }, true);
        }

        public async Task<SyncResult> SyncInspiration(int coll_id, string coll_name, string style_id, string class_id,
            string tags, string extra, List<ImageOnlineInfo> list)
        {
            var res = await HttpPostAsync<WebResult<SyncResult>>(UrlMyAdd.SyncInspiration,
                new { coll_id, coll_name, style_id, class_id, tags, extra, list }, true);
            // Any failed result becomes null, so callers must null-check and cannot see the error
            // detail; on success only the data payload is returned.
            if (!res.IsOk)
                return null;
            return res.data;
        }

        public async Task<WebResult> SyncFileInfo(int llId, string ossUrl, string computerName, int autoClear)
        {
            // Explicit property names keep the posted keys fixed even if the parameters are
            // renamed.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.SyncFileInfo,
                new { llId = llId, ossUrl = ossUrl, computerName = computerName,autoClear=autoClear }, true);
        }
    }
}
