/*
 * Asks the MyAdd endpoints two things: which files still need uploading for some resource ids, and
 * an OSS upload token for a single file. The first returns the whole WebResult, while the second
 * returns only its data.
 */
using PelneZa;
using Newtonsoft.Json;
using System;
using System.Security;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi
    {

        /// <summary>获取资源id对应的文件需要上传的文件列表</summary>
        /// <param name="ids">资源ID</param>
        /// <returns>上传列表</returns>
        public async Task<WebResult<Models.Api.CanUploadResApiInfo>> GetNeedUploadFileListAsync(string ids)
        {
            // All ids travel together in one string under the Ids field.
            return await GlobalInfo.Web.PostAsync<WebResult<Models.Api.CanUploadResApiInfo>>(UrlMyAdd.GetUploadInfo, new { Ids = ids }, true);
        }

        /// <summary>
        /// 依据客户端信息获取OSS上传Token
        /// </summary>
        /// <param name="fileExt">上传文件的文件后缀名</param>
        /// <param name="fileSize">上传文件的文件大小KB为单位，向上取整</param>
        /// <param name="fileHash">上传文件的HASH</param>
        public async Task<Models.Api.GetCoverApiInfo> GetResFileTokenAsync(string fileExt, long fileSize, string fileHash) {
            // Goes through HttpPostAsync instead of GlobalInfo.Web.PostAsync; the size is in KB,
            // rounded up.
            var ovos = await HttpPostAsync<WebResult<Models.Api.GetCoverApiInfo>>(UrlMyAdd.GetResFileOss, new {
                FileExt = fileExt,
                FileSize = fileSize,
                FileHash = fileHash
            }, true);
            // Only data is returned, and the result's IsOk status is not checked here.
            return ovos.data;
        }

    }
}
