/*
 * Wraps the "MyAdd" server calls for adding renderers and tags, setting resource file status in
 * bulk, checking images for duplicates and editing resources. AddRenderer and AddTag post a type
 * code and a name, copy the reply's status and message into a typed result, and on success read
 * the new ll_id from the loosely typed data. The other methods hand the reply from GlobalInfo.Web
 * straight back to the caller.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 添加渲染器
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<WebResult<int?>> AddRenderer(DataType dataType, string name)
        {
            var r = await HttpPostAsync<WebResult>(UrlMyAdd.AddRenderer, new
            {
                type = (int)dataType,
                name
            }, true);

            // Status and message are copied whether or not the call succeeded, so the caller still
            // sees the server's error text when data stays null.
            var webResult = new WebResult<int?>();
            webResult.status = r.status;
            webResult.msg = r.msg;
            if (r.IsOk)
            {
                // The key "ll_id" comes from the anonymous type's member name. If data has no such
                // value, or it cannot be read as an int, the result can report success while data
                // stays null.
                if (CoreUtil.TryGetProperty(r.data, CoreUtil.GetPropertyName(() => new { ll_id = 0 }), out int ll_id))
                    webResult.data = ll_id;
            }
            return webResult;
        }

        /// <summary>
        /// 设置资源文件状态
        /// </summary>
        /// <returns></returns>
        public async Task<WebResult> BatchSetResFileStatus(string downIds,string localIds,int setFileType)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.BatchSetResFileStatus, new { downIds, localIds, setFileType }, true);
        }

        /// <summary>
        /// 图片查重
        /// </summary>
        /// <param name="imgPaths"></param>
        /// <returns></returns>
        public async Task<WebResult<List<ResApiInfo>>> SearchImg(List<string> imgPaths)
        {
            // Every image path goes under the single form key "files".
            var files = new Dictionary<string, List<string>>
            {
                ["files"] = imgPaths
            };
            // No extra form fields are sent with the upload.
            var formFields = new Dictionary<string, object>();
            // The upload is pushed to the thread pool to keep the calling thread free.
            return await Task.Run(() => GlobalInfo.Web.PostFilesAsync<WebResult<List<ResApiInfo>>>(UrlMyAdd.SearchImage, formFields, files));
        }

        /// <summary>
        /// 添加标签
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<WebResult<int?>> AddTag(DataType dataType, string name)
        {
            var r = await HttpPostAsync<WebResult>(UrlMyAdd.AddTag, new
            {
                type = (int)dataType,
                name
            },true);

            var webResult = new WebResult<int?>();
            webResult.status = r.status;
            webResult.msg = r.msg;
            if (r.IsOk)
            {
                if (CoreUtil.TryGetProperty(r.data, CoreUtil.GetPropertyName(()=>new { ll_id=0}), out int ll_id))
                    webResult.data= ll_id;
            }
            return webResult;
        }

        //编辑
        public async Task<WebResult> EditRes(ResEditType editType, string editValue, ThingInfo[] thingInfos)
        {
            // Each ThingInfo is reduced to its ResApiInfo.ll_id, and editType is sent as its
            // integer value.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.EditRes, new
            {
                files = thingInfos.Select(s => s.ResApiInfo.ll_id).ToArray(),
                editType = (int)editType,
                editValue
            });
        }

    }
}
